/*
 * Holds the contents of one cell: meta-objects, features, nodes, edges and an edge-to-feature map,
 * all supplied through property setters after construction from a file path. BuildCellEnvelope
 * takes the edges whose related features include an objl of 302 and derives from them an
 * axis-aligned bounding rectangle plus four corner points; EnvelopesOverlap then compares two
 * cells through those rectangles, so both envelopes must be built first. BuildDataLimits,
 * GetDataCovGeometries, GetDataCovSegments and DataCovOverlap each start from the two feature sets
 * that S57ObjectSearch.FindDataCov splits out of the feature list. They then resolve edge RCIDs
 * against the edge list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galdara.Geometries;
using Galdara.S57Utils;
using System.IO;

namespace Galdara.S57Objects
{
    // TYPES //
    public struct RcidPair
    {
        /// <summary>
        /// Ordinary value-type equality compares all three fields, so as a dictionary key two pairs
        /// with the same RCIDs but different id values are distinct keys.
        /// </summary>
        public uint rcid1;
        public uint rcid2;
        public uint id;

        /// <summary>
        /// Leaves id at 0, so a pair built here matches a three-argument pair only when that one
        /// was also given id 0.
        /// </summary>
        public RcidPair(uint num1, uint num2)
        {
            this.rcid1 = num1;
            this.rcid2 = num2;
            this.id = 0;
        }

        public RcidPair(uint num1, uint num2, uint i)
        {
            this.rcid1 = num1;
            this.rcid2 = num2;
            this.id = i;
        }
    }

    // CLASS S57Cell //
    public class S57Cell
    {
        #region FIELDS

        //Cell's name
        private string m_name;

        //Cell's filemask
        private string m_path;

        //Cell's meta-objects
        private S57MetaCollection m_MetaObjects;   // } all meta-objects with the cell
        //Cell's features
        private List<S57Feature> m_lstS57Features; // } all features with the cell

        //Cell's isolated nodes
        private List<S57IsolatedNode> m_lstS57INode; // } all isolated nodes with the cell
        /// <summary>
        /// Kept apart from the 2D isolated nodes; no method here reads either list.
        /// </summary>
        private List<S57IsolatedNode3D> m_lstS57INode3D; // } all 3D isolated nodes with the cell

        //Cell's connected nodes
        private List<S57ConnectedNode> m_lstS57CNode; // } all connected nodes with the cell

        //Cell's edges
        private List<S57Edge> m_lstS57Edge; // } all edges with the cell

        //Cell's dictionary relating Edges to Features
        private Dictionary<S57Edge, List<FeatureObjID>> m_dctEdgeToFeatures;

        //Cell's dictionary of DataLimit Edge RCIDs per pair of data cover IDs
        private Dictionary<RcidPair, List<uint>> m_dctDataLimitEdgeRcids;

        //Cell's dictionary of DataLimit vertices per pair of data cover IDs
        private Dictionary<RcidPair, IMultipoint> m_dctDataLimitVtxs;

        //Cell's dictionary of DataLimit edge segments per pair of data cover IDs
        private Dictionary<RcidPair, Dictionary<uint, List<ILine>>> m_dctDataLimitEdgeSegm;

        //Cell's envelope
        private IPolygon m_cellEnvelope;

        //Boolean = true if the Datalimit is on land
        private bool m_dataLimitOnLand;

        //Cell corners
        private IPoint m_pLL;
        /// <summary>
        /// Like m_pLL, set by BuildCellEnvelope from the same min/max values used for the envelope
        /// ring, or directly through the corner properties.
        /// </summary>
        private IPoint m_pUL;
        private IPoint m_pUR;
        private IPoint m_pLR;

        /// <summary>
        /// Taken from the file name in the constructor, but replaceable independently of m_name
        /// through Identificator.
        /// </summary>
        private string m_ident;

        #endregion

        #region CONSTRUCTOR

        // Name = filemask without extension or not
        public S57Cell(string path)
        {
            // Kept as given; only the derived name is used by the rest of the class.
            m_path = path;
            // Drops the directory and the last extension, e.g. "dir/AB1CDEFG9.000" gives
            // "AB1CDEFG9".
            m_name = Path.GetFileNameWithoutExtension(path);
            // Substring(3, 5) throws ArgumentOutOfRangeException when the name is shorter than 8
            // characters; for "AB1CDEFG9" it yields "CDEFG".
            m_ident = m_name.Substring(3, 5);//5 characters starting at 3rd position
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Setting CellName does not update Identificator, which was derived once in the
        /// constructor.
        /// </summary>
        public string CellName { get { return m_name; } set { m_name = value; } }

        public string CellPath { get { return m_path; } set { m_path = value; } }

        public string Identificator { get { return m_ident; } set { m_ident = value; } }
        
        /// <summary>
        /// Meta-objects
        /// </summary>
        public S57MetaCollection MetaObjects
        {
            get { return m_MetaObjects; }
            set { m_MetaObjects = value; }
        }

        /// <summary>
        /// Features
        /// </summary>
        public List<S57Feature> S57Features
        {
            get { return m_lstS57Features; }
            set { m_lstS57Features = value; }
        }

        /// <summary>
        /// Isolated Nodes
        /// </summary>
        public List<S57IsolatedNode> S57IsolatedNodes
        {
            get { return m_lstS57INode; }
            set { m_lstS57INode = value; }
        }
        public List<S57IsolatedNode3D> S57IsolatedNodes3D
        {
            get { return m_lstS57INode3D; }
            set { m_lstS57INode3D = value; }
        }

        /// <summary>
        /// Connected Nodes
        /// </summary>
        public List<S57ConnectedNode> S57ConnectedNodes
        {
            get { return m_lstS57CNode; }
            set { m_lstS57CNode = value; }
        }

        /// <summary>
        /// Edges
        /// </summary>
        public List<S57Edge> S57Edges
        {
            get { return m_lstS57Edge; }
            set { m_lstS57Edge = value; }
        }

        /// <summary>
        /// Dictionary of Edges to Features
        /// </summary>
        public Dictionary<S57Edge, List<FeatureObjID>> DctEdgeToFeatures
        {
            // Must be assigned before BuildCellEnvelope runs, because that method reads Count on
            // this dictionary without a null check.
            get { return m_dctEdgeToFeatures; }
            set { m_dctEdgeToFeatures = value; }
        }

        /// <summary>
        /// Dictionary of DataLimitEdges per pair of data cover IDs
        /// </summary>
        public Dictionary<RcidPair, List<uint>> DctDataLimitEdgeRcids
        {
            // BuildDataLimits replaces this dictionary on every call, so a value set here lasts
            // only until the next build.
            get { return m_dctDataLimitEdgeRcids; }
            set { m_dctDataLimitEdgeRcids = value; }
        }

        /// <summary>
        /// Dictionary of Edge segments per pair of data cover IDs
        /// </summary>
        public Dictionary<RcidPair, Dictionary<uint, List<ILine>>> DctDataLimitEdgeSegm
        {
            // Keyed by the same RcidPair values as DctDataLimitEdgeRcids, with inner keys and
            // segments produced by S57ObjectSearch.EdgesToSegments2.
            get { return m_dctDataLimitEdgeSegm; }
            set { m_dctDataLimitEdgeSegm = value; }
        }

        /// <summary>
        /// Dictionary of DataLimit vertices per pair of data cover IDs
        /// </summary>
        public Dictionary<RcidPair, IMultipoint> DctDataLimitVtxs
        {
            get { return m_dctDataLimitVtxs; }
            set { m_dctDataLimitVtxs = value; }
        }

        /// <summary>
        /// Cell envelope
        /// </summary>
        public IPolygon CellEnvelope
        {
            // BuildCellEnvelope replaces this with a new polygon even when it returns early, so a
            // failed build leaves an empty polygon rather than the previous one.
            get { return m_cellEnvelope; }
            set { m_cellEnvelope = value; }
        }

        /// <summary>
        /// Cell corners
        /// </summary>
        public IPoint LLCorner
        {
            // Stays null or at its previous value when BuildCellEnvelope finds no qualifying
            // edges, since the corners are assigned only after that check.
            get { return m_pLL; }
            set { m_pLL = value; }
        }

        public IPoint ULCorner
        {
            get { return m_pUL; }
            set { m_pUL = value; }
        }

        public IPoint URCorner
        {
            get { return m_pUR; }
            set { m_pUR = value; }
        }

        public IPoint LRCorner
        {
            get { return m_pLR; }
            set { m_pLR = value; }
        }

        /// <summary>
        /// Boolean = true if the Datalimit is on land
        /// </summary>
        public bool HasDataLimitOnLand
        {
            // No method in this class computes this flag; it changes only through this setter.
            get { return m_dataLimitOnLand; }
            set { m_dataLimitOnLand = value; }
        }

        #endregion

        #region METHODS

        public double GetCOMF()
        {
            // Returned unchanged when there are no meta-objects or no DSPM entry.
            double dec = 1e7;

            if ((m_MetaObjects != null) && m_MetaObjects.ContainsField("DSPM"))
            {
                // The cast assumes the object stored under "DSPM" is an S57MetaDSPM; any other
                // type would throw InvalidCastException.
                S57MetaDSPM dspmObj = (S57MetaDSPM)m_MetaObjects.GetByName("DSPM");
                dec = dspmObj.COMF;
            }

            return dec;
        }

        public double GetSOMF()
        {
            // Same fallback rule as GetCOMF: 1e7 unless a DSPM meta-object supplies the value.
            double dec = 1e7;

            if ((m_MetaObjects != null) && m_MetaObjects.ContainsField("DSPM"))
            {
                S57MetaDSPM dspmObj = (S57MetaDSPM)m_MetaObjects.GetByName("DSPM");
                dec = dspmObj.SOMF;
            }

            return dec;
        }

        public uint GetCSCL()
        {
            // A result of 0 means no DSPM meta-object was present or it held 0; callers cannot
            // tell these cases apart.
            uint scal = 0;

            if ((m_MetaObjects != null) && m_MetaObjects.ContainsField("DSPM"))
            {
                S57MetaDSPM dspmObj = (S57MetaDSPM)m_MetaObjects.GetByName("DSPM");
                scal = dspmObj.CSCL;
            }

            return scal;
        }

        /// <summary>
        /// Build the cell envelope
        /// </summary>
        public void BuildCellEnvelope()
        {
            // Created first, so every early return below leaves an empty polygon and an
            // EnvelopesOverlap call on it would have no ring to read.
            m_cellEnvelope = new Polygon();

            //First we get all edges
            if (m_dctEdgeToFeatures.Count == 0)
            { return; }

            //Get all edges related to the DataCovers via their FeatureID
            Dictionary<S57Edge, List<FeatureObjID>> dct = m_dctEdgeToFeatures;
            IMultipoint mp1 = new Multipoint();
            List<S57Edge> edges = new List<S57Edge>();
            List<FeatureObjID> lstFeatures;
            foreach (S57Edge edge in dct.Keys)
            {
                lstFeatures = dct[edge];
                // An edge is kept when at least one related feature has objl 302; one match is
                // enough even if other features share the edge.
                if (lstFeatures.Exists(c => c.objl == 302))
                {
                    edges.Add(edge);
                }
            }
            // A cell without data coverage, such as an error overlay, has no envelope.
            if (edges.Count == 0)
            { return; }

            //From the edges, we get the points
            List<IPoint> pnts = new List<IPoint>();
            foreach (S57Edge edge in edges)
            {
                // Uses each edge's own vertices, so the rectangle covers every vertex of the
                // selected edges.
                pnts.AddRange(edge.ToVertexes());
            }
            mp1.AddPoints(pnts);

            //Now we search the point pair that defines the envelope
            double minx = mp1.MinX();
            double maxx = mp1.MaxX();
            double miny = mp1.MinY();
            double maxy = mp1.MaxY();
            List<IPoint> pnts2 = new List<IPoint>();
            pnts2.Add(new Point(minx, miny));
            pnts2.Add(new Point(minx, maxy));
            pnts2.Add(new Point(maxx, maxy));
            pnts2.Add(new Point(maxx, miny));
            // The first corner is repeated so the ring is closed; with the example above the ring
            // is (2,1), (2,8), (4,8), (4,1), (2,1).
            pnts2.Add(new Point(minx, miny));

            //Set the cell corner
            m_pLL = new Point(minx, miny);
            m_pUL = new Point(minx, maxy);
            m_pUR = new Point(maxx, maxy);
            m_pLR = new Point(maxx, miny);

            //Create the envelope for the cell
            IRing r = new Ring();
            // Corner order is lower-left, upper-left, upper-right, lower-right, which
            // EnvelopesOverlap relies on when it reads only the first four points.
            r.AddPoints(pnts2);
            m_cellEnvelope.AddRing(r);

            return;
        }

        /// <summary>
        /// Build the datalimits
        /// </summary>
        public void BuildDataLimits()
        {
            IEnumerable<S57Feature> allBndOnlyLand = null;
            IEnumerable<S57Feature> allBndFinal = null;

            // The first output supplies the cover features and the second the features tested for
            // shared edges.
            S57ObjectSearch.FindDataCov(m_lstS57Features,
                                        out allBndOnlyLand,
                                        out allBndFinal);

            int inumbOnly = allBndOnlyLand.Count();
            int inumbFinal = allBndFinal.Count();

            // With no feature in the second set there is nothing to share edges with, so an empty
            // dictionary is stored and the loop below adds nothing.
            if (inumbFinal > 0)
            {
                S57ObjectSearch.FindSharedEdges(allBndOnlyLand, allBndFinal,
                    out m_dctDataLimitEdgeRcids);
            }
            else
            {
                m_dctDataLimitEdgeRcids = new Dictionary<RcidPair, List<uint>>();
            }

            // Both result dictionaries are recreated here, so results from an earlier call are
            // discarded even when no pairs are found.
            m_dctDataLimitVtxs = new Dictionary<RcidPair, IMultipoint>();
            m_dctDataLimitEdgeSegm = new Dictionary<RcidPair, Dictionary<uint, List<ILine>>>();
            foreach (RcidPair rcidPair in m_dctDataLimitEdgeRcids.Keys)
            {
                //1 - we search the related vertices
                IMultipoint mpFinalPnts = new Multipoint();

                List<uint> lstEdgeRcidsOnFinal = m_dctDataLimitEdgeRcids[rcidPair];
                // Edge RCIDs are resolved against m_lstS57Edge, so the edge list must be loaded
                // before this method runs.
                List<IPoint> lstPntsOnFinal = S57ObjectSearch.EdgesToPoints(lstEdgeRcidsOnFinal,
                    m_lstS57Edge);
                mpFinalPnts.AddPoints(lstPntsOnFinal);

                m_dctDataLimitVtxs.Add(rcidPair, mpFinalPnts);

                //2 - we search the related edges segments
                Dictionary<uint, List<ILine>> dctSegs =
                    S57ObjectSearch.EdgesToSegments2(lstEdgeRcidsOnFinal, m_lstS57Edge);

                // Dictionary.Add would throw on a repeated key, but the keys come from iterating
                // another dictionary, so each pair appears once.
                m_dctDataLimitEdgeSegm.Add(rcidPair, dctSegs);

            }
        }

        /// <summary>
        /// Applies the same test as the branch in BuildDataLimits but stores nothing, so it can be
        /// called before deciding whether to build.
        /// </summary>
        public bool CheckDataLimitExists()
        {
            bool blnDataLimituExists = true;

            IEnumerable<S57Feature> allBndOnlyLand = null;
            IEnumerable<S57Feature> allBndFinal = null;

            S57ObjectSearch.FindDataCov(S57Features,
                out allBndOnlyLand, out allBndFinal);

            int inumFinal = allBndFinal.Count();

            if (inumFinal == 0)
            {//Para este caso, no hay polígonos de cobertura definitiva
                blnDataLimituExists = false;
            }

            return blnDataLimituExists;
        }

        public Dictionary<uint, IPolygon> GetDataCovGeometries()
        {
            Dictionary<uint, IPolygon> dctDataCovGeoms = new Dictionary<uint, IPolygon>();

            IEnumerable<S57Feature> allBndOnlyLand = null;
            IEnumerable<S57Feature> allBndFinal = null;

            // Only the first output is used here; each of its features becomes one polygon keyed
            // by its RCID.
            S57ObjectSearch.FindDataCov(m_lstS57Features,
                out allBndOnlyLand, out allBndFinal);


            IPolygon cover = null;
            foreach (S57Feature feat in allBndOnlyLand)
            {
                // The polygon is built from the feature's edges in m_lstS57Edge; the out variable
                // is reused, but each Add stores the new reference.
                S57ObjectSearch.BuildPolygon(feat, m_lstS57Edge, -1, out cover);
                // Dictionary.Add throws ArgumentException if two cover features share an RCID.
                dctDataCovGeoms.Add(feat.RCID, cover);
            }
            return dctDataCovGeoms;
        }

        public Dictionary<uint, List<ILine>> GetDataCovSegments()
        {
            Dictionary<uint, List<ILine>> dctDataCovSegms = new Dictionary<uint, List<ILine>>();

            IEnumerable<S57Feature> allBndOnlyLand = null;
            IEnumerable<S57Feature> allBndFinal = null;

            S57ObjectSearch.FindDataCov(m_lstS57Features,
                out allBndOnlyLand, out allBndFinal);

            foreach (S57Feature feat in allBndOnlyLand)
            {
                // Segments come straight from the feature's EdgeRCIDs, giving one list per cover
                // feature keyed by RCID.
                List<ILine> lstSegs = S57ObjectSearch.EdgesToSegments4(feat.EdgeRCIDs, m_lstS57Edge);
                dctDataCovSegms.Add(feat.RCID, lstSegs);
            }
            return dctDataCovSegms;
        }

        public bool DataCovOverlap(S57Cell otherCell)
        {
            bool blnOverlap = false;

            IEnumerable<S57Feature> allBndOnlyLand1 = null;
            IEnumerable<S57Feature> allBndFinal1 = null;

            S57ObjectSearch.FindDataCov(m_lstS57Features,
                out allBndOnlyLand1, out allBndFinal1);

            IEnumerable<S57Feature> allBndOnlyLand2 = null;
            IEnumerable<S57Feature> allBndFinal2 = null;

            // Reads the other cell's feature list directly, so both cells need their features
            // loaded.
            S57ObjectSearch.FindDataCov(otherCell.S57Features,
                out allBndOnlyLand2, out allBndFinal2);


            //We compare in all combinations the DataCover geometries to chek
            //the existence of intersection points
            Dictionary<uint, IPolygon> dctDataCoverGeometries1 = GetDataCovGeometries();
            Dictionary<uint, IPolygon> dctDataCoverGeometries2 = otherCell.GetDataCovGeometries();

            IPolygon cover1, cover2;
            foreach (S57Feature feat1 in allBndOnlyLand1)
            {
                cover1 = dctDataCoverGeometries1[feat1.RCID];
                foreach (S57Feature feat2 in allBndOnlyLand2)
                {
                    cover2 = dctDataCoverGeometries2[feat2.RCID];

                    // A pair counts as overlapping only with more than one intersection point;
                    // covers that meet at a single point are left for the containment checks
                    // below.
                    List<IPoint> lstPntsInters = cover1.GetIntersectionPoints(cover2, true);

                    if (lstPntsInters.Count > 1)
                    {
                        blnOverlap = true;
                        // The inner break plus the check after the inner loop end both loops at
                        // the first overlapping pair.
                        break;
                    }
                }
                if (blnOverlap)
                { break; }
            }


            //First case: one cover o DataCover fully contains any cover from the other
            if (!blnOverlap)
            {
                foreach (S57Feature feat1 in allBndOnlyLand1)
                {
                    cover1 = dctDataCoverGeometries1[feat1.RCID];

                    // Only ring vertices are tested, so containment means every vertex of cover1,
                    // from all of its rings, lies inside cover2.
                    List<IPoint> lstRingPnts1 = new List<IPoint>();
                    foreach (IRing ring1 in cover1.RingCollection)
                    { lstRingPnts1.AddRange(ring1.ToPointArray()); }

                    foreach (S57Feature feat2 in allBndOnlyLand2)
                    {
                        cover2 = dctDataCoverGeometries2[feat2.RCID];

                        bool blnInside = true;
                        foreach (IPoint pnt1 in lstRingPnts1)
                        {
                            // One vertex outside is enough to reject this pair and move on to the
                            // next cover of the other cell.
                            if (!Point.PointInComplexPolygon(pnt1, cover2))
                            {
                                blnInside = false;
                                break;
                            }
                        }

                        if (blnInside)
                        {
                            blnOverlap = true;
                            break;
                        }
                    }
                    if (blnOverlap)
                    { break; }
                }
            }

            //Other case: one cover o DataCover fully contains any cover from the other
            if (!blnOverlap)
            {
                // Mirrors the block above with the roles swapped, catching a cover of this cell
                // lying entirely inside a cover of the other cell.
                foreach (S57Feature feat2 in allBndOnlyLand2)
                {
                    cover2 = dctDataCoverGeometries2[feat2.RCID];

                    List<IPoint> lstRingPnts2 = new List<IPoint>();
                    foreach (IRing ring2 in cover2.RingCollection)
                    { lstRingPnts2.AddRange(ring2.ToPointArray()); }

                    foreach (S57Feature feat1 in allBndOnlyLand1)
                    {
                        cover1 = dctDataCoverGeometries1[feat1.RCID];

                        bool blnInside = true;
                        foreach (IPoint pnt2 in lstRingPnts2)
                        {
                            if (!Point.PointInComplexPolygon(pnt2, cover1))
                            {
                                blnInside = false;
                                break;
                            }
                        }

                        if (blnInside)
                        {
                            blnOverlap = true;
                            break;
                        }
                    }
                    if (blnOverlap)
                    { break; }
                }
            }


            // False means no pair crossed at two or more points and no cover had all its vertices
            // inside a cover of the other cell.
            return blnOverlap;
        }

        /// <summary>
        /// Both envelopes must already hold a ring from BuildCellEnvelope, since the first ring of
        /// each is read without checks.
        /// </summary>
        public bool EnvelopesOverlap(S57Cell otherCell)
        {
            bool blnOverlap = false;

            //Case 1: env2.points fully inside env1
            List<IPoint> lstEnv2Pnts = otherCell.CellEnvelope.RingCollection[0].ToPointCollection();
            // The bound of 4 skips the fifth point, which only repeats the first corner to close
            // the ring.
            for (int pc = 0; pc < 4; pc++)
            {
                if (Point.PointInPolygon(lstEnv2Pnts[pc], m_cellEnvelope))
                {
                    blnOverlap = true;
                    break;
                }
            }

            if (!blnOverlap)
            {

                //Case 2: env1.points fully inside env2
                List<IPoint> lstEnv1Pnts = m_cellEnvelope.RingCollection[0].ToPointCollection();
                // Needed because case 1 misses a small envelope of this cell lying wholly inside
                // the other one.
                for (int pc = 0; pc < 4; pc++)
                {
                    if (Point.PointInPolygon(lstEnv1Pnts[pc], otherCell.CellEnvelope))
                    {
                        blnOverlap = true;
                        break;
                    }
                }
            }

            if (!blnOverlap)
            {
                //Case 3: the envelopes cross with no corner inside the other
                IRing env1 = m_cellEnvelope.RingCollection[0], env2 = otherCell.CellEnvelope.RingCollection[0];
                // Strict comparisons make rectangles that only share a border line fail this test;
                // e.g. x 0..10, y 4..6 against x 4..6, y 0..10 form a cross with no corner inside
                // the other, and all four comparisons hold.
                blnOverlap = env1.MinX() < env2.MaxX() && env2.MinX() < env1.MaxX() && env1.MinY() < env2.MaxY() && env2.MinY() < env1.MaxY();
            }

            return blnOverlap;
        }

        #endregion
    }
}
