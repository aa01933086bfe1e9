using System.Drawing;

namespace EQAControls.Properties
{
    /// <summary>
    ///   Strongly-typed resource class of the pad buttons and zoom switch of UCImgCOntainer
    ///   (Resources.resx beside this file, embedded as EQAControls.Properties.Resources).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("EQAControls.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap BtnW { get { return (Bitmap)ResourceManager.GetObject("BtnW"); } }
        internal static Bitmap BtnN { get { return (Bitmap)ResourceManager.GetObject("BtnN"); } }
        internal static Bitmap BtnS { get { return (Bitmap)ResourceManager.GetObject("BtnS"); } }
        internal static Bitmap BtnE { get { return (Bitmap)ResourceManager.GetObject("BtnE"); } }
        internal static Bitmap zoom { get { return (Bitmap)ResourceManager.GetObject("zoom"); } }
    }
}
