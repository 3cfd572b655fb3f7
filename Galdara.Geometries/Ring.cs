using System;
using System.Collections.Generic;
using System.Linq;


namespace Galdara.Geometries
{
    /// <summary>
    /// Closed ring: the first point is stored again as the last point, and the edit methods below
    /// try to keep that so.
    /// </summary>
    public class Ring : IRing, IPointCollection, IArea
    {

        private List<IPoint> m_pntColl = new List<IPoint>();


        #region Constructor
        public Ring() { }
        #endregion

        #region IPointCollection Members

        /// <summary>
        /// Returns the number of Points in the Point Collection
        /// </summary>
        public int Count()
        {
            return m_pntColl.Count();
        }

        public void Reverse()
        {
            m_pntColl.Reverse();
        }
        /// <summary>
        /// Returns True if the point is part of the collection.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool ContainsPoint(IPoint point)
        {

            // Relies on the points' Equals; for Point that is exact coordinate equality.
            return m_pntColl.Contains(point);
        }

        /// <summary>
        /// Adds a point array to the point collection.
        /// </summary>
        /// <param name="points"></param>
        public void AddPoints(List<IPoint> points)
        {
            // Rings need at least three points; fewer are rejected with a dialog and nothing is
            // added.
            if (points.Count<3)
            {
                System.Windows.Forms.MessageBox.Show("Not enough points");
                return;
            }
            //---closed polygon, so add the first point as last point
            if (points[0].X != points[points.Count - 1].X ||
                points[0].Y != points[points.Count - 1].Y)
                points.Add(points[0]);

            //---add to multipoint
            m_pntColl.AddRange(points);
        }

        /// <summary>
        /// Inserts a point into the point collection at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="point"></param>
        public void InsertPoint(int index, IPoint point)
        {
            // Indices beyond the last one are rejected with a dialog; a negative index is not
            // checked here.
            if (index > m_pntColl.Count-1)
            {
                System.Windows.Forms.MessageBox.Show(index.ToString() + " out of index range (0..." + (m_pntColl.Count - 1).ToString() + ")");
                return;
            }

            // Inserting at either end also overwrites the other end so that first and last stay
            // the same point.
            if (index == 0)
            {
                m_pntColl.Insert(index, point);
                m_pntColl[m_pntColl.Count-1] = point;
            }
            else if (index == m_pntColl.Count - 1)
            {
                m_pntColl[0] = point;
                m_pntColl.Add(point);
            }
            else {
                m_pntColl.Insert(index, point);
            }
        }

        /// <summary>
        /// Appends a point to the point collection.
        /// </summary>
        /// <param name="point"></param>
        public void AppendPoint(IPoint point)
        {
            // The new point also replaces the first point, so the ring stays closed with the new
            // point at both ends.
            m_pntColl.Add(point);
            m_pntColl[0] = point;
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

        /// <summary>
        /// Keeps the first of each repeated point; a closed ring stays closed.
        /// </summary>
        public void RemoveDuplicates()
        {
            bool bClosed = m_pntColl.Count > 1 && m_pntColl[0].Equals(m_pntColl[m_pntColl.Count - 1]);

            IEnumerable<IPoint> distinctPoints =
                        (from p in m_pntColl
                           select p).Distinct();

            m_pntColl = distinctPoints.ToList();
            if (bClosed)
                m_pntColl.Add(m_pntColl[0]);
            
        }
    
        #endregion

        #region IMultipoint Members

        /// <summary>
        /// Converts the point collection to an array of points.
        /// </summary>
        /// <returns></returns>
        public List<IPoint> ToPointCollection()
        {
            // Returns the internal list itself, so changes to it change the ring.
            return m_pntColl;
        }

        /// <summary>
        /// Converts the Multipoint geometry into an array of points.
        /// </summary>
        /// <returns></returns>
        public IPoint[] ToPointArray()
        {
            return m_pntColl.ToArray();
        }

        #endregion

        /// <summary>
        /// One segment per consecutive pair; a closed ring of n stored points gives n-1 edges.
        /// </summary>
        public List<ILine> ToSegments()
        {
            List<ILine> lstSegm = new List<ILine>();
            for (int i=0; i<m_pntColl.Count-1; i++)
            {
                lstSegm.Add(new Line(m_pntColl[i], m_pntColl[i + 1]));
            }
            return lstSegm;
        }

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

        /// <summary>
        /// Shoelace formula over the stored closed ring. The result is positive for
        /// counter-clockwise rings and negative for clockwise ones. Example:
        /// (0,0),(1,0),(1,1),(0,1),(0,0) gives 1.
        /// </summary>
        public double Area()
        {
            //---return the area of the polygon
            double dblArea = 0;
            int iCur = 0;
            int iNbr = 0;
            for (; iCur < m_pntColl.Count-1; iCur++)
            {
                iNbr = iCur + 1;
                dblArea = dblArea + m_pntColl[iCur].X * m_pntColl[iNbr].Y - 
                    m_pntColl[iNbr].X * m_pntColl[iCur].Y;
            }
            dblArea = dblArea / 2;

            return dblArea;
        }

        public IPoint Centroid()
        {
            //---cf., http://stackoverflow.com/questions/2792443/finding-the-centroid-of-a-polygon

            IPoint centroid = new Point();
            double cx = 0;
            double cy = 0;
            double a = 0;
            double temp;
            for (int i = 0; i < m_pntColl.Count; i++)
            {
                // The wrap-around pairs the repeated last point with the first, which adds a zero
                // term, so closed and open rings give the same result.
                int j = (i + 1) % m_pntColl.Count;

                temp = m_pntColl[i].X * m_pntColl[j].Y - m_pntColl[j].X * m_pntColl[i].Y;
                a += temp;
                cx += (m_pntColl[i].X + m_pntColl[j].X) * temp;
                cy += (m_pntColl[i].Y + m_pntColl[j].Y) * temp;
            }

            a *= 0.5;
            // A ring with zero area divides by zero here and returns a non-finite centroid.
            cx *= (1 / (6 * a));
            cy *= (1 / (6 * a));

            centroid.X = cx;
            centroid.Y = cy;
            return centroid;
        }
    }
}
