using System;
using System.Collections.Generic;
using Galdara.S57Utils;

namespace Galdara.S57Objects
{
    /// <summary>
    /// Base for the data set metadata records. Name defaults to the empty string and is virtual so
    /// each subclass can pin it to its record tag.
    /// </summary>
    public class S57MetaObject
    {
        private string m_name = "";
        public virtual string Name { get { return m_name; } set { m_name = value; } }
        public S57MetaObject() {}
    }

    /// <summary>
    /// DSID - Data Set Identification (First record in the base file)
    /// </summary>
    public class S57MetaDSID : S57MetaObject
    {
        /// <summary>
        /// Setting base.Name has no visible effect because Name is overridden below; the override
        /// always returns the tag, so records stay keyed by their tag.
        /// </summary>
        public S57MetaDSID() : base() { base.Name = "DSID"; }

        /// <summary>
        /// Read-only override: assigning Name on a DSID instance through the base reference falls
        /// through to the missing setter and cannot change the tag.
        /// </summary>
        public override string Name { get { return "DSID"; } }

        private uint m_rcid;
        private ushort m_rcnm;
        private string m_comt;
        private ushort m_expp;
        private ushort m_intu;
        private string m_dsnm;
        private string m_edtn;
        private string m_updn;
        private string m_uadt;
        private string m_isdt;
        private string m_sted;
        private ushort m_prsp;
        private string m_psdn;
        private string m_pred;
        private ushort m_prof;
        private ushort m_agen;

        /// <summary>
        /// RCID and RCNM are held as plain numbers with no range checks; whatever the reader parsed
        /// is kept as is.
        /// </summary>
        public uint RCID
        {
            get { return m_rcid; }
            set { m_rcid = value; }
        }

        public ushort RCNM
        {
            get { return m_rcnm; }
            set { m_rcnm = value; }
        }

        public string COMT
        {
            get { return m_comt; }
            set { m_comt = value; }
        }

        public ushort EXPP
        {
            get { return m_expp; }
            set { m_expp = value; }
        }

        public ushort INTU
        {
            get { return m_intu; }
            set { m_intu = value; }
        }

        public string DSNM
        {
            get { return m_dsnm; }
            set { m_dsnm = value; }
        }

        public string EDTN
        {
            get { return m_edtn; }
            set { m_edtn = value; }
        }

        public string UPDN
        {
            get { return m_updn; }
            set { m_updn = value; }
        }

        public string UADT
        {
            get { return m_uadt; }
            set { m_uadt = value; }
        }

        public string ISDT
        {
            get { return m_isdt; }
            set { m_isdt = value; }
        }

        public string STED
        {
            get { return m_sted; }
            set { m_sted = value; }
        }

        public ushort PRSP
        {
            get { return m_prsp; }
            set { m_prsp = value; }
        }

        public string PSDN
        {
            get { return m_psdn; }
            set { m_psdn = value; }
        }

        public string PRED
        {
            get { return m_pred; }
            set { m_pred = value; }
        }

        public ushort PROF
        {
            get { return m_prof; }
            set { m_prof = value; }
        }

        public ushort AGEN
        {
            get { return m_agen; }
            set { m_agen = value; }
        }
    }

    /// <summary>
    /// DSSI - Data Set Structure Information
    /// </summary>
    public class S57MetaDSSI : S57MetaObject
    {

        /// <summary>
        /// Name is fixed to "DSSI" the same way as DSID; the base field set here is never read back
        /// through the override.
        /// </summary>
        public S57MetaDSSI() : base() { base.Name = "DSSI"; }
        public override string Name { get { return "DSSI"; } }

        private ushort m_dstr;
        private ushort m_aall;
        private ushort m_nall;
        private uint m_nomr;
        private uint m_nocr;
        private uint m_nogr;
        private uint m_nolr;
        private uint m_noin;
        private uint m_nocn;
        private uint m_noed;
        private uint m_nofa;

        public ushort DSTR
        {
            get { return m_dstr; }
            set { m_dstr = value; }
        }

        public ushort AALL
        {
            get { return m_aall; }
            set { m_aall = value; }
        }

        public ushort NALL
        {
            get { return m_nall; }
            set { m_nall = value; }
        }

        /// <summary>
        /// The NOxx counts are unsigned, so a record count can never be negative; zero means none
        /// of that record kind, or that the field was absent.
        /// </summary>
        public uint NOMR
        {
            get { return m_nomr; }
            set { m_nomr = value; }
        }

        public uint NOCR
        {
            get { return m_nocr; }
            set { m_nocr = value; }
        }

        public uint NOGR
        {
            get { return m_nogr; }
            set { m_nogr = value; }
        }

        public uint NOLR
        {
            get { return m_nolr; }
            set { m_nolr = value; }
        }

        public uint NOIN
        {
            get { return m_noin; }
            set { m_noin = value; }
        }

        public uint NOCN
        {
            get { return m_nocn; }
            set { m_nocn = value; }
        }

        public uint NOED
        {
            get { return m_noed; }
            set { m_noed = value; }
        }

        public uint NOFA
        {
            get { return m_nofa; }
            set { m_nofa = value; }
        }
    }

    /// <summary>
    /// DSPM - Data Set Parameter
    /// </summary>
    public class S57MetaDSPM : S57MetaObject
    {

        /// <summary>
        /// Name is fixed to "DSPM"; the constructor assignment only touches the shadowed base
        /// field.
        /// </summary>
        public S57MetaDSPM() : base() { base.Name = "DSPM"; }
        public override string Name { get { return "DSPM"; } }
        private uint m_rcid;
        private ushort m_rcnm;
        private string m_comt;
        // HORIZONTAL DATUM - the datum to which all other horizontal measurements refer within the data set.
        private ushort m_hdat;
        // VERTICAL DATUM - method of quoting vertical measurements
        private ushort m_vdat;
        // Sounding datum
        private ushort m_sdat;

        /// <summary>
        /// CSCL, COMF and SOMF are stored as unsigned integers exactly as read, with no scaling
        /// applied here; callers that convert coordinates must apply COMF or SOMF themselves.
        /// </summary>
        private uint m_cscl;
        private uint m_comf;
        private uint m_somf;

        /// <summary>
        /// DEPTH UNIT OF MEASURE - the base depth units for the data set.
        /// </summary>
        private ushort m_duni;
        /// <summary>
        /// HEIGHT UNIT OF MEASURE
        /// </summary>
        private ushort m_huni;
        /// <summary>
        /// POSITIONAL UNIT OF MEASURE
        /// </summary>
        private ushort m_puni;

        /// <summary>
        /// Also listed as COLOUR_METHOD?
        /// </summary>
        private ushort m_coun;

        public uint RCID
        {
            get { return m_rcid; }
            set { m_rcid = value; }
        }

        public ushort RCNM
        {
            get { return m_rcnm; }
            set { m_rcnm = value; }
        }

        public string COMT
        {
            get { return m_comt; }
            set { m_comt = value; }
        }

        public ushort HDAT
        {
            get { return m_hdat; }
            set { m_hdat = value; }
        }

        public ushort VDAT
        {
            get { return m_vdat; }
            set { m_vdat = value; }
        }

        public ushort SDAT
        {
            get { return m_sdat; }
            set { m_sdat = value; }
        }

        public uint CSCL
        {
            get { return m_cscl; }
            set { m_cscl = value; }
        }

        public uint COMF
        {
            get { return m_comf; }
            set { m_comf = value; }
        }

        public uint SOMF
        {
            get { return m_somf; }
            set { m_somf = value; }
        }

        public ushort DUNI
        {
            get { return m_duni; }
            set { m_duni = value; }
        }

        public ushort HUNI
        {
            get { return m_huni; }
            set { m_huni = value; }
        }

        public ushort PUNI
        {
            get { return m_puni; }
            set { m_puni = value; }
        }

        public ushort COUN
        {
            get { return m_coun; }
            set { m_coun = value; }
        }
    }

    /// <summary>
    /// CATD - Catalogue Directory
    /// </summary>
    public class S57MetaCATD : S57MetaObject
    {
        /// <summary>
        /// Name is fixed to "CATD". Unlike the other records, RCNM here is a string rather than a
        /// number.
        /// </summary>
        public S57MetaCATD() : base() { base.Name = "CATD"; }
        public override string Name { get { return "CATD"; } }
        /// <summary>
        /// RECORD IDENTIFICATION NUMBER -
        /// A number assigned by the Producing Agency to the catalogue record
        /// to act as a unique record identifier.
        /// </summary>
        private uint m_rcid;
        /// <summary>
        /// RECORD NAME - A code distinguishing this as a catalogue record
        /// </summary>
        private string m_rcnm;
        /// <summary>
        /// FILE - File name of the cell to be described by this record
        /// </summary>
        private string m_file;
        /// <summary>
        /// LONG FILENAME
        /// </summary>
        private string m_lfil;
        /// <summary>
        /// COMMENT
        /// </summary>
        private string m_comt;
        /// <summary>
        /// IMPLEMENTATION CONVENTION - The implementation convention for data in the specified file
        /// </summary>
        private string m_impl;

        /// <summary>
        /// Additional catalogue text
        /// </summary>
        private string m_volm;

        /// <summary>
        /// SBDARE coverage area - Southernmost latitude in decimal degrees (South=Negative)
        /// </summary>
        private double m_slat;
        /// <summary>
        /// SBDARE coverage area - Westernmost longitude in decimal degrees (West=Negative)
        /// </summary>
        private double m_wlon;
        /// <summary>
        /// SBDARE coverage area - Northernmost latitude in decimal degrees (South=Negative)
        /// </summary>
        private double m_nlat;
        /// <summary>
        /// SBDARE coverage area - Easternmost longitude in decimal degrees (West=Negative)
        /// </summary>
        private double m_elon;

        /// <summary>
        /// String members of this record start as null, not empty, until the reader assigns them.
        /// </summary>
        public uint RCID
        {
            get { return m_rcid; }
            set { m_rcid = value; }
        }

        public string RCNM
        {
            get { return m_rcnm; }
            set { m_rcnm = value; }
        }

        public string FILE
        {
            get { return m_file; }
            set { m_file = value; }
        }

        public string LFIL
        {
            get { return m_lfil; }
            set { m_lfil = value; }
        }

        public string VOLM
        {
            get { return m_volm; }
            set { m_volm = value; }
        }

        public string IMPL
        {
            get { return m_impl; }
            set { m_impl = value; }
        }

        public string COMT
        {
            get { return m_comt; }
            set { m_comt = value; }
        }

        /// <summary>
        /// S Lat INT
        /// </summary>
        public double SLAT
        {
            get { return m_slat; }
            set { m_slat = value; }
        }

        /// <summary>
        /// W Lon INT
        /// </summary>
        public double WLON
        {
            get { return m_wlon; }
            set { m_wlon = value; }
        }

        /// <summary>
        /// N Lat INT
        /// </summary>
        public double NLAT
        {
            get { return m_nlat; }
            set { m_nlat = value; }
        }

        /// <summary>
        /// E Lon INT
        /// </summary>
        public double ELON
        {
            get { return m_elon; }
            set { m_elon = value; }
        }
    }

    /// <summary>
    /// A collection of metaobjects
    /// </summary>
    public class S57MetaCollection
    {
        /// <summary>
        /// Records are keyed by the name passed to Add, not by the record's own Name property, so
        /// the key and the tag can differ.
        /// </summary>
        Dictionary<string, S57MetaObject> m_metaObjColl = null;
        public S57MetaCollection()
        {
            this.m_metaObjColl = new Dictionary<string, S57MetaObject>();
        }
        public int Count { get { return m_metaObjColl.Count; } }
        /// <summary>
        /// Returns a new list each call; changing it does not affect the collection. Order follows
        /// the dictionary's enumeration and is not guaranteed.
        /// </summary>
        public List<String> GetNameList()
        {
            List<String> nameList = new List<string>();
            foreach (string k in m_metaObjColl.Keys) 
                nameList.Add(k);

            return nameList;
        }
        /// <summary>
        /// A duplicate name throws ArgumentException and a null name throws ArgumentNullException,
        /// both from Dictionary.Add; the first record under a name is kept.
        /// </summary>
        public void Add(string name, S57MetaObject s57MetaObj)
        {
            m_metaObjColl.Add(name, s57MetaObj);
        }

        /// <summary>
        /// Returns null rather than throwing when the name is absent; callers must check for null
        /// before casting to a concrete record type.
        /// </summary>
        public S57MetaObject GetByName(string name)
        {
            // Two lookups are made here; TryGetValue would do one, but the result is the same.
            if (m_metaObjColl.ContainsKey(name))
                return m_metaObjColl[name];

            return null;
        }
        /// <summary>
        /// Same test as GetByName without fetching the record; a null name throws
        /// ArgumentNullException from ContainsKey.
        /// </summary>
        public bool ContainsField(string name)
        {
            if (m_metaObjColl.ContainsKey(name))
                return true;
            return false;
        }
    }
} // namespace
