/*
 * Holds the outcome of one adjacency check between two cells as a plain property bag: identifiers
 * and report text for each side, plus per-band numbers. The sounding density check creates one per
 * matched coverage pair. It appends report segments to the string properties and adds entries to
 * the dictionaries. Through the setters it can hand the same dictionary instances to several
 * results.
 */
using System.Collections.Generic;

namespace Galdara.S57AdjChecks
{
    /// <summary>
    /// Each property is a direct get and set over its field with no checks, so null can be assigned
    /// to any string or dictionary.
    /// </summary>
    public class S57AdjCheckResults
    {

        /// <summary>
        /// Record ids of the features checked on each side; the density check searches existing
        /// results by these to reuse their figures.
        /// </summary>
        private uint m_frcid1 = 0;
        private uint m_frcid2 = 0;
        /// <summary>
        /// Backs ClassCode and stays 0 until set.
        /// </summary>
        private uint m_objl = 0;
        private double m_tolerance = 0;
        private double m_LinSearchTol = 0;

        private bool m_graphOutput = false;

        /// <summary>
        /// Strings start empty rather than null, so callers can append with += straight away and
        /// compare CheckName on a fresh object.
        /// </summary>
        private string m_checkName = "";
        private string m_cellName1 = "";
        private string m_cellName2 = "";
        private string m_foid1 = "";
        private string m_foid2 = "";
        /// <summary>
        /// Backs ReportString1 even though its name has no side suffix.
        /// </summary>
        private string m_reportString = "";
        private string m_reportString2 = "";
        private string m_attrReport1 = "";
        private string m_attrReport2 = "";
        private string m_scaminReport1 = "";
        private string m_scaminReport2 = "";

        private string m_mainReport = "";
        private string m_genReport = "";
        private string m_truncReport = "";


        /// <summary>
        /// Keyed by scamin band, with 0 meaning no band, and holding the rounded density count for
        /// each band; created eagerly so Add works on a new object.
        /// </summary>
        private Dictionary<int, int> m_dctSoundNum1 = new Dictionary<int, int>();
        private Dictionary<int, int> m_dctSoundNum2 = new Dictionary<int, int>();

        /// <summary>
        /// Same keys, holding each band's mean nearest-neighbour distance in cell units, which the
        /// density check rounds to 7 places.
        /// </summary>
        private Dictionary<int, double> m_dctSoundDist1 = new Dictionary<int, double>();
        private Dictionary<int, double> m_dctSoundDist2 = new Dictionary<int, double>();



        /// <summary>
        /// class constructor
        /// </summary>
        public S57AdjCheckResults()
        {
        }

        /// <summary>
        /// class constructor
        /// </summary>
        /// <param name="checkName"></param>
        /// <param name="name1"></param>
        /// <param name="name2"></param>
        public S57AdjCheckResults(string checkName, string name1, string name2)
        {
            // Only the name fields are set; everything else keeps the field defaults above.
            m_checkName = checkName;
            m_cellName1 = name1;
            m_cellName2 = name2;
        }

        /// <summary>
        /// The density check tags its results with SoundingDensity and finds earlier ones by this
        /// value, so both places must use the same text for reuse to work.
        /// </summary>
        public string CheckName
        {
            get
            {
                return m_checkName;
            }
            set
            {
                m_checkName = value;
            }
        }

        public string CellName1
        {
            get
            {
                return m_cellName1;
            }
            set
            {
                m_cellName1 = value;
            }
        }

        public string CellName2
        {
            get
            {
                return m_cellName2;
            }
            set
            {
                m_cellName2 = value;
            }
        }

        /// <summary>
        /// For density results this is a header line for the first side with the cell name,
        /// coverage FOID and total sounding count.
        /// </summary>
        public string ReportString1
        {
            get
            {
                return m_reportString;
            }
            set
            {
                m_reportString = value;
            }
        }

        public string ReportString2
        {
            get
            {
                return m_reportString2;
            }
            set
            {
                m_reportString2 = value;
            }
        }

        public string MainReport
        {
            get
            {
                return m_mainReport;
            }
            set
            {
                m_mainReport = value;
            }
        }

        public string GeneralReport
        {
            get
            {
                return m_genReport;
            }
            set
            {
                m_genReport = value;
            }
        }

        public string TruncBoundReport
        {
            get
            {
                return m_truncReport;
            }
            set
            {
                m_truncReport = value;
            }
        }

        /// <summary>
        /// Built by appending one SCAMIN and SPSQM segment per band after a fixed prefix.
        /// </summary>
        public string AttrReport1
        {
            get
            {
                return m_attrReport1;
            }
            set
            {
                m_attrReport1 = value;
            }
        }

        public string AttrReport2
        {
            get
            {
                return m_attrReport2;
            }
            set
            {
                m_attrReport2 = value;
            }
        }

        /// <summary>
        /// Built the same way, with the mean distance of each band.
        /// </summary>
        public string ScaminReport1
        {
            get
            {
                return m_scaminReport1;
            }
            set
            {
                m_scaminReport1 = value;
            }
        }

        public string ScaminReport2
        {
            get
            {
                return m_scaminReport2;
            }
            set
            {
                m_scaminReport2 = value;
            }
        }



        public Dictionary<int, int> DctSoundNum1
        {
            get
            {
                return m_dctSoundNum1;
            }
            // Replacing the reference lets several results share one dictionary, which the density
            // check does for repeated coverages.
            set
            {
                m_dctSoundNum1 = value;
            }
        }

        public Dictionary<int, int> DctSoundNum2
        {
            get
            {
                return m_dctSoundNum2;
            }
            set
            {
                m_dctSoundNum2 = value;
            }
        }

        public Dictionary<int, double> DctSoundDist1
        {
            get
            {
                return m_dctSoundDist1;
            }
            set
            {
                m_dctSoundDist1 = value;
            }
        }

        public Dictionary<int, double> DctSoundDist2
        {
            get
            {
                return m_dctSoundDist2;
            }
            set
            {
                m_dctSoundDist2 = value;
            }
        }


        public bool GraphOutput
        {
            get
            {
                return m_graphOutput;
            }
            set
            {
                m_graphOutput = value;
            }
        }

        /// <summary>
        /// Holds the object class code; density results set it to 302.
        /// </summary>
        public uint ClassCode
        {
            get
            {
                return m_objl;
            }
            set
            {
                m_objl = value;
            }
        }

        public uint FeatureRcid1
        {
            get
            {
                return m_frcid1;
            }
            set
            {
                m_frcid1 = value;
            }
        }

        public uint FeatureRcid2
        {
            get
            {
                return m_frcid2;
            }
            set
            {
                m_frcid2 = value;
            }
        }

        public string FOID1
        {
            get
            {
                return m_foid1;
            }
            set
            {
                m_foid1 = value;
            }
        }

        public string FOID2
        {
            get
            {
                return m_foid2;
            }
            set
            {
                m_foid2 = value;
            }
        }

        public double Tolerance
        {
            get
            {
                return m_tolerance;
            }
            set
            {
                m_tolerance = value;
            }
        }

        public double LinSearchTolerance
        {
            get
            {
                return m_LinSearchTol;
            }
            set
            {
                m_LinSearchTol = value;
            }
        }
    }
}
