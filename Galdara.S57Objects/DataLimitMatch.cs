/*
 * Matches the data-limit edges of two datasets. ArrangeSegments flattens each side's grouped
 * segment lists and orders them into a chain starting from the end with the smaller X. It then
 * trims both chains against each other. How it trims depends on whether the two coverage polygons
 * intersect and on how often the chains cross. The trimmed chains end up in DLSegments1/2, their
 * distinct points in Vertexes1/2 and their distinct segment IDs in EdgeRcids1/2. Segments1,
 * Segments2 and both polygon dictionaries must be filled before ArrangeSegments runs, and the
 * private helpers edit the chain lists and their line objects in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galdara.Geometries;

namespace Galdara.S57Objects
{
    /// <summary>
    /// Datenlimitevergleich
    /// </summary>
    public class DataLimitMatch
    {
        private string m_name1, m_name2;
        private uint m_rcid1, m_rcid2;
        private double m_avgDist, m_minDist, m_maxDist;
        /// <summary>
        /// Scale factors for the 1e-8 tolerance of the end-segment search; only values above 1 have
        /// an effect, e.g. 100 widens it to 1e-6.
        /// </summary>
        private double m_comf1, m_comf2;
        private List<uint> m_lstRcids1, m_lstRcids2;
        private IMultipoint m_lstVrtxs1, m_lstVrtxs2;
        /// <summary>
        /// Input segments of each data limit, grouped by a uint key; ArrangeSegments uses only the
        /// values and ignores the keys.
        /// </summary>
        private Dictionary<uint, List<ILine>> m_lstSegm1, m_lstSegm2;
        /// <summary>
        /// Ordered and trimmed chains built by ArrangeSegments; the initializer gives empty lists
        /// before the first run, and ArrangeSegments replaces the references with the lists
        /// ConnectSegments returns.
        /// </summary>
        private List<ILine> m_lstSegments1 = new List<ILine>(), m_lstSegments2 = new List<ILine>();
        /// <summary>
        /// Segments at a chain end shorter than this are dropped by RemoveSegmInBetweenLimits.
        /// </summary>
        private static double c_tolClosingSegm = 1e-4;
        /// <summary>
        /// A chain end farther than this from the other chain counts as loose: the segments near it
        /// may be removed and its end point may be moved onto a crossing point.
        /// </summary>
        private static double c_tolEndSegmSearch = 6e-5;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="name1">FOID des DEPARE im CATCOV bzw. Name des CATCOV </param>
        /// <param name="name2">FOID des DEPARE im CATCOV bzw. Name des CATCOV </param>
        public DataLimitMatch(string name1, string name2, uint rcid1, uint rcid2, double comf1, double comf2, double avgdist, double mindist, double maxdist)
        {
            m_name1 = name1;
            m_name2 = name2;
            m_rcid1 = rcid1;
            m_rcid2 = rcid2;
            m_avgDist = avgdist;
            m_minDist = mindist;
            m_maxDist = maxdist;
            m_comf1 = comf1;
            m_comf2 = comf2;
        }

        #region Properties

        /// <summary>
        /// Name des Datensatzes 1
        /// </summary>
        public string Name1
        {
            get { return m_name1; }
            set { m_name1 = value; }
        }

        /// <summary>
        /// Name des Datensatzes 2
        /// </summary>
        public string Name2
        {
            get { return m_name2; }
            set { m_name2 = value; }
        }

        /// <summary>
        /// Kanten RCID des Datenlimits 1
        /// </summary>
        public uint DataLimitRcid1
        {
            get { return m_rcid1; }
            set { m_rcid1 = value; }
        }

        /// <summary>
        /// Kanten RCID des Datenlimits 2
        /// </summary>
        public uint DataLimitRcid2
        {
            get { return m_rcid2; }
            set { m_rcid2 = value; }
        }

        /// <summary>
        /// Mittlerer Abstand
        /// </summary>
        public double AverageMinDistance
        {
            get { return m_avgDist; }
            set { m_avgDist = value; }
        }

        /// <summary>
        /// Minimaler Abstand
        /// </summary>
        public double MinDistance
        {
            get { return m_minDist; }
            set { m_minDist = value; }
        }

        /// <summary>
        /// Maximaler Abstand
        /// </summary>
        public double MaxDistance
        {
            get { return m_maxDist; }
            set { m_maxDist = value; }
        }

        /// <summary>
        /// Vertexpunkte des Datenlimits 1
        /// </summary>
        public IMultipoint Vertexes1
        {
            get { return m_lstVrtxs1; }
            set { m_lstVrtxs1 = value; }
        }

        /// <summary>
        /// Vertexpunkte des Datenlimits 2
        /// </summary>
        public IMultipoint Vertexes2
        {
            get { return m_lstVrtxs2; }
            set { m_lstVrtxs2 = value; }
        }

        /// <summary>
        /// Datenlimitsegmente des Datensatzes 1
        /// </summary>
        public Dictionary<uint, List<ILine>> Segments1
        {
            get { return m_lstSegm1; }
            set { m_lstSegm1 = value; }
        }

        /// <summary>
        /// Datenlimitsegmente des Datensatzes 2
        /// </summary>
        public Dictionary<uint, List<ILine>> Segments2
        {
            get { return m_lstSegm2; }
            set { m_lstSegm2 = value; }
        }

        /// <summary>
        /// Kanten RCIDs des Datenlimits 1
        /// </summary>
        public List<uint> EdgeRcids1
        {
            get { return m_lstRcids1; }
            set { m_lstRcids1 = value; }
        }

        /// <summary>
        /// Kanten RCIDs des Datenlimits 2
        /// </summary>
        public List<uint> EdgeRcids2
        {
            get { return m_lstRcids2; }
            set { m_lstRcids2 = value; }
        }

        /// <summary>
        /// Datenlimitsegmente des Datensatzes 1 der Differenzfläche
        /// </summary>
        public List<ILine> DLSegments1
        {
            get { return m_lstSegments1; }
            set { m_lstSegments1 = value; }
        }
        /// <summary>
        /// Datenlimitsegmente des Datensatzes 2 der Differenzfläche
        /// </summary>
        public List<ILine> DLSegments2
        {
            get { return m_lstSegments2; }
            set { m_lstSegments2 = value; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Datenlimitsegmente der Differenzfläche bestimmen
        /// </summary>
        public void ArrangeSegments(Dictionary<uint, IPolygon> dctCatcovGeom1, Dictionary<uint, IPolygon> dctCatcovGeom2)
        {
            // Empties the lists from a previous run; both fields are then reassigned through the
            // out parameters of ConnectSegments.
            m_lstSegments1.Clear();
            m_lstSegments2.Clear();

            // All groups of dataset 1 are merged into one list, so the chain search works across
            // group boundaries.
            List<ILine> lstSegm1 = new List<ILine>();
            foreach (var lstSegm in m_lstSegm1.Values)
            {
                lstSegm1.AddRange(lstSegm);
            }

            IPoint p1 = null, p1End;
            int idxS1, idxSend;
            // The chain is started from the end with the smaller X; the Y comparison breaks ties.
            S57ObjectSearch.FindEndPoints(lstSegm1, out p1, out p1End,
                out idxS1, out idxSend);
            IPoint ps = p1;
            int idxS = idxS1;
            if (p1.X > p1End.X)
            {
                ps = p1End;
                idxS = idxSend;
            }
            else if (p1.X == p1End.X && p1.Y > p1End.Y)
            {
                ps = p1End;
                idxS = idxSend;
            }

            bool finished;
            // Chains the segments starting at ps; if no complete chain results, the unordered
            // merged list is used instead, so later steps still see every segment.
            S57ObjectSearch.ConnectSegments(lstSegm1, ps,
                idxS, out m_lstSegments1, out finished);
            if (!finished)
                m_lstSegments1 = lstSegm1;

            List<ILine> lstSegm2 = new List<ILine>();
            foreach (var lstSegm in m_lstSegm2.Values)
            {
                lstSegm2.AddRange(lstSegm);
            }

            // Same start-point choice and chaining for dataset 2.
            IPoint p2 = null, p2End;
            int idxS2, idxS2end;
            S57ObjectSearch.FindEndPoints(lstSegm2, out p2, out p2End,
                out idxS2, out idxS2end);
            ps = p2;
            idxS = idxS2;
            if (p2.X > p2End.X)
            {
                ps = p2End;
                idxS = idxS2end;
            }
            else if (p2.X == p2End.X && p2.Y > p2End.Y)
            {
                ps = p2End;
                idxS = idxS2end;
            }

            S57ObjectSearch.ConnectSegments(lstSegm2, ps,
                idxS, out m_lstSegments2, out finished);
            if (!finished)
                m_lstSegments2 = lstSegm2;

            // Both coverage polygons are looked up by the data-limit RCIDs; a missing key throws
            // KeyNotFoundException.
            IPolygon area1 = dctCatcovGeom1[DataLimitRcid1];
            IPolygon area2 = dctCatcovGeom2[DataLimitRcid2];

            List<IPoint> lstSegmentPoints1 = S57ObjectSearch.SegmentsToPoints(m_lstSegments1);
            List<IPoint> lstSegmentPoints2 = S57ObjectSearch.SegmentsToPoints(m_lstSegments2);

            // Case selection: without polygon intersections the chains stay as they are; otherwise
            // the number of crossings between the two chains chooses between trimming at one
            // crossing or the chain ends (0 or 1 crossing) and the end-segment search (2 or more).
            List<IPoint> intersectPoints = area1.GetIntersectionPoints(area2, true);
            if (intersectPoints.Count == 0)
            {
                // Without polygon intersections the chains stay untrimmed; only vertices and RCIDs
                // are derived from them.
                DLSegmentsToVertexes(lstSegmentPoints1, lstSegmentPoints2);

                // Find the corresponding RCIDs
                var rcids1 = m_lstSegments1.Select(l => l.ID).Distinct();
                // Each RCID is listed once, even when several segments carry it.
                m_lstRcids1 = new List<uint>(rcids1);
                var rcids2 = m_lstSegments2.Select(l => l.ID).Distinct();
                m_lstRcids2 = new List<uint>(rcids2);

                return;
            }

            // Points where segments of chain 1 cross segments of chain 2, as opposed to the
            // polygon intersections above.
            List<IPoint> lstSegmIntersectPoints = S57ObjectSearch.GetSegmIntersectionPoints(
                m_lstSegments1, m_lstSegments2);

            if (intersectPoints.Count > 0 && lstSegmIntersectPoints.Count() <= 1)
            {
                if (lstSegmIntersectPoints.Count() == 0)
                {
                    // With no crossing, the first segments (0) and then the last segments (1) of
                    // both chains are cut or extended to their mutual intersection, if they have
                    // one.
                    RemoveDanglingSegments(lstSegmentPoints1, lstSegmentPoints2, m_lstSegments1, m_lstSegments2, 0);
                    RemoveDanglingSegments(lstSegmentPoints1, lstSegmentPoints2, m_lstSegments1, m_lstSegments2, 1);
                }
                else
                {
                    // With exactly one crossing, the shorter part of each chain beyond that point
                    // is cut off, the crossing segments are made to end at it, and very short end
                    // segments are then dropped.
                    RemoveDanglingSegments(lstSegmentPoints1, lstSegmentPoints2, m_lstSegments1, m_lstSegments2, lstSegmIntersectPoints[0]);
                    RemoveSegmInBetweenLimits(m_lstSegments1, m_lstSegments2);
                }
                // Points are recomputed because the trimming above moved endpoints and removed
                // segments.
                lstSegmentPoints1 = S57ObjectSearch.SegmentsToPoints(m_lstSegments1);
                lstSegmentPoints2 = S57ObjectSearch.SegmentsToPoints(m_lstSegments2);
                DLSegmentsToVertexes(lstSegmentPoints1, lstSegmentPoints2);

                // Find the corresponding RCIDs
                var rcids1 = m_lstSegments1.Select(l => l.ID).Distinct();
                m_lstRcids1 = new List<uint>(rcids1);
                var rcids2 = m_lstSegments2.Select(l => l.ID).Distinct();
                m_lstRcids2 = new List<uint>(rcids2);
                return;
            }

            // Reached only with at least one polygon intersection and two or more chain crossings;
            // the end points and their segment indices drive the four searches below.
            S57ObjectSearch.FindEndPoints(m_lstSegments1, out p1, out p1End,
                out idxS1, out idxSend);
            S57ObjectSearch.FindEndPoints(m_lstSegments2, out p2, out p2End,
                out idxS2, out idxS2end);
            if (intersectPoints.Count > 0 && lstSegmIntersectPoints.Count() > 1)
            {
                // Each of the four chain ends is trimmed back toward its nearest crossing; the
                // index argument only picks the scan direction (0 scans from the start), so
                // removals at the other end do not affect it.
                RemoveEndSegments(c_tolEndSegmSearch, p1, idxS1, m_comf1, m_lstSegments1, m_lstSegments2, lstSegmIntersectPoints);
                RemoveEndSegments(c_tolEndSegmSearch, p1End, idxSend, m_comf1, m_lstSegments1, m_lstSegments2, lstSegmIntersectPoints);

                // Dataset 2 uses its own tolerance factor and is measured against chain 1.
                RemoveEndSegments(c_tolEndSegmSearch, p2, idxS2, m_comf2, m_lstSegments2, m_lstSegments1, lstSegmIntersectPoints);
                RemoveEndSegments(c_tolEndSegmSearch, p2End, idxS2end, m_comf2, m_lstSegments2, m_lstSegments1, lstSegmIntersectPoints);

                // End points and indices are found again because segments were removed.
                S57ObjectSearch.FindEndPoints(m_lstSegments1, out p1, out p1End,
                                    out idxS1, out idxSend);
                S57ObjectSearch.FindEndPoints(m_lstSegments2, out p2, out p2End,
                    out idxS2, out idxS2end);
                double distance;
                IPoint endPoint;
                // An end still farther than 6e-5 from the other chain is moved onto a crossing
                // lying on its end segment, using the unscaled 1e-8 tolerance.
                p1.Point2LineDistance(m_lstSegments2, out distance, out endPoint);
                if (distance > c_tolEndSegmSearch)
                {
                    UpdateSegmWithIntersectPoint(p1, lstSegmIntersectPoints, m_lstSegments1[idxS1], 1.0);
                }

                p1End.Point2LineDistance(m_lstSegments2, out distance, out endPoint);
                if (distance > c_tolEndSegmSearch)
                {
                    UpdateSegmWithIntersectPoint(p1End, lstSegmIntersectPoints, m_lstSegments1[idxSend], 1.0);
                }

                p2.Point2LineDistance(m_lstSegments1, out distance, out endPoint);
                if (distance > c_tolEndSegmSearch)
                {
                    UpdateSegmWithIntersectPoint(p2, lstSegmIntersectPoints, m_lstSegments2[idxS2], 1.0);
                }

                p2End.Point2LineDistance(m_lstSegments1, out distance, out endPoint);
                if (distance > c_tolEndSegmSearch)
                {
                    UpdateSegmWithIntersectPoint(p2End, lstSegmIntersectPoints, m_lstSegments2[idxS2end], 1.0);
                }
                // Finally very short segments left at the chain ends are dropped.
                RemoveSegmInBetweenLimits(m_lstSegments1, m_lstSegments2);
            }

            lstSegmentPoints1 = S57ObjectSearch.SegmentsToPoints(m_lstSegments1);
            lstSegmentPoints2 = S57ObjectSearch.SegmentsToPoints(m_lstSegments2);

            DLSegmentsToVertexes(lstSegmentPoints1, lstSegmentPoints2);
            // Find the corresponding RCIDs
            var rcid1s = m_lstSegments1.Select(l => l.ID).Distinct();
            m_lstRcids1 = new List<uint>(rcid1s);
            var rcid2s = m_lstSegments2.Select(l => l.ID).Distinct();
            m_lstRcids2 = new List<uint>(rcid2s);
        }

        /// <summary>
        /// Drops end segments shorter than c_tolClosingSegm (1e-4) from both chains. The distance
        /// test pairs the start of chain 1 with whichever end of chain 2 lies nearer, and the first
        /// and last segments of each chain are the ones tested.
        /// </summary>
        private void RemoveSegmInBetweenLimits(List<ILine> lstSegments1, List<ILine> lstSegments2)
        {
            IPoint p1, p1End, p2, p2End;
            int iS1, iS1end, iS2, iS2end;
            S57ObjectSearch.FindEndPoints(lstSegments1, out p1, out p1End, out iS1, out iS1end);
            S57ObjectSearch.FindEndPoints(lstSegments2, out p2, out p2End, out iS2, out iS2end);

            double distP1P2 = Point.Distance(p1, p2);
            double distP1P2End = Point.Distance(p1, p2End);

            List<int> idxRemoveS1 = new List<int>();
            List<int> idxRemoveS2 = new List<int>();
            if (distP1P2 < distP1P2End)
            {
                if (lstSegments1[iS1].Length() < c_tolClosingSegm)
                {
                    idxRemoveS1.Add(iS1);
                }
                if (lstSegments2[iS2].Length() < c_tolClosingSegm)
                {
                    idxRemoveS2.Add(iS2);
                }
                if (lstSegments1[iS1end].Length() < c_tolClosingSegm)
                {
                    idxRemoveS1.Add(iS1end);
                }
                if (lstSegments2[iS2end].Length() < c_tolClosingSegm)
                {
                    idxRemoveS2.Add(iS2end);
                }
            }
            else
            {
                if (lstSegments1[iS1].Length() < c_tolClosingSegm)
                {
                    idxRemoveS1.Add(iS1);
                }
                if (lstSegments2[iS2end].Length() < c_tolClosingSegm)
                {
                    idxRemoveS2.Add(iS2end);
                }
                if (lstSegments1[iS1end].Length() < c_tolClosingSegm)
                {
                    idxRemoveS1.Add(iS1end);
                }
                if (lstSegments2[iS2].Length() < c_tolClosingSegm)
                {
                    idxRemoveS2.Add(iS2);
                }
            }

            // Indices are removed from highest to lowest so each RemoveAt leaves the remaining
            // indices valid.
            idxRemoveS1.Sort();
            for (int j = idxRemoveS1.Count - 1; j > -1; j--)
            {
                lstSegments1.RemoveAt(idxRemoveS1[j]);
            }
            idxRemoveS2.Sort();
            for (int j = idxRemoveS2.Count - 1; j > -1; j--)
            {
                lstSegments2.RemoveAt(idxRemoveS2[j]);
            }
        }

        /// <summary>
        /// Trims one end of lstSegments1. It finds the crossing nearest to p1 and then walks the
        /// segments from that end (forward when idxS1 is 0, backward otherwise) until it reaches
        /// the segment containing that crossing. Every segment passed is removed when p1 lies
        /// farther than tolEndSegm from lstSegments2; since p1 stays fixed, either all of them go
        /// or none. Example: crossing on the third segment from the start and p1 loose gives
        /// removal of indices 0 and 1.
        /// </summary>
        private void RemoveEndSegments(double tolEndSegm, IPoint p1, int idxS1, double comf,
			List<ILine> lstSegments1, List<ILine> lstSegments2, List<IPoint> lstSegmIntersectPoints)
        {
            List<int> idxRemoveS1 = new List<int>();
            bool stop;
            IPoint closestPi = null;
            double dist;
            double distMin = double.MaxValue;
            // Nearest crossing by plain distance; on ties the first point found is kept.
            foreach (var pi in lstSegmIntersectPoints)
            {
                dist = Point.Distance(pi, p1);
                if (dist < distMin)
                {
                    distMin = dist;
                    closestPi = pi;
                }
            }

            if (idxS1 == 0)
            {
                for (int i = 0; i < lstSegments1.Count; i++)
                {
                    if (MarkForRemoval(tolEndSegm, p1, lstSegments1[i], closestPi, lstSegments2, comf, out stop))
                        idxRemoveS1.Add(i);

                    if (stop)
                        break;
                }
            }
            else
            {
                for (int i = lstSegments1.Count - 1; i > -1; i--)
                {
                    if (MarkForRemoval(tolEndSegm, p1, lstSegments1[i], closestPi, lstSegments2, comf, out stop))
                        idxRemoveS1.Add(i);

                    if (stop)
                        break;
                }
            }

            // Sorting and removing from the back keeps earlier removals from shifting the indices
            // still to come.
            idxRemoveS1.Sort();
            for (int i = idxRemoveS1.Count - 1; i > -1; i--)
            {
                lstSegments1.RemoveAt(idxRemoveS1[i]);
            }
        }

        /// <summary>
        /// Decides for one segment l. If crossing pi lies within tol of l, bStop ends the walk and
        /// l is kept; otherwise l is marked when p1 is farther than tolEndSegm from lstSegments2.
        /// </summary>
        private bool MarkForRemoval(double tolEndSegm, IPoint p1, ILine l, IPoint pi, List<ILine> lstSegments2, double comf, out bool bStop)
        {
            bool bRemove = false;
            bStop = false;
            IPoint pt;
            double dist;
            IPoint endPoint;
            // Base tolerance 1e-8, scaled by comf only above 1: comf 50 gives 5e-7, while comf 0.5
            // leaves 1e-8.
            double tol = 1e-8;
            if (comf > 1.0)
            {
                tol *= comf;
            }
            Point.PointLineDistance(pi, l, out dist, out pt);
            if (dist < tol)
            {
                bStop = true;
            }
            else
            {
                p1.Point2LineDistance(lstSegments2, out dist, out endPoint);
                if (dist > tolEndSegm)
                    bRemove = true;
            }
            return bRemove;
        }

        /// <summary>
        /// Moves the end pend of segment l1 onto a crossing lying within tol of l1, editing the
        /// line object in place so the chain list sees the change. Whichever of FromPoint and
        /// ToPoint equals pend is replaced. After the first match that end no longer equals pend,
        /// so further crossings on l1 leave it alone.
        /// </summary>
        private static void UpdateSegmWithIntersectPoint(IPoint pend, List<IPoint> lstSegmIntersectPoints,
            ILine l1, double comf)
        {
            double dist;
            IPoint pt;
            double tol = 1e-8;
            if (comf > 1.0)
            {
                tol *= comf;
            }
            foreach (var intP in lstSegmIntersectPoints)
            {
                Point.PointLineDistance(intP, l1, out dist, out pt);
                if (dist < tol)
                {
                    if (l1.FromPoint.Equals(pend))
                    {
                        l1.FromPoint = intP;
                    }
                    if (l1.ToPoint.Equals(pend))
                    {
                        l1.ToPoint = intP;
                    }
                }
            }
        }

        /// <summary>
        /// Fills Vertexes1/2 from the chain points, with duplicates removed by Distinct according
        /// to IPoint equality; reassigning the parameters only changes the local copies.
        /// </summary>
        private void DLSegmentsToVertexes(List<IPoint> lstPnt1,
            List<IPoint> lstPnt2)
        {
            IEnumerable<IPoint> distPnt1 = lstPnt1.Distinct();
            lstPnt1 = distPnt1.ToList();
            m_lstVrtxs1 = new Multipoint(lstPnt1);

            IEnumerable<IPoint> distPnt2 = lstPnt2.Distinct();
            lstPnt2 = distPnt2.ToList();
            m_lstVrtxs2 = new Multipoint(lstPnt2);
        }

        /// <summary>
        /// Joins the first (iEnd 0) or last (iEnd 1) segments of the two chains at their
        /// intersection point. If they do not intersect, the last segment of lstSegments2 is tried,
        /// and without any intersection nothing changes. Otherwise each segment's end is moved onto
        /// the point: FromPoint when PointInMultipoint reports 1 for it in the point list, ToPoint
        /// otherwise.
        /// </summary>
        private void RemoveDanglingSegments(List<IPoint> lstPnt1, List<IPoint> lstPnt2,
            List<ILine> lstSegments1, List<ILine> lstSegments2, int iEnd)
        {
            ILine l1 = lstSegments1[0], l2 = lstSegments2[0];
            if (iEnd == 1)
            {
                l1 = lstSegments1[lstSegments1.Count - 1];
                l2 = lstSegments2[lstSegments2.Count - 1];
            }
            IPoint newp = Line.SegmentIntersection(l1, l2);
            if (newp == null)
            {
                // Indexed with m_lstSegments2.Count; in the calls from ArrangeSegments that is the
                // same list as lstSegments2.
                l2 = lstSegments2[m_lstSegments2.Count - 1];
                newp = Line.SegmentIntersection(l1, l2);
            }

            if (newp != null)
            {
                int i;
                IPoint pend1 = l1.FromPoint;
                Point.PointInMultipoint(pend1, lstPnt1, out i);
                if (i == 1)
                {
                    l1.FromPoint = newp;
                }
                else
                {
                    l1.ToPoint = newp;
                }

                IPoint pend2 = l2.FromPoint;
                Point.PointInMultipoint(pend2, lstPnt2, out i);
                if (i == 1)
                {
                    l2.FromPoint = newp;
                }
                else
                {
                    l2.ToPoint = newp;
                }
            }
        }

        /// <summary>
        /// Cuts both chains at the single crossing pi. Each chain's crossing segment is the first
        /// one within 1e-9 of pi; if none is found the index stays -1 and the lookup below throws
        /// ArgumentOutOfRangeException. From each chain the side with fewer segments beyond the
        /// crossing is removed (on a tie the tail goes), then the crossing segments' ends are set
        /// to pi.
        /// </summary>
        private void RemoveDanglingSegments(List<IPoint> lstPnt1, List<IPoint> lstPnt2,
            List<ILine> lstSegments1, List<ILine> lstSegments2, IPoint pi)
        {
            IPoint pend = null;
            double dist;
            int iPi1 = -1, iPi2 = -1;
            foreach (var l in lstSegments1)
            {
                Point.PointLineDistance(pi, l, out dist, out pend);
                if (dist < 1e-9)
                {
                    iPi1 = lstSegments1.IndexOf(l);
                    break;
                }
            }
            foreach (var l in lstSegments2)
            {
                Point.PointLineDistance(pi, l, out dist, out pend);
                if (dist < 1e-9)
                {
                    iPi2 = lstSegments2.IndexOf(l);
                    break;
                }
            }

            ILine l1 = lstSegments1[iPi1];
            ILine l2 = lstSegments2[iPi2];

            // Example: with 5 segments and the crossing at index 1, h = 1 before and j = 3 after,
            // so index 0 goes; with the crossing at 3, h = 3 and j = 1, so index 4 goes.
            int i = lstSegments1.Count - 1;
            int h = iPi1;
            int j = i - iPi1;
            if (h < j)
            {
                if (h > 0)
                {
                    // Removal runs downward so the indices still to be removed stay valid.
                    for (int k = iPi1 - 1; k > -1; k--)
                    {
                        lstSegments1.RemoveAt(k);
                    }
                }
            }
            else
            {
                if (j > 0)
                {
                    for (int k = i; k > iPi1; k--)
                    {
                        lstSegments1.RemoveAt(k);
                    }
                }
            }

            i = lstSegments2.Count - 1;
            h = iPi2;
            j = i - iPi2;
            if (h < j)
            {
                if (h > 0)
                {
                    for (int k = iPi2 - 1; k > -1; k--)
                    {
                        lstSegments2.RemoveAt(k);
                    }
                }
            }
            else
            {
                if (j > 0)
                {
                    for (int k = i; k > iPi2; k--)
                    {
                        lstSegments2.RemoveAt(k);
                    }
                }
            }

            // Point lists are rebuilt from the trimmed chains so PointInMultipoint sees only the
            // remaining segments; the reassignment stays local to this method.
            lstPnt1 = S57ObjectSearch.SegmentsToPoints(lstSegments1);
            lstPnt2 = S57ObjectSearch.SegmentsToPoints(lstSegments2);

            if (pi != null)
            {
                // Same end choice as in the other overload: a PointInMultipoint result of 1 moves
                // FromPoint, anything else moves ToPoint. l1 and l2 were picked before the
                // removals, which never touch the crossing segments, so both are still in their
                // lists.
                IPoint pend1 = l1.FromPoint;
                int idx;
                Point.PointInMultipoint(pend1, lstPnt1, out idx);
                if (idx == 1)
                {
                    l1.FromPoint = pi;
                }
                else
                {
                    l1.ToPoint = pi;
                }

                IPoint pend2 = l2.FromPoint;
                Point.PointInMultipoint(pend2, lstPnt2, out idx);
                if (idx == 1)
                {
                    l2.FromPoint = pi;
                }
                else
                {
                    l2.ToPoint = pi;
                }
            }
        }

        #endregion
    }
}
