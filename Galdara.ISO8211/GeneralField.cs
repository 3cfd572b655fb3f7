/*
 * Pairs a name and a label with a list of GeneralSubfield entries that make up one field. The list
 * starts empty, and the SubfieldList setter stores the caller's list itself, so later changes made
 * through either reference show up in both.
 */
using System.Collections.Generic;

namespace Galdara.ISO8211
{
    /// <summary>
    /// Summary description for Field.
    /// </summary>
    public class GeneralField
    {
        private string m_name;
        private string m_label;

        private List<GeneralSubfield> m_genSubfieldList = new List<GeneralSubfield>();

        public GeneralField()
        {
        }

        public GeneralField(string name, string label)
        {
            m_name = name;
            m_label = label;
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        public List<GeneralSubfield> SubfieldList
        {
            get { return m_genSubfieldList; }
            set { m_genSubfieldList = value; }
        }

        public void WriteToStream(ISO8211StreamWriter binWriter)
        {
        }
    }
}
