/*
 * Gives typed access to embedded resources: BackgroundImageLogoSolviVo fetches the named object
 * through one static ResourceManager and casts it to Bitmap.
 */
namespace PelroLix.Properties {
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The program's resources (Resources.resx).
    /// </summary>
    internal class Resources {
        private static ResourceManager resourceManager = new ResourceManager("PelroLix.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap BackgroundImageLogoSolviVo {
            get { return (Bitmap)resourceManager.GetObject("BackgroundImageLogoSolviVo"); }
        }
    }
}
