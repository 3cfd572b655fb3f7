/*
 * Writes the results of adjacency checks between two S-57 cells into one indented XML report file.
 * XMLDocStart creates the file and leaves the ENCAnalysisReport root element open, returning the
 * writer that every other method appends to. The section methods each add one ENCAnalysis element:
 * cancellation, general, alignment or data density. XMLDocStop then closes the root, flushes and
 * closes the file, so it must be called last and exactly once. Each section turns
 * S57AdjCheckResults records into Test and Report elements, grouped by check name, and uses the
 * shared search object to turn class codes into acronyms.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Galdara.S57Objects;
using System.Xml;

using Galdara.Geometries;

namespace Galdara.S57AdjChecks
{
    public class ENCAnalysisXMLOutput
    {
        #region Variables

        /// <summary>
        /// Lookup used only to turn a result's numeric class code into its class acronym for the
        /// report text.
        /// </summary>
        S57ObjectSearch m_s57Search;

        #endregion

        //Constructor
        public ENCAnalysisXMLOutput(S57ObjectSearch s57Search)
        {
            m_s57Search = s57Search;
        }

        /// <summary>
        /// Returns a writer whose root element is still open, so the caller must finish with
        /// XMLDocStop or the file stays unterminated.
        /// </summary>
        public XmlTextWriter XMLDocStart(string outDir, string s57CellName1, string s57CellName2)
        {
            // CreateDirectory also creates any missing parent folders, so a nested output path
            // works on first use.
            if (!Directory.Exists(outDir))
            {
                Directory.CreateDirectory(outDir);
            }
            string path;
            // The file name joins both cell names, for example cells A and B give "A_B.xml" inside
            // outDir. Running the same pair again overwrites the earlier report.
            path = outDir + "\\" + s57CellName1 + "_" + s57CellName2 + ".xml";

            XmlTextWriter xmlTextWriter;
            // A null encoding makes XmlTextWriter write UTF-8 and leave the encoding attribute out
            // of the XML declaration.
            xmlTextWriter = new XmlTextWriter(path, null);

            xmlTextWriter.Formatting = Formatting.Indented;
            xmlTextWriter.WriteStartDocument();
            xmlTextWriter.WriteComment("ENC Analysis Tool by Chartworks v.1.0.0 ");

            xmlTextWriter.WriteStartElement("ENCAnalysisReport", null);
            xmlTextWriter.WriteAttributeString("Title", s57CellName1 +" : "+ s57CellName2);
            xmlTextWriter.WriteAttributeString("User", Environment.UserName );
            // The time is local and formatted with the current culture's long date and short time
            // patterns, so the text varies by machine settings.
            xmlTextWriter.WriteAttributeString("Time", DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToShortTimeString());
            return xmlTextWriter;
        }

        /// <summary>
        /// Writes a single ENCAnalysis element of type Cancelled. Only the first result's
        /// GeneralReport is kept, and an empty list gives the element with no Message child.
        /// </summary>
        public void CancelationToXML(XmlTextWriter xmlTextWriter, List<S57AdjCheckResults> lstGenCheckRes)
        {
            xmlTextWriter.WriteStartElement("ENCAnalysis");
            xmlTextWriter.WriteAttributeString("Type", "Cancelled");
            if (lstGenCheckRes.Count > 0)  
            {
                xmlTextWriter.WriteStartElement("Message");
                xmlTextWriter.WriteAttributeString("Message", lstGenCheckRes[0].GeneralReport);
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes one Test per check name in lstGenChecks that has at least one matching result, in
        /// the order of that list. Results whose CheckName is not in the list are not written, and
        /// a name listed twice produces its Test twice.
        /// </summary>
        public void GeneralChecksToXML(XmlTextWriter xmlTextWriter, List<S57AdjCheckResults> lstGenCheckRes, List<string> lstGenChecks)
        {
            xmlTextWriter.WriteStartElement("ENCAnalysis");
            xmlTextWriter.WriteAttributeString("Type", "General");

            foreach (string genCheckName in lstGenChecks)
            {
                List<S57AdjCheckResults> resFindAll = lstGenCheckRes.FindAll(delegate(S57AdjCheckResults s57chkRes) { return (s57chkRes.CheckName == genCheckName); });
                if (resFindAll.Count > 0)
                {
                    xmlTextWriter.WriteStartElement("Test");
                    xmlTextWriter.WriteAttributeString("Name", genCheckName);
                    // The summary takes the first match's MainReport plus the count. Four matches
                    // whose first report is "R" give "R : 4 message(s)", even if the other three
                    // carry different reports.
                    xmlTextWriter.WriteAttributeString("Result", resFindAll[0].MainReport + " : " + resFindAll.Count.ToString() + " message(s)");

                    foreach (S57AdjCheckResults card in resFindAll)
                    {
                        string strMessage = "";
                        // A class code of zero or less means no object class, so the message is
                        // the bare MainReport. Otherwise it becomes the acronym, a colon, then the
                        // report.
                        if (card.ClassCode > 0)
                        {
                            strMessage = m_s57Search.GetClassAcronym(card.ClassCode) + ":";
                        }
                        strMessage += card.MainReport;

                        xmlTextWriter.WriteStartElement("Report");
                        xmlTextWriter.WriteAttributeString("Message", strMessage);

                        // Info1 and Info2 are written only when they have text, so readers of the
                        // file must treat them as optional.
                        if (card.ReportString1.Length > 0)
                        {
                            xmlTextWriter.WriteElementString("Info1", card.ReportString1);
                        }
                        if (card.ReportString2.Length > 0)
                        {
                            xmlTextWriter.WriteElementString("Info2", card.ReportString2);
                        }
                        xmlTextWriter.WriteEndElement();
                    }
                    xmlTextWriter.WriteEndElement();
                }
            }
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Groups results first by check name, then by message text in the fixed order of lstMsg,
        /// so one check can yield several Test elements. For example, check X with three "Overlap"
        /// and two "Intersect" results gives two Tests: "Overlap : 3 message(s)" first, then
        /// "Intersect : 2 message(s)". A result whose MainReport is not exactly one of these
        /// strings is never written.
        /// </summary>
        public void AlignmentChecksToXML(XmlTextWriter xmlTextWriter, List<S57AdjCheckResults> lstHorCheckRes, List<string> lstHorChecks, string direction, string tol, string linTol, string type)
        {
            List<String> lstMsg = new List<String>();
            lstMsg.Add("Overlap");
            lstMsg.Add("Overlap less then 5 meters");
            lstMsg.Add("Gap between limit lines");
            lstMsg.Add("Intersect");
            lstMsg.Add("Cells share boundary");
            lstMsg.Add("Inconsistent geometry");
            lstMsg.Add("Inconsistent attribute values");
            lstMsg.Add("Inconsistent attribute values, Inconsistent scamin values");
            lstMsg.Add("Inconsistent scamin values");
            lstMsg.Add("Inconsistent scamin values, Incorrect USAG encoding");


            xmlTextWriter.WriteStartElement("ENCAnalysis");
            xmlTextWriter.WriteAttributeString("Type", type);
            xmlTextWriter.WriteAttributeString("Direction", direction);
 
            // Tolerance attributes are added only when there is at least one result. An empty run
            // gives an element with just Type and Direction.
            if (lstHorCheckRes.Count > 0)
            {
                xmlTextWriter.WriteAttributeString("EdgeMatchingTolerance", tol);
                xmlTextWriter.WriteAttributeString("LinearObjectSearchTolerance", linTol);
            }

            foreach (string genCheckName in lstHorChecks)
            {
                foreach (string msgT in lstMsg)
                {
                    List<S57AdjCheckResults> resFindAll = lstHorCheckRes.FindAll(delegate(S57AdjCheckResults s57chkRes) { return (s57chkRes.CheckName == genCheckName && s57chkRes.MainReport == msgT); });
                    if (resFindAll.Count > 0)
                    {
                        xmlTextWriter.WriteStartElement("Test");
                        xmlTextWriter.WriteAttributeString("Name", genCheckName);
                        xmlTextWriter.WriteAttributeString("Result", resFindAll[0].MainReport + " : " + resFindAll.Count.ToString() + " message(s)");

                        foreach (S57AdjCheckResults card in resFindAll)
                        {
                            xmlTextWriter.WriteStartElement("Report");
                            xmlTextWriter.WriteAttributeString("Message", card.MainReport);
                            if (card.ReportString1.Length > 0)
                            {
                                xmlTextWriter.WriteElementString("Info1", card.ReportString1);
                            }
                            if (card.ReportString2.Length > 0)
                            {
                                xmlTextWriter.WriteElementString("Info2", card.ReportString2);
                            }
                            // Opens ObjectClass, then Objects, then Object-1. The end calls below
                            // must match this nesting one for one, or later elements land in the
                            // wrong parent.
                            xmlTextWriter.WriteStartElement("ObjectClass");
                            xmlTextWriter.WriteAttributeString("ObjectClass", m_s57Search.GetClassAcronym(card.ClassCode));
                            xmlTextWriter.WriteStartElement("Objects");
                            xmlTextWriter.WriteStartElement("Object-1");
                            xmlTextWriter.WriteAttributeString("Cell", card.CellName1);
                            // The record id is zero-padded to ten digits, so 42 is written as
                            // "0000000042".
                            xmlTextWriter.WriteElementString("FE", card.FeatureRcid1.ToString("0000000000") );
                            xmlTextWriter.WriteElementString("FOID", card.FOID1);
                            // When an attribute report exists, Scamin is written with it whatever
                            // its length. Without attributes, Scamin appears only if it has text.
                            if (card.AttrReport1.Length > 0)
                            {
                                xmlTextWriter.WriteElementString("Attributes", card.AttrReport1);
                                xmlTextWriter.WriteElementString("Scamin", card.ScaminReport1);
                            }
                            else if (card.ScaminReport1.Length > 0)
                            {
                                xmlTextWriter.WriteElementString("Scamin", card.ScaminReport1);
                            }
                            if (card.TruncBoundReport.Length > 0)
                            {
                                xmlTextWriter.WriteElementString("TruncatedBoundary", card.TruncBoundReport);
                            }
                            // Closes Object-1. The truncated-boundary note is written only for the
                            // first object.
                            xmlTextWriter.WriteEndElement();
                            // A result with no second FOID concerns a single feature, so Object-2
                            // is left out.
                            if (card.FOID2.Length > 0)
                            {
                                xmlTextWriter.WriteStartElement("Object-2");
                                xmlTextWriter.WriteAttributeString("Cell", card.CellName2);
                                xmlTextWriter.WriteElementString("FE", card.FeatureRcid2.ToString("0000000000"));
                                xmlTextWriter.WriteElementString("FOID", card.FOID2);
                                if (card.AttrReport2.Length > 0)
                                {
                                    xmlTextWriter.WriteElementString("Attributes", card.AttrReport2);
                                    xmlTextWriter.WriteElementString("Scamin", card.ScaminReport2);
                                }
                                else if (card.ScaminReport2.Length > 0)
                                {
                                    xmlTextWriter.WriteElementString("Scamin", card.ScaminReport2);
                                }
                                xmlTextWriter.WriteEndElement();
                            }
                            // These three calls close Objects, ObjectClass and Report in that
                            // order.
                            xmlTextWriter.WriteEndElement();
                            xmlTextWriter.WriteEndElement();
                            xmlTextWriter.WriteEndElement();
                        }                        
                        // Closes the Test for this check name and message pair.
                        xmlTextWriter.WriteEndElement();
                    }
                }
            }
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Follows the same grouping as the general checks, one Test per listed check name with
        /// matches. Each Report, however, carries the two-object structure used by the alignment
        /// checks.
        /// </summary>
        public void DataDensityChecksToXML(XmlTextWriter xmlTextWriter, List<S57AdjCheckResults> lstDensCheckRes, List<string> lstDenChecks)
        {
            xmlTextWriter.WriteStartElement("ENCAnalysis");
            xmlTextWriter.WriteAttributeString("Type", "Data Density");

            foreach (string denCheckName in lstDenChecks)
            {
                List<S57AdjCheckResults> resFindAll = lstDensCheckRes.FindAll(delegate(S57AdjCheckResults s57chkRes) { return (s57chkRes.CheckName == denCheckName); });
                if (resFindAll.Count > 0)
                {
                    xmlTextWriter.WriteStartElement("Test");
                    xmlTextWriter.WriteAttributeString("Name", denCheckName);
                    xmlTextWriter.WriteAttributeString("Result", resFindAll[0].MainReport + " : " + resFindAll.Count.ToString() + " message(s)");

                    foreach (S57AdjCheckResults card in resFindAll)
                    {
                        string strMessage = "";
                        if (card.ClassCode > 0)
                        {
                            strMessage = m_s57Search.GetClassAcronym(card.ClassCode) + ":";
                        }
                        strMessage += card.MainReport;

                        xmlTextWriter.WriteStartElement("Report");
                        // The Message attribute is the plain MainReport, without the acronym
                        // prefix used in the general section.
                        xmlTextWriter.WriteAttributeString("Message", card.MainReport);
                        if (card.ReportString1.Length > 0)
                        {
                            xmlTextWriter.WriteElementString("Info1", card.ReportString1);
                        }
                        if (card.ReportString2.Length > 0)
                        {
                            xmlTextWriter.WriteElementString("Info2", card.ReportString2);
                        }
                        xmlTextWriter.WriteStartElement("ObjectClass");
                        xmlTextWriter.WriteAttributeString("ObjectClass", m_s57Search.GetClassAcronym(card.ClassCode));
                        xmlTextWriter.WriteStartElement("Objects");
                        xmlTextWriter.WriteStartElement("Object-1");
                        xmlTextWriter.WriteAttributeString("Cell", card.CellName1);
                        xmlTextWriter.WriteElementString("FE", card.FeatureRcid1.ToString("0000000000"));
                        xmlTextWriter.WriteElementString("FOID", card.FOID1);
                        if (card.AttrReport1.Length > 0)
                        {
                            // In this section the attribute and scamin report fields carry
                            // soundings and distance text and are written under those element
                            // names.
                            xmlTextWriter.WriteElementString("Soundings", card.AttrReport1);
                        }
                        if (card.ScaminReport1.Length > 0)
                        {
                            xmlTextWriter.WriteElementString("Distance", card.ScaminReport1);
                        }
                        xmlTextWriter.WriteEndElement();
                        // Object-2 is always written here, even when the second FOID is empty,
                        // unlike the alignment section.
                        xmlTextWriter.WriteStartElement("Object-2");
                        xmlTextWriter.WriteAttributeString("Cell", card.CellName2);
                        xmlTextWriter.WriteElementString("FE", card.FeatureRcid2.ToString("0000000000"));
                        xmlTextWriter.WriteElementString("FOID", card.FOID2);
                        if (card.AttrReport2.Length > 0)
                        {
                            xmlTextWriter.WriteElementString("Soundings", card.AttrReport2);
                        }
                        if (card.ScaminReport2.Length > 0)
                        {
                            xmlTextWriter.WriteElementString("Distance", card.ScaminReport2);
                        }                        
                        xmlTextWriter.WriteEndElement();
                        // These three calls close Objects, ObjectClass and Report, keeping the
                        // nesting started above balanced.
                        xmlTextWriter.WriteEndElement();
                        xmlTextWriter.WriteEndElement();
                        xmlTextWriter.WriteEndElement();
                    }
                    xmlTextWriter.WriteEndElement();
                }
            }
            xmlTextWriter.WriteEndElement();
        }

        public void VerticalChecksToXML(XmlTextWriter xmlTextWriter)
        {

        }

        /// <summary>
        /// The first call closes the ENCAnalysisReport root opened in XMLDocStart. Any section
        /// element still open at this point would be closed instead. Close releases the file, so
        /// the writer cannot be used afterwards.
        /// </summary>
        public void XMLDocStop(XmlTextWriter xmlTextWriter)
        {
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.WriteEndDocument();
            xmlTextWriter.Flush();
            xmlTextWriter.Close();
        }
        
    }
}
