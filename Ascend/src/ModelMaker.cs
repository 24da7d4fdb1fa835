using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Ascend
{
    public static class ModelMaker
    {
        /// <summary>
        /// A cube of side 1 centred on the origin. Each triangle is wound counter-clockwise seen
        /// from outside, so its front faces out.
        /// </summary>
        public static GeometryModel3D MakeCube(Color color)
        {
            var mesh = new MeshGeometry3D
            {
                Positions = Point3DCollection.Parse("-0.5,-0.5,-0.5 0.5,-0.5,-0.5 0.5,0.5,-0.5 -0.5,0.5,-0.5 -0.5,-0.5,0.5 0.5,-0.5,0.5 0.5,0.5,0.5 -0.5,0.5,0.5"),
                TriangleIndices = Int32Collection.Parse("4 5 6 4 6 7 1 0 3 1 3 2 5 1 2 5 2 6 0 4 7 0 7 3 7 6 2 7 2 3 0 1 5 0 5 4")
            };

            return new GeometryModel3D(mesh, new DiffuseMaterial(new SolidColorBrush(color)));
        }
    }
}
