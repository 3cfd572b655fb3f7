/*
 * Reads S-57 chart files stored in ISO 8211 form, either only their dataset metadata or their full
 * vector and feature content. The leader, directory and field helpers all share one BinaryReader
 * over the file, and each of them seeks and reads through it, so the stream position one call
 * leaves behind is where the next call starts. ImportMetadata walks records by leader length until
 * the first vector record and turns DSSI, DSID and DSPM fields into meta objects. It then searches
 * a catalog file for the cell's CATD entry. Import instead hands the stream to an ISO 8211 record
 * iterator, builds nodes, edges and features, and then links each edge to its end nodes and to the
 * features that point at it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using System.Windows.Forms;

using Galdara.ISO8211;
using Galdara.DotNetRoutines;
using Galdara.S57Objects;

namespace Galdara.S57Reader
{
    /// <summary>
    /// Each instance is bound to one file through S57FileName. The derived string fields are filled
    /// only by that setter, and the catalog name also by the two-argument constructor. m_br holds
    /// the open stream whose position all the private readers share.
    /// </summary>
    public class S57Reader
    {
        #region Private members
        /// <summary>
        /// Null when the file did not exist at construction. ImportMetadata and GetLeader open a
        /// temporary reader when it is null and close it again, whereas Import, GetDirectory,
        /// GetRecordLength, ReadCharacters and ReadData read it directly and need it already open.
        /// </summary>
        private BinaryReader m_br;       // Binary Reader
        /// <summary>
        /// Decodes leader and directory bytes into text; the numeric parts of leaders and directory
        /// entries are parsed from these decoded strings.
        /// </summary>
        private UTF8Encoding m_utf8;

        // Members
        private string m_s57Filename = string.Empty;
        /// <summary>
        /// Path of the catalog file that is searched for this cell's CATD entry; when it is empty
        /// or the file is missing, ImportMetadata skips that search.
        /// </summary>
        private string m_catalog = string.Empty;
        private string m_cellName = string.Empty;
        private string m_agency = string.Empty;
        /// <summary>
        /// Compared against "EN" and "ER": any other value makes ImportMetadata return an empty
        /// collection, and "ER" also makes GetMetadataXML_SDRA load a companion file's metadata.
        /// </summary>
        private string m_profile = string.Empty;
        /// <summary>
        /// Folder of the S57 file; GetMetadataXML_SDRA uses it with the cell name to locate the
        /// companion file for an "ER" profile.
        /// </summary>
        private string m_dir = string.Empty;
        #endregion Private members

        /// <summary>
        /// When empty, the conditional log calls in ImportMetadata are skipped.
        /// </summary>
        private string m_logPath = string.Empty;

        #region Constructors

        /// <summary>
        /// Leaves the file name empty and m_br null. The S57FileName setter opens no stream, so
        /// ImportMetadata works after setting a name because it opens its own reader, but Import
        /// reads m_br directly and needs a stream that this constructor does not open.
        /// </summary>
        public S57Reader()
        {
            this.m_utf8 = new UTF8Encoding();
        }

        public S57Reader(string s57Filename)
        {
            // Assigning through the property first fills the derived fields; the stream is then
            // opened only if the file exists, otherwise m_br stays null.
            this.S57FileName = s57Filename;
            this.m_utf8 = new UTF8Encoding();

            if (File.Exists(m_s57Filename))
            {
                m_br = new BinaryReader(File.OpenRead(m_s57Filename));
            }
        }

        public S57Reader(string s57Filename, string catFileName)
        {
            this.S57FileName = s57Filename;
            // Must run after the S57FileName setter: the setter derives a catalog name from the
            // S57 file, and this assignment then replaces it with the name passed in; swapping the
            // two lines would let the derived name win.
            this.m_catalog = catFileName;
            this.m_utf8 = new UTF8Encoding();

            if (File.Exists(m_s57Filename))
            {
                m_br = new BinaryReader(File.OpenRead(m_s57Filename));
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Set or get the S57 file name. When setting the name it initilizes all 
        /// the global variables
        /// </summary>
        public string S57FileName
        {
            // Stores the name even when no such file exists.
            set
            {
                this.m_s57Filename = value;

                // The derived fields are refreshed only for an existing file; for a missing one
                // they keep whatever they held before, so a reader given a new, missing name still
                // reports the previous cell, agency and profile.
                if (File.Exists(m_s57Filename))
                {
                    // init members
                    m_catalog = S57ReaderUtilities.GetCatlogFileName(m_s57Filename);
                    m_cellName = S57ReaderUtilities.GetCellName(m_s57Filename);
                    // Takes the cell name set on the line above, so these two lines must stay in
                    // this order.
                    m_agency = S57ReaderUtilities.GetAgency(m_cellName);
                    m_profile = S57ReaderUtilities.GetProfile(m_s57Filename);
                    m_dir = S57ReaderUtilities.GetDirectoryName(m_s57Filename);
                }
            }
            get { return this.m_s57Filename; }
        }

        /// <summary>
        /// Get Cell name
        /// </summary>
        public string CellName
        {
            get
            {
                return m_cellName;
            }
        }

        /// <summary>
        /// Get Agency
        /// </summary>
        public string Agency
        {
            get
            {
                return m_agency;
            }
        }

        /// <summary>
        /// Get Profile
        /// </summary>
        public string Profile
        {
            get
            {
                return m_profile;
            }
        }


        /// <summary>
        /// Set the log file path
        /// </summary>
        public string LogPath
        {
            // Write-only; a non-empty path turns on the detailed logging in ImportMetadata.
            set
            {
                this.m_logPath = value;
            }
        }
        #endregion Properties

        #region Public methods

        /// <summary>
        /// close BinaryReader
        /// </summary>
        public void Close()
        {
            // Closes the stream but leaves m_br referring to the closed reader instead of setting
            // it to null.
            if (m_br != null)
            {
                m_br.Close();
            }
        }

        /// <summary>
        /// Fills metaColl with the DSSI, DSID and DSPM meta objects of the file and, when a catalog
        /// is known, the CATD entry that names this cell. A missing file or a profile other than
        /// "EN" or "ER" gives an empty collection. Records are visited one after another from
        /// offset 0, each leader giving the length to jump to the next, and the walk stops at the
        /// first vector record. Any failure inside is logged and rethrown as a plain Exception with
        /// a fixed message.
        /// </summary>
        public void ImportMetadata(out S57MetaCollection metaColl)
        {
            // Both header lines go to the log only when a log path was set.
            if (m_logPath.Length > 0)
            {
                LogHandler.WriteLogLine2(m_logPath, m_s57Filename, ""); // empty line
                LogHandler.WriteLogLine(m_logPath, "IMPORT METADATA", ""); // empty line   
            }

            // Assigned before any check so callers always get a collection; because an out
            // parameter refers to the caller's own variable, entries added before a later
            // exception stay visible to the caller.
            metaColl = new S57MetaCollection();

            if (m_s57Filename.Length == 0 || !File.Exists(m_s57Filename))
            {
                return;
            }

            // only if profile ENC or ERS
            if (m_profile != "EN" && m_profile != "ER")
            {
                // Any profile other than "EN" or "ER" ends here with the empty collection, before
                // the file is opened.
                return;
            }

            // Records whether this call opened the reader, so that only a reader opened here is
            // closed and cleared on the way out.
            bool doReopen = false;

            if (m_br == null)
            {
                m_br = new BinaryReader(File.OpenRead(m_s57Filename));
                doReopen = true;
            }

            // Upper bound for the record walk below.
            long streamLength = m_br.BaseStream.Length;

            try
            {
                Leader leader;
                long len;
                // The record at offset 0 is read first. Its leader gives the base address of the
                // field area, and the directory fills the bytes between the 24-byte leader and
                // that address; a base address of 120, for example, means a 96-byte directory.
                Leader leadDSID = GetLeader(0);
                int lenDirectory = (int)leadDSID.BaseAddressOfFieldArea - 24;
                GetDirectory(lenDirectory);
                // Rereads the leader at offset 0 for its record length. For a 500-byte record with
                // base address 120 the field area is 380 long, and len (500) is also the offset
                // where the second record starts.
                GetRecordLength(0, out len);
                int lenFieldArea = (int)len - (int)leadDSID.BaseAddressOfFieldArea;
                m_br.BaseStream.Position = leadDSID.BaseAddressOfFieldArea;
                // ReadChars decodes through the reader's encoding, so lenFieldArea counts
                // characters rather than bytes. The text is kept as dataDSID and handed to
                // CreateDSPMObject inside the loop.
                char[] DSIDContent = m_br.ReadChars(lenFieldArea);
                string dataDSID = new string(DSIDContent, 0, DSIDContent.Length);

                // The walk starts at the second record, right after the first one.
                long ptr = len; // pointer to DSSI, DSPM, VRID or FRID
                while (ptr < streamLength)
                {
                    leader = GetLeader(ptr);
                    // A zero or negative length would never move ptr forward, so the walk is
                    // stopped with an exception instead.
                    if (leader.RecordLength <= 0)
                    {
                        throw new InvalidDataException("Invalid record length");
                    }
                    // The same leader arithmetic as for the first record: directory length is the
                    // base address minus the 24 leader bytes, and GetDirectory reads it from the
                    // position GetLeader left just after the leader.
                    int lenDirToDSPM = (int)leader.BaseAddressOfFieldArea - 24;
                    Directory dir = GetDirectory(lenDirToDSPM);
                    // After GetDirectory the stream sits at the start of this record's field area.
                    // The field positions stored in the directory are offsets from here, and
                    // ReadData adds them to drPos.
                    long drPos = m_br.BaseStream.Position; // di directory file, current position

                    // The tag tests are independent ifs over the whole directory text, so one
                    // record whose directory names several of these tags yields several meta
                    // objects.
                    if (dir.DirectoryString.Contains("DSSI"))
                    {
                        if (m_logPath.Length > 0)
                        {
                            LogHandler.WriteLogLine2NoDate(m_logPath, "Read DSSI", "");
                        }
                        // The widths of the directory entry parts come from this record's own
                        // leader entry map, so each record is parsed with its own sizes.
                        byte[] dataDSSI = ReadData("DSSI", drPos, dir.DirectoryString,
                                                            leader.LeaderEntryMap.SizeOfFieldLenght,
                                                            leader.LeaderEntryMap.SizeOfFieldPosition);
                        S57MetaDSSI meta = BuildMetaObjects.CreateDSSIObject(dataDSSI);
                        // The collection key is the tag; GetMetadataXML_SDRA and Import look
                        // entries up again by these names through GetByName.
                        metaColl.Add("DSSI", meta);

                        if (m_logPath.Length > 0)
                        {
                            LogHandler.WriteLogLineNoDate(m_logPath, "AALL=", meta.AALL.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "DSTR=", meta.DSTR.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "NALL=", meta.NALL.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "NOCN=", meta.NOCN.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "NOCR=", meta.NOCR.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "NOED=", meta.NOED.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "NOFA=", meta.NOFA.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "NOGR=", meta.NOGR.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "NOIN=", meta.NOIN.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "NOLR=", meta.NOLR.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "NOMR=", meta.NOMR.ToString());
                        }
                    }
                    if (dir.DirectoryString.Contains("DSID"))
                    {
                        if (m_logPath.Length > 0)
                        {
                            LogHandler.WriteLogLine2NoDate(m_logPath, "Read DSID", "");
                        }
                        byte[] dataDSIDField = ReadData("DSID", drPos, dir.DirectoryString,
                                                           leader.LeaderEntryMap.SizeOfFieldLenght,
                                                           leader.LeaderEntryMap.SizeOfFieldPosition);

                        S57MetaDSID meta = BuildMetaObjects.CreateDSIDObject(dataDSIDField);
                        metaColl.Add("DSID", meta);

                        if (m_logPath.Length > 0)
                        {
                            LogHandler.WriteLogLineNoDate(m_logPath, "AGEN=", meta.AGEN.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "COMT=", meta.COMT.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "DSNM=", meta.DSNM.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "EDTN=", meta.EDTN.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "EXPP=", meta.EXPP.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "INTU=", meta.INTU.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "ISDT=", meta.ISDT.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "PRED=", meta.PRED.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "PROF=", meta.PROF.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "PRSP=", meta.PRSP.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "PSDN=", meta.PSDN.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "RCID=", meta.RCID.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "RCNM=", meta.RCNM.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "STED=", meta.STED.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "UADT=", meta.UADT.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "UPDN=", meta.UPDN.ToString());
                        }
                    }
                    if (dir.DirectoryString.Contains("DSPM"))
                    {
                        if (m_logPath.Length > 0)
                        {
                            LogHandler.WriteLogLine2NoDate(m_logPath, "Read DSPM", "");
                        }
                        byte[] dataDSPM = ReadData("DSPM", drPos, dir.DirectoryString,
                                                           leader.LeaderEntryMap.SizeOfFieldLenght,
                                                           leader.LeaderEntryMap.SizeOfFieldPosition);

                        // DSPM decoding also receives dataDSID, the field-area text of the record
                        // at offset 0, so that read must happen before the loop.
                        S57MetaDSPM meta = BuildMetaObjects.CreateDSPMObject(dataDSPM, dataDSID);
                        metaColl.Add("DSPM", meta);

                        if (m_logPath.Length > 0)
                        {
                            LogHandler.WriteLogLineNoDate(m_logPath, "COMF=", meta.COMF.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "COMT=", meta.COMT.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "COUN=", meta.COUN.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "CSCL=", meta.CSCL.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "DUNI=", meta.DUNI.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "HDAT=", meta.HDAT.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "HUNI=", meta.HUNI.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "PUNI=", meta.PUNI.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "RCID=", meta.RCID.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "RCNM=", meta.RCNM.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "SDAT=", meta.SDAT.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "SOMF=", meta.SOMF.ToString());
                            LogHandler.WriteLogLineNoDate(m_logPath, "VDAT=", meta.VDAT.ToString());
                        }
                    }
                    // The metadata tests above run before this check, so the record holding VRID
                    // is still searched for metadata tags before the walk ends; records after it
                    // are never read.
                    if (dir.DirectoryString.Contains("VRID"))
                    {
                        break;
                    }
                    // Moves to the next record's leader; ptr is an absolute file offset built from
                    // the sum of record lengths.
                    ptr += leader.RecordLength;
                }

                // A reader opened by this call is closed before the catalog search, which uses its
                // own reader; the finally block below closes it again and clears the field.
                if (doReopen)
                {
                    m_br.Close();
                }

                // read CATD record
                if (m_catalog.Length > 0 && File.Exists(m_catalog))
                {
                    // A second reader on the catalog file; its constructor runs the S57FileName
                    // setter for that path, so its derived fields describe the catalog, not this
                    // cell.
                    S57Reader s57Reader = new S57Reader(m_catalog);
                    // As in the main walk, the search begins at the catalog's second record, at
                    // the offset equal to the first record's length.
                    s57Reader.GetRecordLength(0, out len);
                    ptr = len;
                    long streamLenCatalog = s57Reader.GetStreamLength();

                    while (ptr < streamLenCatalog)
                    {
                        leader = s57Reader.GetLeader(ptr);
                        if (leader.RecordLength <= 0)
                        {
                            throw new InvalidDataException("Invalid record length");
                        }
                        int lenDirToDSPM = (int)leader.BaseAddressOfFieldArea - 24;
                        Directory dir = s57Reader.GetDirectory(lenDirToDSPM);
                        // Start of this catalog record's field area, the base that the CATD field
                        // position is added to.
                        long currPos = s57Reader.GetCurrentPosition();

                        if (dir.DirectoryString.Contains("CATD"))
                        {
                            long pos;
                            int length;

                            // Uses the same directory parsing as ReadData, but the bounds check
                            // below is against the catalog's own length and the read goes through
                            // the catalog reader.
                            FieldPosAndLen(dir.DirectoryString, "CATD",
                                            leader.LeaderEntryMap.SizeOfFieldLenght,
                                            leader.LeaderEntryMap.SizeOfFieldPosition,
                                            out pos, out length);
                            if (pos < 0 || length < 0 || currPos + pos + length > streamLenCatalog)
                            {
                                throw new InvalidDataException("Invalid field position or length");
                            }
                            // Read as characters so the text can be searched for the cell name and
                            // also passed unchanged to CreateCATDObject.
                            char[] DSSIContent = s57Reader.ReadCharacters(currPos + pos, length);
                            string dataCATD = new string(DSSIContent, 0, DSSIContent.Length);

                            // Only the first CATD record whose text contains the cell name is
                            // added; the break ends the search, so later matches are ignored.
                            if (dataCATD.IndexOf(m_cellName) > -1)
                            {
                                S57MetaCATD meta = BuildMetaObjects.CreateCATDObject(DSSIContent);
                                metaColl.Add("CATD", meta);
                                break;
                            }
                        }
                        ptr += leader.RecordLength;
                    }
                    s57Reader.Close();
                }
            }
            catch (Exception ex)
            {
                // The full exception text is logged; the caller only gets a generic message with
                // no inner exception.
                LogHandler.WriteLogLine(m_logPath, "ERROR reading metadata", ex.ToString());

                throw new Exception("Error reading metadata. Check file format");
            }
            finally
            {
                // Runs on success and failure alike, so a reader opened by this call does not
                // outlive it and m_br is back to null, as it was on entry.
                if (doReopen)
                {
                    m_br.Close();
                    m_br = null;
                }
            }
        }

        /// <summary>
        /// Get XML string for SDRA
        /// </summary>
        /// <returns></returns>
        public string GetMetadataXML_SDRA()
        {
            // Builds the SDRA XML from this file's metadata and, for an "ER" profile, also from
            // the matching "EN" file in the same folder. Errors are shown in a message box and
            // swallowed, so when nothing was read the method returns this empty string instead of
            // throwing.
            string xmlMetadata = "";
            string update;
            S57MetaCollection MetaColl = new S57MetaCollection();
            S57MetaCollection MetaCollDS = new S57MetaCollection();

            try
            {
                // read metadata from ENC
                this.ImportMetadata(out MetaColl);
                // is it ERS ?
                if (this.m_profile == "ER") // it is ERS
                {
                    // Builds the companion file name from the folder and cell name; when it is
                    // empty or no such file exists, nothing is loaded and MetaCollDS stays empty.
                    string dsName = S57ReaderUtilities.GetENFileName(m_dir, m_cellName);
                    if (dsName.Length > 0 && File.Exists(dsName))
                    {
                        // read DS metadata to be stored next to the DSER ones
                        S57Reader s57rdrDS = new S57Reader(dsName);                        
                        // The companion file is read by its own reader, which is closed right
                        // after.
                        s57rdrDS.ImportMetadata(out MetaCollDS); // read EN file
                        s57rdrDS.Close();
                    }
                }
                // Closes the main reader if one is still held; ImportMetadata has already closed
                // and cleared any reader it opened itself.
                if (m_br != null)
                {
                    m_br.Close();
                }
            }
            catch (Exception ex)
            {

                // An error from either import is only displayed. Execution continues below with
                // whatever MetaColl holds, which can include entries added before the failure.
                MessageBox.Show(ex.Message);
            }

            if (MetaColl.Count > 0)
            {
                // Expects a DSID entry whenever the collection is non-empty.
                S57MetaDSID metaDSID = (S57MetaDSID)MetaColl.GetByName("DSID");
                // The update number is written as three digits with leading zeros: UPDN 7 gives
                // "007", 12 gives "012".
                update = string.Format("{0,3:000}", Convert.ToInt16(metaDSID.UPDN));
                // The companion collection is passed first and this file's collection second;
                // MetaCollDS is empty unless the profile was "ER" and the companion file was read.
                xmlMetadata = XMLExport.MetaToXML_SDRA(MetaCollDS, MetaColl, m_cellName, update);
            }

            return xmlMetadata;
        }

        #region import S57 data
        /// <summary>
        /// Import the s57 cell
        /// </summary>
        /// <param name="s57Cell"></param>
        public void Import(S57Cell s57Cell)
        {
            // initial values for AALL and NALL extended names. In case of missing DSSI field
            ushort aall = 1;   // Form-Preserving Character Subset
            // Fills s57Cell from the file in three passes: every record is first read into memory,
            // then vector (VRID) and feature (FRID) records become objects, and finally edges get
            // their end node coordinates and a map to the features that use them. AALL and NALL
            // start at 1 and are replaced by the DSSI values when the cell's metadata holds a DSSI
            // entry; both are passed to the record reader.
            ushort nall = 1;// Form-Preserving Character Subset                
            if (s57Cell.MetaObjects != null && s57Cell.MetaObjects.Count > 0 && s57Cell.MetaObjects.ContainsField("DSSI"))
            {
                S57MetaDSSI metadata = (S57MetaDSSI)s57Cell.MetaObjects.GetByName("DSSI");
                aall = metadata.AALL;
                nall = metadata.NALL;
            }

            // init members
            s57Cell.DctEdgeToFeatures = new Dictionary<S57Edge, List<FeatureObjID>>();
            // All result lists are replaced, so a second Import on the same cell discards the
            // earlier content instead of appending to it.
            s57Cell.S57Features = new List<S57Feature>();
            s57Cell.S57Edges = new List<S57Edge>();
            s57Cell.S57IsolatedNodes = new List<S57IsolatedNode>();
            s57Cell.S57IsolatedNodes3D = new List<S57IsolatedNode3D>();
            s57Cell.S57ConnectedNodes = new List<S57ConnectedNode>();

            long streamLength = m_br.BaseStream.Length;

            Dictionary<string, ISO8211Converter> convertDictionary = new Dictionary<string, ISO8211Converter>();
            // The record reader works on the shared m_br; the converter dictionary starts empty.
            ISO8211Reader isoReader = new ISO8211Reader(m_br, convertDictionary, aall, nall);
            // create iteratore sul reader;
            ISO8211RecordIterator isoIterator = new ISO8211RecordIterator(isoReader);
            int gr = 0;
            List<GeneralRecord> recordGrp = new List<GeneralRecord>();
            GeneralRecord genRecMEM;

            // Every record is read into recordGrp before any is interpreted, so nodes, edges and
            // features can appear in any order in the file.
            while (!isoIterator.ISO8211RecIterStructure.isDone)
            {
                // The record is added to the list before it is filled. The loop ends when the
                // iterator reports done or when DRNext returns false.
                genRecMEM = new GeneralRecord();
                recordGrp.Add(genRecMEM);
                isoIterator.GetRecord(genRecMEM);
                if (!isoIterator.DRNext())
                {
                    break;
                }
                gr++;
            }

            for (int i = 0; i < recordGrp.Count; i++)
            {
                GeneralRecord genRec = recordGrp[i];
                // Dispatch is by the label of the first field; records whose first field is
                // neither VRID nor FRID are ignored.
                switch (genRec.FieldList[0].Label)
                {
                    case "VRID":
                        // COMF and SOMF from the cell are the divisors that scale stored
                        // coordinates and sounding depths into doubles.
                        PopulateVector(genRec, s57Cell.S57IsolatedNodes, s57Cell.S57IsolatedNodes3D, s57Cell.S57ConnectedNodes, s57Cell.S57Edges, s57Cell.GetCOMF(), s57Cell.GetSOMF());
                        break;
                    case "FRID":
                        PopulateFeature(genRec, s57Cell.S57Features);
                        break;
                }
            }

            // **************************************************************************
            // Join the Feature to Object and assign the S57Edge association
            int count = 0;
            // Runs only after all records are parsed, so every connected node is already in the
            // list. Each edge gets its begin node coordinate inserted at index 0 and its end node
            // coordinate appended, so EdgeCoordinates runs from node to node with the SG2D points
            // in between.
            foreach (S57Edge s57Edge in s57Cell.S57Edges)
            {
                // List.Find returns null when no connected node has that RCID, and reading
                // NodeCoord below then throws, so every edge's node RCIDs must match a connected
                // node of this file.
                S57ConnectedNode s57CNodeBeg = s57Cell.S57ConnectedNodes.Find(s57cn => s57cn.RCID == s57Edge.BeginningNodeRCID);
                S57ConnectedNode s57CNodeEnd = s57Cell.S57ConnectedNodes.Find(s57cn => s57cn.RCID == s57Edge.EndNodeRCID);

                s57Edge.EdgeCoordinates.Insert(0, s57CNodeBeg.NodeCoord);
                s57Edge.EdgeCoordinates.Add(s57CNodeEnd.NodeCoord);
                count++;
            }

            // populate dictionary with all the Edges that the Features pass through
            List<FeatureObjID> lstEdges = null;
            // Every edge gets an entry, with an empty list when no feature references it.
            foreach (S57Edge s57Edge in s57Cell.S57Edges)
            {
                lstEdges = new List<FeatureObjID>();

                // Only features with PRIM 2 or 3 are matched, by the edge RCID being a key of
                // their pointer dictionary; all features are scanned once for each edge.
                List<S57Feature> findRes = s57Cell.S57Features.FindAll(delegate(S57Feature s57f)
                {
                    return
                        (s57f.PRIM == 3 || s57f.PRIM == 2) && s57f.FeatureToVectorPointers.Keys.Contains(s57Edge.RCID);
                });

                foreach (S57Feature s57Feat in findRes)
                {
                    // Each using feature is stored only by its object class and record id.
                    lstEdges.Add(new FeatureObjID(s57Feat.OBJL, s57Feat.RCID));
                }
                
                s57Cell.DctEdgeToFeatures.Add(s57Edge, lstEdges);
            }
            

            // **************************************************************************
            // build the cell envelope
            s57Cell.BuildCellEnvelope();
            // Envelope and data limits are computed last, once all edge geometry is complete.
            s57Cell.BuildDataLimits();
        }
         
        #endregion import S57 data
        #endregion Public members

        #region Support Public members

        /// <summary>
        /// Get current stream position
        /// </summary>
        /// <returns></returns>
        public long GetCurrentPosition()
        {
            // Position of the shared stream; the catalog search reads it right after GetDirectory
            // to get the start of a field area.
            return m_br.BaseStream.Position;
        }

        /// <summary>
        /// Get stream length
        /// </summary>
        /// <returns></returns>
        public long GetStreamLength()
        {
            return m_br.BaseStream.Length;
        }

        /// <summary>
        /// From a specific position on S57 get the Leaded and 
        /// all the entry parameters (5.2.3 plus 6.3)
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public Leader GetLeader(long pos)
        {
            // Parses the 24-byte leader at pos into a Leader. The numeric parts are decimal text
            // converted with Convert, so non-digit bytes there make Convert throw FormatException.
            // With a reader that was already open, the stream is left 24 bytes after pos, which is
            // where GetDirectory must start reading.
            Leader lead = new Leader();
            bool doReopen = false;

            if (m_br == null)
            {
                m_br = new BinaryReader(File.OpenRead(m_s57Filename));
                // A reader opened here is closed again before returning, so the stream position is
                // only left usable when m_br was already open.
                doReopen = true;
            }

            m_br.BaseStream.Position = pos;  //long for pos
            // If fewer than 24 bytes remain, ReadBytes returns a shorter array and the fixed
            // offsets below throw.
            byte[] reckLeadr = m_br.ReadBytes(24);

            // first 12 characters for 5.2.1.1
            lead.RecordLength = Convert.ToInt64(m_utf8.GetString(reckLeadr, 0, 5));
            lead.InterchangeLevel = m_utf8.GetString(reckLeadr, 5, 1);
            lead.LeaderIdentifier = m_utf8.GetString(reckLeadr, 6, 1);
            lead.ExtensionIndicator = m_utf8.GetString(reckLeadr, 7, 1);
            lead.VersionNumber = m_utf8.GetString(reckLeadr, 8, 1);
            lead.ApplicationIdentificator = m_utf8.GetString(reckLeadr, 9, 1);
            lead.FieldControlLength = m_utf8.GetString(reckLeadr, 10, 2);

            // next 12 characters for 5.2.1.2
            lead.BaseAddressOfFieldArea = Convert.ToInt64(m_utf8.GetString(reckLeadr, 12, 5));
            lead.ExtendedCharSetIndicator = m_utf8.GetString(reckLeadr, 17, 3);

            // last 4 characters for 6.3
            EntryMap leadEntryMap = new EntryMap();
            // The entry map sits in the last four bytes: byte 20 is the width of a directory
            // entry's length part, byte 21 the width of its position part and byte 23 the tag
            // width; byte 22 is not read.
            leadEntryMap.SizeOfFieldLenght = Convert.ToInt16(m_utf8.GetString(reckLeadr, 20, 1));
            leadEntryMap.SizeOfFieldPosition = Convert.ToInt16(m_utf8.GetString(reckLeadr, 21, 1));
            leadEntryMap.SizeOfFieldTag = Convert.ToInt16(m_utf8.GetString(reckLeadr, 23, 1));
            lead.LeaderEntryMap = leadEntryMap;

            if (doReopen)
            {
                m_br.Close();
                m_br = null;
            }

            return lead;
        }

        /// <summary>
        /// Read characters from a specific position
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public char[] ReadCharacters(long pos, int len)
        {
            // Seeks to pos and reads len characters decoded by the reader's encoding; the count is
            // in characters, which equals the byte count only for single-byte text.
            m_br.BaseStream.Position = pos;
            char[] buffChar = m_br.ReadChars(len);
            return buffChar;
        }
        #endregion Support Public members

        #region static members

        /// <summary>
        /// Return true if the file is ENCRYPTED. It assumes that the encryption is in
        /// the first 5.2.1 ISO structure
        /// </summary>
        public static bool IsEncrypted(string filename, out bool encrypt)
        {
            // Decides whether a cell file counts as encrypted, first from a sibling file name and
            // then from the leader. The return value only reports whether the check could be made;
            // the verdict is in encrypt, which starts false. ret becomes false only when opening
            // or parsing the leader throws.
            bool ret = true;
            encrypt = false; // ENC actually not crypted
            string nameFile = Path.GetFileName(filename);
            string dirCD = Path.GetDirectoryName(filename);
            string encryptedName = "";
            // The third character of the file name selects the sibling name; a name shorter than
            // three characters throws here, outside the try block.
            string version = nameFile.Substring(2, 1);
            int check;
            // first we try if the filename is string that indicates that the file is
            // encrypted (2s57 or 3s57)
            // e.g ES1G00NE.000 (crypted) -> ES1IG00NE.000 (not crypted)
            // the exchange set name must follow the rule: E.g. EeT1xxxx.yyy

            if (int.TryParse(version, out check)) // it is a number
            {
                encryptedName = nameFile.Remove(2, 1);
                switch (check)
                {
                    case 1: // assume that only crypted IH is set
                        encryptedName = encryptedName.Insert(2, "I");
                        break;
                    case 2: // assume that only crypted JH is set
                        encryptedName = encryptedName.Insert(2, "J");
                        break;
                    case 3: // assume that only crypted KH is set
                        encryptedName = encryptedName.Insert(2, "K");
                        break;
                    case 4: // assume that only crypted LH is set
                        encryptedName = encryptedName.Insert(2, "L");
                        break;
                    case 5: // assume that only crypted MH is set
                        encryptedName = encryptedName.Insert(2, "M");
                        break;
                    case 6: // assume that all crypted are set
                        encryptedName = encryptedName.Insert(2, "N");
                        break;
                    default:
                        break;
                }
            }

            // control if IT file with this version has been modified,
            // we assume that there are not more of one
            string[] names = System.IO.Directory.GetFiles(dirCD, encryptedName);

            // Exactly one matching file in the same folder marks the cell as encrypted; no match
            // or several matches fall through to the leader check.
            if (names.Length == 1)
            {
                encrypt = true;
            }
            else // encryptedName not found, read again
            {
                #region Use BinaryReader
                // The first 24 bytes are read with a local reader, separate from any instance
                // stream.
                try
                {
                    BinaryReader br = new BinaryReader(File.OpenRead(filename)); // long for pos
                    br.BaseStream.Position = 0;  //long for pos
                    byte[] reckLeadr = br.ReadBytes(24);
                    br.Close();

                    UTF8Encoding utf8 = new UTF8Encoding();
                    string strLeader = utf8.GetString(reckLeadr);

                    // first 12 characters for 5.2.1.1
                    string interchgLevel = utf8.GetString(reckLeadr, 5, 1);
                    string leaderIden = utf8.GetString(reckLeadr, 6, 1);
                    string extIndic = utf8.GetString(reckLeadr, 7, 1);
                    string verNum = utf8.GetString(reckLeadr, 8, 1);
                    string appIdentif = utf8.GetString(reckLeadr, 9, 1);
                    string fCLength = utf8.GetString(reckLeadr, 10, 2);

                    // we don't read 5.2.1.2
                    string exChSIndicator = utf8.GetString(reckLeadr, 17, 3);

                    // they must have expected value                    
                    if (interchgLevel != "3" ||
                        leaderIden != "L" ||
                        extIndic != "E" ||
                        verNum != "1" ||
                        appIdentif != " ")
                    {
                        // A leader whose interchange level is not 3, identifier not L, extension
                        // not E, version not 1 or application byte not blank marks the file
                        // encrypted; a leader matching all five leaves encrypt false.
                        encrypt = true;
                    }
                }
                catch (Exception)
                {
                    // A file that cannot be opened or is too short for the fixed offsets ends up
                    // here: ret becomes false and encrypt stays false.
                    ret = false;
                }
                #endregion Use BinaryReader
            }
            return ret;
        }                
        #endregion static members

        #region Private members

        /// <summary>
        /// Return the record length
        /// </summary>
        /// <param name="pos_leader"></param>
        /// <param name="len"></param>
        private void GetRecordLength(long pos_leader, out long len)
        {
            // Seeks to pos_leader and parses only the five record-length digits, like GetLeader;
            // the stream is left 24 bytes past pos_leader.
            m_br.BaseStream.Position = pos_leader;
            byte[] reckLeadr = m_br.ReadBytes(24);
            m_utf8.GetString(reckLeadr);

            len = Convert.ToInt64(m_utf8.GetString(reckLeadr, 0, 5));
        }

        /// <summary>
        /// returns the directory and number of fields
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        private Directory GetDirectory(int pos)
        {
            Directory dir = new Directory();
            // The parameter is a byte count, not an offset: that many bytes are read from the
            // current stream position, which must be right after a leader. The last byte is
            // dropped from the text, so a count of zero makes the length -1 and throws.
            byte[] buffer = m_br.ReadBytes(pos);
            dir.DirectoryString = m_utf8.GetString(buffer, 0, buffer.Length - 1);

            return dir;
        }

        /// <summary>
        /// Find the start position and the length of a field
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldPos"></param>
        /// <param name="fieldLen"></param>
        /// <returns>the position of the field inside the directory</returns>
        private static int FieldPosAndLen(string sDirectory, string fieldName,
                            int iDrLenFieldSize, int iDrPosFieldSize,
                            out long fieldPos, out int fieldLen)
        {
            fieldPos = -1;
            fieldLen = 0;

            // Finds the first occurrence of the tag anywhere in the directory text and slices the
            // entry that starts there: four tag characters, then the length digits, then the
            // position digits. Returns the match index, or -1 with fieldPos -1 and fieldLen 0 when
            // the tag is absent.
            int posField = sDirectory.IndexOf(fieldName);
            if (posField > -1)
            {
                string fieldTag;
                // With widths 3 and 4 the entry "DSSI1130045" gives fieldLen 113 and fieldPos 45,
                // an offset from the start of the field area. The tag width is fixed at four here,
                // not taken from the entry map.
                fieldTag = sDirectory.Substring(posField, iDrLenFieldSize + iDrPosFieldSize + 4);
                string strFieldLen = fieldTag.Substring(4, iDrLenFieldSize);
                string strFieldPos = fieldTag.Substring(4 + iDrLenFieldSize, iDrPosFieldSize);
                fieldPos = Convert.ToInt64(strFieldPos);
                fieldLen = Convert.ToInt32(strFieldLen);
            }
            return posField;
        }

        /// <summary>
        /// Find the start position and the length of a field, searching from a start position
        /// </summary>
        /// <param name="sDirectory"></param>
        /// <param name="fieldName"></param>
        /// <param name="iDrLenFieldSize"></param>
        /// <param name="iDrPosFieldSize"></param>
        /// <param name="fieldPos"></param>
        /// <param name="fieldLen"></param>
        /// <returns></returns>
        private static int FieldPosAndLen(string sDirectory, string fieldName, int startPos,
                            int iDrLenFieldSize, int iDrPosFieldSize,
                            out long fieldPos, out int fieldLen)
        {
            fieldPos = -1;
            fieldLen = 0;

            // Same parsing as the overload above, but the search starts at startPos, so repeated
            // tags can be stepped through by passing the previous match index plus one.
            int posField = sDirectory.IndexOf(fieldName, startPos);
            if (posField > -1)
            {
                string fieldTag;
                fieldTag = sDirectory.Substring(posField, iDrLenFieldSize + iDrPosFieldSize + 4);
                string strFieldLen = fieldTag.Substring(4, iDrLenFieldSize);
                string strFieldPos = fieldTag.Substring(4 + iDrLenFieldSize, iDrPosFieldSize);
                fieldPos = Convert.ToInt64(strFieldPos);
                fieldLen = Convert.ToInt32(strFieldLen);
            }
            return posField;
        }

        /// <summary>
        /// Read the bytes of a field
        /// </summary>
        /// <param name="fieldTag"></param>
        /// <param name="drPos"></param>
        /// <param name="sDirectory"></param>
        /// <param name="sizeOfFieldLen"></param>
        /// <param name="sizeOfFieldPos"></param>
        /// <returns></returns>
        private byte[] ReadData(string fieldTag, long drPos, string sDirectory,
                                                    short sizeOfFieldLen,short sizeOfFieldPos)
        {
            long fieldPos;
            int fieldLen;
            // Combines the directory lookup, a bounds check and a seek: the field is read from
            // drPos + fieldPos. With drPos 200 and the entry "DSSI1130045", 113 bytes are read
            // from offset 245.
            FieldPosAndLen(sDirectory, fieldTag,
                                        sizeOfFieldLen,
                                        sizeOfFieldPos,
                                        out fieldPos, out fieldLen);

            // A missing tag leaves fieldPos at -1 and fails here, as does a field that would run
            // past the end of the file, so callers get InvalidDataException instead of a short
            // read.
            if (fieldPos < 0 || fieldLen < 0 || drPos + fieldPos + fieldLen > m_br.BaseStream.Length)
            {
                throw new InvalidDataException("Invalid field position or length");
            }

            m_br.BaseStream.Position = drPos + fieldPos;
            byte[] buff = m_br.ReadBytes(fieldLen);

            return buff;
        }

        #region memory structure

        /// <summary>
        /// Populate the vector record lists
        /// </summary>
        /// <param name="genRec"></param>
        /// <param name="lstS57INode"></param>
        /// <param name="lstS57CNode"></param>
        /// <param name="lstS57Edge"></param>
        private static void PopulateVector(GeneralRecord genRec, List<S57IsolatedNode> lstS57INode,
                                                           List<S57IsolatedNode3D> lstS57INode3D,
                                                           List<S57ConnectedNode> lstS57CNode,
                                                           List<S57Edge> lstS57Edge,
                                                           double comf, double somf)
        {
            // Turns one vector record into nodes or an edge and appends them to the given lists.
            // The first field must be VRID, whose first four subfields are read by position as
            // RCNM, RCID, RVER and RUIN; fewer subfields throw. RCNM 110 gives isolated nodes, 120
            // connected nodes and 130 an edge; any other value adds nothing.
            List<GeneralField> lstGenFld = genRec.FieldList;
            GeneralField vridField = lstGenFld[0]; // mandatory
            List<GeneralSubfield> lstGenSubFld = vridField.SubfieldList;
            // no check for the fields, they are decodified Form-Preserving Character Subset
            GeneralSubfield rcnmSubField = lstGenSubFld[0]; // mandatory
            GeneralSubfield rcidSubField = lstGenSubFld[1]; // mandatory
            GeneralSubfield verSubField = lstGenSubFld[2]; // optional but present
            GeneralSubfield ruinSubField = lstGenSubFld[3]; // optional but present

            uint rcnm = Convert.ToUInt32(rcnmSubField.Value);
            uint rcid = Convert.ToUInt32(rcidSubField.Value);
            ushort rver = Convert.ToUInt16(verSubField.Value);
            byte ruin = Convert.ToByte(ruinSubField.Value);

            switch (rcnm)
            {
                case 110: // isolated node
                    List<PointCoordinates> soundings = new List<PointCoordinates>();
                    // Every field after VRID is checked; each SG2D field adds a 2-D isolated node
                    // and each SG3D field adds a sounding, so one record can yield several of
                    // either.
                    for (int i = 1; i < lstGenFld.Count; i++)
                    {
                        GeneralField genField = lstGenFld[i];
                        if (genField.Label == "SG2D") // 2-D horizontal coordinates, required
                        {
                            S57IsolatedNode s57iNode = CreateS57IN2D(rcid, genField, rver, ruin, comf);
                            // populate version record and updates
                            s57iNode.RVER = rver;
                            s57iNode.RUIN = ruin;
                            lstS57INode.Add(s57iNode);
                        }
                        else if (genField.Label == "SG3D") // 3-D vertical coordinates, conditional
                        {
                            // soundings have the SG3D field
                            S57IsolatedNode3D s57iNode3D = CreateS57IN3D(rcid, genField, rver, ruin, comf, somf);
                            // assign a unique RCID to the sounding 
                            s57iNode3D.SoundingRCID = (uint)(lstS57INode3D.Count + 1);
                            // the soundings of one record share its list, which the writer writes
                            soundings.Add(s57iNode3D.NodeCoord);
                            // SoundingRCID numbers soundings across the whole cell from 1 in the
                            // order they are added, because the list passed in is shared for the
                            // entire import. All soundings of one record share the same soundings
                            // list object, so once the loop ends each of them sees every point of
                            // its record.
                            s57iNode3D.NodeCoordCollection3D = soundings;
                            lstS57INode3D.Add(s57iNode3D);
                        }
                    }
                    break;
                case 120: // connected node
                    for (int i = 1; i < lstGenFld.Count; i++)
                    {
                        GeneralField genField = lstGenFld[i];
                        if (genField.Label == "SG2D") // 2-D horizontal coordinates, required
                        {
                            S57ConnectedNode s57Node = CreateS57CN(rcid, genField, rver, ruin, comf);
                            lstS57CNode.Add(s57Node);
                        }
                    }
                    break;
                case 130: // edge
                    // The node RCIDs stay 0 when the record has no VRPT pointer that sets them.
                    uint rcidCN1 = 0;
                    uint rcidCN2 = 0;
                    // Only the interior points are collected here; Import adds the two node
                    // coordinates at the ends later.
                    List<PointCoordinates> lstPntCoord = new List<PointCoordinates>();
                    S57Edge s57Edge = new S57Edge(rcid, rver, ruin);

                    for (int i = 1; i < lstGenFld.Count; i++)
                    {
                        GeneralField genField = lstGenFld[i];
                        if (genField.Label == "VRPT") // chained record, first occurrence, required
                        {
                            GetStartEncNodeRcid(ref rcidCN1, ref rcidCN2, genField);
                        }
                        else if (genField.Label == "SG2D") // 2-D horizontal coordinates, required
                        {
                            // Each SG2D field contributes one point, in field order.
                            PopulateCoordList(genField, lstPntCoord, comf);
                        }
                    }
                    s57Edge.BeginningNodeRCID = rcidCN1;
                    s57Edge.EndNodeRCID = rcidCN2;
                    s57Edge.EdgeCoordinates = lstPntCoord;
                    lstS57Edge.Add(s57Edge);
                    break;
            }
        }

        /// <summary>
        /// Get the beginning and end node RCIDs of an edge
        /// </summary>
        /// <param name="rcidCN1"></param>
        /// <param name="rcidCN2"></param>
        /// <param name="genField"></param>
        private static void GetStartEncNodeRcid(ref uint rcidCN1, ref uint rcidCN2, GeneralField genField)
        {
            // Walks the VRPT subfields in order: a NAME sets the pending RCID from the characters
            // after its first three, and the TOPI that follows decides where it goes, 1 to the
            // beginning node and any other value to the end node. Example: NAME "12017" then TOPI
            // 1 sets rcidCN1 to 17. A TOPI seen before any NAME assigns 0 or the previous
            // pointer's RCID.
            uint tempRcid = 0;

            List<GeneralSubfield> lstGenSub = genField.SubfieldList;
            for (int i = 0; i < lstGenSub.Count; i++)
            {
                switch (lstGenSub[i].Label)
                {
                    case "NAME":
                        string buff = lstGenSub[i].Value.ToString();
                        tempRcid = Convert.ToUInt32(buff.Substring(3));
                        break;
                    case "TOPI": // orientation of a start node:
                        uint orientation = Convert.ToUInt32(lstGenSub[i].Value);
                        if (orientation == 1)
                        {
                            rcidCN1 = tempRcid; // starting node connected to the beginning of the 
                        }
                        else
                        {
                            rcidCN2 = tempRcid; // finishing node connected to the end of the 
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Create a S57IsolatedNode with 3D coordinates. It is used for soundings
        /// </summary>
        /// <param name="intRCID"></param>
        /// <param name="genField"></param>
        /// <param name="rver"></param>
        /// <param name="ruin"></param>
        /// <param name="comf"></param>
        /// <param name="somf"></param>
        /// <returns></returns>
        private static S57IsolatedNode3D CreateS57IN3D(uint intRCID, GeneralField genField, ushort rver, byte ruin, double comf, double somf)
        {
            // Subfields are matched by label, so their order does not matter and a missing label
            // leaves that coordinate at its default. Horizontal values are divided by comf and the
            // depth by somf: with comf 1000 a YCOO of 52345 becomes 52.345, and with somf 10 a
            // VE3D of 125 becomes 12.5.
            S57IsolatedNode3D s57IN = new S57IsolatedNode3D(intRCID, rver, ruin);
            PointCoordinates pntCoord = new PointCoordinates();

            List<GeneralSubfield> lstGenSubFld = genField.SubfieldList;
            for (int i = 0; i < lstGenSubFld.Count; i++)
            {
                switch (lstGenSubFld[i].Label)
                {
                    case "YCOO":
                        pntCoord.y = Convert.ToDouble(lstGenSubFld[i].Value) / comf; ;
                        break;
                    case "XCOO":
                        pntCoord.x = Convert.ToDouble(lstGenSubFld[i].Value) / comf;
                        break;
                    case "VE3D":
                        pntCoord.z = Convert.ToDouble(lstGenSubFld[i].Value) / somf;
                        break;
                }
            }
            s57IN.NodeCoord = pntCoord;

            return s57IN;
        }

        /// <summary>
        /// Create a S57IsolatedNode with 2D coordinates
        /// </summary>
        /// <param name="intRCID"></param>
        /// <param name="genField"></param>
        /// <param name="rver"></param>
        /// <param name="ruin"></param>
        /// <param name="comf"></param>
        /// <returns></returns>
        private static S57IsolatedNode CreateS57IN2D(uint intRCID, GeneralField genField,ushort rver,byte ruin,double comf)
        {
            // Same label matching and comf division as the 3-D version, without a depth.
            S57IsolatedNode s57IN = new S57IsolatedNode(intRCID, rver, ruin);
            //int to double
            PointCoordinates pntCoord = new PointCoordinates();

            List<GeneralSubfield> lstGenSubFld = genField.SubfieldList;
            for (int i = 0; i < lstGenSubFld.Count; i++)
            {
                switch (lstGenSubFld[i].Label)
                {
                    case "YCOO":
                        pntCoord.y = Convert.ToDouble(lstGenSubFld[i].Value)/ comf;;
                        break;
                    case "XCOO":
                        pntCoord.x = Convert.ToDouble(lstGenSubFld[i].Value) / comf;
                        break;
                }
            }
            s57IN.NodeCoord = pntCoord;
            
            return s57IN;           
        }

        /// <summary>
        /// Create a connected node
        /// </summary>
        /// <param name="intRCID"></param>
        /// <param name="genField"></param>
        /// <param name="rver"></param>
        /// <param name="ruin"></param>
        /// <param name="comf"></param>
        /// <returns></returns>
        private static S57ConnectedNode CreateS57CN(uint intRCID, GeneralField genField, ushort rver, byte ruin, double comf)
        {
            // Identical coordinate decoding to CreateS57IN2D, producing a connected node that
            // Import later looks up by RCID for edge end points.
            S57ConnectedNode s57CN = new S57ConnectedNode(intRCID, rver,ruin);
            //int to double
            PointCoordinates pntCoord = new PointCoordinates();

            List<GeneralSubfield> lstGenSubFld = genField.SubfieldList;
            for (int i = 0; i < lstGenSubFld.Count; i++)
            {
                switch (lstGenSubFld[i].Label)
                {
                    case "YCOO":
                        pntCoord.y = Convert.ToDouble(lstGenSubFld[i].Value) / comf; ;
                        break;
                    case "XCOO":
                        pntCoord.x = Convert.ToDouble(lstGenSubFld[i].Value) / comf;
                        break;
                }
            }
            s57CN.NodeCoord = pntCoord;
            
            return s57CN;
        }

        /// <summary>
        /// Add the 2D coordinates of a field to the coordinate list
        /// </summary>
        /// <param name="genField"></param>
        /// <param name="lstPntCoord"></param>
        /// <param name="comf"></param>
        private static void PopulateCoordList(GeneralField genField, List<PointCoordinates> lstPntCoord, double comf)
        {
            // Builds one point from a single SG2D field and appends it, so list order follows the
            // order in which fields are visited.
            List<GeneralSubfield> lstGenSubFld = genField.SubfieldList;
            //int to double
            PointCoordinates pntCoord = new PointCoordinates();
            for (int i = 0; i < lstGenSubFld.Count; i++)
            {
                switch (lstGenSubFld[i].Label)
                {
                    case "YCOO":
                        pntCoord.y = Convert.ToDouble(lstGenSubFld[i].Value) / comf;
                        break;
                    case "XCOO":
                        pntCoord.x = Convert.ToDouble(lstGenSubFld[i].Value) / comf;
                        break;
                }
            }
            lstPntCoord.Add(pntCoord);
        }

        /// <summary>
        /// Create a feature from a feature record
        /// </summary>
        /// <param name="genRec"></param>
        /// <param name="lstS57Feat"></param>
        private static void PopulateFeature(GeneralRecord genRec, List<S57Feature> lstS57Feat)
        {
            // Builds one feature from a feature record and appends it in every case, even when
            // fields are missing. FSPT fields become spatial pointers; every other field is
            // scanned for known subfield labels, so the identifiers and the ATTL attributes all
            // land on the same object.
            S57Feature s57Feat = new S57Feature();
            uint intFSPT_NAME = 0;
            byte bytFSPT_NAME_RCNM=0; // this property is actually not used but it indentifys the feature or the spatial fields
            // One pointer object is created for the whole record, and each FSPT field's subfields
            // overwrite its values.
            FeatureToSpatialPointer objFeature2Spatial = new FeatureToSpatialPointer()
            {
                mask=0,
                ornt=0,
                usag=0
            };

            List<GeneralField> lstGenFld = genRec.FieldList;
            for (int i = 0; i < lstGenFld.Count; i++)
            {
                GeneralField genField = lstGenFld[i];
                List<GeneralSubfield> lstGenSub = genField.SubfieldList;

                if (genField.Label == "FSPT") // feature to spatial record pointer
                {
                    for (int j = 0; j < lstGenSub.Count; j++)
                    {
                        switch (lstGenSub[j].Label)
                        {
                            case "NAME":
                                {
                                    string strFSPT_NAME = lstGenSub[j].Value.ToString();
                                    // NAME is split into its first three characters, taken as the
                                    // record name, and the rest, taken as the RCID: "13042" gives
                                    // 130 and 42.
                                    intFSPT_NAME = Convert.ToUInt32(strFSPT_NAME.Substring(3));
                                    bytFSPT_NAME_RCNM = Convert.ToByte(strFSPT_NAME.Substring(0, 3));
                                }
                                break;
                            case "ORNT":
                                objFeature2Spatial.ornt = Convert.ToByte(lstGenSub[j].Value);
                                break;
                            case "USAG":
                                objFeature2Spatial.usag = Convert.ToByte(lstGenSub[j].Value);
                                break;
                            case "MASK":
                                objFeature2Spatial.mask = Convert.ToByte(lstGenSub[j].Value);
                                break;
                        }
                    }
                    // PRIM is set when the field holding it is visited, so this test only sees it
                    // if that field comes before FSPT in the record. A point feature keeps just
                    // one node reference, the last one read.
                    if (s57Feat.PRIM == 1) // point feature
                    {
                        s57Feat.NodeName = bytFSPT_NAME_RCNM;
                        s57Feat.NodeRCID = intFSPT_NAME;
                    }
                    else
                    {
                        // Both collections are created together on the first pointer of a
                        // non-point feature, so they stay in step.
                        if (s57Feat.EdgeRCIDs == null)
                        {
                            s57Feat.EdgeRCIDs = new List<uint>();
                            s57Feat.FeatureToVectorPointers = new Dictionary<uint,FeatureToSpatialPointer>();
                        }
                        // Dictionary.Add on the next line throws ArgumentException when the same
                        // RCID is pointed to twice, so each edge may appear only once per feature.
                        s57Feat.EdgeRCIDs.Add(intFSPT_NAME);
                        s57Feat.FeatureToVectorPointers.Add(intFSPT_NAME, objFeature2Spatial);
                    }
                }
                else
                {
                    for (int j = 0; j < lstGenSub.Count; j++)
                    {
                        switch (lstGenSub[j].Label)
                        {
                            case "RCID":
                                // These unboxing casts need the subfield value boxed as exactly
                                // uint; any other boxed type throws InvalidCastException, unlike
                                // the Convert calls used for the byte fields.
                                s57Feat.RCID = (uint)lstGenSub[j].Value;
                                break;
                            case "PRIM":
                                s57Feat.PRIM = Convert.ToByte(lstGenSub[j].Value);
                                break;
                            case "RVER":
                                s57Feat.RVER = Convert.ToByte(lstGenSub[j].Value);
                                break;
                            case "RUIN":
                                s57Feat.RUIN = Convert.ToByte(lstGenSub[j].Value);
                                break;
                            case "GRUP":
                                s57Feat.GRUP = Convert.ToByte(lstGenSub[j].Value);
                                break;
                            case "FIDN":
                                s57Feat.FIDN = (uint)lstGenSub[j].Value;
                                break;
                            case "FIDS":
                                s57Feat.FIDS = (uint)lstGenSub[j].Value;
                                break;
                            case "AGEN":
                                s57Feat.AGEN = (uint)lstGenSub[j].Value;
                                break;
                            case "OBJL":
                                s57Feat.OBJL = (uint)lstGenSub[j].Value;
                                break;
                            case "ATTL":
                                if (s57Feat.AttrDictionary == null)
                                    s57Feat.AttrDictionary = new Dictionary<uint, string>();
                                if (lstGenSub[j].Value != null)
                                {
                                    // The attribute value is taken from the next subfield, so each
                                    // ATTL must be followed by its value subfield. A null code
                                    // skips the pair, and a repeated code makes Dictionary.Add
                                    // throw.
                                    string value = lstGenSub[j + 1].Value.ToString().Trim();
                                    s57Feat.AttrDictionary.Add((uint)lstGenSub[j].Value, value);
                                }
                                break;
                        }
                    }
                }
            }
            lstS57Feat.Add(s57Feat);
        }
        #endregion memory structure

        #endregion Private members
    }
}
