/*
 * Base for the descriptive and data record leaders, holding the values both share: record length,
 * field area address, the three directory entry sizes and the leader identifier. Here
 * WriteToStream and ExtractFromStream do nothing, and isValid returns true. ISO8211DDRLeader and
 * ISO8211DRLeader override the stream methods with their own 24-character layouts.
 * ISO8211Directory passes the leader to each entry it reads.
 */
using System.IO;

namespace Galdara.ISO8211
{
    public class ISO8211Leader
    {
        #region Protected data member
        protected int m_recordLength;
        protected int m_addressOfFieldArea;
        protected int m_sizeOfFieldLength;
        protected int m_sizeOfFieldPos;
        protected int m_sizeOfFieldTag;

        /// <summary>
        /// Starts blank; the derived constructors set 'L' or 'D'.
        /// </summary>
        protected char m_leaderIdentifier = ' ';
        #endregion

        public ISO8211Leader()
        {
        }

        #region Public properties
        public int RecordLength
        {
            get { return m_recordLength; }
            set { m_recordLength = value; }
        }

        public int AddressOfFieldArea
        {
            get { return m_addressOfFieldArea; }
            set { m_addressOfFieldArea = value; }
        }

        public int SizeOfFieldLength
        {
            get { return m_sizeOfFieldLength; }
            set { m_sizeOfFieldLength = value; }
        }

        public int SizeOfFieldPos
        {
            get { return m_sizeOfFieldPos; }
            set { m_sizeOfFieldPos = value; }
        }

        public int SizeOfFieldTag
        {
            get { return m_sizeOfFieldTag; }
            set { m_sizeOfFieldTag = value; }
        }

        public char LeaderIdentifier
        {
            get { return m_leaderIdentifier; }
            set { m_leaderIdentifier = value; }
        }
        #endregion

        public virtual void WriteToStream(ISO8211StreamWriter binWriter)
        {
        }

        public virtual void ExtractFromStream(BinaryReader binReader)
        {
        }

        public virtual bool isValid()
        {
            return true;
        }
    }
}
