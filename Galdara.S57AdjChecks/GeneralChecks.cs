/*
 * Compares two S-57 cells on several properties and records each outcome as an S57AdjCheckResults
 * entry. Before calling any Check method, the caller sets Cell1, Cell2 and S57ObjectSearch, and
 * optionally the recommended CSCL and SCAMIN lists. Every check reads both cells, and most also
 * consult the search helper. The Check methods are independent of each other: each builds a report
 * with a main line and one or two per-cell strings, then appends it to the shared result list,
 * which nothing here clears, so results pile up in call order. The DSPM checks read each cell's
 * meta record, the depth check reads feature attributes, and the SCAMIN checks rely on the search
 * helper to group encoded SCAMIN values by object class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galdara.S57Objects;

namespace Galdara.S57AdjChecks
{
    public class GeneralChecks
    {
        /// <summary>
        /// Shared output of all checks. Each Check method appends zero or more entries and nothing
        /// here removes them, so running the same checks twice on one instance yields duplicates.
        /// </summary>
        List<S57AdjCheckResults> m_lstCheckResults = new List<S57AdjCheckResults>();
        /// <summary>
        /// The two cells being compared, set through the write-only Cell1 and Cell2 properties.
        /// Every check dereferences both without testing them, so both must be assigned first.
        /// </summary>
        private S57Cell m_s57Cell_1;
        private S57Cell m_s57Cell_2;
        /// <summary>
        /// Helper that groups SCAMIN values by class and resolves class acronyms, enum texts,
        /// recommended values and steps. The SCAMIN and datum checks need it set before they run.
        /// </summary>
        private S57ObjectSearch m_s57Search;
        private System.Globalization.NumberFormatInfo m_provider;
        /// <summary>
        /// Recommended SCAMIN and CSCL tables, passed as-is to RecommendedScamin together with a
        /// cell's CSCL. They start empty, and the setters replace the list references rather than
        /// copying them.
        /// </summary>
        private List<string> m_lstRecmdScamins = new List<string>();
        private List<string> m_lstRecmdCscls = new List<string>();

        public GeneralChecks()
        {
            m_provider = new System.Globalization.NumberFormatInfo();
            m_provider.NumberDecimalSeparator = ".";
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers see later additions and can also change
        /// it.
        /// </summary>
        public List<S57AdjCheckResults> CheckResults{
            get { return m_lstCheckResults; }
        }
        
        /// <summary>
        /// Write-only inputs with no validation. A missing assignment surfaces as a
        /// NullReferenceException inside the first check that uses it.
        /// </summary>
        public S57Cell Cell1{ set { m_s57Cell_1 = value; } }
        public S57Cell Cell2{ set { m_s57Cell_2 = value; } }
        public S57ObjectSearch S57ObjectSearch{ set { m_s57Search = value; } }
        public List<string> RecommendedScamin{ get { return m_lstRecmdScamins; } set { m_lstRecmdScamins = value; } }
        public List<string> RecommendedCscl{ get { return m_lstRecmdCscls; } set { m_lstRecmdCscls = value; } }

        #region Depth area intervals

        /// <summary>
        /// Collects the distinct (DRVAL1, DRVAL2) pairs from features with OBJL 42 in each cell,
        /// sorted numerically, and reports whether the two ordered lists are equal. Example: if
        /// both cells hold (0, 5) and (5, 10), the result is "Depth intervals match" with "(0, 5)
        /// (5, 10) ". If cell 2 also holds (10, 20), the lists differ and each cell's intervals are
        /// reported behind its bracketed name.
        /// </summary>
        public void CheckDepthAreaIntervals()
        {
            int n1 = m_s57Cell_1.S57Features.Count(s57f => s57f.OBJL == 42);
            int n2 = m_s57Cell_2.S57Features.Count(s57f => s57f.OBJL == 42);

            // fetch all distinct depth intervals
            var d1 = 
                m_s57Cell_1.S57Features.Where(s57f => s57f.OBJL == 42)
                .OrderBy(s57f => Convert.ToDouble(s57f.AttrDictionary[87], m_provider))
                .ThenBy(s57f => Convert.ToDouble(s57f.AttrDictionary[88], m_provider))
                .Select(s57f => new { DRVAL1 = s57f.AttrDictionary[87], DRVAL2 = s57f.AttrDictionary[88] })
                .Distinct();

            // Same query for the second cell. Both d1 and d2 are lazy, so each later Count,
            // SequenceEqual and foreach re-runs the filter, the numeric sort and Distinct over all
            // features.
            var d2 =
                m_s57Cell_2.S57Features.Where(s57f => s57f.OBJL == 42)
                .OrderBy(s57f => Convert.ToDouble(s57f.AttrDictionary[87], m_provider))
                .ThenBy(s57f => Convert.ToDouble(s57f.AttrDictionary[88], m_provider))
                .Select(s57f => new { DRVAL1 = s57f.AttrDictionary[87], DRVAL2 = s57f.AttrDictionary[88] })
                .Distinct();

            int k1 = d1.Count();

            // The comparison is positional and uses the stored attribute values themselves, not
            // the parsed doubles used for sorting. Sorting first makes cells that hold the same
            // intervals in a different feature order compare equal. Because Distinct already
            // removed repeats, how many features share an interval does not matter.
            bool intervalsMatch = d1.SequenceEqual(d2);

            string d1IntervalString = "";
            // Appends "(a, b) " per interval in sorted order, leaving a trailing space. A cell
            // with no matching features yields "".
            foreach (var di in d1)
            {
                d1IntervalString +=  "(" + di.DRVAL1 + ", " + di.DRVAL2 + ") ";
            }

            string d2IntervalString = "";
            foreach (var di in d2)
            {
                d2IntervalString += "(" + di.DRVAL1 + ", " + di.DRVAL2 + ") ";
            }

            var intesect = d1.Intersect(d2);

            S57AdjCheckResults s57AdjResults = new S57AdjCheckResults("DepthAreaIntervals", m_s57Cell_1.CellName, m_s57Cell_2.CellName);
            s57AdjResults.GraphOutput = false;
            // Two cells without any OBJL 42 feature compare as equal empty sequences, so they are
            // reported as matching with an empty interval string. On a match only ReportString1 is
            // filled, without a cell name, since both lists are the same.
            if (intervalsMatch)
            {
                s57AdjResults.MainReport = "Depth intervals match";
                s57AdjResults.ReportString1 = d1IntervalString;
            }
            else
            {
                s57AdjResults.MainReport = "Depth intervals do not match";
                s57AdjResults.ReportString1 = "[" + m_s57Cell_1.CellName + "] " + d1IntervalString;
                s57AdjResults.ReportString2 = "[" + m_s57Cell_2.CellName + "] " + d2IntervalString;
            }
            // Exactly one result is appended per call, whether or not the intervals match.
            m_lstCheckResults.Add(s57AdjResults);
        }

        #endregion

        #region DSPM
        /// <summary>
        /// Compares the CSCL of the two cells' DSPM meta records and appends one result either way,
        /// naming both values when they differ. Each cell must carry a DSPM object: the explicit
        /// cast throws InvalidCastException for any other type, and a null lookup fails at the CSCL
        /// read.
        /// </summary>
        public void CheckCompilationScale()
        {
            S57MetaDSPM dspm1 = (S57MetaDSPM)m_s57Cell_1.MetaObjects.GetByName("DSPM");
            S57MetaDSPM dspm2 = (S57MetaDSPM)m_s57Cell_2.MetaObjects.GetByName("DSPM");

            uint cscl1 = dspm1.CSCL;
            uint cscl2 = dspm2.CSCL;

            S57AdjCheckResults s57AdjResults = new S57AdjCheckResults("CompilationScale", m_s57Cell_1.CellName, m_s57Cell_2.CellName);
            s57AdjResults.GraphOutput = false;
            if (cscl1 != cscl2)
            {
                s57AdjResults.MainReport = "Compilation scales differ";
                s57AdjResults.ReportString1 = "[" + m_s57Cell_1.CellName + "] CSCL = " + cscl1;
                s57AdjResults.ReportString2 = "[" + m_s57Cell_2.CellName + "] CSCL = " + cscl2;
            }
            else
            {
                s57AdjResults.MainReport = "Compilation scales are identical";
                s57AdjResults.ReportString1 = " CSCL = " + cscl1;
            }
            m_lstCheckResults.Add(s57AdjResults);
        }
        /// <summary>
        /// For each class with SCAMIN data in the first cell that also appears in the second, joins
        /// each cell's encoded values and reports the class only when the joined strings differ or
        /// only one cell has values. Matching classes produce no entry. Classes found only in the
        /// second cell are never visited. Each report also shows, per cell, the recommended SCAMIN
        /// derived from that cell's CSCL.
        /// </summary>
        public void CheckScamin()
        {
            Dictionary<uint,List<int>> lstScamin1Class;
            m_s57Search.FindScamin(m_s57Cell_1.S57Features, out lstScamin1Class);


            Dictionary<uint, List<int>> lstScamin2Class;
            m_s57Search.FindScamin(m_s57Cell_2.S57Features, out lstScamin2Class);

            // Scales come from GetCSCL on the cell rather than the DSPM cast used by
            // CheckCompilationScale. Each cell's own scale selects its recommendations.
            uint cscl1 = m_s57Cell_1.GetCSCL();
            uint cscl2 = m_s57Cell_2.GetCSCL();

            char[] charSeparator = new char[] { ',' };
            foreach (uint classCode in lstScamin1Class.Keys)
            {
                // find acronym
                string classAcronym = m_s57Search.GetClassAcronym(classCode);

                string recommendedScaminCell1 = "";
                string recommendedScaminCell2 = "";

                // find recommended based on CSCL
                List<string> lstRecmdScaminCell1 = m_s57Search.RecommendedScamin(classCode, cscl1, m_lstRecmdCscls, m_lstRecmdScamins);
                // Joins recommendations as "x, y, ". Trim first drops the final space so that
                // TrimEnd can strip the trailing comma, giving "x, y". An empty list stays "".
                foreach (string recmdScaminCell1 in lstRecmdScaminCell1)
                {
                    recommendedScaminCell1 += recmdScaminCell1 + ", ";
                }

                recommendedScaminCell1 = recommendedScaminCell1.Trim().TrimEnd(charSeparator);
                List<string> lstRecmdScaminCell2 = m_s57Search.RecommendedScamin(classCode, cscl2, m_lstRecmdCscls, m_lstRecmdScamins);
                foreach (string recmdScaminCell2 in lstRecmdScaminCell2)
                {
                    recommendedScaminCell2 += recmdScaminCell2 + ", ";
                }
                recommendedScaminCell2 = recommendedScaminCell2.Trim().TrimEnd(charSeparator);

                // Classes the helper cannot name (empty acronym) are skipped, even though their
                // recommendations were already computed above.
                if (classAcronym.Length > 0)
                {
                    // The first test always holds because the loop walks cell 1's keys. The second
                    // test limits the check to classes present in both dictionaries.
                    if (lstScamin1Class.ContainsKey(classCode) && lstScamin2Class.ContainsKey(classCode))
                    {
                        List<int> lstScamin_1 = lstScamin1Class[classCode];
                        List<int> lstScamin_2 = lstScamin2Class[classCode];

                        // A class present in both cells with empty lists in both has nothing to
                        // compare and is skipped.
                        if (lstScamin_1.Count() > 0 || lstScamin_2.Count() > 0)
                        {
                            // Check if encoded SCAMIN is the same for this class
                            string encodedScamin_1 = "";
                            // Joins the values with "," and then removes the last comma: [10, 20]
                            // becomes "10,20," and then "10,20". The comparison below works on
                            // this text, so the same values in a different order, or with a
                            // repeat, count as different.
                            if( lstScamin_1.Count() > 0 )
                            {
                                foreach(int sc in lstScamin_1)
                                    encodedScamin_1 += sc + ",";
                                encodedScamin_1 = encodedScamin_1.Remove(encodedScamin_1.Length - 1, 1);
                                encodedScamin_1 = encodedScamin_1.Trim();
                            }

                            string encodedScamin_2 = "";
                            if( lstScamin_2.Count() > 0 )
                            {
                                foreach(int sc in lstScamin_2)
                                    encodedScamin_2 += sc + ",";
                                encodedScamin_2 = encodedScamin_2.Remove(encodedScamin_2.Length - 1, 1);
                                encodedScamin_2 = encodedScamin_2.Trim();
                            }

                            S57AdjCheckResults s57AdjResults = null;
                            // When both cells have values, only a difference creates a result.
                            // Equal joined strings leave s57AdjResults null, so nothing is
                            // appended.
                            if (encodedScamin_1.Length > 0 && encodedScamin_2.Length > 0)
                            {
                                if (encodedScamin_1 != encodedScamin_2)
                                {
                                    s57AdjResults = new S57AdjCheckResults("SCAMIN", m_s57Cell_1.CellName, m_s57Cell_2.CellName);
                                    s57AdjResults.GraphOutput = false;
                                    s57AdjResults.ClassCode = classCode;
                                    s57AdjResults.MainReport = "No match";
                                    s57AdjResults.ReportString1 = "[" + m_s57Cell_1.CellName + "] SCAMIN = " + encodedScamin_1 + " Recommended SCAMIN= (" + recommendedScaminCell1 + ")";
                                    s57AdjResults.ReportString2 = "[" + m_s57Cell_2.CellName + "] SCAMIN = " + encodedScamin_2 + " Recommended SCAMIN= (" + recommendedScaminCell2 + ")";
                                }
                            }
                            else if (encodedScamin_1.Length > 0)
                            {
                                // Reaching this branch means cell 2 has the class key but an empty
                                // list. It is reported as not encoded, with cell 2's
                                // recommendation still shown.
                                s57AdjResults = new S57AdjCheckResults("SCAMIN", m_s57Cell_1.CellName, m_s57Cell_2.CellName);
                                s57AdjResults.GraphOutput = false;
                                s57AdjResults.ClassCode = classCode;
                                s57AdjResults.MainReport = "No match";
                                s57AdjResults.ReportString1 = "[" + m_s57Cell_1.CellName + "] SCAMIN = " + encodedScamin_1 + " Recommended SCAMIN= (" + recommendedScaminCell1 + ")";
                                s57AdjResults.ReportString2 = "[" + m_s57Cell_2.CellName + "] SCAMIN not encoded " + " Recommended SCAMIN= (" + recommendedScaminCell2 + ")";
                                
                            }
                            else if (encodedScamin_2.Length > 0)
                            {
                                // Mirror case: cell 1 holds the key with an empty list while cell
                                // 2 has values.
                                s57AdjResults = new S57AdjCheckResults("SCAMIN", m_s57Cell_1.CellName, m_s57Cell_2.CellName);
                                s57AdjResults.GraphOutput = false;
                                s57AdjResults.ClassCode = classCode;
                                s57AdjResults.MainReport = "No match";
                                s57AdjResults.ReportString1 = "[" + m_s57Cell_1.CellName + "] SCAMIN not encoded " + " Recommended SCAMIN= (" + recommendedScaminCell1 + ")";
                                s57AdjResults.ReportString2 = "[" + m_s57Cell_2.CellName + "] SCAMIN = " + encodedScamin_2 + " Recommended SCAMIN= (" + recommendedScaminCell2 + ")";
                            }

                            // Non-null only for a mismatch or a one-sided encoding, so agreeing
                            // classes leave no trace in the results.
                            if( s57AdjResults != null )
                                m_lstCheckResults.Add(s57AdjResults);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares HDAT and SDAT from both DSPM records and always appends two results, horizontal
        /// first, then sounding. Each code is turned into display text through GetEnumString with
        /// the fixed first argument shown. Each cell must carry a DSPM object, as in
        /// CheckCompilationScale.
        /// </summary>
        public void CheckDatums()
        {
            S57MetaDSPM dspm1 = (S57MetaDSPM)m_s57Cell_1.MetaObjects.GetByName("DSPM");
            S57MetaDSPM dspm2 = (S57MetaDSPM)m_s57Cell_2.MetaObjects.GetByName("DSPM");

            uint hdat1 = dspm1.HDAT;
            uint hdat2 = dspm2.HDAT;
            uint sdat1 = dspm1.SDAT;
            uint sdat2 = dspm2.SDAT;

            S57AdjCheckResults s57AdjResults = new S57AdjCheckResults("HorizontalGeodeticDatum", m_s57Cell_1.CellName, m_s57Cell_2.CellName);
            s57AdjResults.GraphOutput = false;
            // The decision uses the numeric codes. The enum text is only for display, and the
            // identical case omits the cell names.
            if (hdat1 != hdat2)
            {
                s57AdjResults.MainReport = "Horizontal geodetic datums differ";
                s57AdjResults.ReportString1 = "[" + m_s57Cell_1.CellName + "] HDAT = '" + m_s57Search.GetEnumString(400, hdat1.ToString()) + "'";
                s57AdjResults.ReportString2 = "[" + m_s57Cell_2.CellName + "] HDAT = '" + m_s57Search.GetEnumString(400, hdat2.ToString()) + "'";
            }
            else
            {
                s57AdjResults.MainReport = "Horizontal geodetic datums are identical";
                s57AdjResults.ReportString1 = "HDAT = '" + m_s57Search.GetEnumString(400, hdat1.ToString()) + "'";
            }
            m_lstCheckResults.Add(s57AdjResults);


            S57AdjCheckResults s57AdjResults1 = new S57AdjCheckResults("SoundingDatum", m_s57Cell_1.CellName, m_s57Cell_2.CellName);
            s57AdjResults1.GraphOutput = false;
            // Sounding datum check is built independently of the horizontal one, so a difference
            // in one does not affect the other's report.
            if (sdat1 != sdat2)
            {
                s57AdjResults1.MainReport = "Sounding datums differ";
                s57AdjResults1.ReportString1 = "[" + m_s57Cell_1.CellName + "] SDAT = '" + m_s57Search.GetEnumString(185, sdat1.ToString()) + "'";
                s57AdjResults1.ReportString2 = "[" + m_s57Cell_2.CellName + "] SDAT = '" + m_s57Search.GetEnumString(185, sdat2.ToString()) + "'";
            }
            else
            {
                s57AdjResults1.MainReport = "Sounding datums identical";
                s57AdjResults1.ReportString1 = "SDAT = '" + m_s57Search.GetEnumString(185, sdat1.ToString()) + "'";
            }
            m_lstCheckResults.Add(s57AdjResults1);

        }

        /// <summary>
        /// Same pattern for COMF and SOMF. It always appends two results, the coordinate factor
        /// first and the 3D factor second, each naming both values only when they differ.
        /// </summary>
        public void CheckMultiplicationFact()
        {
            S57MetaDSPM dspm1 = (S57MetaDSPM)m_s57Cell_1.MetaObjects.GetByName("DSPM");
            S57MetaDSPM dspm2 = (S57MetaDSPM)m_s57Cell_2.MetaObjects.GetByName("DSPM");

            uint comm1 = dspm1.COMF;
            uint comm2 = dspm2.COMF;
            uint soml1 = dspm1.SOMF;
            uint soml2 = dspm2.SOMF;

            S57AdjCheckResults s57AdjResults = new S57AdjCheckResults("CoordinateMultiplicationFactor", m_s57Cell_1.CellName, m_s57Cell_2.CellName);
            s57AdjResults.GraphOutput = false;
            // A plain unsigned comparison. For example, COMF 10000000 in both cells gives
            // "identical" with a single "COMF = 10000000" line.
            if (comm1 != comm2)
            {
                s57AdjResults.MainReport = "Coordinate multiplication factors differ";
                s57AdjResults.ReportString1 = "[" + m_s57Cell_1.CellName + "] COMF = " + comm1;
                s57AdjResults.ReportString2 = "[" + m_s57Cell_2.CellName + "] COMF = " + comm2;
            }
            else
            {
                s57AdjResults.MainReport = "Coordinate multiplication factor identical";
                s57AdjResults.ReportString1 = "COMF = " + comm1;
            }
            m_lstCheckResults.Add(s57AdjResults);



            S57AdjCheckResults s57AdjResults1 = new S57AdjCheckResults("3DMultiplicationFactor", m_s57Cell_1.CellName, m_s57Cell_2.CellName);
            s57AdjResults1.GraphOutput = false;
            if (soml1 != soml2)
            {
                s57AdjResults1.MainReport = "3D multiplication factors differ";
                s57AdjResults1.ReportString1 = "[" + m_s57Cell_1.CellName + "] SOMF = " + soml1;
                s57AdjResults1.ReportString2 = "[" + m_s57Cell_2.CellName + "] SOMF = " + soml2;
            }
            else
            {
                s57AdjResults1.MainReport = "3D multiplication factor identical";
                s57AdjResults1.ReportString1 = "SOMF = " + soml1;
            }
            m_lstCheckResults.Add(s57AdjResults1);
        }

        /// <summary>
        /// Lists, per cell, the classes whose SCAMIN list from FindScamin is empty, visiting each
        /// class from either cell once through Union. A class missing from a cell's dictionary is
        /// not listed for that cell; only a present key with zero values counts. Exactly one result
        /// is appended, even when both lists are empty, in which case each report string is just
        /// the bracketed cell name followed by a space.
        /// </summary>
        public void CheckNotEncodedScamin()
        {
            Dictionary<uint, List<int>> lstScamin1Class;
            m_s57Search.FindScamin(m_s57Cell_1.S57Features, out lstScamin1Class);


            Dictionary<uint, List<int>> lstScamin2Class;
            m_s57Search.FindScamin(m_s57Cell_2.S57Features, out lstScamin2Class);

            string nonEncoded1 = "";
            string nonEncoded2 = "";
            foreach (uint classCode in lstScamin1Class.Keys.Union(lstScamin2Class.Keys))
            {
                // find acronym
                string classAcronym = m_s57Search.GetClassAcronym(classCode);
                // Classes without an acronym are left out of both lists.
                if (classAcronym.Length > 0)
                {
                    if (lstScamin1Class.ContainsKey(classCode))
                    {

                        List<int> lstScamin_1 = lstScamin1Class[classCode];
                        if (lstScamin_1.Count == 0)
                        {
                            // Acronyms accumulate as "A; B; ".
                            nonEncoded1 += classAcronym + "; ";
                        }
                    }


                    if (lstScamin2Class.ContainsKey(classCode))
                    {

                        List<int> lstScamin_2 = lstScamin2Class[classCode];
                        if (lstScamin_2.Count == 0)
                        {
                            nonEncoded2 += classAcronym + "; ";
                        }
                    }

                }
            }

            // TrimEnd first removes the final space and then the final ';', turning "A; B; " into
            // "A; B".
            nonEncoded1 = nonEncoded1.TrimEnd().TrimEnd(';');
            nonEncoded2 = nonEncoded2.TrimEnd().TrimEnd(';');

            S57AdjCheckResults s57AdjResults = null;
            {
                s57AdjResults = new S57AdjCheckResults("NotEncodedSCAMIN", m_s57Cell_1.CellName, m_s57Cell_2.CellName);
                s57AdjResults.GraphOutput = false;
                s57AdjResults.MainReport = "SCAMIN not encoded";
                s57AdjResults.ReportString1 = "[" + m_s57Cell_1.CellName + "] " + nonEncoded1;
                s57AdjResults.ReportString2 = "[" + m_s57Cell_2.CellName + "] " + nonEncoded2;
                m_lstCheckResults.Add(s57AdjResults);
            }
        }

        /// <summary>
        /// For every class in either cell, shows each cell's encoded SCAMIN beside its CSCL-based
        /// recommendation and the class's steps text from ScaminSteps. Unlike CheckScamin, it
        /// visits classes from both cells and adds a result whenever at least one cell has values,
        /// matching or not.
        /// </summary>
        public void CheckScaminSteps()
        {
            Dictionary<uint, List<int>> lstScamin1Class;
            m_s57Search.FindScamin(m_s57Cell_1.S57Features, out lstScamin1Class);


            Dictionary<uint, List<int>> lstScamin2Class;
            m_s57Search.FindScamin(m_s57Cell_2.S57Features, out lstScamin2Class);

            uint cscl1 = m_s57Cell_1.GetCSCL();
            uint cscl2 = m_s57Cell_2.GetCSCL();

            char[] charSeparator = new char[] { ',' };

            // Merges both key sets and drops duplicates, so a class found in both cells is
            // reported once.
            List<uint> lstObjCodeUnion = new List<uint>();
            lstObjCodeUnion.AddRange(lstScamin1Class.Keys);
            lstObjCodeUnion.AddRange(lstScamin2Class.Keys);
            lstObjCodeUnion = lstObjCodeUnion.Distinct().ToList();
            foreach (uint classCode in lstObjCodeUnion)
            {
                // find acronym
                string classAcronym = m_s57Search.GetClassAcronym(classCode);

                string recommendedScaminCell1 = "";
                string recommendedScaminCell2 = "";

                // find recommended based on CSCL
                List<string> lstRecmdScaminCell1 = m_s57Search.RecommendedScamin(classCode, cscl1, m_lstRecmdCscls, m_lstRecmdScamins);
                foreach (string recmdScaminCell1 in lstRecmdScaminCell1)
                {
                    recommendedScaminCell1 += recmdScaminCell1 + ", ";
                }

                // Same joining as in CheckScamin: "x, y, " becomes "x, y", and an empty
                // recommendation list gives "".
                recommendedScaminCell1 = recommendedScaminCell1.Trim().TrimEnd(charSeparator);
                List<string> lstRecmdScaminCell2 = m_s57Search.RecommendedScamin(classCode, cscl2, m_lstRecmdCscls, m_lstRecmdScamins);
                foreach (string recmdScaminCell2 in lstRecmdScaminCell2)
                {
                    recommendedScaminCell2 += recmdScaminCell2 + ", ";
                }
                recommendedScaminCell2 = recommendedScaminCell2.Trim().TrimEnd(charSeparator);

                if (classAcronym.Length > 0)
                {
                    // A class absent from one cell defaults to an empty list. It then falls into
                    // the one-sided branches below instead of failing on the lookup.
                    List<int> lstScamin_1 = new List<int>();
                    List<int> lstScamin_2 = new List<int>();
                    if (lstScamin1Class.ContainsKey(classCode))
                        lstScamin_1 = lstScamin1Class[classCode];

                    if (lstScamin2Class.ContainsKey(classCode))
                        lstScamin_2 = lstScamin2Class[classCode];

                    {
                        string encodedScamin_1 = "";
                        // Joins the values as "10,20" by removing the final comma. A list with no
                        // values keeps the string empty, which is what the branch tests below rely
                        // on.
                        if (lstScamin_1.Count() > 0)
                        {
                            foreach (int sc in lstScamin_1)
                                encodedScamin_1 += sc + ",";
                            encodedScamin_1 = encodedScamin_1.Remove(encodedScamin_1.Length - 1, 1);
                            encodedScamin_1 = encodedScamin_1.Trim();
                        }

                        string encodedScamin_2 = "";
                        if (lstScamin_2.Count() > 0)
                        {
                            foreach (int sc in lstScamin_2)
                                encodedScamin_2 += sc + ",";
                            encodedScamin_2 = encodedScamin_2.Remove(encodedScamin_2.Length - 1, 1);
                            encodedScamin_2 = encodedScamin_2.Trim();
                        }

                        S57AdjCheckResults s57AdjResults = null;
                        // The steps text depends only on the class, so both cells' lines show the
                        // same value.
                        string classSteps = m_s57Search.ScaminSteps(classCode);
                        // Both cells have values: both report strings are filled, whether or not
                        // the encodings agree.
                        if (encodedScamin_1.Length > 0 && encodedScamin_2.Length > 0)
                        {
                            s57AdjResults = new S57AdjCheckResults("SCAMINSteps", m_s57Cell_1.CellName, m_s57Cell_2.CellName);
                            s57AdjResults.GraphOutput = false;
                            s57AdjResults.ClassCode = classCode;
                            s57AdjResults.MainReport = "SCAMIN S-65 recommendation";
                            s57AdjResults.ReportString1 = "[" + m_s57Cell_1.CellName + "] SCAMIN = " + encodedScamin_1 + " Recommended = (" + recommendedScaminCell1 + ") " +
                                                                        " Steps= (" + classSteps + ")"; 
                            s57AdjResults.ReportString2 = "[" + m_s57Cell_2.CellName + "] SCAMIN = " + encodedScamin_2 + " Recommended = (" + recommendedScaminCell2 +
                                                                        ") Steps= (" + classSteps + ")"; 
                        }
                        else if (encodedScamin_1.Length > 0)
                        {
                            // Only cell 1 has values: ReportString1 is filled and ReportString2 is
                            // left as the constructor set it.
                            s57AdjResults = new S57AdjCheckResults("SCAMINSteps", m_s57Cell_1.CellName, m_s57Cell_2.CellName);
                            s57AdjResults.GraphOutput = false;
                            s57AdjResults.ClassCode = classCode;
                            s57AdjResults.MainReport = "SCAMIN S-65 recommendation";
                            s57AdjResults.ReportString1 = "[" + m_s57Cell_1.CellName + "] SCAMIN = " + encodedScamin_1 + " Recommended (" + recommendedScaminCell1 +
                                                            ") Steps= (" + classSteps + ")"; 
                        }
                        else if (encodedScamin_2.Length > 0)
                        {
                            // Only cell 2 has values: ReportString2 is filled and ReportString1 is
                            // left as the constructor set it.
                            s57AdjResults = new S57AdjCheckResults("SCAMINSteps", m_s57Cell_1.CellName, m_s57Cell_2.CellName);
                            s57AdjResults.GraphOutput = false;
                            s57AdjResults.ClassCode = classCode;
                            s57AdjResults.MainReport = "SCAMIN S-65 recommendation";
                            s57AdjResults.ReportString2 = "[" + m_s57Cell_2.CellName + "] SCAMIN = " + encodedScamin_2 + " Recommended = (" + recommendedScaminCell2 +
                                                            ") Steps= (" + classSteps + ")"; 
                        }

                        // A class with no values in either cell leaves the result null and adds
                        // nothing.
                        if (s57AdjResults != null)
                            m_lstCheckResults.Add(s57AdjResults);

                    }
                }
            }
        }
        #endregion
    }
}
