/*
 * Abstract root for spatial records, holding the shared identifiers, version, update instruction
 * and an attribute map keyed by uint; subclasses set RCNM to one of the record-name constants in
 * their constructors.
 */
using System.Collections.Generic;
using Galdara.S57Objects;

namespace Galdara.S57Objects
{
    public abstract class S57Spatial
    {
        /// <summary>
        /// Record-name codes as the subclasses use them: VI for isolated nodes, VC for connected
        /// nodes, VE for edges.
        /// </summary>
        public const byte RCNM_VI = 110;
        public const byte RCNM_VC = 120;
        public const byte RCNM_VE = 130;

        protected uint m_RCID; //record identification number
        protected byte m_RCNM; //record name
        protected ushort m_RVER; //record version
        protected byte m_RUIN; //update instruction

        /// <summary>
        /// Not created here; null until assigned through AttrDictionary.
        /// </summary>
        protected Dictionary<uint, string> m_attrDictionary;

        public uint RCID
        {
            get { return m_RCID; }
            set { m_RCID = value; }
        }

        public byte RCNM
        {
            get { return m_RCNM; }
            set { m_RCNM = value; }
        }

        public ushort RVER
        {
            get { return m_RVER; }
            set { m_RVER = value; }
        }

        public byte RUIN
        {
            get { return m_RUIN; }
            set { m_RUIN = value; }
        }

        public Dictionary<uint, string> AttrDictionary
        {
            get { return m_attrDictionary; }
            set { m_attrDictionary = value; }
        }

        protected S57Spatial()
        { }
    }
}
