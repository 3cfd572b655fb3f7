using System;
using System.Collections.Generic;

namespace Galdara.S57Objects
{
    /// <summary>
    /// Klasse für ein S57-Feature (FRID) mit Record-Layout gemäß IHO S-57, App. B.1, Annex A, Ed. 3.1
    /// </summary>
    public class S57Feature
    {
        /// <summary>
        /// Record name value used for feature records.
        /// </summary>
        public const byte RCNM_FE = 100;
        private uint m_RCID; // uint
        private byte m_GRUP;
        private uint m_FIDN; // uint
        /// <summary>
        /// The defaults of AGEN 30 and FIDS 1 apply unless the record sets other values.
        /// </summary>
        private uint m_AGEN = 30;
        private uint m_FIDS = 1;

        private byte m_PRIM; // byte: 50 area, 20 line, 10 point
        private byte m_RUIN;
        private ushort m_RVER;
        private uint m_OBJL;
        /// <summary>
        /// AttrDictionary, VectorToVectorPointers, FeatureToVectorPointers and EdgeRCIDs start as
        /// null and must be assigned before use.
        /// </summary>
        private Dictionary<uint, string> m_attrDictionary;
        private List<string> m_LNAMSlaves = new List<string>(), m_LNAMAggr = new List<string>();
        private Dictionary<uint, VectorToVectorPointer> m_VectorToVectorPointers;
        private Dictionary<uint, FeatureToSpatialPointer> m_FeatureToVectorPointers;
        private List<uint> m_edgeRCIDs;
        private byte m_nodeName;
        private uint m_inodeRCID;

        /// <summary>
        /// Standard-Konstruktor
        /// </summary>
        public S57Feature()
        {
        }

        /// <summary>
        /// Konstruktor mit einigen Feldwerten
        /// </summary>
        /// <param name="rcid">Record-Identification-Number</param>
        /// <param name="objl">Objektklasse</param>
        public S57Feature(uint rcid, uint objl)
        {
            m_RCID = rcid;
            m_OBJL = objl;
        }

        /// <summary>
        /// Konstruktor mit einigen Feldwerten
        /// </summary>
        /// <param name="rcid">Record-Identification-Number, Primitive, Group, RecordVersion, und Record-Update-Instruction</param>
        /// <param name="objl">Objektklasse</param>
        public S57Feature(uint rcid, uint objl, byte prim, byte group, ushort rver, byte ruin)
        {
            m_RCID = rcid;
            m_OBJL = objl;
            m_GRUP = group;
            m_RUIN = ruin;
            m_RVER = rver;
            m_PRIM = prim;
        }


        /// <summary>
        /// Object class
        /// </summary>
        public uint OBJL
        {
            get { return m_OBJL; }
            set { m_OBJL = value; }
        }

        /// <summary>
        /// Dictionary mit Objektattributen
        /// </summary>
        public Dictionary<uint, string> AttrDictionary
        {
            get { return m_attrDictionary; }
            set { m_attrDictionary = value; }
        }

        /// <summary>
        /// Record-Identifikationsnummer
        /// </summary>
        public uint RCID
        {
            get { return m_RCID; }
            set { m_RCID = value; }
        }


        /// <summary>
        /// Agentur-Code
        /// </summary>
        public uint AGEN
        {
            get { return m_AGEN; }
            set { m_AGEN = value; }
        }

        /// <summary>
        /// Objekt-Identifikationsnummer
        /// </summary>
        public uint FIDN
        {
            get { return m_FIDN; }
            set { m_FIDN = value; }
        }

        /// <summary>
        /// Objekt-Subdivision-Identifikationsnummer
        /// </summary>
        public uint FIDS
        {
            get { return m_FIDS; }
            set { m_FIDS = value; }
        }

        /// <summary>
        /// Object Group
        /// </summary>
        public byte GRUP
        {
            get { return m_GRUP; }
            set { m_GRUP = value; }
        }

        /// <summary>
        /// Geometric Primitive: 50 area, 20 line, 10 point
        /// </summary>
        public byte PRIM
        {
            get { return m_PRIM; }
            set { m_PRIM = value; }
        }

        /// <summary>
        /// Record Update Instruction
        /// </summary>
        public byte RUIN
        {
            get { return m_RUIN; }
            set { m_RUIN = value; }
        }

        /// <summary>
        /// Vector Pointer
        /// </summary>
        public Dictionary<uint, VectorToVectorPointer> VectorToVectorPointers
        {
            get { return m_VectorToVectorPointers; }
            set { m_VectorToVectorPointers = value; }
        }

        /// <summary>
        /// Spatial Pointer
        /// </summary>
        public Dictionary<uint, FeatureToSpatialPointer> FeatureToVectorPointers
        {
            get { return m_FeatureToVectorPointers; }
            set { m_FeatureToVectorPointers = value; }
        }

        public List<uint> EdgeRCIDs
        {
            get { return m_edgeRCIDs; }
            set { m_edgeRCIDs = value; }
        }

        public byte NodeName
        {
            get { return m_nodeName; }
            set { m_nodeName = value; }
        }

        public uint NodeRCID
        {
            get { return m_inodeRCID; }
            set { m_inodeRCID = value; }
        }

        /// <summary>
        /// Version
        /// </summary>
        public ushort RVER
        {
            get { return m_RVER; }
            set { m_RVER = value; }
        }

        /// <summary>
        /// Long name of slaves
        /// </summary>
        public List<string> LNAMSlaves
        {
            get { return m_LNAMSlaves; }
            set { m_LNAMSlaves = value; }
        }

        /// <summary>
        /// Long name of aggregates
        /// </summary>
        public List<string> LNAMAggr
        {
            get { return m_LNAMAggr; }
            set { m_LNAMAggr = value; }
        }

        /// <summary>
        /// Throws if EdgeRCIDs is not set. Counts above 32767 wrap when cast to short.
        /// </summary>
        public short NumberOfEdges
        {
            get { return (short)m_edgeRCIDs.Count; }
        }

        /// <summary>
        /// Returns the FIDS part of the FOID
        /// </summary>
        public static uint GetFIDS(string foid)
        {
            // The FOID string is expected to hold 2 characters of agency, 10 of FIDN and 5 of
            // FIDS, 17 characters in all.
            return Convert.ToUInt32(foid.Substring(12, 5));
        }

        /// <summary>
        /// Returns the FIDN part of the FOID
        /// </summary>
        public static uint GetFIDN(string foid)
        {
            return Convert.ToUInt32(foid.Substring(2, 10));
        }

        /// <summary>
        /// Returns the LNAM part of the FOID
        /// </summary>
        public static string ConstructLNAM(string foid)
        {
            // Reorders the parts to agency, then FIDN taken from position 7 onward, then the
            // leading 5 FIDN digits.
            return foid.Substring(0, 2) + foid.Substring(7) + foid.Substring(2, 5);
        }
    }
}
