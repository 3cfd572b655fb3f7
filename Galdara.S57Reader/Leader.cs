/*
 * Plain data holders for a record leader and its entry map: Leader keeps lengths, identifiers and
 * indicator strings plus a reference to an EntryMap, and EntryMap keeps three size values. Every
 * property is a straight get/set over its backing field with no parsing, range check or
 * conversion, so the code that fills these objects decides whether the values are valid. The
 * constructors set nothing, so numeric fields start at zero, strings at null and LeaderEntryMap at
 * null until a caller assigns them.
 */
namespace Galdara.S57Reader
{
    public class Leader
    {
        /// <summary>
        /// Held as a number, while most other leader values stay strings, so callers convert the
        /// text before assigning it.
        /// </summary>
        private long				m_recLen;
        private string				m_intechangeLevel;
        private string				m_leaderIdent;
        private string				m_extIndicator;
        private string				m_verNum;
        private string				m_appIndicator;
        private string				m_fieldCtrlLen;
        /// <summary>
        /// Held as a number like the record length; zero until set.
        /// </summary>
        private long				m_baseAddrOfFieldAre;
        private string				m_extCharSet;
        /// <summary>
        /// Not created by the constructor, so anything reading LeaderEntryMap must allow for null.
        /// </summary>
        private EntryMap			m_entryMap;
        
        public Leader()
        {
        }

        public long RecordLength
        {
            get { return this.m_recLen; }
            set { this.m_recLen = value; }
        }

        public string InterchangeLevel
        {
            get { return this.m_intechangeLevel; }
            set { this.m_intechangeLevel = value; }
        }

        public string LeaderIdentifier
        {
            get { return this.m_leaderIdent; }
            set { this.m_leaderIdent = value; }
        }

        public string ExtensionIndicator
        {
            get { return this.m_extIndicator; }
            set { this.m_extIndicator = value; }
        }

        public string VersionNumber
        {
            get { return this.m_verNum; }
            set { this.m_verNum = value; }
        }

        public string ApplicationIdentificator
        {
            get { return this.m_appIndicator; }
            set { this.m_appIndicator = value; }
        }

        public string FieldControlLength
        {
            get { return this.m_fieldCtrlLen; }
            set { this.m_fieldCtrlLen = value; }
        }

        public long BaseAddressOfFieldArea
        {
            get { return this.m_baseAddrOfFieldAre; }
            set { this.m_baseAddrOfFieldAre = value; }
        }

        public string ExtendedCharSetIndicator
        {
            get { return this.m_extCharSet; }
            set { this.m_extCharSet = value; }
        }
        

        public EntryMap LeaderEntryMap
        {
            get { return this.m_entryMap; }
            set { this.m_entryMap = value; }
        }
    }

    public class EntryMap
    {
        /// <summary>
        /// The three sizes are zero until set; nothing links them to the leader values above.
        /// </summary>
        private short						m_sizeOfFieldLen;
        private short						m_sizeOfFieldPos;
        private short						m_sizeOfFieldTag;
        

        public EntryMap()
        {
        }

        public short SizeOfFieldLenght
        {
            get { return this.m_sizeOfFieldLen; }
            set { this.m_sizeOfFieldLen = value; }
        }

        public short SizeOfFieldPosition
        {
            get { return this.m_sizeOfFieldPos; }
            set { this.m_sizeOfFieldPos = value; }
        }

        public short SizeOfFieldTag
        {
            get { return this.m_sizeOfFieldTag; }
            set { this.m_sizeOfFieldTag = value; }
        }
    }
}
