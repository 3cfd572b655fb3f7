using System.Drawing;
using System.Resources;

namespace Galdara.ENCAnalyzeTool.Properties
{
    /// <summary>
    /// The program's images, read from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan = new ResourceManager("Galdara.ENCAnalyzeTool.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>The check list's background image (a blank placeholder).</summary>
        internal static Bitmap BlastReg22
        {
            get { return (Bitmap)resourceMan.GetObject("BlastReg22"); }
        }
    }
}
