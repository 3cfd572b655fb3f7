/*
 * Builds an indented XML metadata summary for one cell from two collections of parsed metadata
 * records and returns it as a string. DSID and CATD are looked up only in the second collection,
 * while DSPM is taken from it first and from the first collection when missing there. Elements are
 * written in a fixed order under a single ENCMetadata root. A missing CATD or DSPM yields empty
 * Volume, DepthDatum and HeightDatum elements, but DSID has no such fallback.
 */
using System;
using System.Text;
using System.Xml;

namespace Galdara.S57Reader
{
    public class XMLExport
    {
        public static string MetaToXML_SDRA(Galdara.S57Objects.S57MetaCollection s57MetaColl_000, Galdara.S57Objects.S57MetaCollection s57MetaColl, string cellName, string maxUpdateNum)
        {
            StringBuilder sb = new StringBuilder();

            // A null lookup result casts to null, and the check below uses that null to fall back
            // to the base collection.
            Galdara.S57Objects.S57MetaDSPM dspm = (Galdara.S57Objects.S57MetaDSPM)s57MetaColl.GetByName("DSPM");
            if (dspm == null)
                dspm = (Galdara.S57Objects.S57MetaDSPM)s57MetaColl_000.GetByName("DSPM");
            // dsid is dereferenced below without a check, so a collection without DSID ends in a
            // NullReferenceException.
            Galdara.S57Objects.S57MetaDSID dsid = (Galdara.S57Objects.S57MetaDSID)s57MetaColl.GetByName("DSID");
            Galdara.S57Objects.S57MetaCATD catd = (Galdara.S57Objects.S57MetaCATD)s57MetaColl.GetByName("CATD");

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = ("    ");

            // Disposing the writer at the end of the using block flushes its buffered output into
            // sb, so sb is read only after the block.
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartElement("ENCMetadata");
                // The cell name and update number are joined with a dot, e.g. AB123456 and 003
                // give AB123456.003.
                writer.WriteElementString("Filename", cellName + "." + maxUpdateNum);
                writer.WriteElementString("NavigationalPurpose", dsid.INTU.ToString());
                writer.WriteElementString("CellCode", cellName);
                writer.WriteElementString("EditionNumber", dsid.EDTN);
                writer.WriteElementString("UpdateNumber", dsid.UPDN);
                if (catd != null)
                {
                    writer.WriteElementString("Volume", catd.VOLM);
                }
                else
                {
                    writer.WriteElementString("Volume", "");
                }
                // Trimming keeps padding in the stored dates out of the XML.
                writer.WriteElementString("UpdateApplicationDate", dsid.UADT.Trim());
                writer.WriteElementString("IssueDate", dsid.ISDT.Trim());
                writer.WriteElementString("S57EditionNumber", dsid.STED);
                writer.WriteElementString("ProductSpecification", dsid.PRSP.ToString());
                writer.WriteElementString("ProductSpecificationEditionNumber", dsid.PRED);
                writer.WriteElementString("ApplicationProfile", dsid.PROF.ToString());
                if (dspm != null)
                {
                    writer.WriteElementString("DepthDatum", dspm.SDAT.ToString());
                }
                else
                {
                    writer.WriteElementString("DepthDatum", "");
                }
                if (dspm != null)
                {
                    writer.WriteElementString("HeightDatum", dspm.VDAT.ToString());
                }
                else
                {
                    writer.WriteElementString("HeightDatum", "");
                }

                writer.WriteEndElement();
            }


            // With default settings the writer also emits an XML declaration, which states utf-16
            // because the target is a StringBuilder.
            return sb.ToString();
        }
    }
}
