using System.Collections.Generic;
using System.Linq;


namespace Galdara.Geometries
{
    /// <summary>
    /// Contract for a point with X and Y and an optional Z. The hasZ flag tells whether Z holds a
    /// real height, so callers check it before reading Z. ID carries the record id, which line
    /// lookups can report back.
    /// </summary>
    public interface IPoint
    {
        // X value of the geometry
        double X { get; set; }

        // Y value of the geometry
        double Y { get; set; }

        // Z value of the geometry
        double Z { get; set; }

        // Does the geometry have a Z value?
        bool hasZ { get; set; }

        // The geometry's unique record id
        uint ID { get; set; }

        /// <summary>
        /// Set the coordinates of the geometry
        /// </summary>
        /// <param name="x">X value</param>
        /// <param name="y">Y value</param>
        void SetCoord(double x, double y);

        /// <summary>
        /// Set the coordinates of the geometry
        /// </summary>
        /// <param name="x">X value</param>
        /// <param name="y">Y value</param>
        /// <param name="z">Z value</param>
        void SetCoord(double x, double y, double z);

        // convenient way to string
        /// <summary>
        /// A Conveniant method to print the point info
        /// </summary>
        string ToString();

        /// <summary>
        /// calculate the minimum distance from this point to a list of lines.
        /// </summary>
        void Point2LineDistance(List<ILine> lstLines, out double distanceSegm, out IPoint pointNearest);

        /// <summary>
        /// calculate the minimum distance from this point to a list of lines.
        /// </summary>
        void Point2LineDistance(List<ILine> lstLines, out double distanceSegm, out IPoint pointNearest, out uint line_rcid);
    }
}
