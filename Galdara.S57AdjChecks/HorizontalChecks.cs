/*
 * Compares two adjacent S-57 cells along their shared data-limit lines and collects the findings
 * as S57AdjCheckResults records in one list. Callers must set Cell1, Cell2, DataLimitMatch and
 * S57ObjectSearch before calling CheckDataLimits or CheckFeatureAlignment, because those methods
 * read the fields with no null checks; CheckDataLimits2 takes its cells as arguments but still
 * needs the search object. The data-limit checks classify cell 1's limit against cell 2's M_COVR
 * polygon as overlap, gap, shared boundary or intersection. Feature alignment builds BorderObjects
 * for area and line features that touch the limit in each cell, then matches them across the
 * border by end-point distance, attributes and SCAMIN. WriteAligntErrToS57 then turns the
 * collected results into feature, edge and node lists and writes report text into each feature's
 * attribute dictionary; nothing in the class clears the result list between calls.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Galdara.Geometries;
using Galdara.S57Objects;

namespace Galdara.S57AdjChecks
{
    public class HorizontalChecks
    {
        /// <summary>
        /// Shared output of every check method. Each method appends to this list, and
        /// WriteAligntErrToS57 reads it back, matching entries to features by FeatureRcid1 and
        /// ClassCode.
        /// </summary>
        List<S57AdjCheckResults> m_lstCheckResults = new List<S57AdjCheckResults>();

        /// <summary>
        /// Search distance used by EndPointNearLimitLine to decide whether a line feature's end
        /// node lies on a limit segment. It is also copied into each alignment record as
        /// LinSearchTolerance. The three-argument constructor replaces this default, and comf can
        /// scale it.
        /// </summary>
        double m_selectTol = 0.00005;
        const double c_DDpM = 0.000009;
        /// <summary>
        /// Factor that turns distances from the geometry layer into the meter values printed in
        /// reports. For example, a width of 0.0001 becomes 0.0001 × 111000 = 11.1 m.
        /// </summary>
        const double c_MpDD = 111000;
        double m_comf = 10000000;
        S57Cell m_s57Cell_1;
        S57Cell m_s57Cell_2;
        /// <summary>
        /// Each DataLimitMatch pairs a limit feature of cell 1 with one of cell 2, together with
        /// their vertices, segments and edge RCIDs. CheckDataLimits and CheckFeatureAlignment both
        /// loop over every entry.
        /// </summary>
        List<DataLimitMatch> m_lstDataLimitMatch;
        S57ObjectSearch m_s57Search;
        /// <summary>
        /// Matching tolerance, compared directly with geometry distances (segment end to segment
        /// end, vertex to sub-segment, end point to end point) in AnalyzeAreas, CalcVtx2SegmStatus
        /// and PointLineMatch, so it must be in the same units as the coordinates.
        /// </summary>
        double m_tolerance;

        /// <summary>
        /// The selection tolerance keeps its default here. A comf above 1 multiplies both
        /// tolerances. For example, tol 0.00001 with comf 10 gives m_tolerance 0.0001 and
        /// m_selectTol 0.0005.
        /// </summary>
        public HorizontalChecks(double tol, double comf)
        {
            this.m_tolerance = tol;
            // A comf of 1 or less, including zero or a negative value, is ignored, so this factor
            // can only widen the tolerances, never shrink them.
            if (comf > 1)
            {
                m_tolerance = m_tolerance * comf;
                m_selectTol = m_selectTol * comf;
            }
        }


        /// <summary>
        /// Same as the two-argument constructor, except the caller also supplies the selection
        /// tolerance, which comf &gt; 1 scales in the same way.
        /// </summary>
        public HorizontalChecks(double tol, double selTol, double comf)
        {
            this.m_tolerance = tol;
            this.m_selectTol = selTol;
            if (comf > 1)
            {
                m_tolerance = m_tolerance * comf;
                m_selectTol = m_selectTol * comf;
            }
        }

        /// <summary>
        /// Returns the list instance the check methods append to, not a snapshot, so a caller
        /// holding it sees records added by later calls.
        /// </summary>
        public List<S57AdjCheckResults> CheckResults
        {
            get { return m_lstCheckResults; }
        }
        /// <summary>
        /// The setters below are write-only, and nothing validates them. Each must be assigned
        /// before the method that reads it runs, or that method fails on a null reference.
        /// </summary>
        public S57Cell Cell1
        {
            set { m_s57Cell_1 = value; }
        }
        public S57Cell Cell2
        {
            set { m_s57Cell_2 = value; }
        }
        public List<DataLimitMatch> DataLimitMatch
        {
            set { m_lstDataLimitMatch = value; }
        }
        public S57ObjectSearch S57ObjectSearch
        {
            set { m_s57Search = value; }
        }


        /// <summary>
        /// For each data-limit pair, walks cell 1's limit vertices, classifies each against cell
        /// 2's coverage polygon, and notes where consecutive vertices change class so the crossing
        /// point with cell 2's limit can be found. The vertex counts per class then decide whether
        /// the report says overlap, gap, shared boundary or intersect.
        /// </summary>
        public void CheckDataLimits()
        {
            foreach (DataLimitMatch dlm in this.m_lstDataLimitMatch)
            {
                // The record is added to the list before its fields are filled. Later assignments
                // change the same object, so the list entry ends up complete.
                S57AdjCheckResults record = new S57AdjCheckResults("DataLimit", this.m_s57Cell_1.CellName, this.m_s57Cell_2.CellName);
                this.m_lstCheckResults.Add(record);

                // Class code 302 marks these as data-limit records. S57ObjFromTestResult and
                // WriteAligntErrToS57 key on ClassCode and OBJL, so this value decides which
                // exported feature receives the report.
                record.ClassCode = 302;
                record.GraphOutput = true;

                StringBuilder stbMain = new StringBuilder();
                StringBuilder stbOne = new StringBuilder();
                StringBuilder stbTwo = new StringBuilder();

                string cellName1 = dlm.Name1;
                string cellName2 = dlm.Name2;
                IPolygon geoCellLimit2 = (IPolygon)this.m_s57Search.GetFeatureGeometry(this.m_s57Cell_2, "M_COVR", dlm.DataLimitRcid2, 1.0, 1.0);

                IMultipoint geoVtxsCellLimit1 = dlm.Vertexes1;
                IMultipoint geoVtxsCellLimit2 = dlm.Vertexes2;
                List<IPoint> lstVtxsInArea1 = new List<IPoint>();
                List<IPoint> lstVtxsOutArea1 = new List<IPoint>();
                List<IPoint> lstIntPointsWithCL2 = new List<IPoint>();
                List<IPoint> lstVtxsLinAlign = new List<IPoint>();

                // The vertex count is kept so the classification below can test whether every
                // vertex fell into one category.
                List<IPoint> ptsVtxsCellLimit1 = geoVtxsCellLimit1.ToPointCollection();
                int nVtxCellLimit1 = ptsVtxsCellLimit1.Count();

                // -10 is a sentinel meaning "no previous vertex". It stops the first vertex from
                // triggering the crossing test, so index n - 1 is only read from n = 1 onward.
                int status = -10;
                IPoint ipCross = null;
                for (int n = 0; n < ptsVtxsCellLimit1.Count; n++)
                {
                    IPoint vtx = ptsVtxsCellLimit1[n];
                    // PointInPolygon2 results are split three ways: 0 and 1 both count the vertex
                    // as inside cell 2's coverage, and any other value counts it as outside.
                    int hasStatus = Galdara.Geometries.Point.PointInPolygon2(vtx, geoCellLimit2);
                    if (hasStatus == 0)
                    {
                        // A status-0 vertex is also tested against cell 2's envelope. Only when
                        // that result is non-zero is the vertex compared with each of cell 2's
                        // limit segments. The vertex is added to the inside list whatever these
                        // extra tests give.
                        int hasLinStat = Galdara.Geometries.Point.PointInPolygon2(vtx, this.m_s57Cell_2.CellEnvelope);
                        if (hasLinStat != 0)
                        {
                            foreach (ILine segm in dlm.DLSegments2)
                            {
                                int hasLinInt = Galdara.Geometries.Point.PointInLine(vtx, segm);
                                if (hasLinInt == 0)
                                {
                                    // The break adds a vertex to the alignment list at most once,
                                    // even when it touches two neighbouring segments of cell 2's
                                    // limit.
                                    lstVtxsLinAlign.Add(vtx);
                                    break;
                                }
                            }
                        }
                        lstVtxsInArea1.Add(vtx);
                    }
                    else if (hasStatus == 1)
                    {
                        lstVtxsInArea1.Add(vtx);
                    }
                    else
                    {
                        lstVtxsOutArea1.Add(vtx);
                    }

                    // A change of status between two consecutive vertices means the limit of cell
                    // 1 crosses something between them. That segment is intersected with cell 2's
                    // limit segments, and only the first hit is stored. A change between 0 and 1
                    // also triggers the test.
                    if (status > -10 && status != hasStatus)
                    {
                        IPoint vtx1 = ptsVtxsCellLimit1[n - 1];
                        ILine segm1 = new Line(vtx1, vtx);
                        foreach (ILine segm2 in dlm.DLSegments2)
                        {
                            ipCross = Galdara.Geometries.Line.SegmentIntersection(segm1, segm2);
                            if (ipCross != null)
                            {
                                lstIntPointsWithCL2.Add(ipCross);
                                break;
                            }
                        }
                    }
                    status = hasStatus;
                }

                // retrieve feature record for export to S57
                string refIDCellLimit1 = this.m_s57Search.GetFOID(this.m_s57Cell_1.S57Features, "M_COVR", dlm.DataLimitRcid1);
                string refIDCellLimit2 = this.m_s57Search.GetFOID(this.m_s57Cell_2.S57Features, "M_COVR", dlm.DataLimitRcid2);
                record.FOID1 = refIDCellLimit1;
                record.FOID2 = refIDCellLimit2;
                record.FeatureRcid1 = dlm.DataLimitRcid1;
                record.FeatureRcid2 = dlm.DataLimitRcid2;

                record.CellName1 = cellName1;
                record.CellName2 = cellName2;

                // The match already carries the extreme distances, and they are only scaled here.
                // For example, a MaxDistance of 0.00003 gives 3.33 m.
                double maxDistInMeters = dlm.MaxDistance * c_MpDD;
                double minDistInMeters = dlm.MinDistance * c_MpDD;

                // The inside test comes first, and status-0 vertices count as inside, so a limit
                // lying entirely on cell 2's coverage reaches this branch. There it is reported as
                // a shared boundary only when both distances are zero or negative.
                if (lstVtxsInArea1.Count == nVtxCellLimit1)
                {
                    // Either distance above zero turns full containment into an overlap. The
                    // widths are printed with seven decimals.
                    if (maxDistInMeters > 0 || minDistInMeters > 0)
                    {
                        stbMain.Append("Overlap");
                        stbOne.Append("Max overlap width (meters)= " + maxDistInMeters.ToString("F7"));
                        stbTwo.Append("Min overlap width (meters)= " + minDistInMeters.ToString("F7"));
                    }
                    else
                    {
                        stbMain.Append("Cells share boundary");
                    }
                }
                else if (lstVtxsOutArea1.Count == nVtxCellLimit1)
                {
                    // Every vertex is outside cell 2's coverage. The same two distances are then
                    // reported as gap widths.
                    stbMain.Append("Have gap between");
                    stbOne.Append("Max gap width (meters)= " + maxDistInMeters.ToString("F7"));
                    stbTwo.Append("Min gap width (meters)= " + minDistInMeters.ToString("F7"));
                }
                else if (lstVtxsLinAlign.Count == nVtxCellLimit1)
                {
                    stbMain.Append("Cells share boundary");
                }
                else
                {
                    // Mixed classification is reported as an intersection. The list holds only
                    // crossing points found between status changes, each followed by ", ", and
                    // that trailing separator is not trimmed in this method.
                    stbMain.Append("Intersect");
                    stbOne.Append("Intersection points= ");
                    foreach (IPoint int2 in lstIntPointsWithCL2)
                    {
                        stbOne.Append("X= " + int2.X.ToString("F7") + " Y= " + int2.Y.ToString("F7") + ", ");
                    }
                }
                // For shared-boundary and intersect results, ReportString2 stays empty, and
                // ReportString1 stays empty for shared boundary.
                record.MainReport = stbMain.ToString();
                record.ReportString1 = stbOne.ToString();
                record.ReportString2 = stbTwo.ToString();
            }
        }

        /// <summary>
        /// Same classification as CheckDataLimits, but for one explicitly given pair of limit
        /// features. All segment pairs are first intersected. With no intersection, each vertex of
        /// cell 1 is classified and its nearest distance to cell 2's segments is measured. With
        /// intersections, the vertices are split into runs by LimitLineRelations. The counts and
        /// distances then select the report text, with a 5 m floor for overlaps.
        /// </summary>
        public void CheckDataLimits2(S57Cell s57Cell1, S57Cell s57Cell2, List<ILine> lstSegments1,
            List<ILine> lstSegments2, List<IPoint> lstVertexes1, uint dlRcid1, uint dlRcid2)
        {
            List<LimitLineRelations> lstLLRs = new List<LimitLineRelations>();

            S57AdjCheckResults record = new S57AdjCheckResults("DataLimit", s57Cell1.CellName, s57Cell2.CellName);
            this.m_lstCheckResults.Add(record);

            record.ClassCode = 302;
            record.GraphOutput = true;

            StringBuilder sbMR = new StringBuilder();
            StringBuilder sbM1 = new StringBuilder();
            StringBuilder sbM2 = new StringBuilder();

            // Cell 2's coverage polygon. It is used both for vertex classification and, in the
            // intersect case, to seed every LimitLineRelations run.
            IPolygon ipCellLimitB = (IPolygon)this.m_s57Search.GetFeatureGeometry(s57Cell2, "M_COVR", dlRcid2, 1.0, 1.0);

            // The distance and edge-RCID lists in each trio grow together, so index i in one
            // matches index i in the other. The point lists can be longer in the intersect path,
            // where whole vertex lists are added without distances.
            List<IPoint> ipOverlapGapPosts = new List<IPoint>();
            List<double> dblPrimDists = new List<double>();
            List<uint> ercidPrimOpposites = new List<uint>();

            List<IPoint> ipGapPosts = new List<IPoint>();
            List<double> dblGapDists = new List<double>();
            List<uint> ercidGapOpposites = new List<uint>();

            List<IPoint> ipIntPoints = new List<IPoint>();
            List<RcidPair> rcidPairsIntersect = new List<RcidPair>();

            // 0.0 stands for "not yet known". Later, a zero left here is replaced by the
            // per-vertex extremes, so a real zero distance from a run is treated the same as
            // unset.
            double primVertexMaxDist = 0.0;
            double primVertexMinDist = 0.0;
            uint primHitEdgeRcid = 0;
            uint minDistHitEdgeRcid = 0;
            double gapVertexMaxDist = 0.0;
            double gapVertexMinDist = 0.0;
            uint gapHitEdgeRcid = 0;
            uint minGapHitEdgeRcid = 0;
            IPoint ptIntPoint = null;
            // Every segment of cell 1 is tested against every segment of cell 2. A point is kept
            // only if the list does not already contain it, and its RCID pair is stored at the
            // same time, so the two lists stay the same length.
            foreach (ILine segm1 in lstSegments1)
            {
                foreach (ILine segm2 in lstSegments2)
                {
                    ptIntPoint = Line.SegmentIntersection(segm1, segm2);
                    if (ptIntPoint != null)
                    {
                        if (!ipIntPoints.Contains(ptIntPoint))
                        {
                            ipIntPoints.Add(ptIntPoint);
                            rcidPairsIntersect.Add(new RcidPair(segm1.ID, segm2.ID));
                        }
                    }
                }
            }

            // Any intersection at all selects the run-based path below, so the per-vertex distance
            // lists are filled only when the two limits never cross.
            if (rcidPairsIntersect.Count == 0) // line segment not intersect
            {
                for (int k = 0; k < lstVertexes1.Count; k++)
                {
                    IPoint ipVertex = lstVertexes1[k];
                    int statusP = Point.PointInPolygon2(ipVertex, ipCellLimitB);
                    uint hitEdgeRcid = 0;
                    double writeDist;
                    IPoint posterIP;
                    // The distance, foot point and opposite edge RCID are computed before the
                    // status test, so every classified vertex has a distance and edge to store.
                    ipVertex.Point2LineDistance(lstSegments2, out writeDist, out posterIP, out hitEdgeRcid);
                    // Statuses 0 and 1 both feed the overlap lists, and -1 feeds the gap lists. A
                    // vertex with any other status is dropped from both and so counts toward
                    // neither threshold.
                    if (statusP == 0)
                    {
                        ipOverlapGapPosts.Add(ipVertex);
                        dblPrimDists.Add(writeDist);
                        ercidPrimOpposites.Add(hitEdgeRcid);
                    }
                    else if (statusP == 1)
                    {
                        ipOverlapGapPosts.Add(ipVertex);
                        dblPrimDists.Add(writeDist);
                        ercidPrimOpposites.Add(hitEdgeRcid);
                    }
                    else if (statusP == -1)
                    {
                        ipGapPosts.Add(ipVertex);
                        ercidGapOpposites.Add(hitEdgeRcid);
                        dblGapDists.Add(writeDist);
                    }
                }
            }
            else                    // line segment intersect
            {
                // Vertex 0 seeds the first run, and the final argument marks it as the first. Each
                // later run is seeded with the vertex that closed the previous one, so consecutive
                // runs share an end vertex.
                LimitLineRelations llr = new LimitLineRelations(lstVertexes1[0], ipCellLimitB, lstSegments2, ipIntPoints, true);

                int llCount = lstVertexes1.Count;
                // The loop starts at 1 because vertex 0 already sits in the first run. With a
                // single vertex the loop never runs and lstLLRs stays empty.
                for (int k = 1; k < llCount; k++)
                {
                    IPoint ipVertex = lstVertexes1[k];
                    llr.AddPoint(ipVertex);

                    // When a run completes on the last vertex, it is flagged as holding the end
                    // point. Otherwise, it is stored and a fresh run starts from the current
                    // vertex.
                    if (llr.Status == InspectionStatus.Complete)
                    {
                        if (k == llCount - 1)
                        {
                            llr.ContainsEndPoint = true;
                            lstLLRs.Add(llr);
                        }
                        else
                        {
                            lstLLRs.Add(llr);
                            llr = new LimitLineRelations(ipVertex, ipCellLimitB, lstSegments2, ipIntPoints, false);
                        }
                    }
                    else if (k == llCount - 1)
                    {
                        // Reaching the last vertex without completion forces the open run closed,
                        // so every vertex from 1 onward belongs to exactly one stored run.
                        llr.ContainsEndPoint = true;
                        llr.Status = InspectionStatus.Complete;
                        lstLLRs.Add(llr);
                    }
                }

                // Only a single run with more than one point is treated as a whole-limit overlap
                // or gap. Several runs fall through to the intersect report below.
                if (lstLLRs.Count == 1)
                {
                    // Even a single run is used only when it holds more than one point. It sends
                    // every vertex to the overlap or gap list and takes its extremes from the run.
                    // Other RelType values leave both lists empty.
                    if (lstLLRs[0].CountPoints() > 1)
                    {
                        if (lstLLRs[0].RelType == LimitSegmentType.Overlap)
                        {
                            ipOverlapGapPosts.AddRange(lstVertexes1);
                            primVertexMaxDist = lstLLRs[0].GetMaxDist(out primHitEdgeRcid);
                            primVertexMinDist = lstLLRs[0].GetMinDist(out minDistHitEdgeRcid);
                        }
                        else if (lstLLRs[0].RelType == LimitSegmentType.Gap)
                        {
                            ipGapPosts.AddRange(lstVertexes1);
                            gapVertexMaxDist = lstLLRs[0].GetMaxDist(out gapHitEdgeRcid);
                            gapVertexMinDist = lstLLRs[0].GetMinDist(out minGapHitEdgeRcid);
                        }
                    }
                }
            }

            // retrieve feature record for export to S57
            string fIDA = this.m_s57Search.GetFOID(s57Cell1.S57Features, "M_COVR", dlRcid1);
            // The FOIDs of both limit features are looked up among M_COVR features by their record
            // IDs, so the result can be tied back to the exported S-57 features.
            string fIDB = this.m_s57Search.GetFOID(s57Cell2.S57Features, "M_COVR", dlRcid2);
            record.FOID1 = fIDA;
            record.FOID2 = fIDB;
            record.FeatureRcid1 = dlRcid1;
            record.FeatureRcid2 = dlRcid2;

            record.CellName1 = s57Cell1.CellName;
            record.CellName2 = s57Cell2.CellName;

            // The threshold allows two vertices to be missing from a category. For example, 6
            // vertices need 4 in the overlap list. With two vertices or fewer the threshold is
            // zero or below, so the overlap branch is taken.
            int countVertexes1 = lstVertexes1.Count();
            int overlpCnt = countVertexes1 - 2;
            // Overlap is tested before gap. When both lists reach the threshold, the overlap
            // report wins.
            if (ipOverlapGapPosts.Count >= overlpCnt)
            {
                // Without a run-supplied maximum, the largest per-vertex distance is used, and the
                // opposite edge is read at the same index. IndexOf returns the first position when
                // values tie.
                if (primVertexMaxDist == 0.0 && dblPrimDists.Count > 0)
                {
                    primVertexMaxDist = dblPrimDists.Max();
                    int iMxI = dblPrimDists.IndexOf(primVertexMaxDist);
                    primHitEdgeRcid = ercidPrimOpposites[iMxI];
                }
                // Scaling happens after selection, so the lists stay in their original units.
                primVertexMaxDist = primVertexMaxDist * c_MpDD;
                if (primVertexMinDist == 0.0 && dblPrimDists.Count > 0)
                {
                    primVertexMinDist = dblPrimDists.Min();
                    int iMnI = dblPrimDists.IndexOf(primVertexMinDist);
                    minDistHitEdgeRcid = ercidPrimOpposites[iMnI];
                }
                primVertexMinDist = primVertexMinDist * c_MpDD;

                // Both values zero, whether measured or left unset, make the report a shared
                // boundary.
                if (primVertexMaxDist > 0.0 || primVertexMinDist > 0.0)
                {
                    // Only overlaps wider than 5 m get full width details. For example, 0.00004 ×
                    // 111000 = 4.44 m produces just the short "less then 5 meters" text.
                    if (primVertexMaxDist > 5.0)
                    {
                        sbMR.Append("Overlap");
                        sbM1.Append("Max overlap width (m)= " + primVertexMaxDist.ToString("F2") + " ");
                        // The opposite edge is named only when its RCID is positive. RCIDs are
                        // zero-padded to ten digits, so 42 prints as VE-0000000042.
                        if (primHitEdgeRcid > 0)
                            sbM1.Append("opposite ["+ s57Cell2.CellName  + "][VE-" + primHitEdgeRcid.ToString("0000000000") + "]  ");
                        sbM2.Append("Min overlap width (m)= " + primVertexMinDist.ToString("F2") + " ");
                        if (minDistHitEdgeRcid > 0)
                            sbM2.Append("opposite [" + s57Cell2.CellName + "][VE-" + minDistHitEdgeRcid.ToString("0000000000") + "]  ");
                   }
                    else
                    {
                        sbMR.Append("Overlap less then 5 meters");
                    }
                }
                else
                {
                    sbMR.Append("Cells share boundary");
                }
            }
            else if (ipGapPosts.Count >= overlpCnt)
            {
                // Reached only when the overlap list missed its threshold and the gap list met it.
                // Its maximum and minimum are filled the same way as for overlaps.
                sbMR.Append("Gap between limit lines");

                if (gapVertexMaxDist == 0.0 && dblGapDists.Count > 0)
                {
                    gapVertexMaxDist = dblGapDists.Max();
                    int iMxI = dblGapDists.IndexOf(gapVertexMaxDist);
                    gapHitEdgeRcid = ercidGapOpposites[iMxI];
                }
                gapVertexMaxDist = gapVertexMaxDist * c_MpDD;

                if (gapVertexMinDist == 0.0 && dblGapDists.Count > 0)
                {
                    gapVertexMinDist = dblGapDists.Min();
                    int iMnI = dblGapDists.IndexOf(gapVertexMinDist);
                    minGapHitEdgeRcid = ercidGapOpposites[iMnI];
                }
                gapVertexMinDist = gapVertexMinDist * c_MpDD;

                sbM1.Append("Max gap width (m)= " + gapVertexMaxDist.ToString("F2") + " ");
                if (gapHitEdgeRcid > 0)
                    sbM1.Append("opposite [" + s57Cell2.CellName + "][VE-" + gapHitEdgeRcid.ToString("0000000000") + "]  ");
                sbM2.Append("Min gap width (m)= " + gapVertexMinDist.ToString("F2") + " ");
                if (minGapHitEdgeRcid > 0)
                    sbM2.Append("opposite [" + s57Cell2.CellName + "][VE-" + minGapHitEdgeRcid.ToString("0000000000") + "]  ");
            }
            else if (ipIntPoints.Count > 0)
            {
                // Lists every distinct intersection point, then the maximum distance of each run.
                // Overlap runs of 5 m or less are left out, while gap runs and runs of other types
                // are always listed.
                sbMR.Append("Intersect");
                sbM1.Append("Number of intersection point(s)=  " + ipIntPoints.Count.ToString() + "  ");
                foreach (IPoint ipInt in ipIntPoints)
                {
                    sbM1.Append("X= " + ipInt.X.ToString("F7") + " Y= " + ipInt.Y.ToString("F7") + ", ");
                }
                sbM2.Append("Overlaps and gaps= ");
                uint hitEdgeRcid;
                double maxDist = 0.0;
                foreach (var x in lstLLRs)
                {
                    maxDist = x.GetMaxDist(out hitEdgeRcid);
                    maxDist = maxDist * c_MpDD;
                    if (x.RelType != LimitSegmentType.Overlap || maxDist > 5.0)
                    {
                        sbM2.Append(x.RelType + "= " + maxDist.ToString("F2") + " (m) opposite [" + s57Cell2.CellName + "][VE-" + hitEdgeRcid.ToString("0000000000") + "]  ");
                    }
                }
            }
            else
            {
                // No crossings, and neither list met its threshold. This happens when too many
                // vertices had a status outside 0, 1 and -1.
                sbMR.Append("Cells share boundary");
            }
            record.MainReport = sbMR.ToString();
            record.ReportString1 = sbM1.ToString().TrimEnd(new char[] { ',' });
            record.ReportString2 = sbM2.ToString().TrimEnd(new char[] { ',' });
        }


        /// <summary>
        /// For every data-limit pair and every priority class under "HOR", collects area features
        /// (PRIM 3) and line features (PRIM 2) touching the limit in each cell. It then analyzes
        /// them from one cell's side: cell 1 when bDirect is true, cell 2 otherwise. Results go
        /// into the shared list, one record per unmatched or differing object.
        /// </summary>
        public void CheckFeatureAlignment(bool bDirect)
        {
            Dictionary<string, S57PriorityObject> dctPriorityClass = this.m_s57Search.PriorityClasses("HOR");
            uint classCode;
            string[] attrArray;
            uint[] attrCodes;
            int ix;
            List<S57Feature> lstS57F1;
            List<S57Feature> lstAODRGAREA1;
            List<S57Feature> lstUNSAREA1;
            List<BorderObject> lstBorderObject1;
            List<S57Feature> lstS57F2;
            List<S57Feature> lstAODRGAREA2;
            List<S57Feature> lstUNSAREA2;
            List<BorderObject> lstBorderObject2;
            List<S57Feature> lstLineStrings1, lstLineStrings2;
            List<BorderObject> lstLine1, lstLine2;

            foreach (DataLimitMatch dlMatch in this.m_lstDataLimitMatch)
            {
                foreach (string kn in dctPriorityClass.Keys)
                {
                    classCode = this.m_s57Search.GetClassCode(kn);
                    // Classes 46 and 154 are skipped entirely. Every other class goes through both
                    // the area and the line analysis.
                    switch (classCode)
                    {
                        case 46:
                        case 154:
                            break;
                        default:
                            attrArray = dctPriorityClass[kn].attributes;
                            // Attribute codes are resolved once per class, in the same order as
                            // the names in the priority entry, and are passed unchanged to every
                            // attribute comparison for that class.
                            attrCodes = new uint[attrArray.Length];
                            for (ix = 0; ix < attrArray.Length; ix++)
                            {
                                attrCodes[ix] = this.m_s57Search.GetAttributeCode(attrArray[ix]);
                            }

                            // processing area objects
                            lstS57F1 = this.m_s57Search.FindFeaturesByPrim(this.m_s57Cell_1.S57Features, kn, 3);
                            // For class 42, DRGARE and UNSARE areas are added to the candidates,
                            // so they can match across the border with that class. Their own OBJL
                            // is kept as ClassCode (see AObjectsToAnalyze), which lets TypeMatch see the class
                            // difference.
                            if (classCode == 42)
                            {
                                lstAODRGAREA1 = this.m_s57Search.FindFeaturesByPrim(this.m_s57Cell_1.S57Features, "DRGARE", 3);
                                lstUNSAREA1 = this.m_s57Search.FindFeaturesByPrim(this.m_s57Cell_1.S57Features, "UNSARE", 3);
                                lstS57F1.AddRange(lstAODRGAREA1);
                                lstS57F1.AddRange(lstUNSAREA1);
                            }

                            // Cell 1's area border objects are built from this pair's vertices and
                            // limit edge RCIDs, so only edges that are part of the limit itself
                            // count as border geometry.
                            AObjectsToAnalyze(classCode, this.m_s57Cell_1.CellName, dlMatch.Vertexes1, dlMatch.EdgeRcids1,
                                lstS57F1, this.m_s57Cell_1.S57Edges, this.m_s57Cell_1.S57ConnectedNodes,
                                out lstBorderObject1);

                            lstS57F2 = this.m_s57Search.FindFeaturesByPrim(this.m_s57Cell_2.S57Features, kn, 3);
                            if (classCode == 42)
                            {
                                lstAODRGAREA2 = this.m_s57Search.FindFeaturesByPrim(this.m_s57Cell_2.S57Features, "DRGARE", 3);
                                lstUNSAREA2 = this.m_s57Search.FindFeaturesByPrim(this.m_s57Cell_2.S57Features, "UNSARE", 3);
                                lstS57F2.AddRange(lstAODRGAREA2);
                                lstS57F2.AddRange(lstUNSAREA2);
                            }

                            AObjectsToAnalyze(classCode, this.m_s57Cell_2.CellName, dlMatch.Vertexes2, dlMatch.EdgeRcids2,
                                lstS57F2, this.m_s57Cell_2.S57Edges, this.m_s57Cell_2.S57ConnectedNodes,
                                out lstBorderObject2);

                            // Only the source side must be non-empty. If the other side has no
                            // objects, every source area fails all its segments and is reported as
                            // inconsistent geometry.
                            if (bDirect)
                            {
                                if (lstBorderObject1.Count > 0)
                                    AnalyzeAreas(lstBorderObject1, lstBorderObject2, attrCodes, this.m_s57Search, this.m_lstCheckResults);
                            }
                            else
                            {
                                if (lstBorderObject2.Count > 0)
                                    AnalyzeAreas(lstBorderObject2, lstBorderObject1, attrCodes, this.m_s57Search, this.m_lstCheckResults);
                            }

                            // processing line objects
                            lstLineStrings1 = this.m_s57Search.FindFeaturesByPrim(this.m_s57Cell_1.S57Features, kn, 2);

                            // Line objects are matched against the limit's segment dictionary
                            // rather than its edge RCIDs, so lines only need end nodes lying near
                            // the limit.
                            LObjectsToAnalyze(classCode, this.m_s57Cell_1.CellName, dlMatch.Segments1, dlMatch.EdgeRcids1,
                                lstLineStrings1, this.m_s57Cell_1.S57Edges, this.m_s57Cell_1.S57ConnectedNodes,
                                out lstLine1);


                            lstLineStrings2 = this.m_s57Search.FindFeaturesByPrim(this.m_s57Cell_2.S57Features, kn, 2);

                            LObjectsToAnalyze(classCode, this.m_s57Cell_2.CellName, dlMatch.Segments2, dlMatch.EdgeRcids2,
                                lstLineStrings2, this.m_s57Cell_2.S57Edges, this.m_s57Cell_2.S57ConnectedNodes,
                                out lstLine2);

                            // Lines are analyzed only when both sides have candidates. A line with
                            // no counterpart in an empty cell is therefore not reported.
                            if (bDirect)
                            {
                                if (lstLine1.Count > 0 && lstLine2.Count > 0)
                                    AnalyzeLines(lstLine1, lstLine2, attrCodes, this.m_s57Search, this.m_lstCheckResults);
                            }
                            else
                            {
                                if (lstLine2.Count > 0 && lstLine1.Count > 0)
                                    AnalyzeLines(lstLine2, lstLine1, attrCodes, this.m_s57Search, this.m_lstCheckResults);
                            }

                            // This break leaves only the switch. The loop continues with the next
                            // priority class.
                            break;
                    }
                }
            }


        }


        /// <summary>
        /// For each area in the first list, tries to match every one of its limit segments to a
        /// segment of some area in the second list within tolerance. Matched areas are then
        /// compared for class, attributes, SCAMIN and boundary usage. Unmatched areas fall back to
        /// the closest candidates. A record is written for each area that is unmatched or differs.
        /// </summary>
        void AnalyzeAreas(List<BorderObject> lstBoA1, List<BorderObject> lstBoA2,
            uint[] attrCodes, S57ObjectSearch s57Search, List<S57AdjCheckResults> lstCheckResults)
        {
            bool hasMatch;
            BorderObject boMHold;

            // Runs through the list of BorderObjects found in the layer 1 - lstBorderObject1 and
            // compares with each BorderObject found in the layer 2 - lstBorderObject2 to find a match.
            // Match between layers (two datasets) is estimated based on the end points of the segments on the limit line
            // and the distance between them is not greater than the tolerance.
            foreach (BorderObject bo1 in lstBoA1)
            {
                hasMatch = false;
                boMHold = null;

                StringBuilder sbAttrRep1 = new StringBuilder();
                StringBuilder sbScaminRep1 = new StringBuilder();
                StringBuilder sbAttrRep2 = new StringBuilder();
                StringBuilder sbScaminRep2 = new StringBuilder();
                StringBuilder sbMainRep = new StringBuilder();
                StringBuilder sbScaminRepM = new StringBuilder();
                StringBuilder sbTruncBoundRep1 = new StringBuilder();
                StringBuilder sbTruncBoundRep2 = new StringBuilder();
                StringBuilder sbAttrRepD1 = new StringBuilder();
                StringBuilder sbScaminRepD1 = new StringBuilder();
                StringBuilder sbAttrRepD2 = new StringBuilder();
                StringBuilder sbScaminRepD2 = new StringBuilder();
                StringBuilder sbMainRepD = new StringBuilder();
                StringBuilder sbScaminRepMD = new StringBuilder();
                StringBuilder sbTruncBoundRepD1 = new StringBuilder();
                StringBuilder sbTruncBoundRepD2 = new StringBuilder();

                // One flag per limit segment of bo1, with arrRcidMatch holding the matched
                // object's RCID at the same index. cntr advances once per segment, which keeps the
                // two arrays aligned.
                bool[] vertMatch = new bool[bo1.EdgeEndSegmOnLine.Count];
                for (int n = 0; n < vertMatch.Length; n++)
                {
                    vertMatch[n] = false;
                }
                List<BorderObject> lstBOMatch2 = new List<BorderObject>();
                List<uint> lstRcidBest = new List<uint>();

                uint[] arrRcidMatch = new uint[bo1.EdgeEndSegmOnLine.Count];
                for (int n = 0; n < arrRcidMatch.Length; n++)
                {
                    arrRcidMatch[n] = 0;
                }

                int cntr = 0;
                BorderObject boSelect = null;
                double minDist = double.MaxValue;
                double boMinDist = 0.0;


                // Compares line vectors from layer1 with each edge vector from layer 2.
                foreach (ILine segmB1 in bo1.EdgeEndSegmOnLine)
                {
                    bool next = false;
                    // The minimum distance restarts for each segment, but boSelect does not, so a
                    // segment with no candidate inside the limit keeps the previous segment's
                    // choice.
                    minDist = double.MaxValue;
                    lstBOMatch2.Clear();
                    List<double> dblDistVertexToEdge = new List<double>();
                    foreach (BorderObject bo2 in lstBoA2)
                    {
                        dblDistVertexToEdge.Clear();
                        foreach (ILine segmB2 in bo2.EdgeEndSegmOnLine)
                        {
                            double dst11 = 0.0, dst22 = 0.0;
                            // A full match needs both end distances within tolerance, so the
                            // larger one (dstB) is tested first. For example, with tol 0.0001, end
                            // distances 0.00002 and 0.00008 match, while 0.00002 and 0.0003 fall
                            // to the partial test.
                            Line.DistBetweenLineEndPoints(segmB1, segmB2, out dst11, out dst22);
                            double dstA = Math.Min(dst11, dst22);
                            double dstB = Math.Max(dst11, dst22);

                            // The larger end distance is always recorded for ranking, even when it
                            // exceeds tolerance, so every bo2 segment contributes a distance.
                            dblDistVertexToEdge.Add(dstB);
                            if (dstB <= this.m_tolerance)
                            {
                                bool matchAllVtx = true;
                                List<IPoint> lstVtxP = null;
                                if (bo1.DctContainedVertex.ContainsKey(segmB1))
                                {
                                    lstVtxP = bo1.DctContainedVertex[segmB1];
                                }
                                // With only the two end vertices, the end test is enough. With
                                // more, the interior vertices at indices 1 to Count - 2 must each
                                // lie within tolerance of bo2's contained sub-segments. For
                                // example, 5 vertices check indices 1, 2 and 3.
                                if (lstVtxP.Count > 2)
                                {
                                    List<ILine> lstEdgeEdgeP = null;
                                    if (bo2.DctContainedSegments.ContainsKey(segmB2))
                                    {
                                        lstEdgeEdgeP = bo2.DctContainedSegments[segmB2];
                                    }

                                    if (lstEdgeEdgeP.Count > 0)
                                    {
                                        int arrRemLen = lstVtxP.Count - 2;
                                        bool[] arrVtxMatch = CreateVtx2SegmStatusArr(arrRemLen);

                                        // if we have polygon with line part of limit line nad containing more then 2 vetexes
                                        // then we need to check all vertexes in between for match with subline of long polygon edge on limit line
                                        CalcVtx2SegmStatus(lstVtxP, lstEdgeEdgeP, arrVtxMatch,
                                            1, arrRemLen + 1, this.m_tolerance);

                                        IsAllTrue(arrVtxMatch, out matchAllVtx);
                                    }
                                }

                                // An interior vertex off bo2's sub-segments rejects this segment
                                // pair, and the search goes on with bo2's next segment.
                                if (!matchAllVtx)
                                    continue;

                                // Records the match for this segment and stops scanning bo2's
                                // segments. The next flag then stops the bo2 loop once the
                                // candidate ranking below has run.
                                vertMatch[cntr] = true;
                                arrRcidMatch[cntr] = bo2.FeatureRcid;
                                next = true;
                                break;
                            }
                            else if (dstA <= this.m_tolerance)
                            {
                                // Only one end lies within tolerance, so the segments overlap
                                // partly. Every vertex, ends included, must sit near bo2's
                                // sub-segments. When they do, the smaller distance joins the
                                // ranking, making bo2 a closer candidate, but the segment is still
                                // not counted as matched.
                                bool matchAllVtx = false;

                                List<IPoint> lstVtxP = null;
                                if (bo1.DctContainedVertex.ContainsKey(segmB1))
                                {
                                    lstVtxP = bo1.DctContainedVertex[segmB1];
                                }

                                List<ILine> lstEdgeEdgeP = null;
                                if (bo2.DctContainedSegments.ContainsKey(segmB2))
                                {
                                    lstEdgeEdgeP = bo2.DctContainedSegments[segmB2];
                                }

                                if (lstEdgeEdgeP.Count > 0)
                                {
                                    int arrCount = lstVtxP.Count;
                                    bool[] arrVtxMatch = CreateVtx2SegmStatusArr(arrCount);

                                    // Reset vertices statuses and run multy point line distance calc
                                    CalcVtx2SegmStatus(lstVtxP, lstEdgeEdgeP, arrVtxMatch,
                                        0, arrCount, this.m_tolerance);

                                    IsAllTrue(arrVtxMatch, out matchAllVtx);
                                }

                                if (matchAllVtx)
                                {
                                    dblDistVertexToEdge.Add(dstA);
                                }
                            }
                        }
                        // Holds this bo2's best distance over all its segments. The list always
                        // has an entry when bo2 has at least one segment, since dstB is added
                        // unconditionally.
                        boMinDist = dblDistVertexToEdge.Min();

                        // Classes 42, 46 and 156 accept the nearest bo2 at any distance. Other
                        // classes accept it only within 5 × tolerance, which is 0.0005 for tol
                        // 0.0001. Because the comparison uses <=, ties go to the later bo2.
                        if (bo1.ClassCode == 42 || bo1.ClassCode == 46 || bo1.ClassCode == 156)
                        {
                            if (boMinDist <= minDist)
                            {
                                minDist = boMinDist;
                                boSelect = bo2;
                            }
                        }
                        else if (boMinDist <= minDist && boMinDist <= 5.0 * this.m_tolerance)
                        {
                            minDist = boMinDist;
                            boSelect = bo2;
                        }
                        // Once a full match is found for this segment, the remaining bo2 objects
                        // are skipped. The matching bo2 has still been ranked by the code above.
                        if (next == true)
                        {
                            break;
                        }
                    }
                    // boSelect carries over from earlier segments, so the same RCID can be added
                    // many times. Duplicates are removed below.
                    if (boSelect != null) lstRcidBest.Add(boSelect.FeatureRcid);
                    cntr++;
                }

                // hasMatch is true only if every limit segment of bo1 found a full match, possibly
                // in different bo2 objects.
                IsAllTrue(vertMatch, out hasMatch);

                /// if we have match founded then we need to run attribute and scamin match 
                /// and possibly truncated bopundary usage if we have area
                bool bTypeMatch = true;
                List<BorderObject> lstBOMatch = new List<BorderObject>();

                if (hasMatch)
                {
                    // Each distinct matched RCID maps to the first object in lstBoA2 with that
                    // RCID. One area whose segments all matched several neighbours is compared
                    // with all of them.
                    IEnumerable<uint> uRcidMatchDist = arrRcidMatch.Distinct();
                    foreach (uint rcid in uRcidMatchDist)
                    {
                        uint rcid1 = rcid;
                        boMHold = lstBoA2.Find(bo => bo.FeatureRcid == rcid1);
                        lstBOMatch.Add(boMHold);
                    }

                    // The class check is false if any matched object has a different OBJL, which
                    // can happen when DRGARE or UNSARE areas were merged into the candidates. The
                    // flag is passed into the attribute comparison.
                    bTypeMatch = TypeMatch(bo1, lstBOMatch);
                    bo1.AttributeMatch(lstBOMatch, s57Search, attrCodes, sbAttrRep1, sbAttrRep2, sbMainRep, bTypeMatch);
                    bo1.ScaminMatch(lstBOMatch, s57Search, sbScaminRep1, sbScaminRep2, sbScaminRepM);
                    // Boundary usage is compared only for areas, and only when the attribute
                    // comparison left no main report text.
                    if (bo1.S57Feature.PRIM == 3)
                    {
                        if (sbMainRep.Length == 0)
                            bo1.BoundaryUsageMatch(sbTruncBoundRep1, sbTruncBoundRep2);
                    }
                }
                else
                {
                    // Partial results are preferred: RCIDs of segments that did match, with the 0
                    // entries from unmatched segments removed. Only when none matched are the
                    // ranking choices used, after removing their duplicates.
                    IEnumerable<uint> uRcidMatchA2 = arrRcidMatch.Distinct();
                    IEnumerable<uint> uRcidMatchA2Z = uRcidMatchA2.Where(v => v != 0);
                    if (uRcidMatchA2Z.Count() > 0)
                    {
                        lstRcidBest = uRcidMatchA2Z.ToList();
                    }
                    else if (lstRcidBest.Count > 0)
                    {
                        IEnumerable<uint> uRcidMatchA2V = lstRcidBest.Distinct();
                        lstRcidBest = uRcidMatchA2V.ToList();
                    }
                    if (lstRcidBest.Count > 0)
                    {
                        foreach (uint rcid in lstRcidBest)
                        {
                            uint rcid1 = rcid;
                            BorderObject boNew = lstBoA2.Find(b => b.FeatureRcid == rcid1);
                            lstBOMatch2.Add(boNew);
                        }
                        bTypeMatch = TypeMatch(bo1, lstBOMatch2);
                        bo1.AttributeMatch(lstBOMatch2, s57Search, attrCodes, sbAttrRepD1, sbAttrRepD2, sbMainRepD, bTypeMatch);
                        bo1.ScaminMatch(lstBOMatch2, s57Search, sbScaminRepD1, sbScaminRepD2, sbScaminRepMD);
                        if (bo1.S57Feature.PRIM == 3)
                        {
                            if (sbMainRepD.Length == 0)
                                bo1.BoundaryUsageMatch(sbTruncBoundRepD1, sbTruncBoundRepD2);
                        }
                    }
                }

                // A record is made for an area without a full match, or with an attribute, SCAMIN
                // or boundary usage difference.
                if (!hasMatch || (hasMatch && (sbAttrRep1.Length > 0 || sbScaminRep1.Length > 0 || sbTruncBoundRep1.Length > 0)))
                {
                    // The second cell name starts empty and is filled in only by branches that
                    // know the counterpart.
                    S57AdjCheckResults s57CheckTestRecord = new S57AdjCheckResults("DataAlignment", bo1.CellName, "");
                    s57CheckTestRecord.GraphOutput = true;

                    s57CheckTestRecord.FeatureRcid1 = bo1.FeatureRcid;
                    s57CheckTestRecord.ClassCode = bo1.ClassCode;
                    s57CheckTestRecord.CellName1 = bo1.CellName;

                    s57CheckTestRecord.Tolerance = this.m_tolerance;
                    s57CheckTestRecord.LinSearchTolerance = this.m_selectTol;
                    s57CheckTestRecord.GraphOutput = true;

                    s57CheckTestRecord.FOID1 = S57ObjectSearch.GetFOID(bo1.S57Feature);

                    if (!hasMatch)
                    {
                        s57CheckTestRecord.MainReport = "Inconsistent geometry";
                        // Lists each failed segment by index and end coordinates. For example,
                        // segment 2 appears as " [2][x,y x2,y2]" with seven decimals per value.
                        s57CheckTestRecord.ReportString1 = " Number of segments= " + (vertMatch.Length).ToString() + " Failed at segment(s) ";

                        string errNegPosSegm = "";
                        for (int i = 0; i < vertMatch.Length; i++)
                        {
                            if (vertMatch[i] == false)
                            {
                                double X = bo1.EdgeEndSegmOnLine[i].FromPoint.X;
                                string strX = X.ToString("F7");

                                double Y = bo1.EdgeEndSegmOnLine[i].FromPoint.Y;
                                string strY = Y.ToString("F7");

                                double X2 = bo1.EdgeEndSegmOnLine[i].ToPoint.X;
                                string strX2 = X2.ToString("F7");

                                double Y2 = bo1.EdgeEndSegmOnLine[i].ToPoint.Y;
                                string strY2 = Y2.ToString("F7");

                                errNegPosSegm += " [" + i.ToString() + "][" + strX + "," + strY + " " + strX2 + "," + strY2 + "]";
                            }
                        }
                        s57CheckTestRecord.ReportString1 += errNegPosSegm;

                        // Counterpart details are added only when a best match exists. Otherwise,
                        // the record just lists failed segments.
                        if (lstRcidBest.Count > 0)
                        {
                            if (bTypeMatch)
                                s57CheckTestRecord.ReportString2 = "Best match retrieved and tested for attributes";
                            else
                            {
                                // When classes differ, the acronym shown is that of the first
                                // best-match object only.
                                string strClassAcr = s57Search.GetClassAcronym(lstBOMatch2[0].ClassCode);
                                s57CheckTestRecord.ReportString2 = "Best match retrieved from class " + strClassAcr;
                            }
                            s57CheckTestRecord.FeatureRcid2 = lstRcidBest[0];
                            // The counterpart cell name comes from the first object of the second
                            // list, since every best match was taken from that list.
                            s57CheckTestRecord.CellName2 = lstBoA2[0].CellName;
                            foreach (uint rcid in lstRcidBest)
                            {
                                uint rcid1 = rcid;
                                BorderObject bo = lstBoA2.Find(b => b.FeatureRcid == rcid1);
                                // FOID2 collects every best match as bracketed FOIDs separated by
                                // spaces.
                                s57CheckTestRecord.FOID2 += "[" + S57ObjectSearch.GetFOID(bo.S57Feature) + "] ";
                            }
                            if (sbAttrRepD1.Length > 0)
                            {
                                s57CheckTestRecord.AttrReport1 = sbAttrRepD1.ToString();
                                s57CheckTestRecord.AttrReport2 = sbAttrRepD2.ToString();
                            }
                            if (sbScaminRepD1.Length > 0)
                            {
                                s57CheckTestRecord.ScaminReport1 = sbScaminRepD1.ToString();
                                s57CheckTestRecord.ScaminReport2 = sbScaminRepD2.ToString();
                            }
                            if (sbTruncBoundRepD1.Length > 0)
                            {
                                s57CheckTestRecord.TruncBoundReport = sbTruncBoundRepD1.ToString();
                            }
                        }

                    }
                    else if (hasMatch && sbAttrRep1.Length > 0)
                    {
                        // Attribute differences take precedence. SCAMIN and boundary-usage texts
                        // ride along in the same record, and the boundary summary is appended to
                        // the main report.
                        foreach (BorderObject boo in lstBOMatch)
                        {
                            s57CheckTestRecord.FOID2 += "[" + S57ObjectSearch.GetFOID(boo.S57Feature) + "] ";
                        }
                        s57CheckTestRecord.FeatureRcid2 = lstBOMatch[0].FeatureRcid;
                        s57CheckTestRecord.CellName2 = lstBOMatch[0].CellName;

                        s57CheckTestRecord.MainReport = sbMainRep.ToString();
                        s57CheckTestRecord.AttrReport1 = sbAttrRep1.ToString();
                        s57CheckTestRecord.AttrReport2 = sbAttrRep2.ToString();

                        if (sbScaminRep1.Length > 0)
                        {
                            s57CheckTestRecord.ScaminReport1 = sbScaminRep1.ToString();
                            s57CheckTestRecord.ScaminReport2 = sbScaminRep2.ToString();
                        }
                        if (sbTruncBoundRep1.Length > 0)
                        {
                            s57CheckTestRecord.MainReport += ", " + sbTruncBoundRep2.ToString();
                            s57CheckTestRecord.TruncBoundReport = sbTruncBoundRep1.ToString();
                        }
                    }
                    else if (hasMatch && sbScaminRep1.Length > 0)
                    {
                        // Reached only when attributes agreed but SCAMIN differed. The SCAMIN main
                        // text becomes the main report.
                        foreach (BorderObject boo in lstBOMatch)
                        {
                            s57CheckTestRecord.FOID2 += "[" + S57ObjectSearch.GetFOID(boo.S57Feature) + "] ";
                        }
                        s57CheckTestRecord.FeatureRcid2 = lstBOMatch[0].FeatureRcid;
                        s57CheckTestRecord.CellName2 = lstBOMatch[0].CellName;

                        s57CheckTestRecord.MainReport = sbScaminRepM.ToString();
                        s57CheckTestRecord.ScaminReport1 = sbScaminRep1.ToString();
                        s57CheckTestRecord.ScaminReport2 = sbScaminRep2.ToString();

                        if (sbTruncBoundRep1.Length > 0)
                        {
                            s57CheckTestRecord.MainReport += ", " + sbTruncBoundRep2.ToString();
                            s57CheckTestRecord.TruncBoundReport = sbTruncBoundRep1.ToString();
                        }

                    }
                    else if (hasMatch && sbTruncBoundRep1.Length > 0)
                    {
                        // Only boundary usage differed. Unlike the branches above, this record
                        // gets no FOID2, FeatureRcid2 or CellName2.
                        s57CheckTestRecord.MainReport = sbTruncBoundRep2.ToString();
                        s57CheckTestRecord.TruncBoundReport = sbTruncBoundRep1.ToString();
                    }
                    lstCheckResults.Add(s57CheckTestRecord);
                }
            }
        }


        /// <summary>
        /// Marks each vertex in lstVtx from idx0 up to, but not including, len as matched when it
        /// lies within tol of any sub-segment. The flags are written from index 0, so with idx0 = 1
        /// vertex 1 lands in flag 0. Flags are only ever set to true, so the array must start all
        /// false.
        /// </summary>
        private void CalcVtx2SegmStatus(List<IPoint> lstVtx, List<ILine> lstSubSegm, bool[] bVtxMatchAll,
           int idx0, int len, double tol)
        {

            int j = 0;
            double dist = 0.0;
            IPoint ptDynamic = null;
            for (int k = idx0; k < len; k++)
            {
                IPoint ipVtx = lstVtx[k];
                foreach (ILine segmLimLines in lstSubSegm)
                {
                    Point.PointLineDistance(ipVtx, segmLimLines, out dist, out ptDynamic);
                    if (dist <= tol)
                    {
                        bVtxMatchAll[j] = true;
                        break;
                    }
                }
                j++;
            }
            return;
        }


        /// <summary>
        /// Returns an all-false array of the given length. A length of zero gives an empty array,
        /// which IsAllTrue then reports as all true.
        /// </summary>
        private static bool[] CreateVtx2SegmStatusArr(int len)
        {
            bool[] bVtxMatchAll;
            bVtxMatchAll = new bool[len];
            for (int i = 0; i < bVtxMatchAll.Length; i++)
            {
                bVtxMatchAll[i] = false;
            }
            return bVtxMatchAll;
        }

        /// <summary>
        /// True when every matched object shares bo1's class code. An empty list also yields true.
        /// </summary>
        private static bool TypeMatch(BorderObject bo1, List<BorderObject> lstBoMatch2)
        {
            bool bTypeMatch = true;
            foreach (BorderObject boMatch in lstBoMatch2)
            {
                if (boMatch.ClassCode != bo1.ClassCode)
                {
                    bTypeMatch = false;
                    break;
                }
            }
            return bTypeMatch;
        }

        /// <summary>
        /// Stops at the first false flag. An empty array leaves the result true, so an object with
        /// no flags counts as fully matched.
        /// </summary>
        private static void IsAllTrue(bool[] arrFoundSegm, out bool bMatchFound)
        {
            bMatchFound = true;
            for (int i = 0; i < arrFoundSegm.Length; i++)
            {
                if (!arrFoundSegm[i])
                {
                    bMatchFound = false;
                    break;
                }
            }
        }

        /// <summary>
        /// For each line touching the limit, looks up the object in the other cell whose end points
        /// are within tolerance of this line's end points on the limit. Lines with one or two such
        /// points are handled; any other count is left unmatched. Matches are compared for
        /// attributes and SCAMIN, and a record is written for each unmatched or differing line.
        /// </summary>
        void AnalyzeLines(List<BorderObject> lstBoL1, List<BorderObject> lstBoL2, uint[] attrCodes, S57ObjectSearch s57Search, List<S57AdjCheckResults> lstCheckResults)
        {
            bool found;
            List<BorderObject> lstBOMatch2;
            List<BorderObject> lstBOMatch0;
            foreach (BorderObject bo1 in lstBoL1)
            {
                found = false;
                lstBOMatch2 = new List<BorderObject>();
                lstBOMatch0 = new List<BorderObject>();

                StringBuilder sbAttrRep1 = new StringBuilder();
                StringBuilder sbScaminRep1 = new StringBuilder();
                StringBuilder sbAttrRep2 = new StringBuilder();
                StringBuilder sbScaminRep2 = new StringBuilder();
                StringBuilder sbAttrRepD1 = new StringBuilder();
                StringBuilder sbScaminRepD1 = new StringBuilder();

                // A line touching the limit at one point needs only that point matched.
                if (bo1.EdgeEndPointsOnLine.Count == 1)
                {
                    IPoint ip1 = bo1.EdgeEndPointsOnLine[0];

                    PointLineMatch(lstBoL2, ip1, lstBOMatch2, lstBOMatch0);

                    if (lstBOMatch2.Count > 0)
                        found = true;
                }
                else if (bo1.EdgeEndPointsOnLine.Count == 2)
                {
                    IPoint ip1 = bo1.EdgeEndPointsOnLine[0];
                    PointLineMatch(lstBoL2, ip1, lstBOMatch2, lstBOMatch0);

                    // The second point is searched only after the first matched, and both results
                    // collect in the same list. Two entries mean both ends matched. When both
                    // point to the same object, the duplicate is removed.
                    if (lstBOMatch2.Count > 0)
                    {
                        IPoint ip2 = bo1.EdgeEndPointsOnLine[1];

                        PointLineMatch(lstBoL2, ip2, lstBOMatch2, lstBOMatch0);

                        if (lstBOMatch2.Count == 2)
                        {
                            found = true;

                            if (lstBOMatch2[0].FeatureRcid == lstBOMatch2[1].FeatureRcid)
                            {
                                lstBOMatch2.RemoveAt(1);
                            }
                        }
                        else if (lstBOMatch2.Count == 1)
                        {
                            // Only the first end matched, so found stays false and that object is
                            // kept as a best candidate instead.
                            lstBOMatch0.AddRange(lstBOMatch2);
                        }
                    }
                }

                if (found)
                {
                    // sbAttrRepD1 receives the attribute comparison's main text and is then also
                    // passed as the SCAMIN main builder, so both summaries can collect there.
                    bo1.AttributeMatch(lstBOMatch2, s57Search, attrCodes,
                        sbAttrRep1, sbAttrRep2, sbAttrRepD1, true);

                    bo1.ScaminMatch(lstBOMatch2, s57Search, sbScaminRep1, sbScaminRep2, sbScaminRepD1);
                }

                // A record is written when no match was found, when attributes differ, or when any
                // SCAMIN summary text was produced.
                if (!found || sbAttrRep1.Length > 0 || sbScaminRepD1.Length > 0)
                {
                    S57AdjCheckResults adjCheckRecord = new S57AdjCheckResults("DataAlignment", bo1.CellName, "");
                    adjCheckRecord.GraphOutput = true;
                    adjCheckRecord.FeatureRcid1 = bo1.FeatureRcid;
                    adjCheckRecord.ClassCode = bo1.ClassCode;
                    adjCheckRecord.CellName1 = bo1.CellName;
                    adjCheckRecord.FOID1 = S57ObjectSearch.GetFOID(bo1.S57Feature);
                    adjCheckRecord.Tolerance = this.m_tolerance;
                    adjCheckRecord.LinSearchTolerance = this.m_selectTol;
                    adjCheckRecord.GraphOutput = true;

                    if (!found)
                    {
                        adjCheckRecord.MainReport = "Inconsistent geometry";
                        // Unmatched lines with a best candidate still get attribute and SCAMIN
                        // comparisons against that candidate, with the class check always passed
                        // as true.
                        if (lstBOMatch0.Count > 0)
                        {
                            adjCheckRecord.ReportString2 = "Best match retrived and atributes tested";
                            adjCheckRecord.CellName2 = lstBOMatch0[0].CellName;

                            bo1.AttributeMatch(lstBOMatch0, s57Search, attrCodes,
                                sbAttrRep1, sbAttrRep2, sbAttrRepD1, true);

                            bo1.ScaminMatch(lstBOMatch0, s57Search, sbScaminRep1, sbScaminRep2, sbScaminRepD1);
                            adjCheckRecord.FeatureRcid2 = lstBOMatch0[0].FeatureRcid;
                            foreach (BorderObject boo in lstBOMatch0)
                            {
                                adjCheckRecord.FOID2 += "[" + S57ObjectSearch.GetFOID(boo.S57Feature) + "] ";
                            }

                            adjCheckRecord.AttrReport1 = sbAttrRep1.ToString();
                            adjCheckRecord.AttrReport2 = sbAttrRep2.ToString();

                            if (sbScaminRep1.Length > 0)
                            {
                                adjCheckRecord.MainReport += ", " + sbScaminRepD1.ToString();
                                adjCheckRecord.ScaminReport1 = sbScaminRep1.ToString();
                                adjCheckRecord.ScaminReport2 = sbScaminRep2.ToString();
                            }
                        }
                    }
                    else if (found && sbAttrRep1.Length > 0)
                    {
                        // The first matched object supplies the counterpart RCID and cell name,
                        // while FOID2 lists every matched object.
                        adjCheckRecord.FeatureRcid2 = lstBOMatch2[0].FeatureRcid;
                        foreach (BorderObject boo in lstBOMatch2)
                        {
                            adjCheckRecord.FOID2 += "[" + S57ObjectSearch.GetFOID(boo.S57Feature) + "] ";
                        }

                        adjCheckRecord.CellName2 = lstBOMatch2[0].CellName;
                        adjCheckRecord.MainReport = sbAttrRepD1.ToString();
                        adjCheckRecord.AttrReport1 = sbAttrRep1.ToString();
                        adjCheckRecord.AttrReport2 = sbAttrRep2.ToString();
                        if (sbScaminRep1.Length > 0)
                        {
                            adjCheckRecord.MainReport += ", " + sbScaminRepD1.ToString();
                            adjCheckRecord.ScaminReport1 = sbScaminRep1.ToString();
                            adjCheckRecord.ScaminReport2 = sbScaminRep2.ToString();
                        }
                    }
                    else if (found && sbAttrRep1.Length == 0 && sbScaminRep1.Length > 0)
                    {
                        adjCheckRecord.FeatureRcid2 = lstBOMatch2[0].FeatureRcid;
                        foreach (BorderObject boo in lstBOMatch2)
                        {
                            // Here FOIDs are joined with spaces only, without the brackets the
                            // other branches use.
                            adjCheckRecord.FOID2 += S57ObjectSearch.GetFOID(boo.S57Feature) + " ";
                        }
                        adjCheckRecord.CellName2 = lstBOMatch2[0].CellName;
                        adjCheckRecord.MainReport = sbScaminRepD1.ToString();
                        adjCheckRecord.ScaminReport1 = sbScaminRep1.ToString();
                        adjCheckRecord.ScaminReport2 = sbScaminRep2.ToString();
                    }
                    lstCheckResults.Add(adjCheckRecord);
                }
            }
        }

        /// <summary>
        /// Scans every end point of every candidate. Points within tolerance compete for the
        /// closest object, which is added to lstBoMatch2. Points outside tolerance track the
        /// nearest remaining object, which may go to lstBoMatch0 instead. Each call adds at most
        /// one object to one of the two lists.
        /// </summary>
        private void PointLineMatch(List<BorderObject> lstBoL2, IPoint p, List<BorderObject> lstBoMatch2, List<BorderObject> lstBoMatch0)
        {
            bool bFound = false;
            List<BorderObject> lstBORefCollect = new List<BorderObject>();
            BorderObject bo2 = null, boClosest = null;
            double dblDist = 0.0;
            double dblCloseDist = double.MaxValue;
            foreach (BorderObject borderObj in lstBoL2)
            {
                foreach (IPoint ipeEndpoint in borderObj.EdgeEndPointsOnLine)
                {
                    dblDist = Point.Distance(p, ipeEndpoint);

                    if (dblDist <= this.m_tolerance)
                    {
                        if (dblDist < dblCloseDist)
                        {
                            dblCloseDist = dblDist;
                            // Each BorderObject's Distance field is lowered here and kept after
                            // the call, so later calls for other points compare against values
                            // left over from earlier ones.
                            if (dblCloseDist < borderObj.Distance)
                            {
                                borderObj.Distance = dblCloseDist;
                            }
                            boClosest = borderObj;
                        }
                        // An exact hit at zero distance ends this object's end-point loop, and the
                        // check after the loop ends the whole search.
                        bFound = true;
                        if (dblCloseDist == 0.0)
                            break;
                    }
                    else
                    {
                        // Objects already matched by an earlier call are skipped when tracking the
                        // out-of-tolerance nearest, so the second end of a line cannot fall back
                        // on the object the first end matched.
                        if (lstBoMatch2.Count > 0 && lstBoMatch2.Find(v => v.FeatureRcid == borderObj.FeatureRcid) != null)
                            continue;

                        if (dblDist < dblCloseDist)
                        {
                            dblCloseDist = dblDist;
                            borderObj.Distance = dblCloseDist;
                            bo2 = borderObj;
                        }
                    }
                }

                if (dblCloseDist == 0.0) break;

                // Only when nothing is within tolerance: the object just scanned is collected when
                // the running nearest distance is below twice the tolerance. For example, with tol
                // 0.0001 the limit is 0.0002.
                if (!bFound && bo2 != null)
                {
                    if (bo2.Distance < 2.0 * this.m_tolerance)
                    {
                        lstBORefCollect.Add(borderObj);
                    }
                }
            }
            if (boClosest != null)
            {
                lstBoMatch2.Add(boClosest);
            }
            else
            {
                if (lstBORefCollect.Count > 0)
                {
                    // Among the collected objects, the first whose stored Distance exactly equals
                    // the overall nearest distance becomes the best candidate.
                    BorderObject boNew = lstBORefCollect.Find(v => v.Distance == dblCloseDist);
                    lstBoMatch0.Add(boNew);
                }
            }
        }

        /// <summary>
        /// Builds one BorderObject per feature that owns at least one edge listed as part of the
        /// limit line. It uses those edges' geometry along the limit to fill the end points, edge
        /// RCIDs, segments and lookup dictionaries, removing duplicate points, RCIDs and segments
        /// with Distinct.
        /// </summary>
        public void AObjectsToAnalyze(uint classCode, string cellName, IMultipoint vtxLimitLine, List<uint> limitLineRcids,
            List<S57Feature> lstS57Features, List<S57Edge> lstS57Edges, List<S57ConnectedNode> lstS57CN,
            out List<BorderObject> lstBo)
        {
            lstBo = new List<BorderObject>();
            foreach (S57Feature s57f in lstS57Features)
            {
                // This is a deferred query, so Count() and ToList() below each run the edge search
                // again.
                var featEdges = from s57e in lstS57Edges where s57f.EdgeRCIDs.Contains(s57e.RCID)
                                                                && limitLineRcids.Contains(s57e.RCID) select s57e;

                if (featEdges.Count() > 0)
                {
                    List<uint> ercidOnLine = null;
                    List<IPoint> onLineEndPnts = null;
                    List<ILine> onLineEndSegm = null;
                    Dictionary<ILine, List<ILine>> dctContainedSegm = null;
                    Dictionary<ILine, List<IPoint>> dctVertex = null;

                    AreaGeometryAtBorder4(featEdges.ToList(), lstS57CN, vtxLimitLine, limitLineRcids, out ercidOnLine,
                        out onLineEndPnts, out onLineEndSegm, out dctContainedSegm, out dctVertex);

                    // A feature whose limit edges yield no segment along the limit is dropped.
                    if (onLineEndSegm.Count > 0)
                    {
                        BorderObject borderObj = new BorderObject(s57f.RCID, classCode, s57f);
                        var distinctPnts = onLineEndPnts.Distinct();
                        borderObj.EdgeEndPointsOnLine.AddRange(distinctPnts);
                        var distinctEdges = ercidOnLine.Distinct();
                        borderObj.EdgeRcidsOnLine.AddRange(distinctEdges);
                        var distinctLine = onLineEndSegm.Distinct();
                        borderObj.EdgeEndSegmOnLine.AddRange(distinctLine);
                        borderObj.DctContainedVertex = dctVertex;
                        borderObj.DctContainedSegments = dctContainedSegm;

                        borderObj.CellName = cellName;
                        // ClassCode is replaced by the feature's own OBJL. This differs from
                        // classCode for features merged in by CheckFeatureAlignment.
                        borderObj.ClassCode = s57f.OBJL;

                        lstBo.Add(borderObj);
                    }
                }
            }
        }

        /// <summary>
        /// Collects the begin and end nodes of the given edges, adding the end node only when it
        /// differs from the begin node. It then groups the edges into connected chains and turns
        /// each chain into a point list. Finally it builds the segments along the limit, their end
        /// points and the contained-segment and contained-vertex dictionaries, keyed by segment,
        /// from those chains.
        /// </summary>
        public void AreaGeometryAtBorder4(List<S57Edge> lstS57Edges, List<S57ConnectedNode> lstS57CNAll, IMultipoint limitLineVtxs, List<uint> limitLineRcids,
            out List<uint> ercidOnLine, out List<IPoint> onLineEndPnts, out List<ILine> onLineEndSegm,
            out Dictionary<ILine, List<ILine>> dctContainedSegm, out Dictionary<ILine, List<IPoint>> dctVertex)
        {
            List<S57ConnectedNode> lstFStartNEndN = new List<S57ConnectedNode>();
            foreach (S57Edge featEdge in lstS57Edges)
            {
                S57ConnectedNode s57CN = S57ObjectSearch.GetConnectedNodeByRcid(lstS57CNAll, featEdge.BeginningNodeRCID);
                S57ConnectedNode s57CNE = S57ObjectSearch.GetConnectedNodeByRcid(lstS57CNAll, featEdge.EndNodeRCID);
                lstFStartNEndN.Add(s57CN);
                if (s57CN.RCID != s57CNE.RCID)
                {
                    lstFStartNEndN.Add(s57CNE);
                }
            }

            List<List<S57Edge>> lstS57EdgeConnected;

            S57ObjectSearch.FindConnectedEdges(lstS57Edges, lstFStartNEndN, out lstS57EdgeConnected);

            // The RCIDs of every given edge are reported as on the line, because the caller
            // already kept only edges that are part of the limit.
            ercidOnLine = S57ObjectSearch.GetRcids(lstS57Edges);

            List<List<IPoint>> lstPointConnected = new List<List<IPoint>>();

            foreach (var lstEdgeCon in lstS57EdgeConnected)
            {
                List<IPoint> ipnts = S57ObjectSearch.CNodesToPoints(lstEdgeCon, lstS57CNAll, true);
                lstPointConnected.Add(ipnts);
            }

            onLineEndPnts = new List<IPoint>();
            onLineEndSegm = new List<ILine>();

            dctContainedSegm = new Dictionary<ILine, List<ILine>>();
            dctVertex = new Dictionary<ILine, List<IPoint>>();
            S57ObjectSearch.ConstructSegmentsFromEdges2(lstS57EdgeConnected, lstPointConnected, limitLineVtxs,
                out onLineEndSegm, out onLineEndPnts, out dctContainedSegm, out dctVertex);
        }



        private static void NewPolygonSegmentAtBorder(IPoint point1, IPoint point2, out ILine segm)
        {
            segm = new Line();
            if (point1.X < point2.X)
            {
                segm.FromPoint = point1;
                segm.ToPoint = point2;
            }
            else
            {
                segm.FromPoint = point2;
                segm.ToPoint = point1;
            }
        }

        /// <summary>
        /// Unlike the area version, the edges are not filtered by limit RCIDs here. A line
        /// qualifies when an end node of one of its edges lies within the selection tolerance of a
        /// limit segment, and ClassCode keeps the priority class code passed in.
        /// </summary>
        public void LObjectsToAnalyze(uint classCode, string cellName, 
            Dictionary<uint, List<ILine>> segmLimitLine, List<uint> limitLineRcids,
            List<S57Feature> lstS57Features, List<S57Edge> lstS57Edges, List<S57ConnectedNode> lstS57CN,
            out List<BorderObject> lstBo)
        {
            lstBo = new List<BorderObject>();
            foreach (S57Feature s57f in lstS57Features)
            {
                IEnumerable<S57Edge> featEdges = from s57e in lstS57Edges
                                                 where s57f.EdgeRCIDs.Contains(s57e.RCID) select s57e;

                if (featEdges.Count() > 0)
                {
                    List<uint> ercidOnLine = null;
                    List<IPoint> onLineEndPnts = null;
                    LineGeometryAtBorder(featEdges.ToList(), lstS57CN, segmLimitLine,
                        out ercidOnLine, out onLineEndPnts);

                    if (ercidOnLine.Count > 0)
                    {
                        BorderObject borderObj = new BorderObject(s57f.RCID, classCode, s57f);
                        IEnumerable<uint> distinctEdges = ercidOnLine.Distinct();
                        IEnumerable<IPoint> distinctPnts = onLineEndPnts.Distinct();
                        borderObj.EdgeEndPointsOnLine.AddRange(distinctPnts);
                        borderObj.EdgeRcidsOnLine.AddRange(distinctEdges);
                        borderObj.CellName = cellName;
                        borderObj.ClassCode = classCode;
                        lstBo.Add(borderObj);
                    }
                }
            }
        }

        /// <summary>
        /// For each edge with distinct begin and end nodes, finds which end nodes lie near the
        /// limit segments. It stores those points and the edge's RCID. An edge with both ends near
        /// the limit contributes both points, and one with a single end near it contributes that
        /// point.
        /// </summary>
        public void LineGeometryAtBorder(List<S57Edge> lstS57Edges, List<S57ConnectedNode> lstS57CN,
            Dictionary<uint, List<ILine>> segmLimitLine,
            out List<uint> ercidOnLine, out List<IPoint> onLineEndPnts)
        {
            ercidOnLine = new List<uint>();
            onLineEndPnts = new List<IPoint>();

            //test if there is a point on limit line
            bool p1InBorder = false;
            bool p2InBorder = false;

            foreach(S57Edge s57e in lstS57Edges)
            {
                // An edge that starts and ends at the same node is skipped.
                if (s57e.BeginningNodeRCID == s57e.EndNodeRCID)
                {
                    continue;
                }

                // The nodes come back in the order of the node list, not begin-then-end. So p1 is
                // whichever of the two nodes appears first in lstS57CN.
                var s57CFEGN = from s57n in lstS57CN where s57n.RCID == s57e.BeginningNodeRCID
                                            || s57n.RCID == s57e.EndNodeRCID select s57n;
                List<S57ConnectedNode> lstS57CNFEGN = s57CFEGN.ToList();

                IPoint p1 = new Point(lstS57CNFEGN[0].NodeCoord.x, lstS57CNFEGN[0].NodeCoord.y);
                p1InBorder = EndPointNearLimitLine(segmLimitLine, p1);

                IPoint p2 = null;
                if (lstS57CNFEGN.Count == 2)
                {
                    p2 = new Point(lstS57CNFEGN[1].NodeCoord.x, lstS57CNFEGN[1].NodeCoord.y);
                    p2InBorder = EndPointNearLimitLine(segmLimitLine, p2);
                }

                // Both ends near the limit add both points and the edge RCID once. The RCID
                // comparison keeps an edge whose two nodes resolve to the same record from being
                // added.
                if (p1InBorder && p2InBorder != false)
                {
                    if (lstS57CNFEGN[0].RCID != lstS57CNFEGN[1].RCID)
                    {
                        onLineEndPnts.Add(p1); 
                        onLineEndPnts.Add(p2);
                        ercidOnLine.Add(s57e.RCID);
                    }
                }
                else if (p1InBorder)
                {
                    onLineEndPnts.Add(p1);
                    ercidOnLine.Add(s57e.RCID);
                }
                else if (p2InBorder)
                {
                    onLineEndPnts.Add(p2);
                    ercidOnLine.Add(s57e.RCID);
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any segment of any limit entry lies within the selection
        /// tolerance of the point. The dictionary keys only group the segments.
        /// </summary>
        private bool EndPointNearLimitLine(Dictionary<uint, List<ILine>> segmLimitLine, IPoint point1)
        {
            bool bLimitLinePoint1 = false;

            IPoint iDynPoint = null;
            double dist = 0;

            foreach (uint rcidLimLine in segmLimitLine.Keys)
            {
                foreach (ILine segmLimLines in segmLimitLine[rcidLimLine])
                {
                    Point.PointLineDistance(point1, segmLimLines, out dist, out iDynPoint);
                    if (dist <= this.m_selectTol)
                    {
                        bLimitLinePoint1 = true;
                        break;
                    }
                }
                if (bLimitLinePoint1)
                    break;
            }

            return bLimitLinePoint1;
        }

        /// <summary>
        /// Chooses cell 1 or cell 2 by bDirect, gathers the features, edges and nodes named by the
        /// collected results through S57ObjFromTestResult, and writes each result's report text
        /// into the matching feature's attribute dictionary. The features and edges are the cell's
        /// own objects, so their attributes and edge coordinates are changed in place.
        /// </summary>
        public void WriteAligntErrToS57(out List<S57Feature> lstS57FeatErr1, out List<S57Edge> lstS57EdgeErr1,
            out List<S57ConnectedNode> lstS57CNodeErr1, out List<S57IsolatedNode> lstS57INodeErr1, out List<S57IsolatedNode3D> lstS57INode3DErr1,bool bDirect)
        {
            lstS57FeatErr1 = new List<S57Feature>();
            lstS57EdgeErr1 = new List<S57Edge>();
            lstS57CNodeErr1 = new List<S57ConnectedNode>();
            lstS57INodeErr1 = new List<S57IsolatedNode>();
            lstS57INode3DErr1 = new List<S57IsolatedNode3D>();

            List<S57Feature> lstFeatC1 = null;
            List<S57Edge> lstEdgeC1 = null;
            List<S57ConnectedNode> lstNodeC1 = null;
            List<S57IsolatedNode> lstSNodeC1 = null;
            List<S57IsolatedNode3D> lstSNodeC1_3d = null;
            if (bDirect)
            {
                lstFeatC1 = m_s57Cell_1.S57Features;
                lstEdgeC1 = m_s57Cell_1.S57Edges;
                lstNodeC1 = m_s57Cell_1.S57ConnectedNodes;
                lstSNodeC1 = m_s57Cell_1.S57IsolatedNodes;
                lstSNodeC1_3d = m_s57Cell_1.S57IsolatedNodes3D;
            }
            else
            {
                lstFeatC1 = m_s57Cell_2.S57Features;
                lstEdgeC1 = m_s57Cell_2.S57Edges;
                lstNodeC1 = m_s57Cell_2.S57ConnectedNodes;
                lstSNodeC1 = m_s57Cell_2.S57IsolatedNodes;
                lstSNodeC1_3d = m_s57Cell_2.S57IsolatedNodes3D;
            }
            // Without results, the output lists are returned empty and the cell is left untouched.
            if (m_lstCheckResults.Count == 0)
                return;

            S57ObjFromTestResult(m_lstCheckResults, lstS57FeatErr1,
                   lstS57EdgeErr1, lstS57CNodeErr1, lstS57INodeErr1, lstS57INode3DErr1,
                   lstFeatC1, lstEdgeC1, lstNodeC1, lstSNodeC1, lstSNodeC1_3d);

            List<int> lstIndxCheckRep = new List<int>();

            foreach (S57Feature s57f in lstS57FeatErr1)
            {
                // Results are found by FeatureRcid1 alone. When several exist, the first not yet
                // used is taken, so repeated copies of one feature each receive a different
                // result. Once all have been used, the first result is reused.
                var chkRep = from cr in m_lstCheckResults where cr.FeatureRcid1 == s57f.RCID select cr;
                List<S57AdjCheckResults> checkResults = chkRep.ToList();
                S57AdjCheckResults adjCheckResult = checkResults[0];
                if (checkResults.Count > 1)
                {
                    foreach (S57AdjCheckResults adjCheckRes in checkResults)
                    {
                        int indxOfResult = m_lstCheckResults.IndexOf(adjCheckRes);
                        if (!lstIndxCheckRep.Contains(indxOfResult))
                        {
                            lstIndxCheckRep.Add(indxOfResult);
                            adjCheckResult = m_lstCheckResults[indxOfResult];
                            break;
                        }
                    }
                }

                string attrRep1 = "";
                string attrRep2 = "";
                string attrRepLog = "";
                // The first report joins the main report and ReportString1, then the second-side
                // attribute, SCAMIN and boundary-usage texts, the last three only when the main
                // report is not "Inconsistent geometry".
                if (adjCheckResult.MainReport.Length > 0)
                {
                    attrRep1 += adjCheckResult.MainReport;
                    if (adjCheckResult.ReportString1.Length > 0)
                        attrRep1 += " " + adjCheckResult.ReportString1;
                    if (adjCheckResult.AttrReport1.Length > 0 &&
                        adjCheckResult.MainReport != "Inconsistent geometry" && adjCheckResult.AttrReport2.Length > 0)
                        attrRep1 += " " + adjCheckResult.AttrReport2;
                    if (adjCheckResult.ScaminReport1.Length > 0 &&
                        adjCheckResult.MainReport != "Inconsistent geometry" && adjCheckResult.ScaminReport2.Length > 0)
                        attrRep1 += " " + adjCheckResult.ScaminReport2;
                    if (adjCheckResult.TruncBoundReport.Length > 0 &&
                        adjCheckResult.MainReport != "Inconsistent geometry")
                        attrRep1 += " " + adjCheckResult.TruncBoundReport;

                    // For inconsistent geometry with a best match, a second report describes the
                    // counterpart: its FOIDs and, where present, attributes, SCAMIN and boundary
                    // usage.
                    if (adjCheckResult.MainReport.Contains("Inconsistent geometry") && adjCheckResult.ReportString2.Length > 0)
                    {
                        attrRep2 += adjCheckResult.ReportString2;
                        attrRep2 += " FOID= " + adjCheckResult.FOID2;
                        if (adjCheckResult.AttrReport2.Length > 0)
                        {
                            attrRep2 += " Attributes: " + adjCheckResult.AttrReport2;
                        }
                        if (adjCheckResult.ScaminReport2.Length > 0)
                        {
                            attrRep2 += " SCAMIN:" + adjCheckResult.ScaminReport2;
                        }
                        if (adjCheckResult.TruncBoundReport.Length > 0)
                        {
                            attrRep2 += " USAG: " + adjCheckResult.TruncBoundReport;
                        }
                    }
                    // For data-limit results, ReportString2, which holds the minimum width text,
                    // is logged separately.
                    if (adjCheckResult.CheckName.Contains("DataLimit"))
                        attrRepLog = adjCheckResult.ReportString2;
                }

                if (attrRep1.Length > 0)
                {
                    Dictionary<uint, string> dctAttr = s57f.AttrDictionary;
                    if (dctAttr == null)
                    {
                        dctAttr = new Dictionary<uint, string>();
                        s57f.AttrDictionary = dctAttr;
                    }

                    uint num1 = 0, num2 = 0;
                    // OBJL 302 is the class code given to DataLimit records (see CheckDataLimits). Those
                    // features always have their text appended to attribute 102 instead of taking
                    // the first free slot.
                    if (s57f.OBJL == 302)
                    {
                        num1 = AppendTestInformation(attrRep1, dctAttr, (uint)CodesNAT_TEST_S57Attributes.TEST);
                    }
                    else
                    {
                        // Other features take the first free test slot. When all four are
                        // occupied, the text is appended to TEST_ANOM.
                        num1 = AddTestInformation(attrRep1, dctAttr);
                        if (num1 == 0)
                            num1 = AppendTestInformation(attrRep1, dctAttr, (uint)CodesNAT_TEST_S57Attributes.TEST_ANOM);
                    }

                    // The second report takes the next free slot if one exists. Otherwise it is
                    // appended to the slot after the one the first report used. When the first
                    // report used any other slot, the second report is not written.
                    if (attrRep2.Length > 0)
                    {
                        num2 = AddTestInformation(attrRep2, dctAttr);
                        if (num2 == 0)
                        {
                            if (num1 == (uint)CodesNAT_TEST_S57Attributes.TEST)
                                num2 = AppendTestInformation(attrRep2, dctAttr, (uint)CodesNAT_TEST_S57Attributes.TEST_ANOM);
                            else if (num1 == (uint)CodesNAT_TEST_S57Attributes.TEST_ANOM)
                                num2 = AppendTestInformation(attrRep2, dctAttr, (uint)CodesNAT_TEST_S57Attributes.TEST_ANOM_FOID);
                        }
                    }
                    // The log text is always appended to TEST_ANOM, whichever slots the reports
                    // above used.
                    if (attrRepLog.Length > 0)
                    {
                        num2 = AppendTestInformation(attrRepLog, dctAttr, (uint)CodesNAT_TEST_S57Attributes.TEST_ANOM);
                    }

                }
            }
            // Distinct removes repeated references to the same feature object, which arise when
            // several results name one feature.
            lstS57FeatErr1 = lstS57FeatErr1.Distinct().ToList();
        }


        /// <summary>
        /// Adds to the output lists every non-point feature whose OBJL and RCID match a result,
        /// their edges and those edges' connected nodes. Then it adds point features with their
        /// isolated (NodeName 110, in the 2D and 3D lists) or connected (NodeName 120) nodes. Edges
        /// are trimmed of their first and last coordinates in place.
        /// </summary>
        public static void S57ObjFromTestResult(List<S57AdjCheckResults> lstCheckResults,
            List<S57Feature> lstS57FeatErr1, List<S57Edge> lstS57EdgeErr1,
            List<S57ConnectedNode> lstS57CNodeErr1, List<S57IsolatedNode> lstS57INodeErr1, List<S57IsolatedNode3D> lstS57INode3DErr1,
            List<S57Feature> lstS57Features, List<S57Edge> lstS57Edges, List<S57ConnectedNode> lstS57CNodes,
            List<S57IsolatedNode> lstS57INodes, List<S57IsolatedNode3D> lstS57INodes3D)
        {
            // This matches features by both class code and RCID, so a result whose ClassCode
            // differs from the feature's OBJL is not picked up. Point features (PRIM 1) are
            // handled separately below.
            var featErrs = from s57f in lstS57Features
                           from chk in lstCheckResults
                           where s57f.OBJL == chk.ClassCode && s57f.PRIM != 1 && (s57f.RCID == chk.FeatureRcid1)
                           select s57f;

            // Count() runs the cross-join query once and AddRange runs it again. Every result is
            // tested against every feature, so the work grows with their product.
            List<S57Feature> lstF = new List<S57Feature>(featErrs.Count());
            lstF.AddRange(featErrs);

            lstS57FeatErr1.AddRange(lstF);

            var edgeErrs = from s57e in lstS57Edges
                           from s57f in lstF
                           where (s57f.EdgeRCIDs.Contains(s57e.RCID))
                           select s57e;

            edgeErrs = edgeErrs.Distinct();

            List<S57Edge> lstE = new List<S57Edge>(edgeErrs.Count());
            lstE.AddRange(edgeErrs);

            // Edges shared by several reported features appear only once here because of the
            // Distinct above. That keeps any single call from trimming the same edge twice.
            foreach (S57Edge s57e in lstE)
            {
                // The last coordinate is removed before the first, and each edge needs at least
                // two coordinates for both removals to succeed. Because the edge objects are
                // shared with the cell, a second export would trim them again.
                s57e.EdgeCoordinates.RemoveAt(s57e.EdgeCoordinates.Count - 1);
                s57e.EdgeCoordinates.RemoveAt(0);
            }
            lstS57EdgeErr1.AddRange(lstE);

            var nodesErrs = from s57n in lstS57CNodes
                            from s57e in lstE
                            where (s57n.RCID == s57e.BeginningNodeRCID || s57n.RCID == s57e.EndNodeRCID)
                            select s57n;
            nodesErrs = nodesErrs.Distinct();

            // The capacity is only a preallocation. The extra 10 leaves room for the point-feature
            // nodes added below.
            lstS57CNodeErr1.Capacity = nodesErrs.Count() + 10;
            lstS57CNodeErr1.AddRange(nodesErrs);

            var pntErrs = from s57f in lstS57Features
                          from chk in lstCheckResults
                          where s57f.OBJL == chk.ClassCode && s57f.PRIM == 1 && (s57f.RCID == chk.FeatureRcid1)
                          select s57f;

            List<S57Feature> lstFP = new List<S57Feature>(pntErrs.Count());
            lstFP.AddRange(pntErrs);

            // The capacity is set to hold the current features plus the point features before they
            // are appended.
            lstS57FeatErr1.Capacity = (lstS57FeatErr1.Count + lstFP.Count);
            lstS57FeatErr1.AddRange(lstFP);

            var pntNodeErrs = from s57in in lstS57INodes
                              from s57f in lstFP
                              where (s57f.NodeName == 110 && s57f.NodeRCID == s57in.RCID)
                              select s57in;
            pntNodeErrs = pntNodeErrs.Distinct();

            lstS57INodeErr1.Capacity = pntNodeErrs.Count();
            lstS57INodeErr1.AddRange(pntNodeErrs);

            var pntNodeErrs120 = from s57n in lstS57CNodes
                                 from s57f in lstFP
                                 where (s57f.NodeName == 120 && s57f.NodeRCID == s57n.RCID)
                                 select s57n;
            pntNodeErrs120 = pntNodeErrs120.Distinct();

            // connected nodes not yet among the exported edge nodes
            IEnumerable<S57ConnectedNode> inodesReps = pntNodeErrs120.Except(lstS57CNodeErr1).ToList();
            if (inodesReps.Count() > 0)
                lstS57CNodeErr1.AddRange(inodesReps);

            var pntNodeErrs3d = from s57n in lstS57INodes3D
                                from s57f in lstFP
                                where (s57f.NodeName == 110 && s57f.NodeRCID == s57n.RCID)
                                select s57n;
            pntNodeErrs3d = pntNodeErrs3d.Distinct();

            lstS57INode3DErr1.AddRange(pntNodeErrs3d);

        }


        /// <summary>
        /// Stores the text in the first free slot, in the order TEST, TEST_ANOM, attribute 158,
        /// TEST_ANOM_FOID. A slot is free when the key is absent or holds an empty string. Returns
        /// the code used, or 0 when all four already hold text, in which case the dictionary is
        /// left unchanged.
        /// </summary>
        public static uint AddTestInformation(string rep, Dictionary<uint, string> dctAttr)
        {
            uint retVal = 0;
            if (!dctAttr.ContainsKey((uint)CodesNAT_TEST_S57Attributes.TEST) || dctAttr[(uint)CodesNAT_TEST_S57Attributes.TEST].Length == 0)
            {
                if (!dctAttr.ContainsKey((uint)CodesNAT_TEST_S57Attributes.TEST))
                    dctAttr.Add((uint)CodesNAT_TEST_S57Attributes.TEST, rep);
                else
                    dctAttr[(uint)CodesNAT_TEST_S57Attributes.TEST] = rep;

                retVal = (uint)CodesNAT_TEST_S57Attributes.TEST;
            }
            else if (!dctAttr.ContainsKey((uint)CodesNAT_TEST_S57Attributes.TEST_ANOM) || dctAttr[(uint)CodesNAT_TEST_S57Attributes.TEST_ANOM].Length == 0)
            {
                if (!dctAttr.ContainsKey((uint)CodesNAT_TEST_S57Attributes.TEST_ANOM))
                    dctAttr.Add((uint)CodesNAT_TEST_S57Attributes.TEST_ANOM, rep);
                else
                    dctAttr[(uint)CodesNAT_TEST_S57Attributes.TEST_ANOM] = rep;
                retVal = (uint)CodesNAT_TEST_S57Attributes.TEST_ANOM;
            }
            else if (!dctAttr.ContainsKey(158) || dctAttr[158].Length == 0)
            {
                if (!dctAttr.ContainsKey(158))
                    dctAttr.Add(158, rep);
                else
                    dctAttr[158] = rep;
                retVal = 158;
            }
            else if (!dctAttr.ContainsKey((uint)CodesNAT_TEST_S57Attributes.TEST_ANOM_FOID) || dctAttr[(uint)CodesNAT_TEST_S57Attributes.TEST_ANOM_FOID].Length == 0)
            {
                if (!dctAttr.ContainsKey((uint)CodesNAT_TEST_S57Attributes.TEST_ANOM_FOID))
                    dctAttr.Add((uint)CodesNAT_TEST_S57Attributes.TEST_ANOM_FOID, rep);
                else
                    dctAttr[(uint)CodesNAT_TEST_S57Attributes.TEST_ANOM_FOID] = rep;

                retVal = (uint)CodesNAT_TEST_S57Attributes.TEST_ANOM_FOID;
            }

            return retVal;
        }

        /// <summary>
        /// Creates the entry when missing. Otherwise it appends the text after a single space, so
        /// "A" then "B" gives "A B". Always returns the given code.
        /// </summary>
        public static uint AppendTestInformation(string rep, Dictionary<uint, string> dctAttr, uint code)
        {
            uint retVal = code;
            if (!dctAttr.ContainsKey(code))
                dctAttr.Add(code, rep);
            else
                dctAttr[code] = dctAttr[code] + " " + rep;

            return retVal;
        }

        private double DistMetersToDecDeg(double dist_m)
        {
            return dist_m * 360.0 / 6378137.0;
        }

        /// <summary>
        /// Haversine great-circle distance in meters on a sphere of radius 6,371,000 m, with float
        /// inputs widened to double. For example, one degree of latitude at equal longitude gives
        /// about 111,195 m.
        /// </summary>
        public static double DistDegreesToMeters(float lat1, float lng1, float lat2, float lng2)
        {
            var earthRadius = 6371.0 * 1000;
            var dLat = (lat2 - lat1) * Math.PI / 180.0;
            var dLon = (lng2 - lng1) * Math.PI / 180.0;
            var sindLat = Math.Sin(dLat / 2.0);
            var sindLon = Math.Sin(dLon / 2.0);
            var a = sindLat * sindLat + Math.Cos(lat1 * Math.PI / 180.0) * Math.Cos(lat2 * Math.PI / 180.0) * sindLon * sindLon;
            var c = 2.0 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1.0 - a));
            var dist = earthRadius * c;
            return dist;
        }
    }
}
