/*
 * Keeps an ordered list of points forming a line string, with bounds queries, point editing and
 * simple relations to polygons. Every operation works directly on the one internal list.
 * ToPointCollection hands out that same list, so edits made through it change the line string.
 * Within and Intersects test only the stored vertices against the polygon with
 * Point.PointInPolygon, not the segments between them.
 */
namespace Galdara.Geometries
{
    using System;
    using System.Collections.Generic;
    using System.Linq;


    public class LineString : IGeometry, ILineString, IPointCollection, ISpatialRelations
    {
        private List<IPoint> m_pntColl = new List<IPoint>();

        public LineString()
        {
        }


        public bool IsEmpty()
        {
            return this.m_pntColl.Count == 0;
        }


        public double MinX()
        {
            // LINQ Min and Max throw InvalidOperationException on an empty line string, so check
            // IsEmpty first.
            return this.m_pntColl.Min(p => p.X);
        }


        public double MinY()
        {
            return this.m_pntColl.Min(p => p.Y);
        }

        public double MaxX()
        {
            return this.m_pntColl.Max(p => p.X);
        }


        public double MaxY()
        {
            return this.m_pntColl.Max(p => p.Y);
        }

        public int Count()
        {
            return this.m_pntColl.Count();
        }


        public bool ContainsPoint(IPoint point)
        {
            // Matching uses the points' Equals, as RemovePoint does.
            return m_pntColl.Contains(point);
        }


        public void AddPoints(List<IPoint> points)
        {
            m_pntColl.AddRange(points);
        }


        /// <summary>
        /// Inserts before the point at index; an index equal to the count appends. An index past
        /// the end only shows a message box and adds nothing. A negative index reaches List.Insert
        /// and throws.
        /// </summary>
        public void InsertPoint(int index, IPoint point)
        {
            if (index > m_pntColl.Count)
            {
                System.Windows.Forms.MessageBox.Show(index.ToString() +
                                   " out of index range (0..." + m_pntColl.Count.ToString() +
                                   ")");
            }
            else if (index == m_pntColl.Count)
            {
                m_pntColl.Add(point);
            }
            else 
            {
                m_pntColl.Insert(index, point);
            }
        }

        public void AppendPoint(IPoint point)
        {
            m_pntColl.Add(point);
        }


        public void RemovePoint(IPoint point)
        {
            m_pntColl.Remove(point);
        }

        public void RemovePointAt(int index)
        {
            m_pntColl.RemoveAt(index);
        }


        public void RemoveDuplicates()
        {
            // Drops repeated points by the points' default equality, whether or not they are
            // adjacent.
            var dups = this.m_pntColl.Distinct();
            this.m_pntColl = dups.ToList();
        }


        public List<IPoint> ToPointCollection()
        {
            return m_pntColl;
        }


        public bool IsClosed()
        {
            bool b = false;
            // Exact coordinate match of the first and last points; a single point counts as
            // closed, and an empty list throws.
            if (m_pntColl[0].X == m_pntColl[m_pntColl.Count - 1].X &&
                m_pntColl[0].Y == m_pntColl[m_pntColl.Count - 1].Y)
            {
                b = true;
            }

            return b;
        }


        public bool Within(IGeometry geometry)
        {
            // Starts true, so a geometry that is not a polygon, or an empty line string, gives
            // true.
            bool b = true;
            if (geometry is IPolygon)
            {
                IPolygon poly = geometry as IPolygon;
                foreach (IPoint p in m_pntColl)
                {
                    if (!Point.PointInPolygon(p, poly))
                    {
                        b = false;
                        break;
                    }
                }
            }

            return b;
        }


        public bool Intersects(IGeometry geometry)
        {
            bool b = false;
            bool bin = false;
            bool bout = false;

            if (geometry is IPolygon)
            {
                IPolygon poly = geometry as IPolygon;
                foreach (IPoint p in m_pntColl)
                {
                    if (Point.PointInPolygon(p, poly))
                    {
                        bin = true;
                    }
                    else
                    {
                        bout = true;
                    }
                }

                // True only when vertices fall both inside and outside. All inside or all outside
                // gives false, even if a segment crosses the boundary between vertices.
                b = bin ? bout : false;
            }

            return b;
        }
    }
}
