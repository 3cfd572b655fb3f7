using System;
using System.Collections.Generic;
using System.Linq;

namespace Galdara.Geometries
{
    /// <summary>
    /// Unordered point set; the extent methods throw on an empty set.
    /// </summary>
    public class Multipoint : IPointCollection, IMultipoint, IGeometry, ISpatialRelations
    {

        private List<IPoint> m_pntColl = new List<IPoint>();

        #region Constructor
        public Multipoint()
        {
            m_pntColl = new List<IPoint>();
        }
        public Multipoint(int num)
        {
            m_pntColl = new List<IPoint>(num);
        }
        public int Count()
        {
            return m_pntColl.Count();
        }
        /// <summary>
        /// Copies the items into a new list, so later changes to the caller's list are not seen.
        /// </summary>
        public Multipoint(List<IPoint> points)
        {
            m_pntColl.AddRange(points);
        }

        #endregion

        #region IGeometry Members

        /// <summary>
        /// Returns True if the geometry is empty (SetEmpty).
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            return (m_pntColl.Count == 0);
        }

        #endregion

        #region IPointCollection Members

        /// <summary>
        /// Returns True if the point is part of the collection.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool ContainsPoint(IPoint point)
        {

            return m_pntColl.Contains(point);
        }

        /// <summary>
        /// Inserts a point into the point collection at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="point"></param>
        public void InsertPoint(int index, IPoint point)
        {
            m_pntColl.Insert(index, point);
        }

        /// <summary>
        /// Appends a point to the point collection.
        /// </summary>
        /// <param name="point"></param>
        public void AppendPoint(IPoint point)
        {
            m_pntColl.Add(point);
        }

        /// <summary>
        /// Adds a point array to the point collection.
        /// </summary>
        /// <param name="points"></param>
        public void AddPoints(List<IPoint> points)
        {
            m_pntColl.AddRange(points);
        }

        /// <summary>
        /// Removes a point from the point collection.
        /// </summary>
        /// <param name="point"></param>
        public void RemovePoint(IPoint point)
        {
            m_pntColl.Remove(point);
        }

        /// <summary>
        /// Removes the point from the point collection specified by the index.
        /// </summary>
        /// <param name="index"></param>
        public void RemovePointAt(int index)
        {
            m_pntColl.RemoveAt(index);
        }

        #endregion

        #region IMultipoint Members

        /// <summary>
        /// Converts the point collection to an array of points.
        /// </summary>
        /// <returns></returns>
        public List<IPoint> ToPointCollection()
        {
            return m_pntColl;
        }

        #endregion

        #region Extents

        public double MinX()
        {
            double val = (from p in m_pntColl
                          select p.X).Min();

            return val;
        }

        public double MinY()
        {
            double val = (from p in m_pntColl
                          select p.Y).Min();

            return val;
        }

        public double MaxX()
        {
            double val = (from p in m_pntColl
                          select p.X).Max();

            return val;
        }

        public double MaxY()
        {
            double val = (from p in m_pntColl
                          select p.Y).Max();

            return val;
        }
        #endregion
        #region ISpatialRelations Members

        /// <summary>
        /// Returns True if all the points are inside the polygon, else False
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public bool Within(IGeometry geometry)
        {
            // Starts true, so an empty set, or a geometry that is not a polygon, counts as within.
            bool isInsidePoly = true;
            //---when geom is a polygon
            if (geometry is IPolygon)
            {
                IPolygon poly = geometry as IPolygon;
                //---process one point at a time
                foreach (IPoint p in m_pntColl)
	            {
                    // Edge points count as outside, so a point on the boundary makes the result
                    // false.
                    if (!Point.PointInPolygon(p, poly))
                    {
                        isInsidePoly = false;
                        break;
                    }
	            }
            }
            return isInsidePoly;
        }

        /// <summary>
        /// Returns True if the geometries intersect, False if they don't.
        /// Returns True if at least one point is inside the polygon and at least one is outside.
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public bool Intersects(IGeometry geometry)
        {
            // Needs points both inside and outside; a set lying wholly inside returns false.
            bool isIntersected = false;
            bool isinsidePoly = false;
            bool isOutsidePoly = false;
            //---when geom is a polygon
            if (geometry is IPolygon)
            {
                IPolygon poly = geometry as IPolygon;
                foreach (IPoint p in m_pntColl)
                {
                    if (Point.PointInPolygon(p, poly))
                        isinsidePoly = true;
                    else
                        isOutsidePoly = true;
                }
                if (isinsidePoly == true && isOutsidePoly == true)
                    isIntersected = true;
            }
            return isIntersected;
        }

        #endregion

        #region convex hull
        /// <summary>
        /// Gift wrapping from the leftmost point; returns the hull's points in order (at least 3
        /// points needed).
        /// </summary>
        public static List<IPoint> convexHull(List<IPoint> lstPoints, bool onEdge)
        {
            // There must be at least 3 points
            int n = lstPoints.Count;
            // Find the left-most point in the polygon

            int leftmost = 0;
            for (int j = 1; j < n; ++j)
            {
                if (lstPoints[j].X < lstPoints[leftmost].X)
                    leftmost = j;
            }

            int start = leftmost;

            // This bool[] array indicates whether the specified point
            // is already inside the hull
            bool[] markForInclusion = new bool[n];
            List<IPoint> hull = new List<IPoint>();

            do
            {
                hull.Add(lstPoints[leftmost]);
                int candidate = -1;
                double bestDistance = 0;
                if (onEdge == true)
                    bestDistance = double.MaxValue;

                // Let's check whether this point's inclusion hasn't been determined yet
                // and whether it may possibly be a hull point.
                // If, as a result of this check, only one candidate remains, it must be a hull point.

                for (int testHull = 0; testHull < n; testHull++)
                {
                    if (testHull != leftmost && markForInclusion[testHull] == false)
                    {
                        if (candidate == -1)
                            candidate = testHull;

                        // Negative when the test point lies right of the line from the current point
                        // to the current candidate.
                        double cross = (lstPoints[candidate].X - lstPoints[leftmost].X) * (lstPoints[testHull].Y - lstPoints[leftmost].Y) -
                            (lstPoints[candidate].Y - lstPoints[leftmost].Y) * (lstPoints[testHull].X - lstPoints[leftmost].X);
                        //---distance for min outline
                        double distance = (lstPoints[testHull].X - lstPoints[leftmost].X) * (lstPoints[testHull].X - lstPoints[leftmost].X) +
                            (lstPoints[testHull].Y - lstPoints[leftmost].Y) * (lstPoints[testHull].Y - lstPoints[leftmost].Y);

                        // With onEdge, collinear ties keep the nearest point; otherwise they keep
                        // the farthest.
                        if (cross < 0)
                        {
                            // We have a better candidate
                            candidate = testHull;
                            bestDistance = distance;
                            
                        }
                        else if (cross == 0) // collinear
                        {
                            if (onEdge == true)
                            {
                                if (distance < bestDistance)
                                {
                                    bestDistance = distance;
                                    candidate = testHull;
                                }
                            }
                            else
                            {
                                if (distance > bestDistance)
                                {
                                    bestDistance = distance;
                                    candidate = testHull;
                                }
                            }
                        }
                    }
                }
                // The loop ends when it returns to the start point.
                leftmost = candidate;
                markForInclusion[leftmost] = true;
            } while (start != leftmost);
            return hull;
        }
        #endregion

        /// <summary>
        /// Quadratic scan that keeps the first of each group of points equal under Equals,
        /// preserving order.
        /// </summary>
        public void RemoveDuplicates()
        {
            //---remove duplicated points

            List<IPoint> ipColl = new List<IPoint>();
            int iPntCnt = 0;
            for (int i = 0; i < m_pntColl.Count(); i++)
            {
                bool bMatch = false;
                for (int j = 0; j < iPntCnt; j++)
                {
                    if (m_pntColl[i].Equals(ipColl[j]))
                    {
                        bMatch = true;
                        break;
                    }
                }
                if (!bMatch)
                {
                    ipColl.Add(m_pntColl[i]);
                    iPntCnt = iPntCnt + 1;
                }
            }

            //---add to multipoint
            m_pntColl.Clear();
            m_pntColl.AddRange(ipColl);

        }

    }
}
