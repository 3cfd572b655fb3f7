/*
 * Represents a planar point with an optional Z value and a numeric ID, compared by value on its
 * coordinates, and gathers static helpers over the point, ring, polygon, line and multipoint
 * interfaces. The point-in-polygon tests read a ring's vertices through ToPointArray and first run
 * the private IsLeft helper to find points lying on an edge. The on-edge scans and the winding and
 * crossing tests walk consecutive vertex pairs only, so they expect the ring to repeat its first
 * vertex at the end. The single-ring tests treat a polygon with any other ring count as not
 * containing the point. Distance helpers work in the XY plane only, and three comparer classes
 * supply X/Y-only equality and lexicographic sort orders.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Galdara.Geometries
{
              
	public class Point : IEquatable<Point>, IPoint, IGeometry, ISpatialRelations, IProximity
	{

		/// <summary>
		/// Coordinates; m_Z takes part in equality and hashing only while m_hasZ is true.
		/// </summary>
		double m_X;
		double m_Y;
		double m_Z;
        /// <summary>
        /// Set by the Z-taking constructors, the copy constructor and the hasZ setter; SetCoord
        /// with a Z leaves it as it is.
        /// </summary>
        bool m_hasZ = false;
        /// <summary>
        /// Carried by the constructors and the ID property but ignored by equality, hashing and the
        /// comparers below.
        /// </summary>
        uint m_id = 0;

        #region Constructor

		/// <summary>
		/// Origin with no Z flag and ID 0.
		/// </summary>
		public Point()
		{
            m_X = 0;
            m_Y = 0;
		}

        public Point(double x, double y)
		{
			m_X = x;
			m_Y = y;
		}

        public Point(double x, double y, uint id)
        {
            m_X = x;
            m_Y = y;
            m_id = id;
        }

        /// <summary>
        /// Every constructor that takes a z marks the point as having Z.
        /// </summary>
        public Point(double x, double y, double z)
        {
            m_X = x;
            m_Y = y;
            m_Z = z;
            m_hasZ = true;
        }

        public Point(double x, double y, double z, uint id)
        {
            m_X = x;
            m_Y = y;
            m_Z = z;
            m_id = id;
            m_hasZ = true;
        }

        /// <summary>
        /// Copies X, Y and ID; Z and the flag are copied only when the source has Z, so a source
        /// without Z leaves Z at 0 here.
        /// </summary>
        public Point(IPoint point)
        {
            m_X = point.X;
            m_Y = point.Y;
            m_id = point.ID;
            if (point.hasZ==true)
            {
                m_Z = point.Z;
                m_hasZ = point.hasZ;
            }
        }

        #endregion
    
        
        #region Properties
        /// <summary>
        /// Turning the flag on does not assign Z; whatever Z holds (0 unless set) then counts in
        /// equality.
        /// </summary>
        public bool hasZ { get { return m_hasZ; } set { m_hasZ = value; } }

        public double X { get { return m_X; } set { m_X = value; } }
        public double Y { get { return m_Y; } set { m_Y = value; } }
        public double Z { get { return m_Z; } set { m_Z = value; } }
        public uint ID { get { return m_id; } set { m_id = value; } }
        #endregion

        #region Public Methods

        public void SetCoord(double x, double y)
        {
            m_X = x;
            m_Y = y;
        }

        /// <summary>
        /// Updates Z without touching m_hasZ, so the new Z matters to equality only if the point
        /// already has Z.
        /// </summary>
        public void SetCoord(double x, double y, double z)
        {
            m_X = x;
            m_Y = y;
            m_Z = z;
        }

        #endregion

        #region Equality

        /// <summary>
        /// Hash follows the Z flag so it stays consistent with Equals; XOR makes (1,2) and
        /// (2,1) hash alike.
        /// </summary>
        public override int GetHashCode()
		{
			if (m_hasZ==true)
            {
                return m_X.GetHashCode() ^ m_Y.GetHashCode() ^ m_Z.GetHashCode();
            }
            else {
                return m_X.GetHashCode() ^ m_Y.GetHashCode();
            }
		}

		public static bool operator ==(Point p1, Point p2)
		{
			// Same reference or both null gives true; exactly one null gives false. Past this
			// check neither point is null.
			if (ReferenceEquals(p1, p2) || ReferenceEquals(p1, null) || ReferenceEquals(p2, null))
				return ReferenceEquals(p1, p2);
			// Only p1's flag decides whether Z is compared: new Point(1,2) == new Point(1,2,9) is
			// true, while new Point(1,2,9) == new Point(1,2) compares 9 with 0 and is false.
			if (p1.m_hasZ==true)
            {
                return p1.X == p2.X
                  && p1.Y == p2.Y
                  && p1.Z == p2.Z;
            }
            else
            {
                return p1.X == p2.X
                  && p1.Y == p2.Y;
            }
		}

		public static bool operator !=(Point p1, Point p2)
		{
            // Mirrors ==: the null and reference cases return the negation, and p1's flag again
            // decides whether Z counts.
            if (ReferenceEquals(p1, p2) || ReferenceEquals(p1, null) || ReferenceEquals(p2, null))
                return !ReferenceEquals(p1, p2);
            if (p1.m_hasZ == true)
            {
                return !(p1.X == p2.X
                  && p1.Y == p2.Y
                  && p1.Z == p2.Z);
            }
            else
            {
                return p1.X != p2.X
                  || p1.Y != p2.Y;
            }
		}

		public override bool Equals(object obj)
		{
			// as yields null for anything that is not a Point, including other IPoint types, so
			// those are never equal; the null test goes through the overloaded == and its
			// reference checks.
			Point point = obj as Point;
			if (point==null) 
				return false;
			// Delegates to ==, so this point's Z flag governs the comparison.
			return this == point;
		}

		public bool Equals(Point other)
		{
            // Same rule as ==: the receiving point's flag decides whether Z is compared; ID is
            // never compared.
            if (m_hasZ != true)
            {
                if (m_X != other.X)
                    return false;
                if (m_Y != other.Y)
                    return false;
            }
            else {
                if (m_X != other.X)
                    return false;
                if (m_Y != other.Y)
                    return false;
                if (m_Z != other.Z)
                    return false;
            }
			return true;
		}
        #endregion

              
        #region Overrides
        /// <summary>
        /// returns an object represented as a string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Z and ID are left out; the numbers use the current culture's format.
            return m_X.ToString() + ", " + m_Y.ToString();
        }
        
        #endregion
        #region IGeometry Members

        /// <summary>
        /// Returns True if the geometry is empty (SetEmpty).
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {

            return false;
        }

        #endregion

        #region ISpatialRelations Members

        /// <summary>
        /// Returns True if the geometry is inside the geometry specified.
        /// </summary>
        /// <param name="geom"></param>
        /// <returns></returns>
        public bool Within(IGeometry geom)
        {

            return false;
        }

        /// <summary>
        /// Returns True if the geometries intersect, False if they don't.
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public bool Intersects(IGeometry geometry)
        {

            return false;
        }

        #endregion
        
        #region Statics & Helpers

        public static double Distance(IPoint p1, IPoint p2)
        {
            double distance;
            // Z is ignored. Example: (0,0) to (3,4) gives sqrt(9 + 16) = 5.
            distance = Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));
            return distance;
        }

        /// <summary>
        /// http://www.opengl.org.ru/spring/vw/point_in_poly.html
        /// </summary>
        /// <param name="p"></param>
        /// <param name="ring"></param>
        /// <returns></returns>
        public static bool PointInPolygon(IPoint p, IRing ring)
        {

            bool bResult = false;
            IPoint Q1, Q2;
            IPoint[] iPntArray = ring.ToPointArray();
            // Fewer than three vertices enclose no area, so the point counts as outside.
            if (iPntArray.Length < 3)
                return bResult;

            //---------check if the point is on edge---------
            int counter = 0;
            // A point on any edge between consecutive vertices counts as outside; the closing edge
            // is covered only if the ring repeats its first vertex at the end.
            for (counter = 0; counter < iPntArray.Count() - 1; counter++)
                if (IsLeft(iPntArray[counter], iPntArray[counter + 1], p) == 0)
                    return false;

            // The walk starts with the edge from the last vertex to the first; when the ring
            // repeats its first vertex at the end, that edge has equal X values and the span test
            // below rejects it.
            IPoint oldPoint = new Point(iPntArray[iPntArray.Length - 1].X, iPntArray[iPntArray.Length - 1].Y);

            // Casts a ray upward from p: an edge toggles the result when p.X falls in the edge's
            // half-open X span and p lies below the edge. The half-open span counts a vertex
            // shared by two edges once and rejects vertical edges. Example: square
            // (0,0),(4,0),(4,4),(0,4),(0,0) with p = (2,2): the bottom edge passes the span test
            // but p is above it, the top edge passes both, so one toggle gives true.
            for (int i = 0; i < iPntArray.Length; i++)
            {
                /*---get a new vertex from the polygon---*/
                IPoint newPoint = new Point(iPntArray[i].X, iPntArray[i].Y);
                /*---normalize so we always go in the same direction---*/
                if (newPoint.X > oldPoint.X)
                {
                    // Q1 is the endpoint with the smaller X, so the cross-product test always
                    // reads the edge left to right.
                    Q1 = oldPoint;
                    Q2 = newPoint;
                }
                else
                {
                    Q1 = newPoint;
                    Q2 = oldPoint;
                }
                //---checks whether we are swapping from outside to 
                //---inside or vice-versa
                if (((newPoint.X < p.X) == (p.X <= oldPoint.X)) &&

                    /* Point.y between edge.v.y - now see if point is inside edge */
                    /* Calculate z-component of the cross product */
                    /* if > 0, is left of line, < 0 is right of line, 0 is on line */

                    /*YQ - P.y *  PQ.x - 
                      PQ.y * XQ-P.x > 0*/
                    (p.Y - Q1.Y) * (Q2.X - Q1.X)
                        < (Q2.Y - Q1.Y) * (p.X - Q1.X))
                {
                    /* invert the result each time we cross the boundary */
                    bResult = !bResult;
                }
                /* save the current vertex before we loop back */
                oldPoint = newPoint;
            }
            // An odd number of toggles means inside.
            return bResult;
        }

        public static bool PointInPolygon(IPoint p, IPolygon polygon)
        {

            bool bResult = false;
            
            //---this method doesn't work with complex polygon with holes
            if (polygon.RingCollection.Count != 1) 
                return bResult;

            // With exactly one ring the test reduces to the ring overload, so on-edge points also
            // return false; any other ring count already returned false.
            IRing ring = polygon.RingCollection[0];

            bResult = PointInPolygon(p, ring);
            return bResult;
        }
        
        public static bool PointInComplexPolygon(IPoint p, IPolygon polygon)
        {

            bool bResult = false;
            List<IRing> rings = polygon.RingCollection;
            // Ring 0 is taken as the outer boundary and every later ring as a hole.
            IRing ring = polygon.RingCollection[0];

            bResult = PointInPolygon(p, ring);
            if (rings.Count > 1)
            {
                // Holes are checked only once the point is inside the outer ring, and landing
                // inside any hole makes it outside. A point on a hole's edge fails the ring test
                // for that hole, so it stays inside.
                if (bResult == true)
                {
                    bool holes = false;
                    for (int i = 1; i < rings.Count; i++)
                    {
                        holes = PointInPolygon(p, rings[i]);
                        if (holes == true)
                        {
                            bResult = false;
                            break;
                        }
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// http://www.opengl.org.ru/spring/vw/point_in_poly.html
        /// </summary>
        /// <param name="p"></param>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static int PointInPolygon2(IPoint p, IPolygon polygon)
        {

            // Result codes: 1 inside, 0 on an edge, -1 outside; -1 also when the polygon has other
            // than one ring or fewer than three vertices.
            int iResult = -1;

            //---this method doesn't work with complex polygon with holes
            if (polygon.RingCollection.Count != 1)
                return iResult;

            IPoint Q1, Q2;

            IRing ring = polygon.RingCollection[0];

            IPoint[] iPntArray = ring.ToPointArray();
            if (iPntArray.Length < 3)
                return iResult;

            //---------check if the point is on edge---------
            int counter = 0;
            // On-edge is found before the parity walk and reported as 0 instead of being folded
            // into outside.
            for (counter = 0; counter < iPntArray.Count() - 1; counter++)
                if (IsLeft(iPntArray[counter], iPntArray[counter + 1], p) == 0)
                    return 0;

            bool bResult = false; 
            IPoint oldPoint = new Point(iPntArray[iPntArray.Length - 1].X, iPntArray[iPntArray.Length - 1].Y);

            // Same upward-ray parity walk as the ring overload of PointInPolygon.
            for (int i = 0; i < iPntArray.Length; i++)
            {
                /*---get a new vertex from the polygon---*/
                IPoint newPoint = new Point(iPntArray[i].X, iPntArray[i].Y);
                /*---normalize so we always go in the same direction---*/
                if (newPoint.X > oldPoint.X)
                {
                    Q1 = oldPoint;
                    Q2 = newPoint;
                }
                else
                {
                    Q1 = newPoint;
                    Q2 = oldPoint;
                }
                //---checks whether we are swapping from outside to 
                //---inside or vice-versa
                if (((newPoint.X < p.X) == (p.X <= oldPoint.X)) &&

                    /* P.y between edge.v.y - now see if point is inside edge */
                    /* Calculate z-component of the cross product */
                    /* if > 0, is left of line, < 0 is right of line, 0 is on line */

                    /*YQ - P.y *  PQ.x - 
                      PQ.y * XQ-P.x > 0*/
                    (p.Y - Q1.Y) * (Q2.X - Q1.X)
                        < (Q2.Y - Q1.Y) * (p.X - Q1.X))
                {
                    /* invert the result each time we cross the boundary */
                    bResult = !bResult;
                }
                /* save the current vertex before we loop back */
                oldPoint = newPoint;
            }

            if (bResult == true)
            {
                iResult = 1;
            }
            else
            {
                iResult = -1;
            }
            return iResult;
        }


        /// <summary>
        /// http://geometryalgorithms.com/Archive/algorithm_0103/
        /// </summary>
        /// <param name="point"></param>
        /// <param name="polygon"></param>
        /// <param name="onEdge"></param>
        /// <returns></returns>
        public static bool PointInPolygon_WN(IPoint point, IPolygon polygon, out bool onEdge)
        {

            bool bResult = false;

            // onEdge is true only when the point lies on an edge, and the method then returns
            // false.
            onEdge = false;
            
            if (polygon.RingCollection.Count != 1)
                return false;

            IRing ring = polygon.RingCollection[0];

            IPoint[] vertices = ring.ToPointArray();
            if (vertices.Length < 3)
                return false;

            //---------check if the point is on edge---------
            int counter = 0;
            // Edges come from consecutive pairs, so the ring must repeat its first vertex at the
            // end for the closing edge to be checked.
            for (counter = 0; counter < vertices.Count() - 1; counter++)
                if (IsLeft(vertices[counter], vertices[counter + 1], point) == 0)                
                {
                    onEdge = true;
                    return false;
                }

            // Sums signed crossings of the horizontal line through the point: +1 for an upward
            // edge with the point on its left, -1 for a downward edge with the point on its right.
            int windingNum = 0;

            for (int i=0; i<vertices.Count()-1; i++)
            {
                // Start at or below P.y with end above is upward; start above with end at or below
                // is downward, so a vertex exactly at P.y is counted by one edge only and
                // horizontal edges never count.
                if (vertices[i].Y <= point.Y)	   // start y <= P.y
                {
                    if (vertices[i + 1].Y > point.Y) // an upward crossing
                    {
                        // Example: square (0,0),(4,0),(4,4),(0,4),(0,0) with point (2,2): edge
                        // (4,0)-(4,4) goes up with IsLeft = 8 > 0, so +1; edge (0,4)-(0,0) goes
                        // down but its IsLeft of 8 is not negative, so no change; total 1.
                        int isleft = IsLeft(vertices[i], vertices[i + 1], point);
                        if (isleft > 0) // point left of edge             
                            ++windingNum;           //  have  a valid up intersect
                    }
                } 
                else if (vertices[i + 1].Y <= point.Y) // a downward crossing
                {
                    int isleft = IsLeft(vertices[i], vertices[i + 1], point);
                    if (isleft < 0) // P right of edge
                    {
                        --windingNum;           //  have  a valid down intersect
                    }
                }
            }
            // Any nonzero total means inside, whichever way the ring is wound.
            if (windingNum != 0)
            {
                bResult = true;
            }
             return bResult;
        }

        /// <summary>
        /// http://geometryalgorithms.com/Archive/algorithm_0103/
        /// </summary>
        /// <param name="point"></param>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static bool PointInPolygon_CN(IPoint point, IPolygon polygon)
        {
            // Starts true and is cleared below when the crossing count is even.
            bool bResult = true;

            if (polygon.RingCollection.Count != 1)
                return false;
           

            IRing ring = polygon.RingCollection[0];
            
            IPoint[] vertices = ring.ToPointArray();
            if (vertices.Length < 3)
                return false;

            // Counts edges that cross the horizontal line through the point to its right; an odd
            // count means inside. No on-edge check is made, so points on the boundary may land on
            // either side.
            int crossCount = 0;
            for (int i = 0; i < vertices.Count() - 1; i++)
            {                
                // Half-open in Y as in the winding test, so a vertex on the line is counted once
                // and horizontal edges never pass.
                if ( ( vertices[i].Y <= point.Y && vertices[i + 1].Y > point.Y)
                   || (vertices[i].Y > point.Y && vertices[i+1].Y <= point.Y))
                {
                        // Fraction along the edge where it reaches point.Y; the test above makes
                        // the two Y values differ, so the divisor is never zero.
                        double vt = (point.Y - (vertices[i].Y)) / (vertices[i + 1].Y - vertices[i].Y);

                        // Example: square (0,0),(4,0),(4,4),(0,4),(0,0) with point (2,2): edge
                        // (4,0)-(4,4) gives vt = 0.5 and crossing X = 4 > 2, so it counts; edge
                        // (0,4)-(0,0) gives crossing X = 0, so it does not; one crossing, odd,
                        // inside.
                        if (point.X < vertices[i].X + vt * (vertices[i + 1].X - vertices[i].X))
                            ++crossCount; // a valid crossing of y=P.y right of P.x
                
                }
                
            }

            // The low bit of the count is its parity.
            int num = crossCount & 1;

            if (num == 0) bResult = false;

            return bResult;
        }

        /// <summary>
        /// http://geometryalgorithms.com/Archive/algorithm_0103/
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static bool PointInPolygon_CN(double X, double Y, IPolygon polygon)
        {
            // Same crossing-number test as the IPoint overload, taking the coordinates directly.
            bool bResult = true;

            if (polygon.RingCollection.Count != 1)
                return false;


            IRing ring = polygon.RingCollection[0];

            IPoint[] vertices = ring.ToPointArray();
            if (vertices.Length < 3)
                return false;

            int crossCount = 0;
            for (int i = 0; i < vertices.Count() - 1; i++)
            {
                if ((vertices[i].Y <= Y && vertices[i + 1].Y > Y)
                   || (vertices[i].Y > Y && vertices[i + 1].Y <= Y))
                {
                    double vt = (Y - (vertices[i].Y)) / (vertices[i + 1].Y - vertices[i].Y);

                    if (X < vertices[i].X + vt * (vertices[i + 1].X - vertices[i].X))
                        ++crossCount; // a valid crossing of y=P.y right of P.x

                }

            }

            int num = crossCount & 1;

            if (num == 0) bResult = false;

            return bResult;
        }

        /// <summary>
        /// Sign of the cross product: 1 when P_test is left of P1-&gt;P2, -1 when it is right. When
        /// they are collinear, 0 is returned only if P_test lies within the segment.
        /// </summary>
        private static int IsLeft(IPoint P1, IPoint P2, IPoint P_test)
        {
            // Cross product of P1->P2 with P1->P_test; positive means left. Example: P1 (0,0), P2
            // (4,0), P_test (2,1) gives 4*1 - 2*0 = 4, so 1.
            double isLeft = (P2.X - P1.X) * (P_test.Y - P1.Y) - (P_test.X - P1.X) * (P2.Y - P1.Y);

            if (isLeft > 0)
                return 1;
            else if (isLeft == 0)
            {

                // Collinear case: axis-aligned segments test the varying coordinate against both
                // endpoints; any other direction tests X only, since a collinear point with X in
                // range lies on such a segment. Example: P1 (0,0), P2 (4,0), P_test (6,0) is
                // collinear but past P2, so -1.
                if (P1.X == P2.X && P1.X == P_test.X)
                {
                    //---vertical line, P1 Above P2
                    if (P1.Y > P2.Y && P1.Y >= P_test.Y && P_test.Y >= P2.Y)
                        return 0;
                    //---vertical line, P1 Below P2
                    else if (P1.Y < P2.Y && P1.Y <= P_test.Y && P_test.Y <= P2.Y)
                        return 0;
                    else
                        return -1;
                }
                else if ((P1.Y == P2.Y) && (P1.Y == P_test.Y))
                {
                    //---horizontal line, P1 right of P2
                    if (P1.X > P2.X && P1.X >= P_test.X && P_test.X >= P2.X)
                        return 0;
                    //---horizontal line, P1 left of P2
                    else if (P1.X < P2.X && P1.X <= P_test.X && P_test.X <= P2.X)
                        return 0;
                    else
                        return -1;
                }
                else if (Math.Min(P1.X, P2.X) <= P_test.X && P_test.X <= Math.Max(P1.X, P2.X))
                    return 0;
                else
                    return -1;
            }

            // Negative cross product: right of the line.
            return -1;
        }

        /// <summary>
        /// Keeps the strictly nearest line, so ties go to the earlier one, and stops at the first
        /// exact hit. An empty list leaves distance at double.MaxValue and pointNearest at (0,0).
        /// </summary>
        public void Point2LineDistance(List<ILine> lstLines, out double distance, out IPoint pointNearest)
        {

            pointNearest = new Point();
            distance = double.MaxValue;
            double lsDistLine;
            IPoint pNearest;
            foreach (ILine line in lstLines)
            {
                PointLineDistance(this, line, out lsDistLine, out pNearest);
                if (lsDistLine < distance)
                {
                    distance = lsDistLine;
                    pointNearest = pNearest;
                    if (distance == 0)
                        break;
                }
            }
        }

        public void Point2LineDistance(List<ILine> lstLines, out double distance, out IPoint pointNearest, out uint lineRcid)
        {

            pointNearest = new Point();
            // Also reports the winning line's ID, which stays 0 when the list is empty.
            lineRcid = 0;
            distance = double.MaxValue;
            double lsDistLine;
            IPoint pNearest;
            foreach (ILine line in lstLines)
            {
                PointLineDistance(this, line, out lsDistLine, out pNearest);
                if (lsDistLine < distance)
                {
                    distance = lsDistLine;
                    lineRcid = line.ID;
                    pointNearest = pNearest;
                    if (distance == 0)
                        break;
                }
            }
        }

        public static void PointLineDistance(IPoint point,ILine line, out double distanceSegm, out IPoint pointNearest)
        {

            // Only X and Y of the nearest point are set; its Z flag stays off.
            pointNearest = new Point();

            double x = point.X - line.FromPoint.X;
            double y = point.Y - line.FromPoint.Y;
            double z = line.ToPoint.X - line.FromPoint.X;
            double v = line.ToPoint.Y - line.FromPoint.Y;
            double dot = x * z + y * v; // dot product
            double len = z * z + v * v; // squared length of segment b-a
            // Projection parameter along From->To: 0 at FromPoint, 1 at ToPoint; values outside
            // 0..1 clamp to the nearer end. Example: From (0,0), To (10,0), point (5,3): dot 50,
            // len 100, param 0.5, nearest (5,0), distance 3; point (-2,1) gives param -0.2,
            // nearest (0,0), distance sqrt(5).
            double param = dot / len;

            double xx, yy;

            if (param < 0)
            { // closest point is a
                xx = line.FromPoint.X;
                yy = line.FromPoint.Y;
            }
            else if (param > 1) 
            { // closest point is b
                xx = line.ToPoint.X;
                yy = line.ToPoint.Y;
            }
            else
            { // closest point is on segment
                xx = line.FromPoint.X + param * z;
                yy = line.FromPoint.Y + param * v;
            }
            pointNearest.X = xx;
            pointNearest.Y = yy;

            //---return distance from closest point on segment
            distanceSegm = Math.Sqrt((point.X-xx) * (point.X-xx) + (point.Y-yy) * (point.Y-yy));
            
        }

        public static void PointLineDistance(IPoint point, ILine line, out double distanceSegment, out double distanceLine, out IPoint pointNearestS, out IPoint pointNearestL)
        {
            
	        // P = Point
	        // A = Line start
	        // B = Line end
	        // C = The closest point on AB to P
            pointNearestL = new Point();
            pointNearestS = new Point();

	        double px = point.X;
	        double py = point.Y;

            double ax = line.FromPoint.X;
            double ay = line.FromPoint.Y;
            double bx = line.ToPoint.X;
            double by = line.ToPoint.Y;

	        double dot = (px-ax)*(bx-ax) + (py-ay)*(by-ay);
	        double lensq = (bx-ax)*(bx-ax) + (by-ay)*(by-ay);
	        // t locates the foot C of the perpendicular on the infinite line; pointNearestL is C
	        // even when t falls outside 0..1.
	        double t = dot / lensq;
	        double cx = ax + t*(bx-ax);
	        double cy = ay + t*(by-ay);

            pointNearestL.X = cx;
            pointNearestL.Y = cy;
            
            //---Distance from P to infinite line - equation: T = ( (y1-y3)*(x2-x1) - (x1-x3)*(y2-y1) ) / ( (x2-x1)^2 + (y2-y1)^2 ),
            //---Distance = |T| * sqroot[ (x2-x1)^2 + (y2-y1)^2 ].
            //---P3: intersection of perpendicular between the point AND the line.            
            double T = ((ay - py) * (bx - ax) - (ax - px) * (by - ay)) / lensq;
            // Example: A (0,0), B (10,0), P (5,3): T = ((0-3)*10 - (0-5)*0)/100 = -0.3, so
            // distanceLine = 0.3 * 10 = 3.
            distanceLine = Math.Abs(T) * Math.Sqrt(lensq);

            //---get distance from segment
	        double X = cx;
            double Y = cy;
	        // Inside the segment the perpendicular distance is the segment distance; outside it
	        // the nearer endpoint is used, compared by squared distance, with ties going to B.
	        if (t >= 0 && t <= 1)
            {
                distanceSegment = distanceLine;
            }	       
            else
	        {
                double dist1 = (px - ax) * (px-ax) + (py-ay)*(py-ay);
                double dist2 = (px - bx) *(px-bx) + (py-by)*(py-by);
                if (dist1 < dist2)
                {
                    X = ax;
                    Y = ay;
                    distanceSegment = Math.Sqrt(dist1);
                }
                else
                {
                    X = bx;
                    Y = by;
                    distanceSegment = Math.Sqrt(dist2);
                }
            }
	        pointNearestS.X = X;
	        pointNearestS.Y = Y;
        }

	    /// <summary>
	    /// Returns 1 when the point's X lies between the endpoints' X values inclusive, in either
	    /// order, and 0 otherwise; Y is tested instead only for a vertical line. Collinearity is
	    /// not checked: for (0,0)-(10,10), the point (5,0) returns 1.
	    /// </summary>
	    public static int PointInLine(IPoint point, ILine line)
	    {

		    //---check vertical line
		    if (line.FromPoint.X != line.ToPoint.X)
		    {
			    if (line.FromPoint.X <= point.X && point.X <= line.ToPoint.X)
			    {
				    return 1;
			    }
			    else if ( line.FromPoint.X >= point.X && point.X >= line.ToPoint.X)
				    return 1;
		    }
		    else
		    {
			    if (line.FromPoint.Y <= point.Y && point.Y <= line.ToPoint.Y)
			    {
				    return 1;
			    }
			    else if ( line.FromPoint.Y >= point.Y && point.Y >= line.ToPoint.Y)
				    return 1;
		    }
		    return 0;
	    }

	    public static bool PointInMultipoint(IPoint point, IMultipoint mp)
	    {
		    bool isInMultipoint = false;
		    // Matching is exact on X and Y only; Z and ID are ignored, and the first match ends
		    // the scan.
		    List<IPoint> lstPoints = mp.ToPointCollection();
		    foreach (IPoint p in lstPoints)
		    {
			    if (p.X == point.X && p.Y == point.Y)
			    {
				    isInMultipoint = true;
				    break;
			    }
		    }
		    return isInMultipoint;
	    }

        /// <summary>
        /// Scans the whole collection instead of stopping at the first hit, counting every exact
        /// X/Y match.
        /// </summary>
        public static bool PointInMultipoint(IPoint point, IMultipoint mp, out int count)
        {
            bool isInMultipoint = false;
            count = 0;

            List<IPoint> lstPoints = mp.ToPointCollection();

            foreach (IPoint p in lstPoints)
            {
                if (p.X == point.X && p.Y == point.Y)
                {
                    isInMultipoint = true;
                    count++;
                }
            }
            return isInMultipoint;
        }

        /// <summary>
        /// Same count as above, on a plain list.
        /// </summary>
        public static bool PointInMultipoint(IPoint point, List<IPoint> pcoll, out int count)
        {
            bool isInMultipoint = false;
            count = 0;

            foreach (IPoint p in pcoll)
            {
                if (p.X == point.X && p.Y == point.Y)
                {
                    isInMultipoint = true;
                    count++;
                }
            }
            return isInMultipoint;
        }

        /// <summary>
        /// The tolerance is an inclusive planar distance: a point exactly tolerance away matches.
        /// </summary>
        public static bool PointInMultipoint(IPoint point, IMultipoint mp, double tolerance)
        {
            bool isInMultipoint = false;
            List<IPoint> lstPoints = mp.ToPointCollection();

            double dist = 0;
            foreach (IPoint p in lstPoints)
            {
                dist = Distance(point, p);
                if (dist <= tolerance)
                {
                    isInMultipoint = true;
                    break;
                }
            }
            return isInMultipoint;
        }

        public static void ClosestFromMultipoint(IPoint p1, IMultipoint mp, out IPoint p)
        {
            List<IPoint> pcol = mp.ToPointCollection();
                      
            List<double> lstDist = new List<double>(pcol.Count);

            for (int i = 0; i < pcol.Count; i++)
            {
                IPoint pt = pcol[i];
                lstDist.Add(Distance(p1, pt));
            }
            // FindIndex returns the first index holding the minimum, so ties go to the earlier
            // point. An empty collection makes FindIndex return -1 and the indexing below throw.
            int ix = lstDist.FindIndex(pd => pd == lstDist.Min());
            p = pcol[ix];
        }
        
        /// <summary>
        /// Same as the multipoint overload, on a plain list.
        /// </summary>
        public static void ClosestFromMultipoint(IPoint p1, List<IPoint> pcol, out IPoint p)
        {
                    
            List<double> lstDist = new List<double>(pcol.Count);

            for (int i = 0; i < pcol.Count; i++)
            {
                IPoint pt = pcol[i];
                lstDist.Add(Distance(p1, pt));
            }
            int ix = lstDist.FindIndex(pd => pd == lstDist.Min());
            p = pcol[ix];
        }

        public static void ClosestFromMultipoint(IPoint p1, List<IPoint> pcol, out IPoint p, out double dist)
        {

            List<double> lstDist = new List<double>(pcol.Count);

            for (int i = 0; i < pcol.Count; i++)
            {
                IPoint pt = pcol[i];
                lstDist.Add(Distance(p1, pt));
            }
            int ix = lstDist.FindIndex(pd => pd == lstDist.Min());
            p = pcol[ix];
            // The distance is recomputed for the chosen point and equals the minimum found above.
            dist = Distance(p1, p);
        }
        

        /// <summary>
        /// With bExcludeIdent true, points at distance 0 from p1 are skipped, so copies of p1 are
        /// never picked. Strict &lt; keeps the earlier of tied points. If nothing qualifies, p
        /// stays null and dist stays double.MaxValue.
        /// </summary>
        public static void ClosestFromMultipoint(IPoint p1, List<IPoint> pcol, bool bExcludeIdent, out IPoint p, out double dist)
        {

            p = null;
            IPoint pIn = null;
            double distance = 0;
            dist = double.MaxValue;
            for (int i = 0; i < pcol.Count; i++)
            {
                pIn = pcol[i];
                distance = Distance(p1, pIn);

                if (bExcludeIdent == true) 
                {
                    if (distance > 0 && distance < dist)
                    {
                        dist = distance;
                        p = pIn;
                    }
                }
                else if (distance < dist)
                {
                    dist = distance;
                    p = pIn;
                }    
            }
        }
        #endregion

    }

    /// <summary>
    /// Equality on X and Y only, for hashed collections and LINQ; a null argument gives false, even
    /// when both are null.
    /// </summary>
    public class PointEqualComparer : System.Collections.Generic.IEqualityComparer<IPoint>
    {
        public bool Equals(IPoint p1, IPoint p2)
        {
            if (p1 == null || p2 == null)
                return false;
            return (p1.X == p2.X && p1.Y == p2.Y);
        }

        public int GetHashCode(IPoint obj)
        {
            // Hashes the same two fields Equals compares, so equal points hash alike.
            return obj.X.GetHashCode() ^ obj.Y.GetHashCode();
        }
    }

    /// <summary>
    /// Orders by X, then Y for ties; Z and ID are ignored, so points differing only there compare
    /// as 0.
    /// </summary>
    public class PointComparerX : System.Collections.Generic.IComparer<IPoint>
    {
        public int Compare(IPoint p1, IPoint p2)
        {
            if (p1.X < p2.X)
                return -1;
            if (p1.X > p2.X)
                return 1;
            if (p1.Y < p2.Y)
                return -1;
            if (p1.Y > p2.Y)
                return 1;
            return 0;
        }
    }

    /// <summary>
    /// Orders by Y first, then X.
    /// </summary>
    public class PointComparerY : System.Collections.Generic.IComparer<IPoint>
    {
        public int Compare(IPoint p1, IPoint p2)
        {
            if (p1.Y < p2.Y)
                return -1;
            if (p1.Y > p2.Y)
                return 1;
            if (p1.X < p2.X)
                return -1;
            if (p1.X > p2.X)
                return 1;
            return 0;
        }
    }
}
