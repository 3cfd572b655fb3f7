/*
 * Holds a polygon as a list of rings; Area and GetOuterRing treat the first ring as the exterior
 * and later rings as holes. GetIntersectionPoints splits every ring of both polygons into segments
 * and collects each crossing that Line.SegmentIntersection reports.
 */
namespace Galdara.Geometries
{
	using System;
    using System.Collections.Generic;

    public class Polygon : IPolygon, IGeometry, IArea
    {
        const double cAng2Rad = (Math.PI / 180.0);
        const double cRad2Ang = 180.0 / Math.PI;

        List<IRing> m_lstRings = new List<IRing>();

        public Polygon()
        {
        }


        public List<IRing> RingCollection
        {
            get { return m_lstRings; }
        }


        public IRing GetOuterRing()
        {
            // Throws when no ring has been added.
            return m_lstRings[0];
        }


        public bool IsEmpty()
        {
            return m_lstRings.Count == 0;
        }


        public void AddRing(IRing ring)
        {
            this.m_lstRings.Add(ring);
        }


        /// <summary>
        /// Sums ring areas as exterior minus holes. For example, an outer 10x10 ring gives 100,
        /// and a 2x2 hole gives 4, leaving 96.
        /// </summary>
        public double Area()
        {
            double a = 0.0;
            for (int i = 0; i < m_lstRings.Count; i++)
            {
                IRing r = m_lstRings[i];
                double ar = r.Area();
                ar = Math.Abs(ar);

                // A running total of zero, as before the first ring, makes the current ring the
                // base. So if the first ring has zero area, the next ring is counted as the
                // exterior.
                if (a == 0)
                    a = ar;
                else
                    a -= ar;  // first ring should be exterior ring !!
            }

            return a;
        }


        public List<IPoint> GetIntersectionPoints(IPolygon otherPolygon)
        {
            List<IPoint> colPoint = new List<IPoint>();
            // Every segment pair of every ring pair is tested. Duplicates are kept, so a crossing
            // at a ring vertex may be listed once for each segment meeting there, and the points
            // come in loop order.
            foreach (IRing r1 in m_lstRings)
            {
                List<ILine> lstSegm1 = r1.ToSegments();
                foreach (IRing r2 in otherPolygon.RingCollection)
                {
                    List<ILine> lstSegm2 = r2.ToSegments();
                    foreach (ILine l1 in lstSegm1)
                    {
                        foreach (ILine l2 in lstSegm2)
                        {
                            IPoint pi = Line.SegmentIntersection(l1, l2);
                            if (pi != null)
                                colPoint.Add(pi);
                        }
                    }
                }
            }

            return colPoint;
        }


        public List<IPoint> GetIntersectionPoints(IPolygon otherPolygon,
            bool bExcludeTouch)
        {
            List<IPoint> colPoint = new List<IPoint>();
            foreach (IRing r1 in m_lstRings)
            {
                foreach (IRing r2 in otherPolygon.RingCollection)
                {
                    // Same pairwise segment search as the overload above, returning every crossing
                    // found.
                    foreach (ILine l1 in r1.ToSegments())
                    {
                        foreach (ILine l2 in r2.ToSegments())
                        {
                            IPoint pi = Line.SegmentIntersection(l1, l2);
                            if (pi != null)
                                colPoint.Add(pi);
                        }
                    }
                }
            }

            return colPoint;
        }
    }
}
