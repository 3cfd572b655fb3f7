/*
 * Wraps one S57Feature with its record id, class code, cell name and edge data, and compares it
 * with a list of other BorderObject instances. AttributeMatch, ScaminMatch and BoundaryUsageMatch
 * write their findings into StringBuilders that the caller passes in: a short message goes to
 * sbAttrMsg, this feature's details to sbAttrRep and the other features' details to sbAttrRep2.
 * AttributeMatch reads values through AttributeValues, tests them with HasAttributeMatch and
 * formats them with ComposeAttrReport, which ScaminMatch also uses. An absent attribute is stored
 * as the string "Missing", so comparison and reporting treat absence like any other value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Galdara.Geometries;
using Galdara.S57Objects;

namespace Galdara.S57AdjChecks
{
    public class BorderObject
    {
       
        S57Feature m_s57Feature;
        string m_cellname = "";
        uint m_frcid;
        uint m_classCode;
        double m_dist;

        List<IPoint> m_onLineEndPnts = new List<IPoint>();
        List<ILine> m_onLineEndSegm = new List<ILine>();
        List<uint> m_ercidOnLine = new List<uint>();

        /// <summary>
        /// Null until assigned through the DctContainedVertex setter, unlike the three lists above,
        /// which start empty; the same holds for m_dctContainedSegm.
        /// </summary>
        Dictionary<ILine, List<IPoint>> m_dctContainedVertex;
        Dictionary<ILine, List<ILine>> m_dctContainedSegm;

        public BorderObject(uint frcid, uint clsCode, S57Feature s57feat)
        {
            m_s57Feature = s57feat;
            m_frcid = frcid;
            m_classCode = clsCode;
        }

        public string CellName
        {
            get { return m_cellname; }
            set { m_cellname = value; }
        }

        public uint ClassCode
        {
            get { return m_classCode; }
            set { m_classCode = value; }
        }

        public uint FeatureRcid
        {
            get { return m_frcid; }
            set { m_frcid = value; }
        }

        public S57Feature S57Feature
        {
            get { return m_s57Feature; }
            set { m_s57Feature = value; }
        }

        public List<IPoint> EdgeEndPointsOnLine
        {
            get { return m_onLineEndPnts; }
            set { m_onLineEndPnts = value; }
        }

        public List<ILine> EdgeEndSegmOnLine
        {
            get { return m_onLineEndSegm; }
            set { m_onLineEndSegm = value; }
        }

        public List<uint> EdgeRcidsOnLine
        {
            get { return m_ercidOnLine; }
            set { m_ercidOnLine = value; }
        }

        public Dictionary<ILine, List<IPoint>> DctContainedVertex
        {
            get { return m_dctContainedVertex; }
            set { m_dctContainedVertex = value; }
        }

        public Dictionary<ILine, List<ILine>> DctContainedSegments
        {
            get { return m_dctContainedSegm; }
            set { m_dctContainedSegm = value; }
        }

        public double Distance
        {
            get { return m_dist; }
            set { m_dist = value; }
        }

        /// <summary>
        /// Compares this feature's values for attrCodes with those of every object in lstBo2; it
        /// matches if at least one object has the same value in every slot. On a mismatch with
        /// several candidates and typeMatch set, lstBo2 itself is trimmed to the best-matching
        /// objects, so the caller's list is changed. The report then lists this feature under its
        /// FOID in sbAttrRep and each remaining candidate in sbAttrRep2.
        /// </summary>
        public void AttributeMatch(List<BorderObject> lstBo2, S57ObjectSearch s57Search, uint[] attrCodes, StringBuilder sbAttrRep, StringBuilder sbAttrRep2, StringBuilder sbAttrMsg, bool typeMatch)
        {
            string[] attv1 = new string[attrCodes.Length];

            // One array per candidate, in lstBo2 order, so lstAttv2[j] lines up with lstBo2[j];
            // the removals below drop entries from both lists together to keep them in step.
            List<string[]> lstAttv2 = new List<string[]>();
            foreach (BorderObject bo in lstBo2)
            {
                string[] attv2 = new string[attrCodes.Length];
                lstAttv2.Add(attv2);
            }

            AttributeValues(S57Feature, lstBo2, s57Search, attrCodes, attv1, lstAttv2);

            bool bMatch = HasAttributeMatch(attv1, lstAttv2);

            if (!bMatch)
            {
                if (lstAttv2.Count > 1)
                {
                    if (typeMatch)
                    {
                        //find object with best match
                        List<int> lstMatchCount = new List<int>();
                        // Scores each candidate by its number of equal slots; Count() runs within
                        // the same iteration, so the lambda's capture of i reads the current
                        // index.
                        for (int i = 0; i < lstAttv2.Count; i++)
                        {
                            // Slots are compared position by position: {"1","Missing","Missing"}
                            // against {"1","Missing","2"} gives 2.
                            var result = attv1.Where((v, k) => v == lstAttv2[i][k]);

                            lstMatchCount.Add(result.Count());
                        }

                        var distinct = lstMatchCount.Distinct();
                        // If every candidate has the same score, none is better and all are kept
                        // for the report; e.g. scores {2,2} skip the trimming, while scores {2,1}
                        // keep only the first candidate.
                        if (distinct.Count() > 1)
                        {
                            //select lstBo with the largest number of attributes that match
                            int max = lstMatchCount.Max();

                            // Walking backwards lets RemoveAt drop entries without shifting
                            // indices still to be visited; scores are recomputed here because
                            // lstMatchCount is not trimmed along with the lists.
                            for (int i = lstAttv2.Count-1; i > -1 ; i--)
                            {
                                var result = attv1.Where((v, k) => v == lstAttv2[i][k]);

                                if (result.Count() != max)
                                {
                                    lstBo2.RemoveAt(i);
                                    lstAttv2.RemoveAt(i);
                                }
                            }
                        }
                    }
                }
            }
            

            // Runs for every mismatch, whether or not trimming happened; sbAttrRep receives one
            // entry per code, in attrCodes order.
            if (!bMatch)
            {
                sbAttrMsg.Append("Inconsistent attribute values");
                sbAttrRep.Append("[" + S57ObjectSearch.GetFOID(S57Feature) + "] ");
                {
                    for (int i = 0; i < attv1.Length; i++)
                    {
                        uint attl = attrCodes[i];
                        ComposeAttrReport(s57Search, attl, attv1[i], sbAttrRep);
                    }

                    for (int i = 0; i < lstAttv2.Count; i++)
                    {
                        string[] attv2 = lstAttv2[i];

                        // The ", " separator is chosen by whether sbAttrRep2 is empty, so any text
                        // already in it on entry counts as an earlier candidate.
                        if (sbAttrRep2.Length == 0)
                            sbAttrRep2.Append("[" + S57ObjectSearch.GetFOID(lstBo2[i].S57Feature) + "] ");
                        else
                            sbAttrRep2.Append(", [" + S57ObjectSearch.GetFOID(lstBo2[i].S57Feature) + "] ");

                        for (int j = 0; j < attv2.Length; j++)
                        {
                            uint attl = attrCodes[j];
                            ComposeAttrReport(s57Search, attl, attv2[j], sbAttrRep2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one candidate array equals arrAttv1 element by element and in
        /// order; an empty list gives false.
        /// </summary>
        private static bool HasAttributeMatch(string[] arrAttv1, List<string[]> lstAttv2)
        {
            bool bMatch = false;

            for (int i = 0; i < lstAttv2.Count; i++)
            {
                bMatch = arrAttv1.SequenceEqual(lstAttv2[i]);

                if (bMatch)
                {
                    bMatch = true;
                    break;
                }
            }
            return bMatch;
        }

        /// <summary>
        /// Fills arrAttv1[i] and lstAttv2[j][i] with the value of attrCodes[i] for this feature and
        /// for candidate j. A null attribute dictionary and an absent key both give "Missing".
        /// Enumerated values that contain a comma go through SortAttvEnum, so lists holding the
        /// same members in a different order compare equal; single enum values and other types are
        /// copied as stored.
        /// </summary>
        private static void AttributeValues(S57Feature s57f, List<BorderObject> lstBo2, S57ObjectSearch s57Search, uint[] attrCodes, string[] arrAttv1, List<string[]> lstAttv2)
        {

            for (int i = 0; i < attrCodes.Length; i++)
            {
                uint attl = attrCodes[i];

                if (s57f.AttrDictionary == null )
                {
                    arrAttv1[i] = "Missing";
                }
                else if (s57f.AttrDictionary != null && !(s57f.AttrDictionary.ContainsKey(attl) ))
                {
                    arrAttv1[i] = "Missing";
                }
                else
                {
                    if (s57Search.IsEnum(attl))
                    {
                        if (s57f.AttrDictionary[attl].Contains(','))
                        {
                            // Only outer whitespace is trimmed; spaces next to inner commas stay
                            // part of the items and affect both sorting and equality.
                            string strval = s57f.AttrDictionary[attl].Trim();
                            string newstrval = SortAttvEnum(strval);
                            arrAttv1[i] = newstrval;
                        }
                        else
                            arrAttv1[i] = s57f.AttrDictionary[attl];
                    }
                    else
                        arrAttv1[i] = s57f.AttrDictionary[attl];
                }

                //get objects to be matched
                for (int j = 0; j < lstBo2.Count; j++)
                {
                    BorderObject bo = lstBo2[j];

                    if (bo.S57Feature.AttrDictionary == null)
                    {
                        lstAttv2[j][i] = "Missing";
                    }
                    else if (bo.S57Feature.AttrDictionary != null && !(bo.S57Feature.AttrDictionary.ContainsKey(attl)))
                    {
                        lstAttv2[j][i] = "Missing";
                    }
                    else
                    {
                        if (s57Search.IsEnum(attl))
                        {
                            if (bo.S57Feature.AttrDictionary[attl].Contains(','))
                            {
                                string strval = bo.S57Feature.AttrDictionary[attl].Trim();
                                string newstrval = SortAttvEnum(strval);
                                lstAttv2[j][i] = newstrval;
                            }
                            else
                                lstAttv2[j][i] = bo.S57Feature.AttrDictionary[attl];
                        }
                        else
                            lstAttv2[j][i] = bo.S57Feature.AttrDictionary[attl];
                    }
                }//j
            }//i
        }

        /// <summary>
        /// Splits on commas, sorts the items with the default string comparer and joins them again;
        /// e.g. "3,1,2" becomes "1,2,3". Sorting is textual, so "10,9" stays "10,9".
        /// </summary>
        private static string SortAttvEnum(string sVal)
        {
            string sortStrval = "";
            char[] separator = new char[] { ',' };
            string[] arrstr = sVal.Split(separator);

            List<string> strlist = new List<string>();
            strlist.AddRange(arrstr);
            strlist.Sort();

            foreach (string atv in strlist)
            {
                sortStrval += atv + ",";
            }

            // Removes the comma appended after the last item.
            sortStrval = sortStrval.TrimEnd(separator);
            return sortStrval;
        }

        /// <summary>
        /// Appends one entry for attl: enum values are shown through GetEnumString in single
        /// quotes, other values as stored, and null or "Missing" as a bare word, each followed by a
        /// space; e.g. a non-enum value 25 under acronym X gives "X = 25 ".
        /// </summary>
        private static void ComposeAttrReport(S57ObjectSearch s57Search, uint attl, string attv, StringBuilder sbAttrRep)
        {
            string val;

            string acr = s57Search.GetAttrAcronym(attl);

            if (attv != "Missing" && attv != null)
            {
                if (s57Search.IsEnum(attl))
                {
                    val = s57Search.GetEnumString(attl, attv);
                    sbAttrRep.Append(acr + " = '" + val + "' ");
                }
                else
                {
                    val = attv;
                    sbAttrRep.Append(acr + " = " + val + " ");
                }
            }
            else
            {
                if (attv == null)
                    sbAttrRep.Append(acr + " = null ");
                else
                    sbAttrRep.Append(acr + " = Missing ");
            }
        }

        /// <summary>
        /// Compares the value this feature holds under attribute code 133 with the same attribute
        /// of every object in lstBo2, treating absence as "Missing". Unlike AttributeMatch, every
        /// candidate must agree, not just one. On a mismatch the message goes to sbAttrMsg and both
        /// sides are written with ComposeAttrReport, laid out as in AttributeMatch.
        /// </summary>
        public void ScaminMatch(List<BorderObject> lstBo2, S57ObjectSearch s57Search, StringBuilder sbAttrRep, StringBuilder sbAttrRep2, StringBuilder sbAttrMsg)
        {
            
            uint attl = 133;

            string attv = "";
            if (S57Feature.AttrDictionary == null )
            {
                attv = "Missing";
            }
            else if (S57Feature.AttrDictionary != null && !(S57Feature.AttrDictionary.ContainsKey(attl)) )
            {
                attv = "Missing";
            }
            else
            {
                attv = S57Feature.AttrDictionary[attl];
            }

            
            bool bMatched = true;
            List<string> lstAttv2 = new List<string>();

            //get object to be matched
            foreach (BorderObject bo in lstBo2)
            {
                if (bo.S57Feature.AttrDictionary == null)
                {
                    lstAttv2.Add("Missing");
                }
                else if (bo.S57Feature.AttrDictionary != null && !(bo.S57Feature.AttrDictionary.ContainsKey(attl)))
                {
                    lstAttv2.Add("Missing");
                }
                else
                {
                    lstAttv2.Add(bo.S57Feature.AttrDictionary[attl]);
                }
            }

            // With several candidates, they must all hold one value and that value must equal
            // attv; e.g. attv "5000" with candidates {"5000","Missing"} gives two distinct values
            // and fails.
            if (lstAttv2.Count > 1)
            {
                var result = lstAttv2.Distinct();
                if (result.Count() > 1 || result.ElementAt(0) != attv)
                {
                    bMatched = false;
                }
            }
            else
            {
                // lstBo2 must hold at least one object here, because this branch reads
                // lstAttv2[0].
                if (attv != lstAttv2[0])
                {
                    bMatched = false;
                }
            }
           
            if (!bMatched)
            {
                sbAttrMsg.Append("Inconsistent scamin values");

                sbAttrRep.Append("[" + S57ObjectSearch.GetFOID(S57Feature) + "] ");
                ComposeAttrReport(s57Search, attl, attv, sbAttrRep);

                for (int i = 0; i < lstBo2.Count; i++)
                {
                    if (sbAttrRep2.Length == 0)
                        sbAttrRep2.Append("[" + S57ObjectSearch.GetFOID(lstBo2[i].S57Feature) + "] ");
                    else
                        sbAttrRep2.Append(", [" + S57ObjectSearch.GetFOID(lstBo2[i].S57Feature) + "] ");

                    ComposeAttrReport(s57Search, attl, lstAttv2[i], sbAttrRep2);
                }
            }
        }

        /// <summary>
        /// Looks up each edge in EdgeRcidsOnLine in this feature's FeatureToVectorPointers and
        /// reports every edge whose usag is not 3. The first such edge writes the header and later
        /// ones follow after a comma, with ids padded to ten digits, e.g. 42 gives "VE-0000000042".
        /// Both the header choice and the final test read sbAttrRep's whole length, so text already
        /// in it suppresses the header and triggers the message even when no edge is reported.
        /// </summary>
        public void BoundaryUsageMatch(StringBuilder sbAttrRep, StringBuilder sbAttrMsg)
        {
            foreach (uint ercid in EdgeRcidsOnLine)
            {
                if (S57Feature.FeatureToVectorPointers[ercid].usag != 3)
                {
                    
                    if (sbAttrRep.Length == 0)
                        sbAttrRep.Append("USAG must be 3 (truncated), VE-" + ercid.ToString("0000000000"));
                    else
                        sbAttrRep.Append(", VE-" + ercid.ToString("0000000000"));
                }
            }//next edge ercid

            if (sbAttrRep.Length > 0)
                sbAttrMsg.Append("Incorrect USAG encoding");
        }
    }
}
