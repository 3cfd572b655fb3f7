/*
 * Measures sounding density for pairs of matched coverage areas in two cells and records one
 * result object per match. CheckSoundingDensity walks the match list. For each side it gets the
 * coverage polygon and sums the area of depth areas whose outer-ring centroid lies inside. It then
 * collects the 3D isolated nodes inside, groups them by scamin band, and derives a density count
 * and a mean nearest-neighbour distance per band. The two cells and the search helper must be
 * assigned through the setters before that call. Results pile up in CheckResults, and later
 * matches that reuse a coverage record copy the earlier figures instead of recomputing them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

using Galdara.Geometries;
using Galdara.S57Objects;


namespace Galdara.S57AdjChecks
{
    /// <summary>
    /// Holds the cells, the search helper and the match list between calls; CheckResults keeps
    /// growing across calls because the list is only ever appended to.
    /// </summary>
    public class DataDensityChecks
    {
        /// <summary>
        /// Each CheckSoundingDensity call appends one entry per match; the entries are also
        /// searched so that repeated coverage records can reuse their figures.
        /// </summary>
        private List<S57AdjCheckResults> m_lstCheckResults = new List<S57AdjCheckResults>();
        private S57Cell m_s57Cell_1;
        private S57Cell m_s57Cell_2;
        private S57ObjectSearch m_s57Search;
        /// <summary>
        /// Pairs of coverage record ids; the first element's Name1 decides which cell is the area
        /// side, so the list must hold at least one match when the check runs.
        /// </summary>
        private List<DataLimitMatch> m_lstDataLimitMatch;
        private NumberFormatInfo m_provider = new NumberFormatInfo();

        private double m_comf;

        /// <summary>
        /// Keeps the caller's list by reference, so entries the caller adds later are seen by
        /// CheckSoundingDensity.
        /// </summary>
        public DataDensityChecks(List<DataLimitMatch> lstDataLimitMatch, double comf)
        {
            m_provider.NumberDecimalSeparator = ".";
            m_lstDataLimitMatch = lstDataLimitMatch;

        }

        public List<S57AdjCheckResults> CheckResults
        {
            get { return m_lstCheckResults; }
        }

        /// <summary>
        /// Write-only; this property, Cell2 and S57ObjectSearch must all be set before
        /// CheckSoundingDensity, which dereferences all three.
        /// </summary>
        public S57Cell Cell1
        {
            set
            {
                m_s57Cell_1 = value;
            }
        }

        public S57Cell Cell2
        {
            set
            {
                m_s57Cell_2 = value;
            }
        }

        public S57ObjectSearch S57ObjectSearch
        {
            set
            {
                m_s57Search = value;
            }
        }

        /// <summary>
        /// Produces one S57AdjCheckResults per match, filling the first-side fields from the area
        /// cell and the second-side fields from the other cell; for each scamin band it adds a
        /// density count to DctSoundNum, a mean nearest distance to DctSoundDist, and a text
        /// segment to the attribute and scamin reports.
        /// </summary>
        public void CheckSoundingDensity()
        {
            S57Cell s57AreaCell = m_s57Cell_1;
            S57Cell s57ValSounCell = m_s57Cell_2;
            // Roles follow the first match only: if cell 1 is named B while that match's Name1 is
            // A, the cells swap and cell 2 becomes the area cell; the same orientation is then
            // used for every match.
            if (m_s57Cell_1.CellName != m_lstDataLimitMatch[0].Name1)
            {
                s57AreaCell = m_s57Cell_2;
                s57ValSounCell = m_s57Cell_1;
            }

            // Copies of the node lists are what the point-in-polygon filter scans for each
            // coverage.
            List<S57IsolatedNode3D> lstS57IsolatedNodes1 = new List<S57IsolatedNode3D>(s57AreaCell.S57IsolatedNodes3D.Count);
            lstS57IsolatedNodes1.AddRange(s57AreaCell.S57IsolatedNodes3D);

            List<S57IsolatedNode3D> lstS57IsolatedNodes2 = new List<S57IsolatedNode3D>(s57ValSounCell.S57IsolatedNodes3D.Count);
            lstS57IsolatedNodes2.AddRange(s57ValSounCell.S57IsolatedNodes3D);

            // These feature lists are filtered once per call and reused for every match; the
            // sounding lists let SortSoundByScamin look up the feature that owns each node.
            List<S57Feature> lstS57FeaturesDA1 = m_s57Search.FindFeaturesByPrim(s57AreaCell.S57Features, "DEPARE", 3);
            List<S57Feature> lstS57FeaturesSound1 = m_s57Search.FindFeaturesByPrim(s57AreaCell.S57Features, "SOUNDG", 1); // sounding pt scamin
            List<S57Feature> lstS57FeaturesMCOVR1 = m_s57Search.FindFeaturesByAttribute(s57AreaCell.S57Features, "M_COVR", "CATCOV=1");

            List<S57Feature> lstS57FeaturesDA2 = m_s57Search.FindFeaturesByPrim(s57ValSounCell.S57Features, "DEPARE", 3);
            List<S57Feature> lstS57FeaturesSound2 = m_s57Search.FindFeaturesByPrim(s57ValSounCell.S57Features, "SOUNDG", 1);
            List<S57Feature> lstS57FeaturesMCOVR2 = m_s57Search.FindFeaturesByAttribute(s57ValSounCell.S57Features, "M_COVR", "CATCOV=1");

            // Coverage record ids already computed on each side; a repeated id skips the geometry
            // work and copies from the earlier result.
            List<uint> lstDLRcid = new List<uint>();
            List<uint> lstDLRcid2 = new List<uint>();
            double value1 = 0;
            S57AdjCheckResults results1;
            S57Feature s57Feat_dataCovRec1;
            IPolygon polyDataCov1;
            double areaDepArOfPolyCov1;
            List<S57IsolatedNode3D> lstLedgePointsOfPolyCov1;
            Dictionary<int, List<S57IsolatedNode3D>> dctLedgePoints1;
            List<S57IsolatedNode3D> lstLedgePointScamin;
            int num_sound1;
            List<double> lstMinDist1;
            Dictionary<S57IsolatedNode3D, double> dctMinDist1;
            double meanDist1, roundedMeanDist1;


            S57Feature s57Feat_dataCovRec2;
            IPolygon polyDataCov2;
            double areaDepArOfPolyCov2;
            List<S57IsolatedNode3D> lstLedgePointsOfPolyCov2;
            Dictionary<int, List<S57IsolatedNode3D>> dctLedgePoints2;
            List<S57IsolatedNode3D> lstLedgePointScamin2;
            int num_sound2;
            List<double> lstMinDist2;
            Dictionary<S57IsolatedNode3D, double> dctMinDist2;
            double meanDist2, roundedMeanDist2;

            foreach (DataLimitMatch dataLimitMatch in m_lstDataLimitMatch)
            {
                value1 = 0;
                results1 = new S57AdjCheckResults();
                results1.CheckName = "SoundingDensity";
                results1.ClassCode = 302; // m_covr

                results1.CellName1 = s57AreaCell.CellName;
                results1.CellName2 = s57ValSounCell.CellName;

                // studiul M_COVR
                // gasire feature m_covr
                s57Feat_dataCovRec1 = m_s57Search.SearchFeatureByRcid(lstS57FeaturesMCOVR1, "M_COVR", dataLimitMatch.DataLimitRcid1);
                // The coverage polygon is fetched by record id, and the cast throws if the
                // returned geometry is not a polygon.
                polyDataCov1 = (IPolygon)m_s57Search.GetFeatureGeometry(s57AreaCell, "M_COVR", dataLimitMatch.DataLimitRcid1, 1, 1);

                results1.MainReport = "Sounding density in data coverages";
                results1.AttrReport1 = "Soundings per sqmin ";
                results1.ScaminReport1 = "Average distance to closest neighbour ";

                results1.FOID1 = S57ObjectSearch.GetFOID(s57Feat_dataCovRec1);
                results1.FeatureRcid1 = dataLimitMatch.DataLimitRcid1;

                // Only the first match for a coverage id does the area, sounding and band work;
                // the FOID, record id and report prefixes above are set for every match.
                if (!lstDLRcid.Contains(dataLimitMatch.DataLimitRcid1))
                {
                    lstDLRcid.Add(dataLimitMatch.DataLimitRcid1);

                    // calcul arii surse DEPARE in poly1
                    CalcDepthAreaByCatcov1(s57AreaCell, m_s57Search, lstS57FeaturesDA1, polyDataCov1, -1, out  areaDepArOfPolyCov1);

                    // calcul SOUNDING in poly1
                    SoundByCatcov1(lstS57IsolatedNodes1, 1, polyDataCov1, out lstLedgePointsOfPolyCov1);

                    // scaminare sounding in poly1
                    SortSoundByScamin(lstS57FeaturesSound1, lstLedgePointsOfPolyCov1, out dctLedgePoints1);

                    // The total counts every band together, before the per-band split.
                    results1.ReportString1 = "[" + s57AreaCell.CellName + "] COVERAGE= " + results1.FOID1 + "  Total number of soundings= " + lstLedgePointsOfPolyCov1.Count.ToString();

                    foreach (int scamin in dctLedgePoints1.Keys)
                    {
                        lstLedgePointScamin = dctLedgePoints1[scamin];
                        // Takes the band's soundings, divides by the summed depth area, and scales
                        // by the constant (equal to 1/3600). For example, 7200 soundings over an
                        // area of 2 gives 7200/3600/2 = 1. If no depth area centroid falls inside
                        // the coverage, the area is 0 and so is the density.
                        value1 = areaDepArOfPolyCov1 > 0 ? 0.2777777777777777777777777777778e-3 * lstLedgePointScamin.Count / areaDepArOfPolyCov1 : 0;
                        // AwayFromZero turns 2.5 into 3 and 0.5 into 1, where the default banker's
                        // rounding would give 2 and 0.
                        num_sound1 = System.Convert.ToInt32(Math.Round(value1, MidpointRounding.AwayFromZero));
                        // Add would throw on a repeated key, but the keys come from a dictionary,
                        // so each band appears only once.
                        results1.DctSoundNum1.Add(scamin, num_sound1);
                        // Band 0 holds soundings without the scamin attribute and is printed as
                        // none.
                        if (scamin == 0)
                        {
                            results1.AttrReport1 += "SCAMIN= none SPSQM= " + num_sound1.ToString() + " ";
                        }
                        else
                        {
                            results1.AttrReport1 += "SCAMIN= " + scamin.ToString() + " SPSQM= " + num_sound1.ToString() + " ";
                        }

                        // calcul distante intre xy-min
                        DistancesToClosestSound(lstLedgePointScamin, 1, out lstMinDist1, out dctMinDist1);
                        // A band exists only once a node has been put into it, and
                        // DistancesToClosestSound returns one distance per node, so Average always
                        // gets a non-empty list.
                        meanDist1 = lstMinDist1.Average();
                        // The stored value is rounded to 7 places, while the report text formats
                        // the unrounded mean with F7, which also shows 7 places.
                        roundedMeanDist1 = Math.Round(meanDist1, 7);
                        results1.DctSoundDist1.Add(scamin, roundedMeanDist1);
                        if (scamin == 0)
                        {
                            results1.ScaminReport1 += "SCAMIN= none  DISTANCE(cell units)= " + meanDist1.ToString("F7") + " ";
                        }
                        else
                        {
                            results1.ScaminReport1 += "SCAMIN= " + scamin.ToString() + " DISTANCE(cell units)= " + meanDist1.ToString("F7") + " ";
                        }
                    }//foreach (int scamin in dctLedgePoints1.Keys)
                }
                else
                {// copy results1 from list
                    // Takes the first earlier result for this coverage id, which may come from a
                    // previous call because the list is never cleared; if none is found, the
                    // prefixes set above and empty dictionaries remain.
                    S57AdjCheckResults results1_TEMP = m_lstCheckResults.Find(p => p.CheckName == "SoundingDensity" && p.FeatureRcid1 == dataLimitMatch.DataLimitRcid1);

                    if (results1_TEMP != null)
                    {
                        results1.ReportString1 = results1_TEMP.ReportString1;

                        results1.AttrReport1 = results1_TEMP.AttrReport1;
                        results1.ScaminReport1 = results1_TEMP.ScaminReport1;
                        // The dictionaries are assigned by reference, so both results share one
                        // instance and a change to one shows in the other.
                        results1.DctSoundNum1 = results1_TEMP.DctSoundNum1;
                        results1.DctSoundDist1 = results1_TEMP.DctSoundDist1;
                    }
                }

                // studiul cellei validate
                // gasire feature m_covr
                s57Feat_dataCovRec2 = m_s57Search.SearchFeatureByRcid(lstS57FeaturesMCOVR2, "M_COVR", dataLimitMatch.DataLimitRcid2);
                polyDataCov2 = (IPolygon)m_s57Search.GetFeatureGeometry(s57ValSounCell, "M_COVR", dataLimitMatch.DataLimitRcid2, 1, 1);

                results1.AttrReport2 = "Soundings per sqmin ";
                results1.ScaminReport2 = "Average distance to closest neighbour ";

                results1.FOID2 = S57ObjectSearch.GetFOID(s57Feat_dataCovRec2);
                results1.FeatureRcid2 = dataLimitMatch.DataLimitRcid2;

                // Same reuse rule for the second side, tracked separately, so an id can repeat on
                // one side without affecting the other.
                if (!lstDLRcid2.Contains(dataLimitMatch.DataLimitRcid2))
                {
                    lstDLRcid2.Add(dataLimitMatch.DataLimitRcid2);

                    // calcul arii surse DEPARE in poly2
                    CalcDepthAreaByCatcov1(s57ValSounCell, m_s57Search, lstS57FeaturesDA2, polyDataCov2, 1, out  areaDepArOfPolyCov2);

                    // calcul SOUNDING in poly2
                    SoundByCatcov1(lstS57IsolatedNodes2, 1, polyDataCov2, out lstLedgePointsOfPolyCov2);

                    // scaminare sounding in poly2
                    SortSoundByScamin(lstS57FeaturesSound2, lstLedgePointsOfPolyCov2, out dctLedgePoints2);

                    results1.ReportString2 = "[" + s57ValSounCell.CellName + "] COVERAGE= " + results1.FOID2 + "  Total number of soundings= " + lstLedgePointsOfPolyCov2.Count.ToString();



                    foreach (int scamin in dctLedgePoints2.Keys)
                    {
                        lstLedgePointScamin2 = dctLedgePoints2[scamin];
                        // Same density formula and zero-area guard as for the first cell.
                        value1 = areaDepArOfPolyCov2 > 0 ? 0.2777777777777777777777777777778e-3 * lstLedgePointScamin2.Count / areaDepArOfPolyCov2 : 0;
                        num_sound2 = System.Convert.ToInt32(Math.Round(value1, MidpointRounding.AwayFromZero));
                        results1.DctSoundNum2.Add(scamin, num_sound2);
                        if (scamin == 0)
                        {
                            results1.AttrReport2 += "SCAMIN= none SPSQM=" + num_sound2.ToString() + " ";
                        }
                        else
                        {
                            results1.AttrReport2 += "SCAMIN= " + scamin.ToString() + " SPSQM= " + num_sound2.ToString() + " ";
                        }

                        // calcul distante intre xy-min
                        DistancesToClosestSound(lstLedgePointScamin2, 1, out lstMinDist2, out dctMinDist2);
                        meanDist2 = lstMinDist2.Average();
                        roundedMeanDist2 = Math.Round(meanDist2, 7);
                        results1.DctSoundDist2.Add(scamin, roundedMeanDist2);
                        if (scamin == 0)
                        {
                            results1.ScaminReport2 += "SCAMIN= none  DISTANCE(cell units)= " + meanDist2.ToString("F7") + " ";
                        }
                        else
                        {
                            results1.ScaminReport2 += "SCAMIN= " + scamin.ToString() + " DISTANCE(cell units)= " + meanDist2.ToString("F7") + " ";
                        }
                    }
                }
                else
                {// copy second cell results from list
                    // Matches on FeatureRcid2 only, so an earlier result that shares the second
                    // coverage id supplies the figures even if its first coverage differs.
                    S57AdjCheckResults results2_TEMP = m_lstCheckResults.Find(p => p.CheckName == "SoundingDensity" && p.FeatureRcid2 == dataLimitMatch.DataLimitRcid2);

                    if (results2_TEMP != null)
                    {
                        results1.ReportString2 = results2_TEMP.ReportString2;

                        results1.AttrReport2 = results2_TEMP.AttrReport2;
                        results1.ScaminReport2 = results2_TEMP.ScaminReport2;
                        results1.DctSoundNum2 = results2_TEMP.DctSoundNum2;
                        results1.DctSoundDist2 = results2_TEMP.DctSoundDist2;
                    }
                }
                // Added only after both sides are filled, so a later match in this loop can copy
                // from it.
                m_lstCheckResults.Add(results1);
            }//foreach (DataLimitMatch dataLimitMatch in m_lstDataLimitMatch)
        }


        /// <summary>
        /// Sums the area of each depth area whose outer-ring centroid passes the crossing-number
        /// test against the coverage polygon, so a depth area crossing the boundary counts fully or
        /// not at all; with none inside, the result stays 0, which the caller turns into a density
        /// of 0.
        /// </summary>
        private static void CalcDepthAreaByCatcov1(S57Cell s57Cell1, S57ObjectSearch s57Search, List<S57Feature> lstS57FeaturesDA1, IPolygon polycov, double comf, out double areaDepAre)
        {
            areaDepAre = 0;
            IPoint Centroid;
            IPolygon polygon;
            double Area; ; ;

            foreach (S57Feature s57FeatDA in lstS57FeaturesDA1)
            {
                polygon = (IPolygon)s57Search.GetFeatureGeometry(s57Cell1, "DEPARE", s57FeatDA.RCID, -1, -1);
                Area = ((IArea)polygon).Area();
                Centroid = polygon.GetOuterRing().Centroid();

                if (Point.PointInPolygon_CN(Centroid, polycov))
                {
                    areaDepAre = areaDepAre + Area;
                }
            }
        }

        /// <summary>
        /// Keeps the nodes whose position lies inside the coverage polygon, in input order. A
        /// factor above 1 divides the coordinates first, so with 10 an x of 12345 is tested as
        /// 1234.5; any factor up to 1, including 0 or a negative, uses the raw coordinates.
        /// </summary>
        private static void SoundByCatcov1(List<S57IsolatedNode3D> lstIS3D, double comf, IPolygon polycov, out List<S57IsolatedNode3D> lstSound)
        {
            lstSound = new List<S57IsolatedNode3D>(lstIS3D.Count);
            foreach (S57IsolatedNode3D s57InS3D in lstIS3D)
            {
                if (comf > 1.0)
                {
                    if (Point.PointInPolygon_CN(s57InS3D.NodeCoord.x / comf, s57InS3D.NodeCoord.y / comf, polycov))
                    {// daca fa/com e in poly
                        lstSound.Add(s57InS3D);
                    }
                }
                else
                {
                    if (Point.PointInPolygon_CN(s57InS3D.NodeCoord.x, s57InS3D.NodeCoord.y, polycov))
                    {// daca fa/com e in poly
                        lstSound.Add(s57InS3D);
                    }
                }
            }
        }

        /// <summary>
        /// Groups nodes by the value of attribute 133 on the first sounding feature whose node
        /// record id equals the node's RCID, using 0 when that feature has no attribute dictionary
        /// or lacks the key. Keys appear in order of first occurrence, and each list keeps the
        /// input order.
        /// </summary>
        private static void SortSoundByScamin(List<S57Feature> lstS57FeaturesSound1, List<S57IsolatedNode3D> lstIN3, out Dictionary<int, List<S57IsolatedNode3D>> dctSoundScamin)
        {
            int scamin = 0;
            S57Feature s57feat_scamin_sound = null;

            dctSoundScamin = new Dictionary<int, List<S57IsolatedNode3D>>();
            List<S57IsolatedNode3D> lstIn3;

            foreach (S57IsolatedNode3D s57in3 in lstIN3)
            {
                s57feat_scamin_sound = lstS57FeaturesSound1.Find(s57f => s57f.NodeRCID == s57in3.RCID);
                if ((s57feat_scamin_sound.AttrDictionary != null) && (s57feat_scamin_sound.AttrDictionary.ContainsKey(133)))
                {
                    scamin = System.Convert.ToInt32(s57feat_scamin_sound.AttrDictionary[133]);
                }
                else
                {
                    scamin = 0;
                }

                if (!dctSoundScamin.ContainsKey(scamin))
                {
                    // The capacity is the full node count, so a single band holding every node
                    // needs no regrowth.
                    lstIn3 = new List<S57IsolatedNode3D>(lstIN3.Count);
                    lstIn3.Add(s57in3);
                    dctSoundScamin.Add(scamin, lstIn3);
                }
                else
                {
                    dctSoundScamin[scamin].Add(s57in3);
                }
            }
        }

        /// <summary>
        /// For each node, finds the distance to its nearest neighbour within the same list, using
        /// cell units with factor 1; distances come back in input order and keyed by node, and a
        /// node listed twice makes the dictionary Add throw.
        /// </summary>
        private static void DistancesToClosestSound(List<S57IsolatedNode3D> lstIN3, double comf, out List<double> lstMinDist1, out Dictionary<S57IsolatedNode3D, double> dctMinDist)
        {
            lstMinDist1 = new List<double>(lstIN3.Count);
            IMultipoint multipoints = default(IMultipoint);
            List<IPoint> points = null;

            dctMinDist = new Dictionary<S57IsolatedNode3D, double>(lstIN3.Count);
            IPoint xmin1 = default(IPoint), pointIN3 = default(IPoint);
            double mindist1 = default(double);

            foreach (S57IsolatedNode3D s57in3 in lstIN3)
            {
                // The multipoint is rebuilt from the whole list on each pass, so the removal below
                // works on a fresh list and does not affect the other nodes.
                S57ObjectSearch.BuildMultiPoint(lstIN3, 1, out multipoints);
                points = multipoints.ToPointCollection();

                pointIN3 = S57ObjectSearch.NewPoint(s57in3, 1);
                // List.Remove matches by Equals, so the freshly built point leaves the candidates
                // only through the point type's equality, and at most one entry is removed.
                points.Remove(pointIN3);
                Point.ClosestFromMultipoint(pointIN3, points, true, out xmin1, out mindist1);
                lstMinDist1.Add(mindist1);
                dctMinDist.Add(s57in3, mindist1);
            }
        }
    }
}
