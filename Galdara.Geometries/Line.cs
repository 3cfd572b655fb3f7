/*
 * Holds a two-point segment with an ID and a free-form tag, plus static helpers that compare,
 * intersect, overlap, merge and orient segments given as ILine. Intersection runs in two stages:
 * SegmentIntersectionBase solves the crossing from direction vectors and checks that it lies on
 * both segments, then SegmentIntersection and LineIntersection drop pairs meeting at under half a
 * degree, as measured by GetIntersectionAngle from GetSlope values. GetSlope, IdenticalSlope and
 * LineIntersection give every vertical line the slope 1.0E+10. IdenticalSlope, Equals and the
 * zero-distance tests in LineOverlap compare with exact ==. Lines hold point references, so a copy
 * made with the ILine constructor can be reversed without touching the source line.
 */
namespace Galdara.Geometries
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class Line : IEquatable<Line>, ILine
    {
        /// <summary>
        /// Degree-to-radian factor; the half-degree intersection threshold is built from it, 0.5 *
        /// π/180 ≈ 0.00873 rad.
        /// </summary>
        const double cAng2Rad = (Math.PI / 180.0);
        const double cRad2Ang = 180.0 / Math.PI;

        const double cAngeIntersect = 0.5;

        /// <summary>
        /// End points are held by reference, not copied, so moving a shared IPoint moves every line
        /// holding it.
        /// </summary>
        IPoint m_pnt1;
        IPoint m_pnt2;
        uint m_id;
        /// <summary>
        /// Caller-owned payload; it takes no part in Equals, GetHashCode or ToString.
        /// </summary>
        object m_tag = null;

        public Line()
        {
        }


        public Line(IPoint pnt1, IPoint pnt2)
        {
            m_pnt1 = pnt1;
            m_pnt2 = pnt2;
        }


        public Line(IPoint pnt1, IPoint pnt2, uint id)
        {
            m_pnt1 = pnt1;
            m_pnt2 = pnt2;
            m_id = id;
        }


        /// <summary>
        /// Copies the end-point references and the ID but not Tag; the new line shares the same
        /// IPoint objects as the source.
        /// </summary>
        public Line(ILine line)
        {
            m_pnt1 = line.FromPoint;
            m_pnt2 = line.ToPoint;
            m_id = line.ID;
        }


        public IPoint FromPoint
        {
            get { return m_pnt1; }
            set { m_pnt1 = value; }
        }

        public IPoint ToPoint
        {
            get { return m_pnt2; }
            set { m_pnt2 = value; }
        }


        public uint ID
        {
            get { return m_id;}
            set { m_id = value; }
        }

        public object Tag
        {
            get { return m_tag;}
            set { m_tag = value;}
        }


        /// <summary>
        /// Formats as "x1, y1 -&gt; x2, y2 ID=id" with current-culture number formatting, e.g. "0,
        /// 0 -&gt; 3, 4 ID=7"; throws if either end point is null.
        /// </summary>
        public override string ToString()
        {
            string s = m_pnt1.X.ToString() + ", " +
                m_pnt1.Y.ToString() + " -> " +
                m_pnt2.X.ToString() + ", " +
                m_pnt2.Y.ToString() + " ID=" +
                m_id;

            return s;
        }


        /// <summary>
        /// XOR of the four coordinate hashes, which matches Equals because both use the same
        /// coordinates. Since XOR ignores order, a line and its reverse share a hash even though
        /// Equals treats them as different.
        /// </summary>
        public override int GetHashCode()
        {
            int k = m_pnt1.X.GetHashCode() ^
                m_pnt1.Y.GetHashCode() ^
                m_pnt2.X.GetHashCode() ^
                m_pnt2.Y.GetHashCode();

            return k;
        }


        /// <summary>
        /// Only Line instances can be equal; null or an ILine of another type gives false. ID and
        /// Tag are ignored and direction matters: (0,0)-&gt;(1,1) does not equal (1,1)-&gt;(0,0).
        /// </summary>
        public override bool Equals(object obj)
        {
            Line l2 = obj as Line;
            if (l2 == null)
                return false;

            bool b = l2.FromPoint.X == FromPoint.X &&
                l2.FromPoint.Y == FromPoint.Y &&
                l2.ToPoint.X == ToPoint.X &&
                l2.ToPoint.Y == ToPoint.Y;

            return b;
        }


        #region IEquatable<Line> members

        /// <summary>
        /// Same coordinate-by-coordinate test as Equals(object), reached through the typed
        /// interface used by generic collections.
        /// </summary>
        public bool Equals(Line other)
        {
            if (m_pnt1.X == other.FromPoint.X &&
                m_pnt1.Y == other.FromPoint.Y &&
                m_pnt2.X == other.ToPoint.X &&
                m_pnt2.Y == other.ToPoint.Y)
            {
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Find middle point of this line.
        /// </summary>
        /// <returns></returns>
        public IPoint MiddlePoint()
        {
            // Averages each coordinate into a new Point, e.g. (0,0) and (4,2) give (2,1); the end
            // points are not changed.
            IPoint pm = new Point();
            pm.X = (m_pnt1.X + m_pnt2.X) / 2.0;
            pm.Y = (m_pnt1.Y + m_pnt2.Y) / 2.0;

            return pm;
        }

        
        /// <summary>
        /// Length of this line.
        /// </summary>
        /// <returns></returns>
        public double Length()
        {
            // Euclidean distance between the ends, e.g. (0,0)->(3,4) gives 5; a zero-length line
            // gives 0.
            double dC = Math.Sqrt((m_pnt1.X - m_pnt2.X) * (m_pnt1.X - m_pnt2.X) +
                (m_pnt1.Y - m_pnt2.Y) * (m_pnt1.Y - m_pnt2.Y));

            return dC;
        }
        /// <summary>
        /// Calculate intersection between line1 and line2.
        /// </summary>
        public static void LineIntersection(ILine line1, ILine line2, out IPoint pi)
        {
            // Treats both lines as infinite, so the result may fall outside either segment. Lines
            // meeting at under 0.5° yield null before any solving; this includes parallel lines
            // and any two vertical lines, whose atan slopes match.
            const double cANG = 0.5 * cAng2Rad;
            double ang1, ang2;
            double ang = GetIntersectionAngle(line1, line2, out ang1, out ang2);
            if (ang < cANG)
            {
                pi = null;
                return;
            }
            double X1 = line1.FromPoint.X;
            double Y1 = line1.FromPoint.Y;
            double X2 = line1.ToPoint.X;
            double Y2 = line1.ToPoint.Y;
            double X3 = line2.FromPoint.X;
            double Y3 = line2.FromPoint.Y;
            double X4 = line2.ToPoint.X;
            double Y4 = line2.ToPoint.Y;

            double A1, A2, B1, B2, C1, C2;
            // Cross product of the direction vectors; zero means parallel lines or a zero-length
            // line, and pi is returned as null.
            double temp = (Y2 - Y1) * (X4 - X3) - (Y4 - Y3) * (X2 - X1);
            if (temp == 0.0)
            {
                pi = null;
                return;
            }
            // *** Compute slopes

            if (X2 - X1 != 0)
            {
                B1 = (Y2 - Y1) / (X2 - X1);
            }
            else
            {
                B1 = 1.0E+10;   // infinity
            }

            if (X4 - X3 != 0.0)
            {
                B2 = (Y4 - Y3) / (X4 - X3);
            }
            else
            {
                B2 = 1.0E+10;   // infinity
            }

            // ***

            A1 = B1;
            // Rewrites each line as A·x + B·y + C = 0, with A the slope and B = -1, so C is the
            // y-intercept y - slope·x.
            A2 = B2;
            B1 = -1.0;
            B2 = -1.0;
            C1 = Y1 - A1 * X1;
            C2 = Y3 - A2 * X3;

            // Cramer's rule on the two line equations; with B = -1 this reduces to x = (C1 - C2) /
            // (A2 - A1). E.g. (0,0)->(2,2) gives A1=1, C1=0 and (0,2)->(2,0) gives A2=-1, C2=2, so
            // x = -2 / -2 = 1 and y = 1.
            var pd = 1.0 / (A1 * B2 - A2 * B1);
            var x = (B1 * C2 - B2 * C1) * pd;

            // y from the line equation of a line that is not vertical.
            var y = (X2 - X1 != 0) ? A1 * x + C1 : A2 * x + C2;
            pi = new Point(x, y);
        }



        /// <summary>
        /// Test if the given point is inside one segment.
        /// </summary>
        /// <param name="P"></param>
        /// <param name="S"></param>
        /// <returns></returns>
        public static int InSegment(IPoint P, ILine S)
        {
            // Returns 1 or 0 rather than bool. Only axis-parallel segments are tested, and only
            // along their own axis: P.Y is not compared for a horizontal segment, nor P.X for a
            // vertical one. A sloped segment returns 0, and a zero-length segment takes the
            // vertical branch.
            if (S.FromPoint.X != S.ToPoint.X)
            {    // S is not vertical
                if (S.FromPoint.Y != S.ToPoint.Y)
                {
                    return 0; // cp is not horizontal nor vertical line
                }

                // Both orderings are tried so the test works whichever end has the smaller
                // coordinate; the range includes the ends.
                if ((S.FromPoint.X <= P.X) && (P.X <= S.ToPoint.X))
                {
                    return 1;
                }

                if ((S.FromPoint.X >= P.X) && (P.X >= S.ToPoint.X))
                {
                    return 1;
                }
            }
            else
            {     // S is vertical, so test y  coordinate
                if ((S.FromPoint.Y <= P.Y) && (P.Y <= S.ToPoint.Y))
                {
                    return 1;
                }

                if ((S.FromPoint.Y >= P.Y) && (P.Y >= S.ToPoint.Y))
                {
                    return 1;
                }
            }

            return 0;
        }  


        /// <summary>
        /// Find intersection point between segments.
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static IPoint SegmentIntersectionBase(ILine line1, ILine line2)
        {
            // Returns the crossing point of two finite segments, or null when they are parallel or
            // collinear or do not reach each other. Touching at an end point counts as crossing.
            // Unlike SegmentIntersection, no minimum angle applies.
            double dx1, dy1, dx2, dy2, bunbo;
            double dx21, dy21, ac, acbd, r1, r2;

            IPoint p0 = line1.FromPoint;
            IPoint p1 = line1.ToPoint;
            IPoint p2 = line2.FromPoint;
            IPoint p3 = line2.ToPoint;

            // S1 path vector
            dx1 = p1.X - p0.X; // x(1) - x(0)
            dx2 = p3.X - p2.X; // x(3) - x(2)

            dy1 = p1.Y - p0.Y; // y(1) - y(0)
            dy2 = p3.Y - p2.Y; // y(3) - y(2)

            dx21 = p0.X - p2.X; // x(0) - x(2)
            dy21 = p0.Y - p2.Y; // y(0) - y(2)

            double s1_pathL = Math.Sqrt(dx1 * dx1 + dy1 * dy1);
            double s2_pathL = Math.Sqrt(dx2 * dx2 + dy2 * dy2);
            double ps = dx1 * dx2 + dy1 * dy2;

            // Cosine of the angle between the direction vectors; exactly ±1 means parallel. A
            // zero-length segment gives 0/0 = NaN here, which fails this test, and is then caught
            // by bunbo being zero.
            double cos = ps / (s1_pathL * s2_pathL);
            if (Math.Abs(cos) == 1.0)
            {
                return null;
            }

            // 2D cross product of the two direction vectors, used as the denominator of the
            // parameter along segment 1.
            bunbo = dy2 * dx1 - dx2 * dy1;
            if (bunbo == 0.0)
            {
                return null;
            }

            IPoint p = new Point(0.0, 0.0);
            // ac is the parameter t in p = p0 + t·d1, from solving p0 + t·d1 = p2 + s·d2. E.g.
            // (0,0)->(2,0) against (1,-1)->(1,1): d1=(2,0), d2=(0,2), (dx21,dy21)=(-1,1), bunbo=4,
            // ac=(0·1 - 2·(-1))/4 = 0.5, so p=(1,0).
            ac = (dx2 * dy21 - dy2 * dx21) / bunbo;
            p.X = p0.X + ac * dx1;
            p.Y = p0.Y + ac * dy1;

            // check point on both segments
            dx1 = p.X - p0.X; // x(p) - x(0)
            dx2 = p.X - p1.X; // x(p) - x(1)
            dy1 = p.Y - p0.Y; // y(p) - y(0)
            dy2 = p.Y - p1.Y; // y(p) - y(1)
            // acbd is |p-p0| + |p-p1|. By the triangle inequality it equals segment 1's length
            // only when p lies between p0 and p1; otherwise it is larger.
            acbd = Math.Sqrt(dx1 * dx1 + dy1 * dy1) + Math.Sqrt(dx2 * dx2 + dy2 * dy2);

            dx1 = p.X - p2.X; // x(p) - x(2)
            dx2 = p.X - p3.X; // x(p) - x(3)
            dy1 = p.Y - p2.Y; // y(p) - y(2)
            dy2 = p.Y - p3.Y; // y(p) - y(3)

            r1 = Math.Sqrt(dx1 * dx1 + dy1 * dy1);
            r2 = Math.Sqrt(dx2 * dx2 + dy2 * dy2);
            // r2 now holds the same end-distance sum for segment 2, which is compared with
            // s2_pathL below.
            r2 = r1 + r2;

            // Absolute tolerance of 1e-9 in coordinate units, absorbing rounding in the computed
            // p. In the example both sums are 1 + 1 = 2, equal to both lengths, so (1,0) is
            // returned.
            const double cTol = 0.000000001;
            if (Math.Abs(s1_pathL - acbd) > cTol || Math.Abs(s2_pathL - r2) > cTol)
            {
                return null;
            }

            return p;
        }


        /// <summary>
        /// Find intersection point between segments.
        /// If angle between them is too small, then return null.
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static IPoint SegmentIntersection(ILine line1, ILine line2)
        {
            // Filters SegmentIntersectionBase by angle, dropping a crossing whose lines meet at
            // under 0.5°; the angle is measured only when a crossing was found.
            IPoint pi = Line.SegmentIntersectionBase(line1, line2);

            if (pi != null )
            {
                const double cANGEINTERSECT = 0.5 * cAng2Rad;

                double ang1, ang2;
                // The angle comes from atan of each GetSlope, so it lies in [0, π/2] whatever the
                // segments' directions.
                double ang = Line.GetIntersectionAngle(line1, line2, out ang1, out ang2);
                if (ang < cANGEINTERSECT)
                    return null;
            }

            return pi;
        }


        /// <summary>
        /// Returns angle between 2 lines and slopes.
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="ang1"></param>
        /// <param name="ang2"></param>
        /// <returns></returns>
        public static double GetIntersectionAngle(ILine line1, ILine line2, out double ang1, out double ang2)
        {
            // Returns the acute angle between the lines in radians, from 0 to π/2. ang1 and ang2
            // are each line's own angle, atan of its slope, in (-π/2, π/2). A vertical line's
            // slope of 1.0E+10 puts its angle just under π/2.
            double slope1 = line1.GetSlope();
            double slope2 = line2.GetSlope();

            ang1 = Math.Atan(slope1);
            ang2 = Math.Atan(slope2);

            double ang = 0.0;
            // Math.Sign of 0 is 0, so a horizontal line counts as opposite in sign to any sloped
            // one and takes this branch, where |0 - a| = |a| is already correct.
            if (Math.Sign(ang1) != Math.Sign(ang2))
            {
                // tilt in opposite direction
                ang = Math.Abs(ang1 - ang2);
                // Differences above π/2 are folded to the acute angle. E.g. slopes 5 and -5: atan
                // gives ±1.373, the difference is 2.747, folded to π - 2.747 ≈ 0.395.
                if (ang > Math.PI / 2.0)
                    ang = Math.PI - ang;
            }
            else
            {
                // With the same sign, the angle is the difference of the magnitudes, e.g. slopes 1
                // and 3 give |0.785 - 1.249| ≈ 0.464.
                ang = Math.Abs(Math.Abs(ang1) - Math.Abs(ang2));
            }

            return ang;
        }


        /// <summary>
        /// Get overlapped portion of two lines.
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="lineOverlap"></param>
        public static void LineOverlap(ILine line1, ILine line2, out ILine lineOverlap)
        {
            // Tries cases in order and stops at the first match: identical lines, shared From,
            // shared To, shared ends after optional reversal, then one line lying wholly on the
            // other. The result is a new Line with ID 0, or null when no case matches.
            bool bReverse;

            lineOverlap = null;

            // Equal slope, compared exactly, is the only gate here; lines with the same slope but
            // a different offset pass it.
            if (!Line.IdenticalSlope(line1, line2))
            {
                return;        // lines are not collinear
            }

            bool b = Line.IdenticalLines(line1, line2, out bReverse);
            if (b)
            {
                lineOverlap = new Line(line1);
                lineOverlap.ID = 0;
                return;   // 2 lines have same points
            }

            // Shared start: the shorter line is the overlap, e.g. (0,0)->(5,0) and (0,0)->(3,0)
            // give (0,0)->(3,0). The match is decided by the points' Equals.
            if (line1.FromPoint.Equals(line2.FromPoint))
            {
                if (line1.Length() < line2.Length())
                {
                    lineOverlap = new Line(line1);
                }
                else
                {
                    lineOverlap = new Line(line2);
                }

                lineOverlap.ID = 0;
                return;
            }

            if (line1.ToPoint.Equals(line2.ToPoint))
            {
                if (line1.Length() < line2.Length())
                {
                    lineOverlap = new Line(line1);
                }
                else
                {
                    lineOverlap = new Line(line2);
                }

                lineOverlap.ID = 0;
                return;

            }
            // one end to another
            ILine line2int = new Line(line2);

            if (bReverse)
            {
                line2int.Reverse();
            }

            if (line1.FromPoint.Equals(line2int.FromPoint))
            {
                if (line1.Length() < line2int.Length())
                {
                    lineOverlap = new Line(line1);
                }
                else
                {
                    lineOverlap = new Line(line2int);
                }

                lineOverlap.ID = 0;
                return;
            }

            if (line1.ToPoint.Equals(line2int.ToPoint))
            {
                if (line1.Length() < line2int.Length())
                {
                    lineOverlap = new Line(line1);
                }
                else
                {
                    lineOverlap = new Line(line2int);
                }

                lineOverlap.ID = 0;
                return;
            }

            // one segment can be completely embedded in another
            double dist;
            double distF;
            IPoint pi;

            // Line1 lies on line2 when PointLineDistance reports exactly 0 for both of its ends.
            Point.PointLineDistance(line1.FromPoint, line2, out dist, out pi);
            IPoint piF;
            Point.PointLineDistance(line1.ToPoint, line2,  out distF, out piF);

            if (dist == 0.0 && distF == 0.0)
            {
                lineOverlap = new Line(line1);
                lineOverlap.ID = 0;
                return;
            }

            // The reverse test: line2 lying on line1.
            Point.PointLineDistance(line2.FromPoint, line1, out dist, out pi);
            Point.PointLineDistance(line2.ToPoint, line1, out distF, out piF);
            if (dist == 0.0 && distF == 0.0)
            {
                lineOverlap = new Line(line2);
                lineOverlap.ID = 0;
                return;
            }
        }


        /// <summary>
        /// Distance between end points of 2 given lines.
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="dist1"></param>
        /// <param name="dist2"></param>
        public static void DistBetweenLineEndPoints(ILine line1, ILine line2, out double dist1, out double dist2)
        {
            // Pairs ends by position, From with From and To with To, without trying the reverse
            // pairing; e.g. (0,0)->(10,0) against (0,1)->(10,1) gives 1 and 1.
            IPoint p1 = line1.FromPoint;
            IPoint p2 = line1.ToPoint;
            IPoint p3 = line2.FromPoint;
            IPoint p4 = line2.ToPoint;

            dist1 = Math.Sqrt((p1.X - p3.X) * (p1.X - p3.X) + (p1.Y - p3.Y) * (p1.Y - p3.Y));
            dist2 = Math.Sqrt((p2.X - p4.X) * (p2.X - p4.X) + (p2.Y - p4.Y) * (p2.Y - p4.Y));
        }


        /// <summary>
        /// Find smallest distance bwtween the end points of 2 lines. bMinDist = true.
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="bMinDist"></param>
        /// <param name="dist1"></param>
        /// <param name="dist2"></param>
        public static void DistBetweenLineEndPoints(ILine line1, ILine line2, bool bMinDist, out double dist1, out double dist2)
        {
            IPoint p1 = line1.FromPoint;
            IPoint p2 = line1.ToPoint;
            IPoint p3 = line2.FromPoint;
            IPoint p4 = line2.ToPoint;

            double dist1a = Math.Sqrt((p1.X - p3.X) * (p1.X - p3.X) + (p1.Y - p3.Y) * (p1.Y - p3.Y));
            double dist2a = Math.Sqrt((p2.X - p4.X) * (p2.X - p4.X) + (p2.Y - p4.Y) * (p2.Y - p4.Y));

            dist1 = dist1a;
            dist2 = dist2a;

            // Also pairs From with line2's To, and To with line2's From, by measuring against a
            // reversed copy, so line2 itself is unchanged. E.g. (0,0)->(10,0) and (10,1)->(0,1):
            // the forward distances are √101 ≈ 10.05 each, the reversed ones 1 and 1, so 1 and 1
            // are returned.
            if (bMinDist)
            {
                ILine line2rev = new Line(line2);
                line2rev.Reverse();

                IPoint p3r = line2rev.FromPoint;
                IPoint p4r = line2rev.ToPoint;

                double dist1b = Math.Sqrt((p1.X - p3r.X) * (p1.X - p3r.X) + (p1.Y - p3r.Y) * (p1.Y - p3r.Y));
                double dist2b = Math.Sqrt((p2.X - p4r.X) * (p2.X - p4r.X) + (p2.Y - p4r.Y) * (p2.Y - p4r.Y));

                // The reversed pairing is kept only if both of its distances beat the forward ones.
                if (dist1b < dist1a && dist2b < dist2a)    // reversed order was better
                {
                    dist1 = dist1b;
                    dist2 = dist2b;
                }
            }
        }


        /// <summary>
        /// Distances between the end points of 2 lines along the axis that line1 runs on: X when it
        /// is wider than high, else Y. curCompr hands back that axis' comparer (pcX or pcY, made
        /// when null). bSortEnds orders both lines' end points along the axis first, so the ends
        /// pair up whatever the lines' directions; bAlongAxis measures only the axis component,
        /// else the plain distance. dist1 pairs the first ends, dist2 the last ends.
        /// </summary>
        public static void DistBetweenLineEndPoints(ILine line1, ILine line2, ref PointComparerX pcX, ref PointComparerY pcY,
            out IComparer<IPoint> curCompr, out double dist1, out double dist2, bool bSortEnds, bool bAlongAxis)
        {
            // The ref parameters hand the created comparers back, so later calls with the same
            // variables reuse them.
            if (pcX == null) pcX = new PointComparerX();
            if (pcY == null) pcY = new PointComparerY();
            // Ties go to X: a 45° line such as (0,0)->(3,3) uses the X axis, while (0,0)->(1,4)
            // uses Y.
            bool bAxisX = Math.Abs(line1.ToPoint.X - line1.FromPoint.X) >= Math.Abs(line1.ToPoint.Y - line1.FromPoint.Y);
            curCompr = bAxisX ? (IComparer<IPoint>)pcX : pcY;

            List<IPoint> ends1 = new List<IPoint> { line1.FromPoint, line1.ToPoint };
            List<IPoint> ends2 = new List<IPoint> { line2.FromPoint, line2.ToPoint };
            if (bSortEnds)
            {
                ends1.Sort(curCompr);
                ends2.Sort(curCompr);
            }

            if (bAlongAxis)
            {
                // E.g. along X, ends (0,0),(4,1) and (1,5),(6,5) give dist1 = 1 and dist2 = 2,
                // whatever the gaps in Y.
                dist1 = bAxisX ? Math.Abs(ends1[0].X - ends2[0].X) : Math.Abs(ends1[0].Y - ends2[0].Y);
                dist2 = bAxisX ? Math.Abs(ends1[1].X - ends2[1].X) : Math.Abs(ends1[1].Y - ends2[1].Y);
            }
            else
            {
                dist1 = Point.Distance(ends1[0], ends2[0]);
                dist2 = Point.Distance(ends1[1], ends2[1]);
            }
        }


        /// <summary>
        /// Returns slope of this line.
        /// </summary>
        /// <returns></returns>
        public double GetSlope()
        {
            // Rise over run, e.g. (0,0)->(2,1) gives 0.5, and swapping the ends gives the same
            // value. Every vertical line, and any zero-length line, gets 1.0E+10 whichever way it
            // points.
            double slope = 0.0;
            if (m_pnt2.X - m_pnt1.X != 0.0)
            {
                slope = (m_pnt2.Y - m_pnt1.Y) / (m_pnt2.X - m_pnt1.X);
            }
            else
            {
                slope = 1.0E+10; // infinity
            }

            return slope;
        }


        /// <summary>
        /// Compare lines for same order of points, or reversed.
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="bReverse"></param>
        /// <returns></returns>
        public static bool IdenticalLines(ILine line1, ILine line2, out bool bReverse)
        {
            // True with bReverse false when the lines match in order, true with bReverse true when
            // line1 matches a reversed copy of line2, otherwise false. Matching goes through
            // Equals, so coordinates must be exactly equal.
            bool b = true;
            bReverse = false;

            if (!line1.Equals(line2))   // Equals checks also line coordinates
            {
                // Reverse swaps only the copy's point references, so line2 keeps its direction.
                ILine l2r = new Line(line2);   // duplicate line2
                l2r.Reverse();

                if (line1.Equals(l2r))
                {
                    bReverse = true;
                }
                else
                {
                    b = false;
                }
            }

            return b;
        }

        /// <summary>
        /// Compare slopes of lines, determine if they are equal.
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static bool IdenticalSlope(ILine line1, ILine line2)
        {
            // Same slope rule as GetSlope, computed from the ILine end points and compared with
            // exact ==. (0,0)->(1,3) and (5,5)->(6,8) match, slopes that differ only by rounding
            // do not, and any two vertical lines match.
            bool b = true;

            double slope1;
            if (line1.ToPoint.X - line1.FromPoint.X != 0.0)
            {
                slope1 = (line1.ToPoint.Y - line1.FromPoint.Y) / (line1.ToPoint.X - line1.FromPoint.X);
            }
            else
            {
                slope1 = 1.0E+10; // infinity
            }

            double slope2;
            if (line2.ToPoint.X - line2.FromPoint.X != 0.0)
            {
                slope2 = (line2.ToPoint.Y - line2.FromPoint.Y) / (line2.ToPoint.X - line2.FromPoint.X);
            }
            else
            {
                slope2 = 1.0E+10; // infinity
            }

            if (slope1 != slope2)
            {
                b = false;
            }

            return b;
        }


        public static void LinesTouchAtPoint(ILine l1, ILine l2, out IPoint pt)
        {
            // pt is set only when PointLineDistance hands back equal points, by Equals, for both
            // ends of l1 against l2; otherwise pt stays null. The distances themselves are not
            // compared.
            pt = null;

            IPoint p1 = l1.FromPoint;
            IPoint p2 = l1.ToPoint;
            IPoint pi1 = null;
            IPoint pi2 = null;

            double dist;
            Geometries.Point.PointLineDistance(p1, l2, out dist, out pi1);

            double distf;
            Geometries.Point.PointLineDistance(p2, l2, out distf, out pi2);

            if (pi1.Equals(pi2))
            {
                pt = pi1;
            }
        }


        /// <summary>
        /// Does not check that the lines are collinear or touching. Two parallel separate lines
        /// still merge into one spanning the leftmost and rightmost points (lowest and highest for
        /// vertical lines).
        /// </summary>
        public static bool MergedLine(ILine l1, ILine l2, out ILine lm)
        {
            // Returns false with lm null when the slopes differ; otherwise it always returns true.
            lm = null;
            if (!IdenticalSlope(l1, l2))
            {
                return false;   // not cp lines
            }

            List<IPoint> points = new List<IPoint>() { l1.FromPoint, l1.ToPoint, l2.FromPoint, l2.ToPoint };
            // The first point with the smallest X and the first with the largest X become the
            // ends. E.g. (0,0)->(2,2) with (1,1)->(3,3) gives (0,0)->(3,3), and lm shares those
            // point objects with the input lines.
            double xmin = points.Min(p => p.X);
            var pMin = points.Find(p => p.X == xmin);
            double xmax = points.Max(p => p.X);
            var pMax = points.Find(p => p.X == xmax);
            // When all four X values are equal the lines are vertical, so the extremes are taken
            // on Y instead.
            if (xmin == xmax)
            {
                pMin = points.Find(p => p.Y == points.Min(q => q.Y));
                pMax = points.Find(p => p.Y == points.Max(q => q.Y));
            }
            lm = new Line(pMin, pMax);

            return true;
        }


        public void Reverse()
        {
            // Swaps the end-point references; the points' coordinates are not altered.
            IPoint pt = m_pnt1;
            m_pnt1 = this.m_pnt2;
            m_pnt2 = pt;
        }


        public static void OrderAscX(List<ILine> lstL)
        {
            // Reverses lines in place so each runs left to right; vertical lines, which have no X
            // to order by, run bottom to top. The order of the list itself is unchanged.
            foreach (var l in lstL)
            {
                if (l.FromPoint.X == l.ToPoint.X && l.FromPoint.Y > l.ToPoint.Y)
                {
                    l.Reverse();
                }
                if (l.FromPoint.X > l.ToPoint.X)
                {
                    l.Reverse();
                }
            }
        }


        public static void OrderAscX(List<ILine> lstL, out IPoint pFirst, out int idxFirstSegm)
        {
            foreach (var l in lstL)
            {
                if (l.FromPoint.X == l.ToPoint.X && l.FromPoint.Y > l.ToPoint.Y)
                {
                    l.Reverse();
                }
                if (l.FromPoint.X > l.ToPoint.X)
                {
                    l.Reverse();
                }
            }

            // Finds the segment whose From point has the smallest X after orientation, and the
            // first one wins ties because the test is strict. With one segment, its From point and
            // index 0 are returned directly; an empty list throws at lstL[0].
            idxFirstSegm = 0;
            double minX = double.MaxValue;   // find left most point coordinate
            pFirst = lstL[0].FromPoint;
            if (lstL.Count > 1)
            {
                for (int i = 0; i < lstL.Count; i++)
                {
                    var l = lstL[i];
                    if (l.FromPoint.X < minX)
                    {
                        minX = l.FromPoint.X;
                        pFirst = lstL[i].FromPoint;
                        idxFirstSegm = i;
                    }
                }
            }
        }


        #region Order

        public static void OrderAscY(List<ILine> lstL)
        {
            // Mirror of OrderAscX: each line runs bottom to top, and horizontal lines, which have
            // no Y to order by, run left to right.
            foreach (var l in lstL)
            {
                // swap coordinates as well
                if (l.FromPoint.Y == l.ToPoint.Y && l.FromPoint.X > l.ToPoint.X)
                {
                    l.Reverse();
                }
                else if (l.FromPoint.Y > l.ToPoint.Y)
                {
                    l.Reverse();
                }
            }
        }

        public static void OrderAscY(List<ILine> lstL, out IPoint pFirst, out int idxFirstSegm)
        {
            foreach (var l in lstL)
            {
                // swap coordinates as well
                if (l.FromPoint.Y == l.ToPoint.Y && l.FromPoint.X > l.ToPoint.X)
                {
                    l.Reverse();
                }
                else if (l.FromPoint.Y > l.ToPoint.Y)
                {
                    l.Reverse();
                }
            }

            // Same search as in OrderAscX, on the smallest From Y.
            idxFirstSegm = 0;
            double minY = double.MaxValue;   // find lowest point coordinate
            pFirst = lstL[0].FromPoint;
            if (lstL.Count > 1)
            {
                for (int i = 0; i < lstL.Count; i++)
                {
                    var l = lstL[i];
                    if (l.FromPoint.Y < minY)
                    {
                        minY = l.FromPoint.Y;
                        pFirst = lstL[i].FromPoint;
                        idxFirstSegm = i;
                    }
                }
            }
        }

        #endregion Order
    }
}
