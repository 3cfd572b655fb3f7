/*
 * Checks vertical alignment between two adjacent S-57 cells. For each class in the "VER" priority
 * list, it takes the point features and the edge-based line features of one cell that fall inside
 * the data coverage. It matches them by distance against the same class in the other cell, within
 * m_tolerance, and compares their attributes through BorderObject.AttributeMatch. Each missing
 * counterpart or reported difference becomes an S57AdjCheckResults entry in one shared list. Both
 * cells, the search object and both coverage polygon lists must be set before
 * CheckFeatureAlignment runs. WriteAligntErrToS57 then turns that list into text stored in the
 * attribute dictionaries of the affected features.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Galdara.S57Objects;
using Galdara.Geometries;

namespace Galdara.S57AdjChecks
{
    /// <summary>
    /// Holds the state for one cell pair: the two cells, the search helper, the tolerances, the
    /// coverage lists and the result list that both public methods read and write.
    /// </summary>
    public class VerticalChecks
    {
        /// <summary>
        /// Results pile up here across calls. Nothing in this class clears the list, so a second
        /// CheckFeatureAlignment call on the same instance appends to the earlier findings.
        /// </summary>
        private List<S57AdjCheckResults> m_lstCheckResults = new List<S57AdjCheckResults>();
        private const double c_DDpM = 0.000009;
        private const double c_MpDD = 111000;
        private S57Cell m_s57Cell_1 = null;
        private S57Cell m_s57Cell_2 = null;
        private S57ObjectSearch m_s57Search = null;
        /// <summary>
        /// Distance threshold compared with the values from Point.Distance and
        /// Point.PointLineDistance, so it must be in the same units as the cell coordinates.
        /// </summary>
        private double m_tolerance = 0.0;
        /// <summary>
        /// Only copied into each result's LinSearchTolerance here; no search in this class uses it.
        /// </summary>
        private double m_selectTol = 0.00005;
        private List<IPolygon> m_lstDatcovPoly1 = null;
        private List<IPolygon> m_lstDatcovPoly2 = null;


        /// <summary>
        /// comf can only enlarge the tolerances; values at or below 1.0 leave both at their base.
        /// Example: tol 0.00001 and comf 2.5 give m_tolerance 0.000025 and m_selectTol 0.000125.
        /// </summary>
        public VerticalChecks(double tol, double comf)
        {
            m_tolerance = tol;
            if (comf > 1.0)
            {
                m_tolerance *= comf;
                m_selectTol *= comf;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so a caller who edits it also changes what
        /// WriteAligntErrToS57 later writes.
        /// </summary>
        public List<S57AdjCheckResults> CheckResults
        {
            get { return m_lstCheckResults; }
        }

        /// <summary>
        /// Write-only. Both cells must be assigned before CheckFeatureAlignment or
        /// WriteAligntErrToS57, because those methods use them without null checks.
        /// </summary>
        public S57Cell Cell1
        {
            set { m_s57Cell_1 = value; }
        }

        public S57Cell Cell2
        {
            set { m_s57Cell_2 = value; }
        }

        /// <summary>
        /// Supplies priority classes, attribute codes and feature lookups; it must be set before
        /// CheckFeatureAlignment.
        /// </summary>
        public S57ObjectSearch S57ObjectSearch
        {
            set { m_s57Search = value; }
        }

        /// <summary>
        /// Used only by PObjectsToAnalyze to filter point features. It is separate from the
        /// per-cell coverage dictionaries read in CheckFeatureAlignment, which drive the clipping
        /// of lines instead.
        /// </summary>
        public List<IPolygon> DataCovPolygons1
        {
            get { return m_lstDatcovPoly1; }
            set { m_lstDatcovPoly1 = value; }
        }

        public List<IPolygon> DataCovPolygons2
        {
            get { return m_lstDatcovPoly2; }
            set { m_lstDatcovPoly2 = value; }
        }

        /// <summary>
        /// For each priority class, points are analysed first and then lines, and each analysis
        /// appends to m_lstCheckResults. bDirect chooses which cell is the source whose features
        /// are reported.
        /// </summary>
        public void CheckFeatureAlignment(bool bDirect)
        {
            // Let´s get the dictionary containing the list of Priority Classes
            Dictionary<string, S57PriorityObject> dctPriorityClass = m_s57Search.PriorityClasses("VER");

            // Let´s get all the data coverage polygons and one polygon built with the union
            Dictionary<uint, IPolygon> dctDataCovPoly1 = m_s57Cell_1.GetDataCovGeometries();
            // Coverage polygons are keyed by record id. The matching segment dictionaries must
            // have an entry for each of those keys, because LObjectsToAnalyze indexes them with
            // the polygon keys.
            Dictionary<uint, IPolygon> dctDataCovPoly2 = m_s57Cell_2.GetDataCovGeometries();

            Dictionary<uint, List<ILine>> dctDataCovSegm1 = m_s57Cell_1.GetDataCovSegments();
            Dictionary<uint, List<ILine>> dctDataCovSegm2 = m_s57Cell_2.GetDataCovSegments();

            foreach (string classCode in dctPriorityClass.Keys)
            {
                string[] saAttributesPri = dctPriorityClass[classCode].attributes;
                // The attribute names of the class become codes once per class, in the same order,
                // and the same array is passed to every AttributeMatch call for that class.
                uint[] saAttrCodesPri = new uint[saAttributesPri.Length];

                for (int i = 0; i < saAttributesPri.Length; i++)
                {
                    saAttrCodesPri[i] = m_s57Search.GetAttributeCode(saAttributesPri[i]);
                }

                // Find all the Priority Class Isolated Node. Two layers
                List<S57Feature> lstS57FeaturesP10 = m_s57Search.FindFeaturesByPrim(m_s57Cell_1.S57Features, classCode, 1);
                Dictionary<S57Feature, IPoint> dctS57FeaturesP1 = new Dictionary<S57Feature, IPoint>();
                // Primitive argument 1 selects the features handled as points here; argument 2
                // below selects those handled as edge lines. Only features lying inside both
                // coverage lists reach the dictionary.
                PObjectsToAnalyze(lstS57FeaturesP10, dctS57FeaturesP1, m_s57Cell_1.S57IsolatedNodes, m_s57Cell_1.S57ConnectedNodes, m_s57Cell_1.S57IsolatedNodes3D);
                
                // Two layers
                List<S57Feature> lstS57FeaturesP20 = m_s57Search.FindFeaturesByPrim(m_s57Cell_2.S57Features, classCode, 1);
                Dictionary<S57Feature, IPoint> dctS57FeaturesP2 = new Dictionary<S57Feature, IPoint>();
                PObjectsToAnalyze(lstS57FeaturesP20, dctS57FeaturesP2, m_s57Cell_2.S57IsolatedNodes, m_s57Cell_2.S57ConnectedNodes, m_s57Cell_2.S57IsolatedNodes3D);

                // Only one direction is analysed per class. If bDirect is true but cell 1 has no
                // qualifying points, the else branch still runs and cell 2 becomes the source.
                // With bDirect false, cell 1 is never the source.
                if (bDirect && dctS57FeaturesP1.Count > 0) 
                {  // In the search of P closest points we switch between the two layers. m_s57Cell1 holds the selected ENC
                    AnalyzePoints(saAttrCodesPri, m_s57Cell_1.CellName, m_s57Cell_2.CellName, dctS57FeaturesP1, dctS57FeaturesP2, m_lstCheckResults);
                }
                else if (dctS57FeaturesP2.Count > 0)
                {
                    AnalyzePoints(saAttrCodesPri, m_s57Cell_2.CellName, m_s57Cell_1.CellName, dctS57FeaturesP2, dctS57FeaturesP1, m_lstCheckResults);
                }


                // Find all the Priority Class Edge Object. Two layers
                List<S57Feature> lstS57FeaturesL10 = m_s57Search.FindFeaturesByPrim(m_s57Cell_1.S57Features, classCode, 2);
                Dictionary<S57Feature, List<ILine>> dctS57FeaturesL1 = new Dictionary<S57Feature, List<ILine>>();
                // The pairing is crossed: cell 1 lines are clipped to cell 2 coverage and cell 2
                // lines to cell 1 coverage, so only the parts lying where the other cell has data
                // remain.
                LObjectsToAnalyze(lstS57FeaturesL10, m_s57Cell_1.S57Edges,  dctDataCovPoly2, dctDataCovSegm2, dctS57FeaturesL1);

                List<S57Feature> lstS57FeaturesL20 = m_s57Search.FindFeaturesByPrim(m_s57Cell_2.S57Features, classCode, 2);
                Dictionary<S57Feature, List<ILine>> dctS57FeaturesL2 = new Dictionary<S57Feature, List<ILine>>();
                LObjectsToAnalyze(lstS57FeaturesL20, m_s57Cell_2.S57Edges,  dctDataCovPoly1, dctDataCovSegm1, dctS57FeaturesL2);
                               
                // The same direction rule as for points applies. The source dictionary is passed
                // first and its features are the ones that receive results.
                if (bDirect && dctS57FeaturesL1.Count > 0)
                { // In the search of S closest lines we switch between the two layers because here, for every segment in Cell1, we have to test against all the lines of cell2 .
                    AnalyzeLines(saAttrCodesPri, m_s57Cell_1.CellName, m_s57Cell_2.CellName, dctS57FeaturesL1, dctS57FeaturesL2, m_lstCheckResults);
                }
                else if (dctS57FeaturesL2.Count > 0)
                {
                    AnalyzeLines(saAttrCodesPri, m_s57Cell_2.CellName, m_s57Cell_1.CellName, dctS57FeaturesL2, dctS57FeaturesL1, m_lstCheckResults);
                }
            }
             
        }


        /// <summary>
        /// Brute force: every source point is measured against every target point, so the cost is
        /// the product of the two dictionary sizes. It produces at most one result per source
        /// feature.
        /// </summary>
        private void AnalyzePoints(uint[] attrCodes, string cellName1, string cellName2, Dictionary<S57Feature, IPoint> dctS57FeaturesP1, Dictionary<S57Feature, IPoint> dctS57FeaturesP2, List<S57AdjCheckResults>lstCheckResults)
        {
            foreach (S57Feature feature1 in dctS57FeaturesP1.Keys)
            {
                // One by one each element of layer 1 will be compared against the complete dictionaries
                IPoint point1 = dctS57FeaturesP1[feature1];
                // lstBorderObjects collects the targets farther than m_tolerance;
                // checkedAttributedBorderObjects collects those closer than it.
                List<BorderObject> lstBorderObjects = new List<BorderObject>();
                List<BorderObject> checkedAttributedBorderObjects = new List<BorderObject>();

                foreach (S57Feature feature2 in dctS57FeaturesP2.Keys)
                {
                    IPoint targetPoint2 =dctS57FeaturesP2[feature2];

                    double distance = Point.Distance(point1, targetPoint2);
                    BorderObject aux = new BorderObject(feature2.RCID, feature2.OBJL, feature2);
                    aux.Distance = distance;
                    
                    // The test is strict, so a target at exactly m_tolerance counts as
                    // non-coincident and can only be used as a best match.
                    if (distance < m_tolerance)
                    {
                        checkedAttributedBorderObjects.Add(aux);
                    }
                    else
                    {
                        lstBorderObjects.Add(aux);
                    }
                }// End for layer 2

                BorderObject fromObject = new BorderObject(feature1.RCID, feature1.OBJL, feature1);
                StringBuilder auxAttrReport1 = new StringBuilder();
                StringBuilder borderAttrReport1 = new StringBuilder();
                StringBuilder auxAttrReport2 = new StringBuilder();
                StringBuilder borderAttrReport2 = new StringBuilder();
                StringBuilder mainReport1 = new StringBuilder();
              
                // First consider the case where isolated nodes have same location
                if (checkedAttributedBorderObjects.Count > 0)
                {
                    fromObject.AttributeMatch(checkedAttributedBorderObjects, m_s57Search, attrCodes, auxAttrReport1, auxAttrReport2, mainReport1, true);
                }
                else if (lstBorderObjects.Count > 0) // Second case. Only no-coincident objects
                {
                    // Try to work only with the object closest to a distance = e * tol. e being a constant
                    if (lstBorderObjects.Select(bo2 => bo2.Distance).Min() < (3 * m_tolerance))
                    {
                        // Min is recomputed for each element tested. Exact equality with the
                        // minimum is safe because the value comes from the same list, so bo1 is
                        // found, and on ties the first such object in the list wins.
                        BorderObject bo1 = lstBorderObjects.Find(p => p.Distance == lstBorderObjects.Select(bo2 => bo2.Distance).Min());
                        if (bo1 != null)
                        {
                            // After this, the list holds exactly the best match, which is why the
                            // report below reads lstBorderObjects[0].
                            lstBorderObjects.Clear();
                            lstBorderObjects.Add(bo1);
                            fromObject.AttributeMatch(lstBorderObjects, m_s57Search, attrCodes, borderAttrReport1, borderAttrReport2, mainReport1, true);
                        }
                    }
                    else
                    {
                        // Clearing the list means the report carries only "Inconsistent geometry",
                        // without distance or best-match details.
                        lstBorderObjects.Clear();
                    }

                }
                
                // Cases where no report means no issue (attributes show for isolated points)
                if (checkedAttributedBorderObjects.Count == 0 || (checkedAttributedBorderObjects.Count > 0 && auxAttrReport1.Length > 0))
                {
                    S57AdjCheckResults result1 = new S57AdjCheckResults("DataAlignment", fromObject.CellName, "");
                    result1.GraphOutput = true;
                    result1.FeatureRcid1 = fromObject.FeatureRcid;
                    result1.ClassCode = fromObject.ClassCode;
                    result1.CellName1 = cellName1;
                    result1.Tolerance = m_tolerance;
                    result1.LinSearchTolerance = m_selectTol;
                    result1.GraphOutput = true;
                    // CellName2 is set only in the coincident branch below, so geometry-only
                    // reports leave it at whatever S57AdjCheckResults starts with.
                    result1.FOID1 = S57ObjectSearch.GetFOID(fromObject.S57Feature);

                    if (checkedAttributedBorderObjects.Count == 0)
                    {
                        result1.MainReport = "Inconsistent geometry";
                        if (lstBorderObjects.Count > 0)
                        {
                            // The distance is printed with seven decimals, for example 0.0000200
                            // for a best match at 0.00002.
                            result1.ReportString1 = "Best match within distance= " + lstBorderObjects[0].Distance.ToString("F7");
                            result1.ReportString2 = "Best match retrieved and tested for attributes";
                            result1.FeatureRcid2 = lstBorderObjects[0].FeatureRcid;
                            // FOID2 is built as a bracketed, space-separated list, one entry here
                            // and one per coincident target below.
                            result1.FOID2 += "[" + S57ObjectSearch.GetFOID(lstBorderObjects[0].S57Feature) + "] ";
                            result1.AttrReport1 = borderAttrReport1.ToString();
                            result1.AttrReport2 = borderAttrReport2.ToString();
                        }
                    }
                    else if (checkedAttributedBorderObjects.Count > 0 && auxAttrReport1.Length > 0)
                    {
                        // Every coincident target's FOID is listed, but FeatureRcid2 records only
                        // the first one.
                        foreach (BorderObject bo in checkedAttributedBorderObjects)
                        {
                            result1.FOID2 += "[" + S57ObjectSearch.GetFOID(bo.S57Feature) + "] ";
                        }
                        result1.FeatureRcid2 = checkedAttributedBorderObjects[0].FeatureRcid;
                        result1.CellName2 = cellName2;

                        result1.MainReport = mainReport1.ToString();
                        result1.AttrReport1 = auxAttrReport1.ToString();
                        result1.AttrReport2 = auxAttrReport2.ToString();
                        
                    }

                    lstCheckResults.Add(result1);
                }
                    

            }// End layer 1

        }

        /// <summary>
        /// Fills dctS57FeaturesP1 with each candidate feature's point. A feature is kept only when
        /// its point lies inside some polygon of DataCovPolygons1 and also inside some polygon of
        /// DataCovPolygons2, so the same filter applies whichever cell the features come from.
        /// </summary>
        private void PObjectsToAnalyze(List<S57Feature> lstS57FeaturesP10, Dictionary<S57Feature, IPoint> dctS57FeaturesP1, List<S57IsolatedNode> lstS57IsolatedNodes, List<S57ConnectedNode> lstS57ConnectedNodes, List<S57IsolatedNode3D> lstS57IsolatedNodes3D)
        {
            // Because it is an out argument, BuildPoint must assign point11 on every call, so no
            // point carries over from the previous feature.
            IPoint point11 = null;

            foreach (S57Feature s57FeatP in lstS57FeaturesP10)
            {
                // Features whose OBJL equals Isolated_Node_3D are built from the 3D isolated node
                // list; all others use the plain isolated nodes. Both paths also receive the
                // connected nodes.
                if (s57FeatP.OBJL == (uint)CodesPrimitives.Isolated_Node_3D)
                {
                    S57ObjectSearch.BuildPoint(s57FeatP, lstS57IsolatedNodes3D, lstS57ConnectedNodes, 1.0, out point11);
                }
                else
                {
                    S57ObjectSearch.BuildPoint(s57FeatP, lstS57IsolatedNodes, lstS57ConnectedNodes, 1.0, out point11);
                }

                if (point11 != null)
                {
                    bool bInComplexPoly1 = false;
                    bool bInComplexPoly2 = false;

                    // Stops at the first polygon that contains the point. If the list is empty,
                    // the flag stays false and the feature is dropped.
                    foreach (IPolygon poly1 in m_lstDatcovPoly1)
                    {
                        bInComplexPoly1 = Point.PointInComplexPolygon(point11, poly1);

                        if (bInComplexPoly1)
                        {
                            break;
                        }
                    }

                    foreach (IPolygon poly2 in m_lstDatcovPoly2)
                    {
                        bInComplexPoly2 = Point.PointInComplexPolygon(point11, poly2);

                        if (bInComplexPoly2)
                        {
                            break;
                        }
                    }

                    if (bInComplexPoly1 && bInComplexPoly2)
                    {
                        // Stamps the point with the feature's record id so later geometry keeps a
                        // link to its feature.
                        point11.ID = s57FeatP.RCID;
                        // Dictionary.Add throws if the same feature occurs twice in the input
                        // list.
                        dctS57FeaturesP1.Add(s57FeatP, point11);
                    }

                }// else there are not qualified candidates (e.g. obstructions out of the coverages or the merge cell).
            }
        }
 
        /// <summary>
        /// For each line feature, it turns the feature's edges into segments and keeps only the
        /// parts inside the other cell's coverage polygons. The result is stored per feature in
        /// dctS57FeaturesL1; features with no surviving part are left out.
        /// </summary>
        private void LObjectsToAnalyze(List<S57Feature> lstS57FeaturesL10, List<S57Edge> lstS57Edges, Dictionary<uint, IPolygon> dctDataCovPoly2, Dictionary<uint, List<ILine>> dctDataCovSegm2, Dictionary<S57Feature, List<ILine>> dctS57FeaturesL1)
        {
            foreach (S57Feature s57FeatL in lstS57FeaturesL10)
            {  
                List<S57Edge> lstS57EdgesSel = S57ObjectSearch.GetS57Edges(s57FeatL, lstS57Edges);
               
                List<ILine> lstLinesSel = S57ObjectSearch.SelectedEdgeToSegment(lstS57EdgesSel);               
                List<ILine> lstLinesInside = new List<ILine>(lstLinesSel.Count);

                foreach (ILine lineSel in lstLinesSel)
                {
                    // Four cases: both points, first point, second point, none. Only in the last one the middle point will be checked
                    bool firstPointInPoly = false;
                    bool secondPointInPoly = false;
                    // Each coverage polygon is tested on its own, so a segment that crosses
                    // several polygons can contribute a piece for each of them.
                    foreach (uint rcid2 in dctDataCovPoly2.Keys)
                    {
                        IPolygon poly2 = dctDataCovPoly2[rcid2];
                        firstPointInPoly = Point.PointInComplexPolygon(lineSel.FromPoint, poly2);
                        secondPointInPoly = Point.PointInComplexPolygon(lineSel.ToPoint, poly2);

                        if (firstPointInPoly && secondPointInPoly)
                        {
                            lstLinesInside.Add(lineSel);
                        }
                        else if (firstPointInPoly && !secondPointInPoly)
                        {
                            // Throws KeyNotFoundException if the segment dictionary lacks this
                            // polygon's key.
                            List<ILine> lstDatacovSegm2 = dctDataCovSegm2[rcid2];

                            // By the construction of poly2, this iteration is of order 2
                            foreach (ILine lineSel2 in lstDatacovSegm2)
                            {
                                // Every crossing found gives its own piece starting at FromPoint.
                                // The Contains check relies on the Line type's equality to avoid
                                // storing the same piece twice.
                                IPoint intersection = Line.SegmentIntersectionBase(lineSel, lineSel2);

                                if (intersection != null)
                                {
                                    ILine lnew = new Line(lineSel.FromPoint, intersection, lineSel.ID);
                                    if (!lstLinesInside.Contains(lnew))
                                    {
                                        lstLinesInside.Add(lnew);
                                    }
                                }
                            }
                        }
                        else if (!firstPointInPoly && secondPointInPoly)
                        {
                            List<ILine> lstDatacovSegm2 = dctDataCovSegm2[rcid2];

                            // By the construction of poly2, this iteration is of order 2
                            foreach (ILine lineSel2 in lstDatacovSegm2)
                            {
                                // This is the mirror case: the piece runs from the crossing to
                                // ToPoint, which lies inside. The clipped line keeps the original
                                // segment's ID.
                                IPoint intersec2 = Line.SegmentIntersectionBase(lineSel, lineSel2);

                                if (intersec2 != null)
                                {
                                    ILine lnew2 = new Line(intersec2, lineSel.ToPoint, lineSel.ID);
                                    if (!lstLinesInside.Contains(lnew2))
                                    {
                                        lstLinesInside.Add(lnew2);
                                    }
                                }
                            }
                        }
                        else if (!firstPointInPoly && !secondPointInPoly)
                        {
                            // With both ends outside, the segment is kept whole, unclipped, only
                            // when its midpoint falls inside the polygon.
                            IPoint middlePoint = lineSel.MiddlePoint();

                            if (Point.PointInComplexPolygon(middlePoint, poly2))
                            {
                                lstLinesInside.Add(lineSel);
                            }
                        }

                    }// End iteration on rcid2
     
                }// End iteration for lineSel

                // Finally store in the feature list
                if (lstLinesInside.Count > 0)
                {
                    // Features with no inside piece are never stored, so they take no part in
                    // AnalyzeLines, neither as source nor as target.
                    dctS57FeaturesL1.Add(s57FeatL, lstLinesInside);
                }

            }// End for lstS57FeaturesL10

        }

        /// <summary>
        /// For each source line feature, finds which target features run alongside every one of its
        /// segments. When each segment has a counterpart, it compares the attributes of the chosen
        /// targets; otherwise it reports inconsistent geometry. It produces at most one result per
        /// source feature.
        /// </summary>
        private void AnalyzeLines(uint[] attrCodes, string cellName1, string cellName2, Dictionary<S57Feature, List<ILine>> dctS57FeaturesL1, Dictionary<S57Feature, List<ILine>> dctS57FeaturesL2, List<S57AdjCheckResults> lstCheckResults)
        {
            // These are scratch values reused by every PointLineDistance call; only dist is read
            // after each pair of calls.
            double distPpt_1_1l = 0.0, distPpt_1_2l = 0.0, dist = 0.0;
            IPoint p1_1 = null, p1_2 = null;
            List<List<uint>> closestSegmentsLists = null;
            
            foreach (S57Feature feature1 in dctS57FeaturesL1.Keys)
            {
                // For a given segments list from layer 1, we will search in all the cases lines of layer 2 for each segment. Results are obtained as in AttributesMatch
                List<ILine> lstLines1 = dctS57FeaturesL1[feature1];
                // One list per segment, with the same index as lstLines1, holding the record ids
                // of target features close to that segment.
                closestSegmentsLists = new List<List<uint>>(lstLines1.Count);

                List<BorderObject> lstBorderObjects = new List<BorderObject>();
                List<BorderObject> checkedLstBorderObjects = new List<BorderObject>();

                // In a first step ensure that for each segment there is a closest line to at least one side. If there is no candidate try next segment. First loop
                for (int i = 0; i < lstLines1.Count; i++)
                {
                    ILine line1 = lstLines1[i];

                    closestSegmentsLists.Add(new List<uint>());

                    foreach (S57Feature s57f2 in dctS57FeaturesL2.Keys)
                    {
                        foreach (ILine line2 in dctS57FeaturesL2[s57f2])
                        {
                            // Add the rcid of each close segment (distance in both sides less than m_tolerance) to the entries of its closest list
                            Point.PointLineDistance(line1.FromPoint, line2, out distPpt_1_1l, out p1_1);
                            // Both endpoints are measured against line2, and the larger distance
                            // decides, so the whole segment must lie near. Example: with tolerance
                            // 0.00001, end distances 0.000004 and 0.000012 give 0.000012, which is
                            // not close.
                            Point.PointLineDistance(line1.ToPoint, line2, out distPpt_1_2l, out p1_2);
                            dist = Math.Max(distPpt_1_1l, distPpt_1_2l);

                            if (dist < m_tolerance)
                            {
                                closestSegmentsLists[i].Add(s57f2.RCID);
                                // The break skips the feature's remaining lines, so a target
                                // feature's RCID appears at most once in each list. The lists hold
                                // feature record ids, not segment ids.
                                break;
                            }
                        }
                    }// End third iteration for layer 2 candidates
                }// End second iteration, for lstLinesL1
               
                bool aligned = false;

                // A single segment with no close target makes the whole feature unaligned. The
                // Count == 0 test covers a feature with no segments.
                if (closestSegmentsLists.Count == 0 || closestSegmentsLists.FindAll(p => p.Count == 0).Count > 0)
                {
                    aligned = false;
                }
                else // Theoretically, a priority class of Cell1 is inside the coverage of cell2. It means no null lists
                {
                    // Get the distinct elements of all rcid lists
                    List<uint> distinctSegmentsClosests = new List<uint>();
                    foreach (List<uint> lstRcid in closestSegmentsLists)
                    {
                        distinctSegmentsClosests.AddRange(lstRcid);
                    }
                    // Distinct keeps the first occurrence, so the order of the ids follows the
                    // segment order. The tie-break below depends on that order.
                    distinctSegmentsClosests = distinctSegmentsClosests.Distinct().ToList();

                    // Now if there are no lists of more than one element (alignment of segment by segment) automatical alignment
                    if (closestSegmentsLists.FindAll(p => p.Count == 1).Count == closestSegmentsLists.Count)
                    {
                        // The segments on Cell1 are properly aligned against layer 2 features
                        aligned = true;

                        foreach (uint rcid in distinctSegmentsClosests)
                        {
                            // The id came from these keys, so First finds a feature; if two target
                            // features share an RCID, the first one is used.
                            S57Feature s57f2 = dctS57FeaturesL2.Keys.First(p => p.RCID == rcid);

                            BorderObject aux = new BorderObject(rcid, s57f2.OBJL, s57f2);
                            checkedLstBorderObjects.Add(aux);
                        }                            
                        
                    }
                    else if (closestSegmentsLists.FindAll(p => p.Count >= 1).Count > 0)
                    {
                        foreach (List<uint> closeSegmentsList in closestSegmentsLists)
                        {
                            if (closeSegmentsList.Count > 1)
                            {
                                int higherCount = 0;
                                uint rcidHigherCount = 0;
                                // Decide wich is the preferable relation segment-closestSegmentList and remove other elements from this episode list
                                foreach (uint rcid in distinctSegmentsClosests)
                                {
                                    int count = closestSegmentsLists.FindAll(p => p.Contains(rcid)).Count();
                                    if (count > higherCount)
                                    {
                                        higherCount = count;
                                        rcidHigherCount = rcid;
                                    }
                                }

                                closeSegmentsList.Clear();
                                closeSegmentsList.Add(rcidHigherCount);
                            }
                        }

                        // Go for the attribute test
                        distinctSegmentsClosests = new List<uint>();
                        foreach (List<uint> lstRcid in closestSegmentsLists)
                        {
                            distinctSegmentsClosests.AddRange(lstRcid);
                        }
                        distinctSegmentsClosests = distinctSegmentsClosests.Distinct().ToList();

                        foreach (uint rcid in distinctSegmentsClosests)
                        {
                            S57Feature s57f2 = dctS57FeaturesL2.Keys.First(p => p.RCID == rcid);

                            BorderObject aux = new BorderObject(rcid, s57f2.OBJL, s57f2);
                            checkedLstBorderObjects.Add(aux);
                        }

                        aligned = true;

                    }// End if, Geometrical alignment for the case of mixed of segment - closestList

                }// End of else of possibly invalid lists

                // Let´s feed the result report
                BorderObject fromObject = new BorderObject(feature1.RCID, feature1.OBJL, feature1);

                StringBuilder auxAttrReport1 = new StringBuilder();
                StringBuilder borderAttrReport1 = new StringBuilder();
                StringBuilder auxAttrReport2 = new StringBuilder();
                StringBuilder borderAttrReport2 = new StringBuilder();
                StringBuilder mainReport1 = new StringBuilder();

                // All selected targets are matched in one call, and its aux builders decide below
                // whether an aligned feature is reported.
                if (aligned)
                {
                    fromObject.AttributeMatch(checkedLstBorderObjects, m_s57Search, attrCodes, auxAttrReport1, auxAttrReport2, mainReport1, true);
                }
                else if (lstBorderObjects.Count > 0) // Second case, only no closest lines have been found. Only no-coincident objects
                {
                    // Try to work only with the closest objects
                    if (lstBorderObjects.Select(bo2 => bo2.Distance).Min() < (3 * m_tolerance))
                    {
                        BorderObject bo1 = lstBorderObjects.Find(p => p.Distance == lstBorderObjects.Select(bo2 => bo2.Distance).Min());
                        if (bo1 != null)
                        {
                            lstBorderObjects.Clear();
                            lstBorderObjects.Add(bo1);
                            fromObject.AttributeMatch(lstBorderObjects, m_s57Search, attrCodes, borderAttrReport1, borderAttrReport2, mainReport1, true);
                        }
                    }
                    else
                    {
                        lstBorderObjects.Clear();
                    }

                }

                // Cases where no report means no issue (attributes show for isolated points)
                if (!aligned || (aligned && auxAttrReport1.Length > 0))
                {
                    S57AdjCheckResults result1 = new S57AdjCheckResults("DataAlignment", fromObject.CellName, "");
                    result1.GraphOutput = true;
                    result1.FeatureRcid1 = fromObject.FeatureRcid;
                    result1.ClassCode = fromObject.ClassCode;
                    result1.CellName1 = cellName1;
                    result1.Tolerance = m_tolerance;
                    result1.LinSearchTolerance = m_selectTol;
                    result1.GraphOutput = true;
                    result1.FOID1 = S57ObjectSearch.GetFOID(fromObject.S57Feature);

                    if (!aligned)
                    {
                        result1.MainReport = "Inconsistent geometry";
                        if (lstBorderObjects.Count > 0)
                        {
                            result1.ReportString1 = "Best match within distance= " + lstBorderObjects[0].Distance.ToString("F7");
                            result1.ReportString2 = "Best match retrieved and tested for attributes";
                            result1.FeatureRcid2 = lstBorderObjects[0].FeatureRcid;
                            result1.FOID2 += "[" + S57ObjectSearch.GetFOID(lstBorderObjects[0].S57Feature) + "] ";
                            result1.AttrReport1 = borderAttrReport1.ToString();
                            result1.AttrReport2 = borderAttrReport2.ToString();
                        }
                    }
                    else if (aligned && auxAttrReport1.Length > 0)
                    {
                        foreach (BorderObject bo in checkedLstBorderObjects)
                        {
                            result1.FOID2 += "[" + S57ObjectSearch.GetFOID(bo.S57Feature) + "] ";
                        }
                        // FOID2 lists every selected target, but FeatureRcid2 records only the
                        // first one, in the order of the distinct ids.
                        result1.FeatureRcid2 = checkedLstBorderObjects[0].FeatureRcid;
                        result1.CellName2 = cellName2;

                        result1.MainReport = mainReport1.ToString();
                        result1.AttrReport1 = auxAttrReport1.ToString();
                        result1.AttrReport2 = auxAttrReport2.ToString();
                    }
                    
                    lstCheckResults.Add(result1);
                }
                    
            }// End loop for the features of layer 1 ... Note: some features of layer 1 could not be compared -no closests lines
        }

        /// <summary>
        /// Turns the accumulated results into text written into the attribute dictionaries of the
        /// features they refer to. bDirect chooses which cell's object lists are searched for those
        /// features.
        /// </summary>
        public void WriteAligntErrToS57(out List<S57Feature> lstS57FeatErr1, out List<S57Edge> lstS57EdgeErr1, out List<S57ConnectedNode> lstS57CNodeErr1, out List<S57IsolatedNode> lstS57INodeErr1, out List<S57IsolatedNode3D> lstS57INode3DErr1, bool bDirect)
        {
            // The out lists are always created, so callers get empty lists, not null, when there
            // is nothing to write.
            lstS57FeatErr1 = new List<S57Feature>();
            lstS57EdgeErr1 = new List<S57Edge>();
            lstS57CNodeErr1 = new List<S57ConnectedNode>();
            lstS57INodeErr1 = new List<S57IsolatedNode>();
            lstS57INode3DErr1 = new List<S57IsolatedNode3D>();

            List<S57Feature> lstS57Features1 = null;
            List<S57Edge> lstS57Edges1 = null;
            List<S57ConnectedNode> lstS57CNodes1 = null;
            List<S57IsolatedNode> lstS57INodes1 = null;
            List<S57IsolatedNode3D> lstS57INodes3D1 = null;

            if (bDirect)
            {
                lstS57Features1 = m_s57Cell_1.S57Features;
                lstS57Edges1 = m_s57Cell_1.S57Edges;
                lstS57CNodes1 = m_s57Cell_1.S57ConnectedNodes;
                lstS57INodes1 = m_s57Cell_1.S57IsolatedNodes;
                lstS57INodes3D1 = m_s57Cell_1.S57IsolatedNodes3D;
            }
            else
            {
                lstS57Features1 = m_s57Cell_2.S57Features;
                lstS57Edges1 = m_s57Cell_2.S57Edges;
                lstS57CNodes1 = m_s57Cell_2.S57ConnectedNodes;
                lstS57INodes1 = m_s57Cell_2.S57IsolatedNodes;
                lstS57INodes3D1 = m_s57Cell_2.S57IsolatedNodes3D;
            }

            if (m_lstCheckResults.Count == 0)
            {
                return; //nothing to do!
            }

            // HorizontalChecks.S57ObjFromTestResult receives the results, the empty output lists
            // and the chosen cell's lists. The loop below works on whatever features it places in
            // lstS57FeatErr1.
            HorizontalChecks.S57ObjFromTestResult(m_lstCheckResults, lstS57FeatErr1, lstS57EdgeErr1, lstS57CNodeErr1, lstS57INodeErr1, lstS57INode3DErr1, lstS57Features1, lstS57Edges1, lstS57CNodes1, lstS57INodes1, lstS57INodes3D1);

            List<int> usedResultIndexes = new List<int>();

            foreach (S57Feature s57f in lstS57FeatErr1)
            {
                // Matching is by FeatureRcid1 only. Index 0 throws if a listed feature has no
                // result with its RCID.
                List<S57AdjCheckResults> resultsPerFeature = m_lstCheckResults.FindAll(cr => (cr.FeatureRcid1 == s57f.RCID));
                S57AdjCheckResults result = resultsPerFeature[0];

                // In case of many results pick up only one not repeating ....
                if (resultsPerFeature.Count > 1)
                {
                    foreach (S57AdjCheckResults aux in resultsPerFeature)
                    {
                        int index = m_lstCheckResults.IndexOf(aux);
                        if (!usedResultIndexes.Contains(index))
                        {
                            usedResultIndexes.Add(index);
                            result = m_lstCheckResults[index];
                            break;
                        }
                    }
                }

                // Retrieve the attributes and create the attribute reports
                string attrReport1 = "";
                string attrReport2 = "";

                // Example: a geometry result gives attrReport1 "Inconsistent geometry Best match
                // within distance= 0.0000200", plus an attrReport2 made from ReportString2, the
                // FOID list and the attributes.
                if (result.MainReport.Length > 0)
                {
                    attrReport1 += result.MainReport;
                    if (result.ReportString1.Length > 0)
                    {
                        attrReport1 += " " + result.ReportString1;
                    }

                    // For attribute results, the other feature's report is appended so the text
                    // names the differing values. The exact string test excludes geometry-only
                    // results.
                    if (result.AttrReport1.Length > 0 && result.MainReport != ("Inconsistent geometry") && result.AttrReport2.Length > 0)
                    {
                        attrReport1 += (" " + result.AttrReport2); // In case of different objects in the report at least report something 
                    }

                    if (result.MainReport.Contains("Inconsistent geometry") && result.ReportString2.Length > 0)
                    {
                        attrReport2 += result.ReportString2;
                        attrReport2 += (" FOID= " + result.FOID2);

                        if (result.AttrReport2.Length > 0)
                        {
                            attrReport2 += " Attributes: " + result.AttrReport2;
                        }
                    }

                }

                // Now write attribute
                if (attrReport1.Length > 0)
                {
                    // A new dictionary is attached to the feature so the writes below stay on it.
                    Dictionary<uint, string> s57Att = s57f.AttrDictionary;

                    if (s57Att == null)
                    {
                        s57Att = new Dictionary<uint, string>();
                        s57f.AttrDictionary = s57Att;
                    }

                    uint rcidStored1 = 0;
                    uint rcidStored2 = 0;

                    // A return of 0 is treated as nothing stored, and the text is then appended
                    // under TEST_ANOM instead.
                    rcidStored1 = HorizontalChecks.AddTestInformation(attrReport1, s57Att);
                    
                    if (rcidStored1 == 0)
                    {
                        rcidStored1 = HorizontalChecks.AppendTestInformation(attrReport1, s57Att, (uint)CodesNAT_TEST_S57Attributes.TEST_ANOM);
                    }

                    // The fallback for the second text depends on where the first landed: TEST
                    // sends it to TEST_ANOM, and TEST_ANOM sends it to TEST_ANOM_FOID. For any
                    // other code, a failed add leaves attrReport2 unwritten.
                    if (attrReport2.Length > 0)
                    {
                        rcidStored2 = HorizontalChecks.AddTestInformation(attrReport2, s57Att);

                        if (rcidStored2 == 0)
                        {
                            if (rcidStored1 == (uint)CodesNAT_TEST_S57Attributes.TEST)
                            {
                                rcidStored2 = HorizontalChecks.AppendTestInformation(attrReport2, s57Att, (uint)CodesNAT_TEST_S57Attributes.TEST_ANOM);
                            }
                            else if (rcidStored1 == (uint)CodesNAT_TEST_S57Attributes.TEST_ANOM)
                            {
                                rcidStored2 = HorizontalChecks.AppendTestInformation(attrReport2, s57Att, (uint)CodesNAT_TEST_S57Attributes.TEST_ANOM_FOID);
                            }
                        }

                    }

                }
            }

        }

    }
}
