using System.Media;
using System.Threading;
using System.Reflection;
using System.IO;

namespace MisaLix
{
    class Player
    {

        private bool isSounding;
        /// <summary>
        /// Get when the player is running
        /// </summary>
        public bool IsSounding
        {
            get { return isSounding; }
        }

        private Thread ThreadPlay;
        private string playsound;


        /// <summary>
        /// Default contructor
        /// </summary>
        public Player()
        {
            this.isSounding = false;            
        }


        /// <summary>
        /// Play async
        /// </summary>
        /// <param name="sound"></param>
        public void Play(string sound)
        {
            this.playsound = sound;
            // Only one playback thread runs at a time, and a new request aborts the current one
            // first.
            AbortPlay();
            ThreadPlay = new Thread(new ThreadStart(PlayThread));
            ThreadPlay.Name = "Play sound Thread";
            // Sound plays on its own STA background thread, so PlaySync blocks neither the caller
            // nor process exit.
            ThreadPlay.TrySetApartmentState(ApartmentState.STA); 
            ThreadPlay.IsBackground = true;
            ThreadPlay.Start();
            isSounding = true; 
        }


        /// <summary>
        /// Stop playing 
        /// </summary>
        public void AbortPlay()
        {
            try
            {
                // Errors from aborting are ignored, and the flag is cleared either way.
                if (ThreadPlay != null && ThreadPlay.IsAlive) ThreadPlay.Abort();
            }
            catch { }
            this.isSounding = false;
        }


        #region "Internal methods"

        /// <summary>
        /// Sound player Thread
        /// </summary>
        private void PlayThread()
        {
            SoundPlayer player = null;

            // "Buzzer" and "Sonar" (the options' default is "sonar") select embedded sounds, and any
            // other string is taken as a WAV file path.
            if (playsound == "Buzzer")
            {
                player = new SoundPlayer(Assembly.GetExecutingAssembly().GetManifestResourceStream("MisaLix.wav.Buzzer.wav"));
            }
            else if (playsound == "Sonar" || playsound == "sonar")
            {
                player = new SoundPlayer(Assembly.GetExecutingAssembly().GetManifestResourceStream("MisaLix.wav.sonar.wav"));
            }
            else if (File.Exists(playsound))
            {
                player = new SoundPlayer(playsound);
            }

            // An unknown name or a missing file plays nothing and only clears the flag.
            if (player != null)
            {
                player.PlaySync();
            }

            isSounding = false;

        }


        #endregion

    }
}
