using System.Drawing;

namespace WelnoDex.Properties
{
    /// <summary>
    ///   Strongly-typed resource class of the master dark button of UCImageControlMin
    ///   (Resources.resx beside this file, embedded as WelnoDex.Properties.Resources).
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
                    resourceMan = new global::System.Resources.ResourceManager("WelnoDex.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap page_video { get { return (Bitmap)ResourceManager.GetObject("page_video"); } }
    }
}
