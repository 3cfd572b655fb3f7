/*
 * Reads and writes the 24-character leader of a data record with identifier D. The level,
 * extension, version and application positions and the field control length are left blank. Only
 * the record length, identifier, field area address and the three entry sizes carry values.
 */
using System;
using System.Text;

namespace Galdara.ISO8211
{
    /// <summary>
    /// Summary description for ISO8211DRLeader.
    /// </summary>
    public class ISO8211DRLeader : ISO8211Leader
    {
        private UTF8Encoding m_utf8 = new UTF8Encoding();

        public ISO8211DRLeader()
        {
            m_leaderIdentifier = 'D';
        }

        public override void WriteToStream(ISO8211StreamWriter binWriter)
        {
            binWriter.Write(m_recordLength.ToString().PadLeft(5, '0').ToCharArray());

            binWriter.Write(' ');
            binWriter.Write(m_leaderIdentifier);
            binWriter.Write(' ');
            binWriter.Write(' ');
            binWriter.Write(' ');

            string testString = "  ";

            // "  " already has length two, so PadLeft adds nothing and offsets 10-11 stay blank.
            binWriter.Write(testString.ToString().PadLeft(2, '0').ToCharArray());
            binWriter.Write(m_addressOfFieldArea.ToString().PadLeft(5, '0').ToCharArray());

            testString = "   ";
            binWriter.Write(testString.ToCharArray());

            binWriter.Write(m_sizeOfFieldLength.ToString().ToCharArray());
            binWriter.Write(m_sizeOfFieldPos.ToString().ToCharArray());

            binWriter.Write('0');

            binWriter.Write(m_sizeOfFieldTag.ToString().ToCharArray());
        }

        public override void ExtractFromStream(System.IO.BinaryReader binReader)
        {
            // Unlike the descriptive leader, this reads from the current position, so the caller
            // must place the stream at the start of the record first.
            byte[] data = binReader.ReadBytes(24);

            try
            {
                m_recordLength = Convert.ToInt32(m_utf8.GetString(data, 0, 5));

                m_leaderIdentifier = Convert.ToChar(m_utf8.GetString(data, 6, 1));
                m_addressOfFieldArea = Convert.ToInt32(m_utf8.GetString(data, 12, 5));

                m_sizeOfFieldLength = Convert.ToInt16(m_utf8.GetString(data, 20, 1));
                m_sizeOfFieldPos = Convert.ToInt16(m_utf8.GetString(data, 21, 1));
                m_sizeOfFieldTag = Convert.ToInt16(m_utf8.GetString(data, 23, 1));
            }
            catch (Exception ex)
            {
                // Failures are printed to the console and rethrown unchanged.
                Console.WriteLine(ex.ToString());
                throw;
            }
        }
    }
}
