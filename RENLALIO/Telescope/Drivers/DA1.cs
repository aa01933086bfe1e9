/*
 * Drives a DA1 mount over a serial port and exposes it through TelescopeInterface. Settings (port,
 * gear teeth, read and write delays, deceleration ramp, per-axis motor speed) are loaded from
 * DA1.cfg beside the executable in the constructor, copied into the DA1GotoImp instance, edited
 * through Configure and written back. Connect opens the port and checks a one-byte echo, and only
 * then hands the port to eGo and sets isConnected. Manual moves, guide pulses and slews write
 * single command bytes through writeCommand or writeGuideCommand. Guide pulses run on the thread
 * pool one queue at a time under pulseLock, and GoTo refuses to slew until Sync has recorded a
 * starting position above the horizon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.ValsaRio.Astro;
using eGo.DA1GOTOImp;
using eGo.DA1GOTOProgress;

namespace RENLALIO.Telescope.Drivers
{
    public class DA1 : TelescopeInterface, IDisposable
    {
		/// <summary>
		/// Coordinates checked against the horizon by Sync and GoTo; its Observatory also supplies
		/// the site for GetScopeInfo, and it is reset to currentCoords when a request is rejected.
		/// </summary>
		private EquatorialCoords target;
		/// <summary>
		/// The value "test" makes Connect skip port lookup and makes writeCommand return without
		/// writing.
		/// </summary>
		private string serialPort;
		private bool isConnected;
		private bool isGuiding;
		private ePulseDir currentPulse;
		/// <summary>
		/// Last position set by a successful Sync or GoTo; GetScopeInfo reports this rather than
		/// reading the mount.
		/// </summary>
		private EquatorialCoords currentCoords;
		private DA1GotoImp eGo;
		private DA1GotoProgress eGoProgess;
		private int writeSpeed;
		private int readSpeed;
		private int thooths;
		private int desacelerationRamp;
		private int ARSpeed;
		private int DCSpeed;
		/// <summary>
		/// Set by the first successful Sync and never cleared in this class, so a later Disconnect
		/// does not force a new Sync.
		/// </summary>
		private bool isSync;
		private SerialPort port;

		public EquatorialCoords Target
        {
            set { target = value; }
            get { return target; }
        }

		public String Description
        {
            get { return "DA1"; }
        }

		public string Port
        {
            get { return serialPort; }
            set { serialPort = value; }
        }

		public bool IsConnected
        {
            get { return isConnected; }
        }

		public bool IsGuiding
        {
            get { return isGuiding; }
        }

        public ePulseDir CurrentPulse
        {
            get { return currentPulse; }
        }

		/// <summary>
		/// GetRegistryValues must run first, because the four values copied into eGo come from the
		/// file or its defaults. ARSpeed and DCSpeed are loaded here but only sent to the
		/// controller when Configure or SetGuideRates calls setSpeed.
		/// </summary>
		public DA1()
        {
            target = new EquatorialCoords();
			currentCoords = new EquatorialCoords();

            GetRegistryValues();
			eGo = new DA1GotoImp();
			eGo.writeSpeed = writeSpeed;
			eGo.readSpeed = readSpeed;
			eGo.thooths = thooths;
			eGo.desacelerationRamp = desacelerationRamp;

			isGuiding = false;
			currentPulse = ePulseDir.None;
        }

		#region IDisposable Members

		public void Dispose()
		{
			Disconnect();
			// Keeps the finalizer from running Dispose a second time after an explicit call.
			GC.SuppressFinalize(this);
		}

		~DA1()
		{
			Dispose();
		}
		#endregion

		/// <summary>
		/// Only opens the settings dialog; a connection is made only if the user confirms and
		/// Configure sees the port as changed or closed.
		/// </summary>
		public void Connect()
        {
			Configure();
        }

		public void Connect(string tPort)
        {
            // Closing first lets Connect be called again on an open driver without leaking the
            // previous port.
            Disconnect();

			SerialPort p = null;
            try
            {
                string nport = "";
				if (tPort == "test")
					nport = tPort;
				else
				{
					// The name must match a listed port exactly; with no match the method returns
					// silently and isConnected stays false.
					foreach (String s in SerialPort.GetPortNames())
					{
						if (tPort == s)
							nport = s;
					}
	
					if (nport == "")
						return;
				}

                serialPort = tPort;
				if (serialPort != "test")
				{
					p = new SerialPort(serialPort, 9600, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);
					if (p != null)
					{
						port = p;
						port.Open();

						// Handshake: byte 94 is written and the same byte is expected back within
						// the 500 ms read timeout set below; a timeout throws and is handled by
						// the catch branch.
						writeCommand(94);
						Thread.Sleep(50);
						port.ReadTimeout = 500;
					}
				}

				// Short-circuit evaluation keeps ReadByte from being called in test mode, where no
				// port was opened.
				if ((nport == "test")||(port.ReadByte() == 94))
				{
					if (nport != "test")
						eGo.SetPort(ref port);
					// The progress window is built only after eGo has its port, and 93 is written
					// before isConnected is set.
					eGoProgess = new DA1GotoProgress(ref eGo);
					writeCommand(93);
					isConnected = true;
                }
                else
                {
					MessageBox.Show("No se ha recibido confirmación de la comunicación\nPuede que DA1 esté desconectado, no obstante, puede que funcione correctamente.", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
					Disconnect();

					// After a failed handshake the settings dialog reopens. Disconnect has closed
					// the port, so Configure treats it as changed and pressing OK tries Connect
					// again.
					Configure();
                }
            }
            catch (Exception e)
            {
				MessageBox.Show("DA1Interface (Connect): Error al conectar: " + e.Message, "MisaLix DA1 Driver",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				Disconnect();
				Configure();
            }
        }

        /// <summary>
        /// Each cleanup step has its own try, so a failure closing the port still lets the progress
        /// window close. Before the first successful Connect, eGoProgess is null and that exception
        /// is swallowed. The two flags are cleared in every case.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (port != null)
                    port.Close();
            }
            catch
            { }

			try
			{
				eGoProgess.Close();
			}
			catch
			{}
			isConnected = false;
			isGuiding = false;
        }

        /// <summary>
        /// Each manual move records lastKey (0 for Stop, 1 for East/West, 2 for North/South) so
        /// ReleaseMove can send the matching release byte.
        /// </summary>
        public void Stop()
        {
            try
            {
                writeCommand(11);
				lastKey = 0;
            }
            catch (Exception e)
            {
				MessageBox.Show("Error en la comunicación, puede que DA1 esté desconectado o no tenga fijado el modo PC-GUIDE: " + e.Message, "MisaLix DA1 Driver",
				MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void East()
        {
            try
            {
                writeCommand(77);
				lastKey = 1;
            }
            catch (Exception e)
            {
				MessageBox.Show("Error en la comunicación, puede que DA1 esté desconectado o no tenga fijado el modo PC-GUIDE: " + e.Message, "MisaLix DA1 Driver",
				MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void West()
        {
            try
            {
                writeCommand(75);
				lastKey = 1;
            }
            catch (Exception e)
            {
				MessageBox.Show("Error en la comunicación, puede que DA1 esté desconectado o no tenga fijado el modo PC-GUIDE: " + e.Message, "MisaLix DA1 Driver",
				MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void North()
        {
            try
            {
                writeCommand(72);
				lastKey = 2;
            }
            catch (Exception e)
            {
				MessageBox.Show("Error en la comunicación, puede que DA1 esté desconectado o no tenga fijado el modo PC-GUIDE: " + e.Message, "MisaLix DA1 Driver",
				MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void South()
        {
            try
            {
                writeCommand(80);
				lastKey = 2;
            }
            catch (Exception e)
            {
				MessageBox.Show("Error en la comunicación, puede que DA1 esté desconectado o no tenga fijado el modo PC-GUIDE: " + e.Message, "MisaLix DA1 Driver",
				MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

		/// <summary>
		/// Always returns true. The observatory is copied from target so the horizontal coordinates
		/// refer to the same site used for the horizon checks.
		/// </summary>
		public bool GetScopeInfo(ref double AR, ref double Dec, ref DateTime UT, ref double ST, 
                                ref double Altitude, ref double Azimut)
        {
            AR = currentCoords.RightAscension;
            Dec = currentCoords.Declination;
            UT = DateTime.Now.ToUniversalTime();
			currentCoords.Observatory = target.Observatory;
            currentCoords.GetHorizontalCoord(ref Azimut, ref Altitude);

			CoordsTime coord = new CoordsTime();
			coord.Observatory = target.Observatory;
			ST = coord.SideralTime(coord.JulianDay());
            return true;
        }
		#region configuration

		/// <summary>
		/// The dialog is prefilled from the fields, with speeds shown as "2x", "8x" or "MAX".
		/// </summary>
		public DialogResult Configure()
        {
			
			DA1Config form = new DA1Config();
            form.Port = serialPort;
			form.GearThooths = thooths;
            form.DA1ReadSpeed = readSpeed;
            form.DA1WriteSpeed = writeSpeed;
            form.DA1ARSpeed = MotorSpeed2String(ARSpeed);
			form.DA1DCSpeed = MotorSpeed2String(DCSpeed);
			form.DesacelerationRamp = desacelerationRamp;
			
            DialogResult result = form.ShowDialog();
            if (result == DialogResult.OK)
            {				
				// Must be computed before serialPort is overwritten below, otherwise a new port
				// name would never count as a change.
				bool changedPort = serialPort != form.Port || port == null || !port.IsOpen;
                
				serialPort = form.Port;
                thooths = form.GearThooths;
                readSpeed = form.DA1ReadSpeed;
                writeSpeed = form.DA1WriteSpeed;
                ARSpeed = MotorSpeed2Int(form.DA1ARSpeed);
				DCSpeed = MotorSpeed2Int(form.DA1DCSpeed);
				desacelerationRamp = form.DesacelerationRamp;
              
				eGo.thooths = thooths;
				eGo.readSpeed = readSpeed;
				eGo.writeSpeed = writeSpeed;
				eGo.desacelerationRamp = desacelerationRamp;
				// Sends the chosen speed to each axis at once (true is the RA axis, false the DEC
				// axis). If the port is not open, writeCommand swallows the failure.
				setSpeed(true, ARSpeed);
				setSpeed(false, DCSpeed);
                SetRegistryValues();

                if (changedPort)
                {
                    if (port != null)
                        port.Close();
                    Connect(serialPort);
                }
            }
			// The form is disposed whether or not the user confirmed.
			form.Dispose();
            return result;
        }



		#endregion

		/// <summary>
		/// Guide and Center both end up sending the same bytes, because setSpeed treats 0 and 1
		/// alike.
		/// </summary>
		public void SetGuideRates(eMoveRate rate)
        {
            if (!IsConnected)
                return;

            switch (rate)
            {
				case eMoveRate.Guide:
						setSpeed(true, 0);
						setSpeed(false, 0);
				break;
				case eMoveRate.Center:
						setSpeed(true, 1);
						setSpeed(false, 1);
				break;
				case eMoveRate.Move:
						setSpeed(true, 2);
						setSpeed(false, 2);
				break;
				case eMoveRate.Slew:
						setSpeed(true, 3);
						setSpeed(false, 3);
				break;
            }
        }

		/// <summary>
		/// Values above 3 and negative values send nothing. Example: axis true, speed 2 writes 81;
		/// axis false, speed 2 writes 82.
		/// </summary>
		public void setSpeed(bool axis, int speed)
		{

			if (speed <= 3)
			{
				if (axis)
				{
					if (speed == 1 || speed == 0)
						writeCommand(21);
					if (speed == 2)
						writeCommand(81);
					if (speed == 3)
						writeCommand(111);
				}
				else
				{
					if (speed == 1 || speed == 0)
						writeCommand(22);
					if (speed == 2)
						writeCommand(82);
					if (speed == 3)
						writeCommand(112);
				}
			}
		}
		
		public void getControllerParams(bool axis, ref int backlash, ref int gear, ref int speed)
		{
			eGo.getControllerParams(axis, ref backlash, ref gear, ref speed);
		}

		/// <summary>
		/// Writes straight to the port, without the test check or writeSpeed delay of writeCommand.
		/// The two-byte tails of the 2x and 8x sequences are the same bytes setSpeed sends for
		/// those speeds, and 177 is the byte StopGuider sends. Any other value sends 111 and 112,
		/// the bytes setSpeed sends for speed 3, and checks each for a reply of 19.
		/// </summary>
		public void FijarVelocidad(int speed)
		{
			try
			{
				switch(speed)
				{
					case 2:
					{
						port.Write(new byte[] { 177, 142, 22, 21 },0,4);
						Console.WriteLine("2x");
						break;
					}
					case 8:
					{
						port.Write(new byte[] { 177, 142, 82, 81 },0,4);						
						Console.WriteLine("8x");
						break;
					}
					default:
					{
						port.Write(new byte[] { 111 },0,1);
						Thread.Sleep(25);
						// A read timeout here throws and is reported by the catch below; a wrong
						// reply byte only shows a dialog and continues.
						if (port.ReadByte() != 19)
						{
							MessageBox.Show("No se ha recibido confirmación de la comunicación", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						port.Write(new byte[] { 112 },0,1);
						Thread.Sleep(25);
						if (port.ReadByte() != 19)
						{
							MessageBox.Show("No se ha recibido confirmación de la comunicación", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						Console.WriteLine("MAX");
						break;
					}
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("Error en la comunicación, puede que DA1 esté desconectado o no tenga fijado el modo PC-GUIDE: " + e.Message, "MisaLix DA1 Driver",
				MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		

		/// <summary>
		/// Reads key=value lines. The "[Settings]" header and unknown keys match no case and are
		/// skipped, and keys absent from the file leave their field at 0 or null. Empty speed
		/// values fall back to MAX, 50 and 150, but an empty or non-numeric gear tooth or ramp
		/// value makes int.Parse throw out of the constructor.
		/// </summary>
		private void GetRegistryValues()
        {
            String path = Path.GetDirectoryName(Application.ExecutablePath) + "\\DA1.cfg";
			string regLine = "";
			if (File.Exists(path))
			{
				using (StreamReader sr = new StreamReader(path))
					while ((regLine = sr.ReadLine()) != null)
					{
						// Splitting on every '=' means any text after a second '=' in a value is
						// dropped.
						string[] SplitStr = regLine.Split(new Char[] {'='});
						switch (SplitStr[0])
						{
							case "da1GearTooth":
								thooths = int.Parse(SplitStr[1]);
								break;
							case "da1ARSpeed":
								string ars = SplitStr[1];
								if (string.IsNullOrEmpty(ars)) ars = "MAX";
								ARSpeed = MotorSpeed2Int(ars);
								break;
							case "da1DCSpeed":
								string dcs = SplitStr[1];
								if (string.IsNullOrEmpty(dcs)) dcs = "MAX";
								DCSpeed = MotorSpeed2Int(dcs);
								break;
							case "da1DesacelerationRamp":
								desacelerationRamp = int.Parse(SplitStr[1]);
								break;
							case "da1ReadSpeed":
								string rs = SplitStr[1];
								if (string.IsNullOrEmpty(rs)) rs = "50";
								readSpeed = int.Parse(rs);
								break;
							case "da1WriteSpeed":
								string ws = SplitStr[1];
								if (string.IsNullOrEmpty(ws)) ws = "150";
								writeSpeed = int.Parse(ws);
								break;							
							case "ScopePort":
								serialPort = SplitStr[1];
								break;
						}
					}
			}
			else
			{
				//default values
				thooths = 140;
				ARSpeed = 3;
				DCSpeed = 3;
				desacelerationRamp = 10;
				readSpeed = 50;
				writeSpeed = 150;
				serialPort = "";
				// Writes the defaults at once, so the next start reads them from the file.
				SetRegistryValues();
			}
        }
        /// <summary>
        /// Rewrites the whole file each time. An empty port name is written as "ScopePort=" and
        /// reads back as an empty string.
        /// </summary>
        private void SetRegistryValues()
        {
			String path = Path.GetDirectoryName(Application.ExecutablePath) + "\\DA1.cfg";
			
			using (StreamWriter sw = new StreamWriter(path))
			{
				sw.WriteLine("[Settings]");
				sw.WriteLine("da1GearTooth=" + thooths.ToString());
				sw.WriteLine("da1ARSpeed=" + MotorSpeed2String(ARSpeed));
				sw.WriteLine("da1DCSpeed=" + MotorSpeed2String(DCSpeed));
				sw.WriteLine("da1DesacelerationRamp=" + desacelerationRamp.ToString());
				sw.WriteLine("da1ReadSpeed=" + readSpeed.ToString());
				sw.WriteLine("da1WriteSpeed=" + writeSpeed.ToString()); 
				if (serialPort != null) sw.WriteLine("ScopePort="+serialPort); 
			}
        }

		/// <summary>
		/// Unrecognised text maps to 1. Round trip example: a speed of 0 is written as "2x" and
		/// read back as 1.
		/// </summary>
		private int MotorSpeed2Int(string sSpeed) 
		{ 
			int ret = 1; 
			switch (sSpeed) 
			{ 
				case "2x": ret = 1; 
					break; 
				case "8x": ret = 2; 
					break; 
				case "MAX": ret = 3; 
					break; 
			}
			return ret;
		}

		private string MotorSpeed2String(int iSpeed) 
		{ 
			string ret = "2x"; 
			switch (iSpeed) 
			{ 
				case 1: ret = "2x"; 
					break; 
				case 2: ret = "8x"; 
					break; 
				case 3: ret = "MAX"; 
					break; 
			}
			return ret;
		}

		#region Soporte de guiado directo
        /// <summary>
        /// Start guider mode of DA1
        /// </summary>
        public void StartGuider()
        {
			writeCommand(202);
        }

		public void StopGuider()
		{
			writeCommand(177); 
		}
        /// <summary>
        /// Move scope immediately in any direction at the current moveRate for a fixed interval, then
        /// stop.  Note that some telescopes may not be able to move simultaneously in multiple
        /// axes.  Used by guiding programs, typically in 'halt' mode (see moveRate parameter)
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="durationAR"></param>
		/// <param name="durationDC"></param>
        /// <returns></returns>
		public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            if (!isConnected || direction == ePulseDir.None)
                return;

            List<GuidePulse> queue = new List<GuidePulse>();
            ePulseDir overflowDir = ePulseDir.None;
            switch (direction)
            {
                case ePulseDir.East:
                    // Single-axis directions use only the matching duration and ignore the other
                    // one.
                    if (durationAR > 0)
                        queue.Add(new GuidePulse(direction, durationAR));
                    break;
				case ePulseDir.North:
				case ePulseDir.South:
					if (durationDC > 0)
						queue.Add(new GuidePulse(direction, durationDC));
					break;
				case ePulseDir.West:
                    if (durationAR > 0)
                        queue.Add(new GuidePulse(direction, durationAR));
                    break;
                default:
                    int min, diff;

                    min = Math.Min(durationAR, durationDC);
					diff = Math.Max(durationAR, durationDC) - min;
                    // With equal durations diff is 0 and only the diagonal pulse is queued; if one
                    // duration is 0, min is 0 and only the overflow pulse is queued (NorthWest, AR
                    // 0, DC 150 gives North 150).
                    if (diff > 0)
                    {
                        if (durationAR > durationDC)
                        {
                            if (direction == ePulseDir.NorthEast || direction == ePulseDir.SouthEast)
                                overflowDir = ePulseDir.East;
                            else
                                overflowDir = ePulseDir.West;
                        }
                        else
                        {
							if (direction == ePulseDir.NorthEast || direction == ePulseDir.NorthWest)
                                overflowDir = ePulseDir.North;
                            else
                                overflowDir = ePulseDir.South;
                        }
                    }
                    if (min > 0)
                        queue.Add(new GuidePulse(direction, min));
                    if (diff > 0)
                        queue.Add(new GuidePulse(overflowDir, diff));
					
                    break;
            }

            // Returns at once; the pulses run on a pool thread while the caller continues.
            if (queue.Count > 0)
                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), queue);
		}

		public void PulseGuide(ePulseDir direction, int duration)
		{
			if (isConnected)
			{
				if (duration > 0)
				{
					if (direction != ePulseDir.None)
					{
						List<GuidePulse> queue = new List<GuidePulse>();
						queue.Add(new GuidePulse(direction, duration));
						ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), queue);
					}
				}
			}
		}

      private void PulseThread(Object args)
        {
            // The lock covers the whole if statement, so queues from separate calls run one after
            // another instead of interleaving bytes on the port. isConnected is checked again
            // inside the lock because a Disconnect may happen while the work item waits.
            lock (pulseLock)
            if (isConnected)
            {
                DateTime ini = DateTime.Now;
                // isGuiding and currentPulse are read by other threads through the public
                // properties while the pulses run.
                isGuiding = true;

                List<GuidePulse> queue = (List<GuidePulse>)args;
                foreach (GuidePulse pulse in queue)
                {
                    currentPulse = pulse.direction;
                    Guide(pulse.direction, pulse.duration);
                }
                currentPulse = ePulseDir.None;

                TimeSpan tick = DateTime.Now.Subtract(ini);
                Console.WriteLine("End guiding: " + tick.TotalMilliseconds);
                isGuiding = false;
            }
        }

		/// <summary>
		/// Updated only by writeGuideCommand, never by writeCommand.
		/// </summary>
		private int lastGuideCommand = 202;

		private readonly object pulseLock = new object();

        /// <summary>
        /// Blocks the calling thread for the whole pulse. Diagonals are sent as two pulses in
        /// sequence, RA first, each for the full duration.
        /// </summary>
        public void Guide(ePulseDir direction, int duration)
        {
            switch (direction)
            {
                case ePulseDir.North:
                case ePulseDir.South:
                case ePulseDir.East:
                case ePulseDir.West:
                    Pulse(direction, duration);
                    break;
                case ePulseDir.NorthEast:
                    Pulse(ePulseDir.East, duration);
                    Pulse(ePulseDir.North, duration);
                    break;
                case ePulseDir.NorthWest:
                    Pulse(ePulseDir.West, duration);
                    Pulse(ePulseDir.North, duration);
                    break;
                case ePulseDir.SouthEast:
                    Pulse(ePulseDir.East, duration);
                    Pulse(ePulseDir.South, duration);
                    break;
                case ePulseDir.SouthWest:
                    Pulse(ePulseDir.West, duration);
                    Pulse(ePulseDir.South, duration);
                    break;
            }
        }

		/// <summary>
		/// The axis byte is bracketed by 202 and 177, the same bytes StartGuider and StopGuider
		/// send. After Thread.Sleep(duration) the axis-end byte follows: 142 for RA, 69 for DEC.
		/// The time between start and end bytes is the duration plus the 2 ms delays in
		/// writeGuideCommand.
		/// </summary>
		public void Pulse(ePulseDir direction, int duration)
		{
			//Propósito: inicio y fin de secuencia de guiado. Versión mínima, respetando sólo los comandos necesarios
			try
            {
				writeCommand(202);

				switch (direction)
                {
                    case ePulseDir.East:
						
						Console.WriteLine("DA1Interface: pulso guía al Este");
						writeGuideCommand(143);
                        break;
                    case ePulseDir.West:
						
						Console.WriteLine("DA1Interface: pulso guía al Oeste");
						writeGuideCommand(144);
                        break;
                    case ePulseDir.South:
						
						Console.WriteLine("DA1Interface: pulso guía al Sur");
						// North and South use the same bytes as the North and South manual moves,
						// while East and West use 143 and 144 here instead of 77 and 75.
						writeGuideCommand(80); 
                        break;
                    case ePulseDir.North:
						
						Console.WriteLine("DA1Interface: pulso guía al Norte");
						writeGuideCommand(72);
						
                        break;
				}

                Thread.Sleep(duration);
				if ((direction == ePulseDir.East) || (direction == ePulseDir.West))
				{
					Console.WriteLine("DA1Interface: fin pulso guía RA");
					writeGuideCommand(142);
				}
                if ((direction == ePulseDir.North) || (direction == ePulseDir.South))
				{
					Console.WriteLine("DA1Interface: fin pulso guía DEC");
					writeGuideCommand(69);
				}
				
				writeCommand(177);

			}
			catch (Exception ex)
			{
				// When called from PulseThread this dialog is shown from a pool thread.
				MessageBox.Show(ex.Message);
			}
		}

        /// <summary>
        /// Only Stop and the four cardinal directions act; diagonal values do nothing.
        /// </summary>
        public void Move(ePulseDir direction)
        {
            switch (direction)
            {
                case ePulseDir.Stop:
                    Stop();
                    break;
                case ePulseDir.East:
                    East();
                    break;
                case ePulseDir.West:
                    West();
                    break;
				case ePulseDir.North:
                    North();
                    break;
				case ePulseDir.South:
                    South();
                    break;
            }
        }

		private uint lastKey;

		/// <summary>
		/// Sends the release byte that matches the last manual move. Bytes 48 and 69 are the same
		/// pair AbortSlew sends.
		/// </summary>
		public void ReleaseMove()
		{
			try
			{
				switch (lastKey)
				{
					case 0: writeCommand(19);//obligatorio
							break;
					case 1: writeCommand(48);//obligatorio
							break;
					case 2: writeCommand(69);//obligatorio
							break;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error en la comunicación, puede que DA1 esté desconectado o no tenga fijado el modo PC-GUIDE: " + ex.Message, "MisaLix DA1 Driver",
				MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
      		
		public void Sync(double AR, double DC)
		{
		   target.RightAscension = AR;
		   target.Declination = DC;
		   
		   double a=0,h=0;
		   // The second value filled here is the one GetScopeInfo passes as Altitude; only a value
		   // above 0 is accepted.
		   target.GetHorizontalCoord(ref a, ref h);
			
		   if (h > 0)
		   {
				try 
				{
					//realizamos el sync
					eGo.setSource(AR,DC);
					// Set only after eGo.setSource has returned without throwing, so a failed sync
					// leaves GoTo disabled.
					isSync = true;

					string raText = null, decText=null;
					decText = ((int)	DC).ToString() + "º ";
					double minutes = (Math.Abs((DC - (int) DC) * 60));
					decText = decText + ((int) minutes).ToString() + "' ";
					int seconds = ((int) ((minutes - (int) minutes) * 60));
					decText = decText + seconds.ToString() + "''" ; 
						
					raText = ((int)AR).ToString() + "h ";
					minutes = (Math.Abs((AR - (int)AR) * 60));
					raText = raText + ((int) minutes).ToString() + "m ";
					seconds = ((int) ((minutes - (int) minutes) * 60));
					raText = raText + seconds.ToString() + "s";

					currentCoords.RightAscension = AR;
					currentCoords.Declination = DC;         
				}
				catch (Exception ex) 
				{
					MessageBox.Show(ex.Message);
				} 
			}
			else
			{
				// A sync at or below the horizon changes nothing and puts target back to the last
				// accepted position.
				target.RightAscension = currentCoords.RightAscension;
				target.Declination = currentCoords.Declination;
			}
		}

		/// <summary>
		/// Does nothing while eGo reports a slew in progress, leaving target unchanged.
		/// </summary>
		public void GoTo(double AR, double DC)
		{
			if (isSync) 
				{
					eGoProgess.Show();
                    if (!eGo.isSlewing)
                    {
						target.RightAscension = AR;
						target.Declination = DC;
						double a = 0, h = 0;
						target.GetHorizontalCoord(ref a, ref h);
						if (h > 0)
						{
							eGo.setTarget(AR, DC);
							eGo.gotoTarget();
							// Setting the source to the target makes the next GoTo start from this
							// position.
							eGo.setSource(AR, DC);
							currentCoords.RightAscension = AR;
							currentCoords.Declination = DC;
						}
						else
						{
							//menor de 0, no se mueve la montura
							target.RightAscension = currentCoords.RightAscension;
							target.Declination = currentCoords.Declination;
						}
					}
				}
				else
				{
					MessageBox.Show("DA1Interface: Can not perform Slew, DA1 needs a startup point, please manual point to a known star and Sync", "MisaLix DA1Interface", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
		}

		/// <summary>
		/// Sends the same pair of bytes ReleaseMove uses for lastKey 1 and 2, then sets the halt
		/// flag on eGo.
		/// </summary>
		public void AbortSlew()
		{
			Console.WriteLine("HALT!... ");
			writeCommand(48);//obligatorio
			writeCommand(69);//obligatorio
						
			eGo.halt = true;
		}

		//Escritura de un comando en el puerto configurado
		public void writeCommand(int command)
		{
			if (serialPort == "test") return;
			try
			{
				// Every byte is preceded by a pause of writeSpeed milliseconds (150 by default),
				// so a Pulse costs at least two such pauses around its duration. Write errors are
				// swallowed, so callers' catch blocks do not see them.
				Thread.Sleep(writeSpeed);
				port.Write(new byte[] {(byte)command},0,1);
				Console.WriteLine("DA1Interface: escrito... " + command);
			}
			catch 
			{}
		}


		private void writeGuideCommand(int command)
		{
			try
			{
				Thread.Sleep(2);
				// Blocks only a second 142 in a row; for example a 143 between two 142s lets both
				// through. Errors are logged to the console and not rethrown.
				if (command != 142 || lastGuideCommand != 142)
				{
					port.Write(new byte[] {(byte)command},0,1);
					lastGuideCommand = command;
					Console.WriteLine("DA1SerialGuider: comando correcto, escrito... " + command);
				}
			}
			catch(Exception )
			{
				Console.WriteLine("Secuencia de comando no correcta...");
			}
		}


		#endregion
	}
}
