using System.Collections.Generic;
using Galdara.Geometries;
using Xunit;

namespace Galdara.Tests
{
    public class GeometriesTests
    {
        static IRing Square(params double[] xy)
        {
            IRing ring = new Ring();
            var pts = new List<IPoint>();
            for (int i = 0; i < xy.Length; i += 2) pts.Add(new Point(xy[i], xy[i + 1]));
            ring.AddPoints(pts);
            return ring;
        }

        [Fact]
        public void PointInPolygon_InsideOutsideAndEmptyRing()
        {
            IPolygon poly = new Polygon();
            poly.AddRing(Square(0, 0, 10, 0, 10, 10, 0, 10, 0, 0));
            Assert.True(Point.PointInPolygon(new Point(5, 5), poly));
            Assert.False(Point.PointInPolygon(new Point(15, 5), poly));
            Assert.False(Point.PointInPolygon(new Point(5, 5), new Ring()));
            Assert.False(Point.PointInPolygon(new Point(5, 5), new Polygon()));
        }

        [Fact]
        public void RingArea_SignFollowsOrientation()
        {
            IRing ccw = Square(0, 0, 1, 0, 1, 1, 0, 1, 0, 0);
            Assert.Equal(1.0, ccw.Area(), 9);
            ccw.Reverse();
            Assert.Equal(-1.0, ccw.Area(), 9);
        }

        [Fact]
        public void Multipoint_Extents()
        {
            IMultipoint mp = new Multipoint();
            mp.AddPoints(new List<IPoint> { new Point(3, -2), new Point(-1, 7) });
            mp.AppendPoint(new Point(5, 1));
            Assert.Equal(-1, mp.MinX());
            Assert.Equal(5, mp.MaxX());
            Assert.Equal(-2, mp.MinY());
            Assert.Equal(7, mp.MaxY());
            Assert.True(mp.ContainsPoint(new Point(5, 1)));
        }
    }
}
