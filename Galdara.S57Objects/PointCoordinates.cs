/*
 * Mutable value type for one position; a copy is independent, so changing its fields leaves the
 * source unchanged.
 */
namespace Galdara.S57Objects
{
    public struct PointCoordinates
    {
        public  double x; //longitude
        public double y; //latitude
        public double z;

        public PointCoordinates(double x0, double y0, double z0)
        {
            this.x = x0;
            this.y = y0;
            this.z = z0;
        }
    }
}
