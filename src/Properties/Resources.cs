// Stands in for the generated Properties.Resources: the gauge's art is missing, so each image is a
// blank placeholder PNG beside this file, embedded in the assembly.
using System.Drawing;

namespace DaldaDor.Properties
{
    /// <summary>
    /// The images that Gauge draws, read from the PNGs embedded in the assembly.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The dial background, 250 x 250.
        /// </summary>
        internal static Image cadran { get { return Load("cadran"); } }

        /// <summary>
        /// The needle cap, 50 x 50.
        /// </summary>
        internal static Image capac { get { return Load("capac"); } }

        /// <summary>
        /// The needle.
        /// </summary>
        internal static Image ac { get { return Load("ac"); } }

        /// <summary>
        /// The needle's shadow.
        /// </summary>
        internal static Image ac_shadow { get { return Load("ac_shadow"); } }

        private static Image Load(string name)
        {
            // The stream stays open: GDI+ reads from it for as long as the image lives.
            return Image.FromStream(typeof(Resources).Assembly.GetManifestResourceStream("DaldaDor.Properties." + name + ".png"));
        }
    }
}
