/*
 * Represents one data descriptive field: its structure and type codes, name, array descriptor and
 * format controls. The parsing constructor fills these from a field's bytes, using the DDR
 * leader's field control length. BuildDataDescriptiveField writes them back in the same order into
 * a new GeneralBuffer, with unit terminators between the parts and a field terminator after the
 * last.
 */
using System;
using System.Text;

namespace Galdara.ISO8211
{
    public class ISO8211DDRField
    {
        #region Protected Data Member

        private short m_dataStructCode;
        private short m_dataTypeCode;
        
        private int m_fieldControlLength;
        
        private string m_fieldName = "";
        private string m_arrayDescriptor = "";
        private string m_formatControls = "";

        private UTF8Encoding m_utf8 = new UTF8Encoding();
        #endregion

        public ISO8211DDRField()
        {
        }

        /// <summary>
        /// Parses a descriptive field from its binary data: the first two bytes are the structure
        /// and type codes, and the first FieldControlLength bytes are the control part. After them, the name, array descriptor and format controls are
        /// separated by 0x1F.
        /// </summary>
        public ISO8211DDRField(ISO8211DDRLeader ddrLeader, ISO8211Field isoField)
        {
            m_fieldControlLength = ddrLeader.FieldControlLength;

            byte[] data = isoField.BinData;

            // Each code is a single ASCII digit; any other character makes Convert.ToInt16 throw
            // FormatException.
            m_dataStructCode = Convert.ToInt16(m_utf8.GetString(data, 0, 1));
            m_dataTypeCode = Convert.ToInt16(m_utf8.GetString(data, 1, 1));

            string fieldName = m_utf8.GetString(data);

            // The cut is made on the decoded text, so character offsets and byte offsets agree
            // only while the control part is made of single-byte characters.
            fieldName = fieldName.Substring(m_fieldControlLength);
            string[] subFields = fieldName.Split('\x1f');

            // Fewer than two 0x1F separators leave too few parts, and the indexing throws
            // IndexOutOfRangeException.
            m_fieldName = subFields[0];
            m_arrayDescriptor = subFields[1];
            m_formatControls = subFields[2];
        }

        #region Public Properties

        public short DataStructureCode
        {
            get { return m_dataStructCode; }
            set { m_dataStructCode = value; }
        }

        public short DataTypeCode
        {
            get { return m_dataTypeCode; }
            set { m_dataTypeCode = value; }
        }

        public int FieldControlLength
        {
            get { return m_fieldControlLength; }
            set { m_fieldControlLength = value; }
        }

        public string FieldName
        {
            get { return m_fieldName; }
            set { m_fieldName = value; }
        }

        public string ArrayDescriptor
        {
            get { return m_arrayDescriptor; }
            set { m_arrayDescriptor = value; }
        }

        public string FormatControls
        {
            get { return m_formatControls; }
            set { m_formatControls = value; }
        }
        #endregion

        public GeneralBuffer BuildDataDescriptiveField(short lexLevel)
        {
            GeneralBuffer generalBuffer = new GeneralBuffer();

            // The 9 characters written match the default control length of 9 in ISO8211DDRLeader
            // only while both codes are single digits; for example, codes 1 and 6 give "1600;&-A
            // ". The last three characters are "%/A" for a National Feature ATVL field at lexical
            // level 2, "-A " for other Feature ATVL fields, and blanks otherwise.
            if (m_arrayDescriptor.IndexOf("ATVL") > -1 && m_fieldName.IndexOf("Feature") > -1)
            {
                if (m_fieldName.IndexOf("National") > -1 && lexLevel == 2)
                {
                    generalBuffer.WriteData(m_dataStructCode.ToString() + m_dataTypeCode.ToString()
                        + "00;&%/A", 9);
                }
                else
                    generalBuffer.WriteData(m_dataStructCode.ToString() + m_dataTypeCode.ToString()
                        + "00;&-A ", 9);
            }
            else
                generalBuffer.WriteData(m_dataStructCode.ToString() + m_dataTypeCode.ToString()
                    + "00;&   ", 9);

            generalBuffer.WriteData(m_fieldName, m_fieldName.Length);
            generalBuffer.WriteUT();

            generalBuffer.WriteData(m_arrayDescriptor, m_arrayDescriptor.Length);
            generalBuffer.WriteUT();

            generalBuffer.WriteData(m_formatControls, m_formatControls.Length);
            generalBuffer.WriteFT();

            return generalBuffer;
        }
    }
}
