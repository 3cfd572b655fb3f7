/*
 * Describes the record identifier field and encodes a record number either as two binary bytes or
 * as five ASCII digits, each followed by a field terminator.
 */
using System;
using System.IO;
using System.Text;

namespace Galdara.ISO8211
{
    /// <summary>
    /// Summary description for ISO8211RecordIdentifierField.
    /// </summary>
    public class ISO8211RecordIdentifierField : ISO8211DDRField
    {
        private int m_recNumber = 1;

        public ISO8211RecordIdentifierField()
        {
            m_recNumber = 1;

            DataStructureCode = 0;
            DataTypeCode = 1;
            FieldName = "Record Identifier (Object File)";
        }

        public int RecordNumber
        {
            get { return m_recNumber; }
            set { m_recNumber = value; }
        }

        public GeneralBuffer BuildField()
        {
            return null;
        }

        public GeneralBuffer BuildRecordNumber()
        {
            GeneralBuffer generalBuffer = new GeneralBuffer();
            
            // Convert.ToUInt16 throws OverflowException outside 0-65535. BitConverter uses the
            // host byte order, so 258 becomes bytes 2, 1 on a little-endian host.
            ushort recNum = Convert.ToUInt16(m_recNumber);
            byte[] tmpId = BitConverter.GetBytes(recNum);
            
            Encoding.Default.GetChars(tmpId);

            generalBuffer.WriteData(tmpId, 0, 2);
            generalBuffer.WriteFT();

            return generalBuffer;
        }
        
        public GeneralBuffer BuildRecordNumerASCII()
        {
            GeneralBuffer generalBuffer = new GeneralBuffer();
            
            // Zero-padded to five digits, so 42 gives "00042"; numbers above 99999 keep all their
            // digits.
            generalBuffer.WriteData(m_recNumber.ToString().PadLeft(5, '0').ToCharArray());
            generalBuffer.WriteFT();

            return generalBuffer;
        }
    }
}
