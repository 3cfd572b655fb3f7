using System.Collections.Generic;
using Galdara.Geometries;
using Xunit;

namespace Galdara.Tests
{
    public class GeometriesTests
    {
        /// <summary>
        /// Takes x, y pairs. The caller repeats the first point to close the ring.
        /// </summary>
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
            // An empty ring and an empty polygon contain no point.
            Assert.False(Point.PointInPolygon(new Point(5, 5), new Ring()));
            Assert.False(Point.PointInPolygon(new Point(5, 5), new Polygon()));
            // (2, 2) lies on the extension of the notch's slanted edge, inside the polygon
            Assert.True(Point.PointInPolygon(new Point(2, 2), Square(0, 0, 10, 0, 10, 10, 5, 5, 0, 10, 0, 0)));
        }

        [Fact]
        public void Lines_IntersectMergeAndPairEnds()
        {
            // y = x and y = 0.5x + 1 meet at (2, 2).
            Line.LineIntersection(new Line(new Point(0, 0), new Point(4, 4)), new Line(new Point(0, 1), new Point(4, 3)), out IPoint pi);
            Assert.Equal(2.0, pi.Y, 9);
            Line.LineIntersection(new Line(new Point(0, 0), new Point(2, 2)), new Line(new Point(0, 2), new Point(2, 0)), out pi);
            Assert.Equal(1.0, pi.X, 9);
            Assert.Equal(1.0, pi.Y, 9);

            // The pieces share (0, 1) though given in reverse order. The merge spans 0 to 3,
            // length 3.
            Assert.True(Line.MergedLine(new Line(new Point(0, 1), new Point(0, 3)), new Line(new Point(0, 0), new Point(0, 1)), out ILine merged));
            Assert.Equal(3.0, merged.Length(), 9);

            // the reversed pairing (1 and 6.7) beats both forward distances (5 and 10.05)
            Line.DistBetweenLineEndPoints(new Line(new Point(0, 0), new Point(10, 0)), new Line(new Point(4, 3), new Point(0, 1)), true, out double d1, out double d2);
            Assert.Equal(1.0, d1, 9);
            Assert.Equal(System.Math.Sqrt(45), d2, 9);
        }

        [Fact]
        public void Points_KeepTheirOwnIdAndZ_AndCompareWithNull()
        {
            // The third argument's type picks the overload: a uint sets the ID and leaves hasZ
            // false, while a double sets Z.
            Point first = new Point(1, 2, 7u);
            Point flat = new Point(3, 4, 9u);
            Point deep = new Point(1, 2, 5.0);
            Assert.Equal(7u, first.ID);
            Assert.False(flat.hasZ);
            Assert.True(deep.hasZ);
            // Comparing with another type returns false instead of throwing.
            Assert.False(first.Equals("1 2"));
            // The overloaded == and != must accept null operands without throwing.
            Point none = null;
            Assert.True(none == null);
            Assert.True(first != null);
        }

        [Fact]
        public void Collections_InsertCloseAreaAndHull()
        {
            LineString ls = new LineString();
            ls.AddPoints(new List<IPoint> { new Point(0, 0), new Point(1, 0), new Point(2, 0) });
            // Inserting puts the point before the current one at that index. An index equal to the
            // count appends, as with 4 here.
            ls.InsertPoint(2, new Point(1.5, 0));
            ls.InsertPoint(4, new Point(3, 0));
            Assert.Equal(new[] { 0, 1, 1.5, 2, 3 }, ls.ToPointCollection().ConvertAll(p => p.X));

            // (1, 0) is given twice. Removing duplicates keeps the repeated closing point, leaving
            // 5.
            IRing ring = Square(0, 0, 1, 0, 1, 0, 1, 1, 0, 1, 0, 0);
            ring.RemoveDuplicates();
            Assert.Equal(5, ring.Count());
            Assert.Equal(1.0, ring.Area(), 9);

            IPolygon poly = new Polygon();
            poly.AddRing(Square(0, 0, 10, 0, 10, 10, 0, 10, 0, 0));
            Assert.Equal(100.0, ((IArea)poly).Area(), 9);

            // (2, 1) lies inside the square of the other four points, so the hull is just the
            // corners.
            List<IPoint> hull = Multipoint.convexHull(new List<IPoint> { new Point(0, 0), new Point(2, 1), new Point(4, 0), new Point(4, 4), new Point(0, 4) }, false);
            Assert.Equal(4, hull.Count);
            Assert.DoesNotContain(hull, p => p.X == 2);
        }

        [Fact]
        public void RingArea_SignFollowsOrientation()
        {
            // Area is signed: counter-clockwise order gives +1 and clockwise gives -1, so callers
            // needing size must take the absolute value.
            IRing ccw = Square(0, 0, 1, 0, 1, 1, 0, 1, 0, 0);
            Assert.Equal(1.0, ccw.Area(), 9);
            ccw.Reverse();
            Assert.Equal(-1.0, ccw.Area(), 9);
        }

        [Fact]
        public void Multipoint_Extents()
        {
            // Extents cover points from both AddPoints and AppendPoint.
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
