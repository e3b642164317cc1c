using System.Drawing;
using System.Resources;

namespace CS_Trimming_steel_Net_m036.Properties
{
    /// <summary>The plug-in's pictures, read from Resources.resx.</summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("CS_Trimming_steel_Net_m036.Properties.Resources", typeof(Resources).Assembly));

        internal static Bitmap bca => (Bitmap)ResourceManager.GetObject("bca");
        internal static Bitmap bcb => (Bitmap)ResourceManager.GetObject("bcb");
        internal static Bitmap bcc => (Bitmap)ResourceManager.GetObject("bcc");
        internal static Bitmap bcd => (Bitmap)ResourceManager.GetObject("bcd");
    }
}
