using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galdara.Geometries;

namespace Galdara.S57Objects
{
    public class S57ConstructHelper
    {
        #region FIELDS

        #endregion

        #region CONSTRUCTOR

        public S57ConstructHelper()
        { }

        #endregion

        #region METHODS

        public static IPolygon BuildCellEnvelope(S57Cell s57Cell)
        {
            // Returns an empty polygon with no ring when the cell has no edge-to-feature entries,
            // so callers must not assume RingCollection[0] exists.
            IPolygon env = new Polygon();            

            //First we get all edges
            if (s57Cell.DctEdgeToFeatures.Count == 0)
            { return env; }

            //Get all edges related to the DataCovers via their FeatureID
            Dictionary<S57Edge, List<FeatureObjID>> dct = s57Cell.DctEdgeToFeatures;
            IMultipoint mp1 = new Multipoint();
            List<S57Edge> edges = new List<S57Edge>();
            List<FeatureObjID> lstFeatures;
            foreach (S57Edge edge in dct.Keys)
            {
                lstFeatures = dct[edge];
                // Only edges referenced by at least one feature with object class code 302
                // contribute to the envelope; an edge shared by several features is still added
                // once, since dictionary keys are unique.
                if (lstFeatures.Exists(c => c.objl == 302))
                {
                    edges.Add(edge);
                }
            }
            //From the edges, we get the points

            // Points come from the connected nodes at the ends of the selected edges, not from
            // intermediate edge vertices, so a bulging edge can extend past this envelope.
            List<IPoint> pnts2 = S57ObjectSearch.CNodesToPoints(edges, s57Cell.S57ConnectedNodes, false);
            mp1.AddPoints(pnts2);

            //Now we search the point pair that defines the envelope
            double minx = mp1.MinX();
            double maxx = mp1.MaxX();
            double miny = mp1.MinY();
            double maxy = mp1.MaxY();
            List<IPoint> pnts1 = new List<IPoint>();
            // The ring runs lower-left, upper-left, upper-right, lower-right and repeats
            // lower-left to close it, giving five points for four corners.
            pnts1.Add(new Point(minx, miny));
            pnts1.Add(new Point(minx, maxy));
            pnts1.Add(new Point(maxx, maxy));
            pnts1.Add(new Point(maxx, miny));
            pnts1.Add(new Point(minx, miny));

            //Create the envelope for the cell
            IRing r = new Ring();
            r.AddPoints(pnts1);
            env.AddRing(r);

            return env;
        }

        /// <summary>
        /// Build the cell envelope
        /// </summary>
        public static IPolygon BuildCellEnvelope(S57Cell s57Cell,
                                                    out IPoint pLL,
                                                    out IPoint pUL,
                                                    out IPoint pUR,
                                                    out IPoint pLR)
        {
            // Corner outputs stay null whenever the early return is taken, so callers must check
            // them before use.
            IPolygon env = new Polygon();
            pLL = null;
            pUL = null;
            pUR = null;
            pLR = null;

            //First we get all edges
            if (s57Cell.DctEdgeToFeatures.Count == 0)
            { return env; }

            //Get all edges related to the DataCovers via their FeatureID
            Dictionary<S57Edge, List<FeatureObjID>> dct = s57Cell.DctEdgeToFeatures;
            IMultipoint mp1 = new Multipoint();
            List<S57Edge> edges = new List<S57Edge>();
            List<FeatureObjID> lstFeatures;
            foreach (S57Edge edge in dct.Keys)
            {
                lstFeatures = dct[edge];
                if (lstFeatures.Exists(c => c.objl == 302))
                {
                    edges.Add(edge);
                }
            }
            //From the edges, we get the points

            List<IPoint> pnts2 = S57ObjectSearch.CNodesToPoints(edges, s57Cell.S57ConnectedNodes, false);
            mp1.AddPoints(pnts2);

            //Now we search the point pair that defines the envelope
            double minx = mp1.MinX();
            double maxx = mp1.MaxX();
            double miny = mp1.MinY();
            double maxy = mp1.MaxY();
            // The same point instances are reused in the ring, so the out corners and the ring
            // vertices share objects.
            pLL = new Point(minx, miny);
            pUL = new Point(minx, maxy);
            pUR = new Point(maxx, maxy);
            pLR = new Point(maxx, miny);
            List<IPoint> pnts1 = new List<IPoint>();
            pnts1.Add(pLL);
            pnts1.Add(pUL);
            pnts1.Add(pUR);
            pnts1.Add(pLR);
            pnts1.Add(pLL);

            //Create the envelope for the cell
            IRing r = new Ring();
            r.AddPoints(pnts1);
            env.AddRing(r);

            return env;
        }
        #endregion
    }
}
