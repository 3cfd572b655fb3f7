/*
 * Reads and writes the 24-character leader of the descriptive record as ASCII digits and flags at
 * fixed offsets. It reuses the record length, field area address and entry size values held in
 * ISO8211Leader. The constructor presets interchange level 3, identifier L, extension indicator E,
 * version 1, a blank application indicator and a field control length of 9. ISO8211DDRField uses
 * that control length to skip a field's control part.
 */
using System;
using System.Text;

namespace Galdara.ISO8211
{
    public class ISO8211DDRLeader : ISO8211Leader
    {
        #region Protected data member
        private char m_interchangeLevel;
        private char m_inlineCodeExtensionIndicator;
        private char m_versionNumber;
        private char m_appIndicator;

        private int m_fieldControlLength;

        private UTF8Encoding m_utf8 = new UTF8Encoding();

        #endregion

        public ISO8211DDRLeader()
        {
            m_interchangeLevel = '3';
            m_leaderIdentifier = 'L';
            m_inlineCodeExtensionIndicator = 'E';
            m_versionNumber = '1';
            m_appIndicator = ' ';
            m_fieldControlLength = 9;
        }

        public int FieldControlLength
        {
            get { return m_fieldControlLength; }
        }

        public override bool isValid()
        {
            return base.isValid();
        }

        public override void WriteToStream(ISO8211StreamWriter binWriter)
        {
            // Offsets 0-4; the record length must stay at or below 99999 so it keeps five digits
            // and the later offsets stay in place.
            binWriter.Write(m_recordLength.ToString().PadLeft(5, '0').ToCharArray());

            binWriter.Write(m_interchangeLevel);
            binWriter.Write(m_leaderIdentifier);
            binWriter.Write(m_inlineCodeExtensionIndicator);
            binWriter.Write(m_versionNumber);
            binWriter.Write(m_appIndicator);

            binWriter.Write(m_fieldControlLength.ToString().PadLeft(2, '0').ToCharArray());
            binWriter.Write(m_addressOfFieldArea.ToString().PadLeft(5, '0').ToCharArray());

            // Offsets 17-19 are written as fixed text and skipped on reading, like the '0' at
            // offset 22.
            string reservedArea = " ! ";
            binWriter.Write(reservedArea.ToCharArray());

            // The entry sizes are written without padding, so each must be a single digit to keep
            // the leader at 24 characters.
            binWriter.Write(m_sizeOfFieldLength.ToString().ToCharArray());
            binWriter.Write(m_sizeOfFieldPos.ToString().ToCharArray());

            binWriter.Write('0');
            
            binWriter.Write(m_sizeOfFieldTag.ToString().ToCharArray());
        }

        public override void ExtractFromStream(System.IO.BinaryReader binReader)
        {
            // Always rewinds to the start of the stream, so the descriptive leader is read from
            // the first 24 bytes whatever the current position.
            binReader.BaseStream.Position = 0;
            byte[] data = binReader.ReadBytes(24);
            
            m_recordLength = Convert.ToInt32(m_utf8.GetString(data, 0, 5));

            m_interchangeLevel = Convert.ToChar(m_utf8.GetString(data, 5, 1));
            m_leaderIdentifier = Convert.ToChar(m_utf8.GetString(data, 6, 1));
            m_inlineCodeExtensionIndicator = Convert.ToChar(m_utf8.GetString(data, 7, 1));
            m_versionNumber = Convert.ToChar(m_utf8.GetString(data, 8, 1));
            m_appIndicator = Convert.ToChar(m_utf8.GetString(data, 9, 1));

            m_fieldControlLength = Convert.ToInt32(m_utf8.GetString(data, 10, 2));
            m_addressOfFieldArea = Convert.ToInt32(m_utf8.GetString(data, 12, 5));

            m_sizeOfFieldLength = Convert.ToInt16(m_utf8.GetString(data, 20, 1));
            m_sizeOfFieldPos = Convert.ToInt16(m_utf8.GetString(data, 21, 1));
            m_sizeOfFieldTag = Convert.ToInt16(m_utf8.GetString(data, 23, 1));
        }
    }
}
