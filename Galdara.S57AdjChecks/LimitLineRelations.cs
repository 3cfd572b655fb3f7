/*
 * Classifies how a run of points along one limit line relates to a second area, given as the
 * polygon polyCatcov2, its segments lstSegments2 and the points where the two cross. Each point
 * passed to AddPoint is located against the polygon: a run in the case labelled outside is typed
 * Overlap, one in the case labelled inside is typed Gap, and one starting at a crossing point is
 * typed Intersect. For each point that does not end the run, it stores the distance and rcid that
 * Point2LineDistance returns against lstSegments2, and GetMaxDist, GetMinDist and CountPoints
 * summarise these. The run becomes Complete when points switch sides or reach a later crossing
 * point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Galdara.Geometries;
using Galdara.S57Objects;

namespace Galdara.S57AdjChecks
{
    /// <summary>
    /// One recorded point, with the distance and rcid that Point2LineDistance returned for it
    /// against the other limit's segments.
    /// </summary>
    public struct PointAndDistToLimit
    {
        public IPoint point;
        public double dist;
        public uint lineRcid;

        public PointAndDistToLimit(IPoint point0, double dist0, uint lineRcid0)
        {
            point = point0; 
            dist = dist0;
            lineRcid = lineRcid0;
        }
    }

    /// <summary>
    /// Relation assigned to a run; Unknown is the starting value until AddPoint assigns another.
    /// </summary>
    public enum LimitSegmentType
    {
        Overlap = 0,
        Gap = 1,
        Intersect = 2,
        Share = 3,
        Unknown = 4
    }

    public enum InspectionStatus
    {
        NotStarted = 0,
        Started = 1,
        Complete = 2
    }

    public class LimitLineRelations
    {
        LimitSegmentType m_relType = LimitSegmentType.Unknown;
        InspectionStatus m_status;
        
        bool m_bContainsBeginPoint;
        bool m_bContainsEndPoint;

        IPoint m_intersectBegin;
        IPoint m_intersectEnd;


        IPolygon m_polyCatcov2;
        List<ILine> m_lstSegments2;
        
        List<IPoint> m_lstIntersectPoints;
        List<PointAndDistToLimit> m_lstPntDist = new List<PointAndDistToLimit>();

        /// <summary>
        /// AddPoint runs before m_status is set, so the first point is handled with the default
        /// NotStarted status; if it is a crossing point, the run becomes Intersect with that point
        /// as IntersectBegin. Setting the status before the call would send the first point down
        /// the Started branch, where a crossing point ends the run at once.
        /// </summary>
        public LimitLineRelations(IPoint pnt, IPolygon polyCatcov2, List<ILine> lstSegments2, List<IPoint> lstIntersectPoints, bool bContainsBeginPoint)
        {
            m_polyCatcov2 = polyCatcov2;
            m_lstSegments2 = lstSegments2;
            m_lstIntersectPoints = lstIntersectPoints;
            m_bContainsBeginPoint = bContainsBeginPoint;

            AddPoint(pnt);

            m_status = InspectionStatus.Started;
            
        }
        
        public IPoint IntersectBegin
        {
            get { return m_intersectBegin; }
            set { m_intersectBegin = value; }
        }

        public IPoint IntersectEnd
        {
            get { return m_intersectEnd; }
            set { m_intersectEnd = value; }
        }
        
        public bool ContainsBeginPoint
        {
            get { return m_bContainsBeginPoint; }
        }

        public bool ContainsEndPoint
        {
            get { return m_bContainsEndPoint; }
            set { m_bContainsEndPoint = value; }
        }

        public LimitSegmentType RelType
        {
            get { return m_relType; }
            set { m_relType = value; }
        }

        public InspectionStatus Status
        {
            get { return m_status; }
            set { m_status = value; }
        }

        /// <summary>
        /// Takes the next point of the run and updates the type, status and distances according to
        /// where it lies against m_polyCatcov2. It does not check for Complete, so later calls
        /// still record distances and can change the type. For example, inside, inside, outside
        /// gives Gap with two recorded distances, then Complete on the third point, which is not
        /// recorded.
        /// </summary>
        public void AddPoint(IPoint pnt)
        {
            
            switch (Point.PointInPolygon2(pnt, m_polyCatcov2))
            {
                case 0: //on poly

                    bool bIntersect = false;
                    // Crossing points are found with Equals, so the result depends on how IPoint
                    // defines equality.
                    foreach (IPoint pnti in m_lstIntersectPoints)
                    {
                        if (pnt.Equals(pnti))
                        {
                            bIntersect = true;
                            break;
                        }
                    }

                    if (m_status == InspectionStatus.NotStarted)
                    {
                        if (bIntersect)
                        {
                            m_relType = LimitSegmentType.Intersect;
                            m_intersectBegin = pnt;
                        }
                        else
                        {
                            double dt;
                            IPoint ptIsect;
                            uint frcid;
                            // Only the distance and the rcid are kept; the point returned through
                            // ptIsect is not used.
                            pnt.Point2LineDistance(m_lstSegments2, out dt, out ptIsect, out frcid);
                            m_lstPntDist.Add(new PointAndDistToLimit(pnt, dt, frcid));
                        }
                    }
                    else
                    {
                        // A later crossing point ends the run and is stored as IntersectEnd,
                        // without a distance.
                        if (bIntersect)
                        {
                            m_intersectEnd = pnt;
                            m_status = InspectionStatus.Complete;
                        }
                        else
                        {
                            double dt;
                            IPoint ptIsect;
                            uint frcid;
                            pnt.Point2LineDistance(m_lstSegments2, out dt, out ptIsect, out frcid);
                            m_lstPntDist.Add(new PointAndDistToLimit(pnt, dt, frcid));
                        }
                    }

                    break;

                case 1: //outside polygon
                    {
                        //check if gaps are consecutive
                        if (m_relType == LimitSegmentType.Gap)
                        {
                            m_status = InspectionStatus.Complete;
                        }
                        else
                        {
                            m_relType = LimitSegmentType.Overlap;
                            
                            double dt;
                            IPoint ptIsect;
                            uint frcid;
                            pnt.Point2LineDistance(m_lstSegments2, out dt, out ptIsect, out frcid);
                            m_lstPntDist.Add(new PointAndDistToLimit(pnt, dt, frcid));
                        }
                    }
                    break;

                case 2: //inside polygon
                default:
                    {
                        // Mirror of the case above: a point on the opposite side from an Overlap
                        // run ends it, otherwise the run becomes Gap.
                        if (m_relType == LimitSegmentType.Overlap)
                        {
                            m_status = InspectionStatus.Complete;
                        }
                        else
                        {
                            m_relType = LimitSegmentType.Gap;
                            
                            double dt;
                            IPoint ptIsect;
                            uint frcid;
                            pnt.Point2LineDistance(m_lstSegments2, out dt, out ptIsect, out frcid);
                            m_lstPntDist.Add(new PointAndDistToLimit(pnt, dt, frcid));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the largest recorded distance and, through rcid, the lineRcid of the first entry
        /// with that distance in insertion order; with no entries both are 0.
        /// </summary>
        public double GetMaxDist(out uint rcid)
        {
            rcid = 0;

            

            if (m_lstPntDist.Count == 0)
            {
                return 0.0;
            }
            double dMax=0.0;
            dMax = m_lstPntDist.Max(pd => pd.dist);
            rcid = m_lstPntDist.Find(p => p.dist == dMax).lineRcid;

            return dMax;
        }

        /// <summary>
        /// Returns the smallest recorded distance, or 0.0 when nothing has been recorded.
        /// </summary>
        public double GetMinDist(out uint rcid)
        {
            rcid = 0;
           


            if (m_lstPntDist.Count == 0)
            {
                return 0.0;
            }
            double dMin = 0.0;
            dMin = m_lstPntDist.Min(pd => pd.dist);

            return dMin;
        }

        /// <summary>
        /// Counts only points that received a distance; crossing points and the point that ended a
        /// run are not included.
        /// </summary>
        public int CountPoints()
        {
            return m_lstPntDist.Count;
        }
    }

       
    
}
