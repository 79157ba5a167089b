// Stand-in for 3DTools (not served here): a 2-D visual on a 3-D surface, built on WPF's Viewport2DVisual3D.
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace _3DTools
{
    /// <summary>
    /// Shows Visual, interactive, on Geometry (a mesh with texture coordinates). It is a
    /// ModelVisual3D, so its Transform animates under "(ModelVisual3D.Transform)" paths; the work is
    /// done by a Viewport2DVisual3D child. The surface is a white diffuse material hosting the
    /// visual, so the Viewport3D needs a light for it to show.
    /// </summary>
    public class InteractiveVisual3D : ModelVisual3D
    {
        private readonly Viewport2DVisual3D surface = new Viewport2DVisual3D();

        public InteractiveVisual3D()
        {
            var material = new DiffuseMaterial(Brushes.White);
            Viewport2DVisual3D.SetIsVisualHostMaterial(material, true);
            surface.Material = material;
            Children.Add(surface);
        }

        /// <summary>
        /// The 2-D content shown on the surface.
        /// </summary>
        public Visual Visual
        {
            get { return surface.Visual; }
            set { surface.Visual = value; }
        }

        /// <summary>
        /// The surface the visual is mapped onto by its texture coordinates.
        /// </summary>
        public Geometry3D Geometry
        {
            get { return surface.Geometry; }
            set { surface.Geometry = value; }
        }
    }
}
