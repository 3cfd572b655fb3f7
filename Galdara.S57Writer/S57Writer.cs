/*
 * Writes an S-57 data set as an ISO 8211 file, record by record from S57Objects, and a catalogue
 * that lists that file and the .txt and .tif files beside it, each with a CRC-32 checksum. A
 * caller first sets the metadata collection and the COMF and SOMF scale factors. It then calls
 * Create8211Writer to open the file and write the DDR, followed by WriteGeneralRecords and the
 * Write methods for nodes, edges, features and collections. Each of those builds GeneralRecord
 * objects through the Insert_ and Add helpers and hands them to the shared m_writer.
 * CloseFileStream must close the data set before CreateCatalogue, which reuses m_fileStream for
 * the catalogue and reads the data set back to checksum it. Most public steps catch their
 * exceptions and return either S57CNV_SUCCESS as text or an error code with the exception text.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Galdara.ISO8211;
using Galdara.S57Objects;
using Galdara.DotNetRoutines;
namespace Galdara.S57Writer
{
    public class S57Writer
    {
        public const int multipleFact = 10000000;
        /// <summary>
        /// The value 10 does two jobs below: it is the zero-pad width of the RCID text in every
        /// NAME subfield built here, and it is the RCNM byte of the DSID field. Changing it changes
        /// both.
        /// </summary>
        public const int soundMultFact = 10;

        /// <summary>
        /// Holds the CRC generator bits. crc_check rebuilds it from PolyCoefficients at the start
        /// of each call and crc_calc reads it, so crc_calc only gives meaningful results after
        /// crc_check has set it.
        /// </summary>
        private uint Polynomial;
        //S57_metadata_collection object contains all the metadata required for S57 data writing
        private S57MetaCollection			m_s57Meta = null;

        /// <summary>
        /// Set to the output file name by Create8211Writer, or through DataSetName. It is used as
        /// the ISO 8211 file ID, as the DSNM subfield, and as the data set entry that
        /// CreateCatalogue checksums and lists.
        /// </summary>
        private string						m_dataSetName;

        /// <summary>
        /// Exponents of the CRC generator polynomial. The builder loops stop before the last entry,
        /// 32, whose term is the implicit top bit of a 32-bit register. The other entries each set
        /// bit 31 minus the exponent, which yields 0xEDB88320, the bit-reversed polynomial of the
        /// common CRC-32.
        /// </summary>
        int[] PolyCoefficients = { 0, 1, 2, 4, 5, 7, 8, 10, 11, 12, 16, 22, 23, 26, 32 };

        /// <summary>
        /// Created by Create8211Writer and shared by WriteGeneralRecords and every Write method for
        /// spatial and feature records. If it is still null, those methods fail with a caught
        /// exception and return their error code.
        /// </summary>
        private ISO8211Writer				m_writer = null;
        /// <summary>
        /// Holds whichever file is open at the moment: the data set after Create8211Writer, or the
        /// catalogue after CreateCatalogue. CreateFileStream replaces it without closing the old
        /// stream, and CloseFileStream closes only the current one.
        /// </summary>
        private FileStream					m_fileStream = null;

        private string						m_cellName = null;
        /// <summary>
        /// Set by Create8211Writer to the data set's directory; WritePicDocs copies files into it.
        /// </summary>
        private string						m_outDirectory = null;
        private string						m_outFileName = null;

        /// <summary>
        /// Passed as the first argument to every LogHandler call in this class.
        /// </summary>
        private string                      m_logPath = null;
        private string						m_logPathDatErr = null;

        //Used for Vector Files (COMF, SOMF) are used to replace the S57 default 1000
        private double                      m_comf = 1.0;
        private double						m_somf = 1.0;

        /// <summary>
        /// Constructor
        /// </summary>
        public S57Writer()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="comf"></param>
        /// <param name="somf"></param>
        public S57Writer(double comf, double somf)
        {
            // No check is made on the factors; a COMF of 0 would write every YCOO and XCOO as 0.
            // These values should match the COMF and SOMF in the DSPM metadata, because
            // Build_DSGR_record writes those and not these fields.
            m_comf = comf;
            m_somf = somf;
        }

        /// <summary>
        /// Log for debugging
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="obj"></param>
        public void WriteLog(string str1, Object obj)
        {
            Galdara.DotNetRoutines.LogHandler.WriteLogLine2(m_logPath, str1, obj);
        }

        /// <summary>
        /// Create Catalogue file
        /// </summary>
        /// <param name="outFilename"></param>
        /// <returns></returns>
        public string CreateCatalogue(string outFilename)
        {
            Galdara.DotNetRoutines.LogHandler.WriteLogLine2(m_logPath, "Write Catalogue: ", "");
            // The result starts as the success code in text form and is replaced by an error code
            // on failure. Callers compare it with S57CNV_SUCCESS.ToString().
            string success = S57CONVERTERERRORS.S57CNV_SUCCESS.ToString();
            try
            {
                if (File.Exists(outFilename))
                {
                    File.Delete(outFilename);
                }
                // CreateFileStream replaces m_fileStream, so the data set stream must already be
                // closed through CloseFileStream. Otherwise its handle stays open, and the CRC of
                // the data set below throws, because CRC opens the file with FileShare.None.
                CreateFileStream(outFilename);
                ISO8211StreamWriter streamWriter = new ISO8211StreamWriter(m_fileStream);
                
                
                ArrayList catalogueStructureList = S57Structure.CatalogueStructure();
                string fileID = "S57 (Catalogue File)";
                // Uses the catalogue structure with the file ID above. The 0 and 1 sit in the
                // positions where Create8211Writer passes the update flag and NALL.
                ISO8211Writer writer = new ISO8211Writer(streamWriter, fileID, catalogueStructureList, 0, 1);
                if (!writer.Success())
                {
                    // Concatenating the enum with text yields the code's name followed by a
                    // newline and a context word.
                    success = S57CONVERTERERRORS.S57CNV_CREATE_ISO8211WRITER_ERR + "\nCatalogue";
                    return success;
                }
                // The DDR must be in place before any AddRecord call, so a failure ends the method
                // here.
                if (!writer.AddDDR())
                {
                    success = S57CONVERTERERRORS.S57CNV_ADD_DDR_ERR + "\nWriting Catalogue";
                    return success;
                }
                // Each record starts as an empty GeneralRecord; the Build_CATD methods append one
                // CATD field to it.
                GeneralRecord genRec = new GeneralRecord();
                // Record 1 describes the catalogue itself. Its FILE is the fixed text CATALOG.031
                // whatever outFilename is, its IMPL is ASC and its CRCS is empty.
                Build_CATD_record(genRec, "CATALOG.031", "ASC", 1);
                writer.AddRecord(genRec);

                ulong crc = 0;
                System.IO.FileInfo fInfo = new System.IO.FileInfo(outFilename);
                String newCellDirectory = fInfo.DirectoryName;
                // The data set path is rebuilt from the catalogue's directory and m_dataSetName,
                // joined with a backslash. For a catalogue at C:\out\CATALOG.031 and a data set
                // named CELL.000, this gives C:\out\CELL.000, so both files must share one
                // directory.
                String dsn = newCellDirectory + "\\" + m_dataSetName;
                // A read failure inside crc_check yields a CRC of 0, which is then written. A
                // failure to open the file throws and ends the method in the catch below.
                crc = CRC(dsn);
                // The bounding box comes from the CATD metadata entry, so m_s57Meta must hold one.
                // WLON and ELON go in as the x range, and SLAT and NLAT as the y range.
                S57MetaCATD metaCATD = (S57MetaCATD)m_s57Meta.GetByName("CATD");
                GeneralRecord dataSetGenRec = new GeneralRecord();
                Build_CATD_ExchgDataSet_record(dataSetGenRec, crc, metaCATD.WLON, metaCATD.ELON,
                    metaCATD.SLAT, metaCATD.NLAT, m_dataSetName, 2);
                writer.AddRecord(dataSetGenRec);
                // Record numbers 1 and 2 are taken, so extra files start at 3. With two .txt files
                // and one .tif, the records get 3, 4 and 5.
                int recnum = 3;
                // make CATD record for each file in the directory
                foreach (String file in System.IO.Directory.GetFiles(newCellDirectory, "*.txt"))
                {
                    FileInfo fiFile = new System.IO.FileInfo(file);
                    string fileName = fiFile.Name;
                    // A .txt or .tif file held open elsewhere makes CRC throw, which stops the
                    // scan and returns the catalogue error.
                    crc = CRC(file);
                    GeneralRecord fileGenRec = new GeneralRecord();
                    Build_CATD_File_record(fileGenRec, crc, fileName, "TXT", recnum++);
                    writer.AddRecord(fileGenRec);
                }
                foreach (String file in System.IO.Directory.GetFiles(newCellDirectory, "*.tif"))
                {
                    crc = CRC(file);
                    GeneralRecord fileGenRec = new GeneralRecord();
                    Build_CATD_File_record(fileGenRec, crc, Path.GetFileName(file), "TIF", recnum++);
                    writer.AddRecord(fileGenRec);
                }
            }
            catch (Exception ex)
            {
                // Records added before the exception stay in the catalogue stream, which is still
                // open and is closed by the caller through CloseFileStream.
                success = S57CONVERTERERRORS.S57CNV_CREATE_CAT_ERR.ToString() + "\r\n" + ex.ToString();
                Galdara.DotNetRoutines.LogHandler.WriteLogLine(m_logPath, "CreateCatalogue", success);
            }
            // Reached after the catch as well, so this log line alone does not mean success; only
            // the returned string tells.
            Galdara.DotNetRoutines.LogHandler.WriteLogLine2(m_logPath, "Catalogue OK ", "");
            return success;
        }

        /// <summary>
        /// Write Picture Documents
        /// </summary>
        /// <param name="alPicDocNames"></param>
        /// <returns></returns>
        public string WritePicDocs(List<string> alPicDocNames)
        {
            // Here success is an empty string, not S57CNV_SUCCESS, so callers test for empty text
            // when checking this method.
            string success = "";
            try
            {
                // The target directory is m_outDirectory, which only Create8211Writer sets, so
                // that call must come first.
                for (int i = 0; i < alPicDocNames.Count; i++)
                {
                    // A missing source file is logged and skipped. An exception from a copy ends
                    // the loop, and files already copied stay in place.
                    if (File.Exists(alPicDocNames[i]))
                    {
                        System.IO.FileInfo fInfo = new FileInfo(alPicDocNames[i]);
                        // The third argument overwrites any file of the same name already in the
                        // output directory.
                        File.Copy(alPicDocNames[i], m_outDirectory + "\\" + fInfo.Name, true);
                    }
                    else
                    {
                        Galdara.DotNetRoutines.LogHandler.WriteLogLine(m_logPath, alPicDocNames[i], "does not exist");
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // The COMException catch gives the same result as the general catch below it. It
                // must come first because COMException derives from Exception. The same pair
                // appears in the Write methods.
                success = S57CONVERTERERRORS.S57CNV_WRITE_PICDOCS_ERR.ToString() + "\r\n" + ex.ToString();
                Galdara.DotNetRoutines.LogHandler.WriteLogLine(m_logPath, "WritePicDocs", success);

            }
            catch (Exception ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_PICDOCS_ERR.ToString() + "\r\n" + ex.ToString();
                Galdara.DotNetRoutines.LogHandler.WriteLogLine(m_logPath, "WritePicDocs", success);
            }
            return success;

        }

        /// <summary>
        /// Close the S57 File Stream
        /// </summary>
        /// <returns></returns>
        public string CloseFileStream()
        {
            string success = S57CONVERTERERRORS.S57CNV_SUCCESS.ToString();
            Galdara.DotNetRoutines.LogHandler.WriteLogLine2(m_logPath, "CloseFileStream", "");
            try
            {
                // Closes whichever stream CreateFileStream opened last. If none was opened, the
                // null reference is caught and reported as an error. Closing an already closed
                // FileStream again does not throw.
                m_fileStream.Close();
            }
            catch (Exception ex)
            {
                success = S57CONVERTERERRORS.S57CNV_CLOSEFILESTREAM_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine(m_logPath, "CloseFileStream", success);
            }
            LogHandler.WriteLogLine(m_logPath, "CloseFileStream done", "");
            return success;
        }

        /// <summary>
        /// Creates ISO8211 writer
        /// </summary>
        /// <param name="outFilename"></param>
        /// <returns>A string. Success indicated by constant S57CNV_SUCCESS from S57 constants file.</returns>
        public string Create8211Writer(string outFilename)
        {
            string success = S57CONVERTERERRORS.S57CNV_SUCCESS.ToString();

            try
            {
                // The directory part becomes m_outDirectory; the name part, including its
                // extension, becomes m_dataSetName.
                FileInfo fInfo = new FileInfo(outFilename);
                m_dataSetName = fInfo.Name;
                m_outDirectory = fInfo.DirectoryName;

                // Missing output directories, including missing parents, are created before the
                // file is opened.
                if (!System.IO.Directory.Exists(this.m_outDirectory))
                {
                    System.IO.Directory.CreateDirectory(this.m_outDirectory);
                }
                if (File.Exists(outFilename))
                {
                    File.Delete(outFilename);
                }
                Galdara.DotNetRoutines.LogHandler.WriteLogLine2(m_logPath, "Create 8211 Writer", outFilename);
                // On failure, the error text from CreateFileStream is logged and returned
                // unchanged.
                success = CreateFileStream(outFilename);
                if (success != S57CONVERTERERRORS.S57CNV_SUCCESS.ToString())
                {
                    Galdara.DotNetRoutines.LogHandler.WriteLogLine(m_logPath, "Create8211Writer", success);
                    return success;
                }
                ISO8211StreamWriter streamWriter = new ISO8211StreamWriter(m_fileStream);
                ArrayList structureList = null;
                // Both casts need m_s57Meta, set through the S57MetaCollection property, to hold
                // DSID and DSSI entries of these types. Otherwise the exception is caught below.
                S57MetaDSID s57MetaDSID = (S57MetaDSID)m_s57Meta.GetByName("DSID");
                S57MetaDSSI s57MetaDSSI = (S57MetaDSSI)m_s57Meta.GetByName("DSSI");

                // UPDN 0 selects ENStructure and passes 0; any other number, for example 3,
                // selects ERStructure and passes 1. WriteGeneralRecords makes the same test to
                // decide whether a DSPM record follows, so both must see the same UPDN.
                if (Convert.ToInt32(s57MetaDSID.UPDN) == 0)
                {
                    structureList = S57Structure.ENStructure(s57MetaDSID.AGEN);
                    // NALL from DSSI is converted to Int16 for the writer; the same value is
                    // written as the NALL byte of the DSSI field.
                    m_writer = new ISO8211Writer(streamWriter, m_dataSetName, structureList, 0, Convert.ToInt16(s57MetaDSSI.NALL));
                }
                else
                {
                    structureList = S57Structure.ERStructure(s57MetaDSID.AGEN);
                    m_writer = new ISO8211Writer(streamWriter, m_dataSetName, structureList, 1, Convert.ToInt16(s57MetaDSSI.NALL));
                }
                if (!m_writer.Success())
                {
                    success = S57CONVERTERERRORS.S57CNV_CREATE_ISO8211WRITER_ERR.ToString();
                    Galdara.DotNetRoutines.LogHandler.WriteLogLine(m_logPath, "Create8211Writer", success);
                    return success;
                }
                Galdara.DotNetRoutines.LogHandler.WriteLogLine(m_logPath, "Create DDR","");
                // The DDR must be written before WriteGeneralRecords adds the DSID and DSSI
                // record.
                if (!m_writer.AddDDR())
                {
                    success = S57CONVERTERERRORS.S57CNV_ADD_DDR_ERR.ToString();
                    Galdara.DotNetRoutines.LogHandler.WriteLogLine(m_logPath, "Create8211Writer", success);
                    return success;
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                success = S57CONVERTERERRORS.S57CNV_CREATE_ISO8211WRITER_ERR.ToString() + "\r\n" + ex.ToString();
                Galdara.DotNetRoutines.LogHandler.WriteLogLine(m_logPath, "Create8211Writer", success);
            }
            catch (Exception ex)
            {
                success = S57CONVERTERERRORS.S57CNV_CREATE_ISO8211WRITER_ERR.ToString() + "\r\n" + ex.ToString();
                Galdara.DotNetRoutines.LogHandler.WriteLogLine(m_logPath, "Create8211Writer", success);
            }
            return success;
        }

        /// <summary>
        /// Write General Records - DSID, DSSI are compulsory records and must be written first before any other records
        /// </summary>
        /// <param name="s57MetaColl"></param>
        /// <param name="countMeta"></param>
        /// <param name="countCollections"></param>
        /// <param name="countFE"></param>
        /// <param name="countVI"></param>
        /// <param name="countVC"></param>
        /// <param name="countVE"></param>
        /// <returns></returns>
        public string WriteGeneralRecords(S57MetaCollection s57MetaColl, uint countMeta, uint countCollections, uint countFE, uint countVI, uint countVC, uint countVE)
        {
            LogHandler.WriteLogLine(m_logPath, "Writing general records: ", "");
            string success = S57CONVERTERERRORS.S57CNV_SUCCESS.ToString();

            try
            {
                GeneralRecord genRec = new GeneralRecord();
                // The counts reach Build_DSGI_record by position: countMeta becomes NOMR,
                // countCollections NOLR, countFE NOGR, countVI NOIN, countVC NOCN and countVE
                // NOED. The caller's totals should match the records it goes on to write.
                Build_DSGI_record(genRec, s57MetaColl, this.m_dataSetName, countMeta, countCollections, countFE, countVI, countVC, countVE);
                m_writer.AddRecord(genRec);
                // DSID is read from the collection passed in, while Create8211Writer read it from
                // m_s57Meta. Both need the same UPDN so that the DSPM record appears exactly when
                // the ENStructure branch was chosen.
                S57MetaDSID s57MetaDSID = (S57MetaDSID)s57MetaColl.GetByName("DSID");
                if (Convert.ToInt32(s57MetaDSID.UPDN) == 0)
                {
                    GeneralRecord dspmGenRec = new GeneralRecord();
                    // DSPM is written only for UPDN 0, as the record right after the DSID and DSSI
                    // record.
                    Build_DSGR_record(dspmGenRec, s57MetaColl);
                    m_writer.AddRecord(dspmGenRec);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_GENERAL_RECORDS_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath, "WriteGenaralRecords", success);
            }
            catch (Exception ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_GENERAL_RECORDS_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath, "WriteGenaralRecords", success);
            }
            return success;
        }

        /// <summary>
        /// Write isolated nodes
        /// </summary>
        /// <param name="alINodes"></param>
        /// <returns></returns>
        public virtual string WriteIsolatedNodes(List<S57IsolatedNode> alINodes)
        {
            LogHandler.WriteLogLine(m_logPath,"Writing isolated nodes: ", "");
            string success = S57CONVERTERERRORS.S57CNV_SUCCESS.ToString();

            try
            {
                S57Node s57Node = null;
                for (int i = 0; i < alINodes.Count; i++)
                {
                    // Isolated nodes are handled as S57Node, so Insert_node_record and any
                    // override see only the base type. A failure stops the loop, and records
                    // already added stay in the writer.
                    s57Node = alINodes[i];
                    GeneralRecord genRec = new GeneralRecord();
                    Insert_node_record(genRec, s57Node);
                    m_writer.AddRecord(genRec);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_S57NODES_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath,"WriteIsolatedNodes",success);
            }
            catch (Exception ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_S57NODES_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath, "WriteIsolatedNodes", success);
            }
            return success;
        }

        /// <summary>
        /// Write 3D isolated nodes
        /// </summary>
        /// <param name="alINodes"></param>
        /// <returns></returns>
        public virtual string WriteIsolatedNodes_3D(List<S57IsolatedNode3D> alINodes)
        {
            LogHandler.WriteLogLine(m_logPath,"Writing 3D isolated nodes: ", "");
            string success = S57CONVERTERERRORS.S57CNV_SUCCESS.ToString();

            try
            {
                S57IsolatedNode3D s57Node = null;
                for (int i = 0; i < alINodes.Count; i++)
                {
                    s57Node = alINodes[i];
                    // the soundings of one record share its coordinate list: write the record once
                    if (alINodes.FindIndex(n => n.RCID == s57Node.RCID) < i)
                        continue;
                    // FindIndex returns the first position holding the same RCID, so only that
                    // first node is written. For RCIDs 5, 5 and 7, positions 0 and 2 are written
                    // and position 1 is skipped, along with its attributes. The search makes the
                    // loop quadratic in the list length.
                    GeneralRecord genRec = new GeneralRecord();
                    Insert_3D_node_record(genRec, s57Node);
                    m_writer.AddRecord(genRec);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_S57NODES_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath,"WriteIsolatedNodes",success);
            }
            catch (Exception ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_S57NODES_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath,"WriteIsolatedNodes",success);
            }
            return success;
        }

        /// <summary>
        /// Write isolated features - 0D
        /// </summary>
        /// <param name="lstS57Features"></param>
        /// <returns></returns>
        public virtual string WriteFeatures_0D(List<S57Feature> lstS57Features)
        {
            LogHandler.WriteLogLine(m_logPath,"Writing isolated features: ", "");
            string success = S57CONVERTERERRORS.S57CNV_SUCCESS.ToString();

            try
            {
                GeneralRecord genRec = null;
                for (int i = 0; i < lstS57Features.Count; i++)
                {
                    genRec = new GeneralRecord();
                    // Each point feature goes through Insert_pfeature_record, which gives it a
                    // single node pointer.
                    Insert_pfeature_record(genRec, lstS57Features[i]);
                    m_writer.AddRecord(genRec);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_S57FEATURES_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath,"WriteIsolatedFeatures",success);
            }
            catch (Exception ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_S57FEATURES_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath,"WriteIsolatedFeatures", success);
            }
            return success;
        }

        /// <summary>
        /// Write Connected nodes - 1D Edges
        /// </summary>
        /// <param name="alCNodes"></param>
        /// <returns></returns>
        public virtual string WriteConnectedNodes(List<S57ConnectedNode> alCNodes)
        {
            LogHandler.WriteLogLine(m_logPath,"Writing connected nodes: ", "");
            string success = S57CONVERTERERRORS.S57CNV_SUCCESS.ToString();

            try
            {
                GeneralRecord genRec = null;
                for (int i = 0; i < alCNodes.Count; i++)
                {
                    genRec = new GeneralRecord();
                    // Connected nodes use the same record layout as isolated nodes.
                    Insert_node_record(genRec, alCNodes[i]);
                    m_writer.AddRecord(genRec);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_S57NODES_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath,"WriteConnectedNodes",success);
            }
            catch (Exception ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_S57NODES_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath,"WriteConnectedNodes",success);
            }
            return success;
        }

        /// <summary>
        /// Write Edges
        /// </summary>
        /// <param name="lstS57Edges"></param>
        /// <returns></returns>
        public virtual string WriteEdges(List<S57Edge> lstS57Edges)
        {
            LogHandler.WriteLogLine(m_logPath, "Writing Edges: ", "");
            string success = S57CONVERTERERRORS.S57CNV_SUCCESS.ToString();
            try
            {
                GeneralRecord genRec = null;
                for (int i = 0; i < lstS57Edges.Count; i++)
                {
                    genRec = new GeneralRecord();
                    this.Insert_edge_record(genRec, lstS57Edges[i]);
                    m_writer.AddRecord(genRec);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_S57EDGES_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath,"WriteEdges",success);
            }
            catch (Exception ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_S57EDGES_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath,"WriteEdges",success);
            }
            return success;
        }

        /// <summary>
        /// Write 1D & 2D Features
        /// </summary>
        /// <param name="lstS57Features"></param>
        /// <returns></returns>
        public virtual string WriteFeatures_1D2D(List<S57Feature> lstS57Features)
        {
            LogHandler.WriteLogLine(m_logPath, "Writing Features: ", "");
            string success = S57CONVERTERERRORS.S57CNV_SUCCESS.ToString();

            try
            {
                for (int i = 0; i < lstS57Features.Count; i++)
                {
                    GeneralRecord genRec = new GeneralRecord();
                    // A feature whose EdgeRCIDs holds an ID missing from FeatureToVectorPointers
                    // throws KeyNotFoundException in Insert_afeature_record. That ends this loop,
                    // and later features are not written.
                    Insert_afeature_record(genRec, lstS57Features[i]);
                    m_writer.AddRecord(genRec);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_S57FEATURES_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath,"WriteFeatures",success);
            }
            catch (Exception ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_S57FEATURES_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath,"WriteFeatures",success);
            }
            return success;
        }

        /// <summary>
        /// Write Collections
        /// </summary>
        /// <param name="alCollections"></param>
        /// <returns></returns>
        public virtual string WriteCollections(List<S57Feature> alCollections)
        {
            string success = S57CONVERTERERRORS.S57CNV_SUCCESS.ToString();

            try
            {
                S57Feature s57Aggregate = null;
                for (int i = 0; i < alCollections.Count; i++)
                {
                    s57Aggregate = alCollections[i];
                    GeneralRecord genRec = new GeneralRecord();
                    // A feature with an empty LNAMAggr list gets no fields from
                    // Insert_collection_record, and that empty GeneralRecord is still passed to
                    // AddRecord.
                    Insert_collection_record(genRec, s57Aggregate);
                    m_writer.AddRecord(genRec);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_S57AGGR_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath, "WriteCollections", success);
            }
            catch (Exception ex)
            {
                success = S57CONVERTERERRORS.S57CNV_WRITE_S57AGGR_ERR.ToString() + "\r\n" + ex.ToString();
                LogHandler.WriteLogLine2(m_logPath,"WriteCollections",success);
            }
            return success;
        }



        /// <summary>
        /// Creates file stream
        /// </summary>
        /// <param name="outFilename"></param>
        /// <returns></returns>
        public string CreateFileStream(string outFilename)
        {
            string success = S57CONVERTERERRORS.S57CNV_SUCCESS.ToString();
            try
            {
                // FileMode.Create makes a new file or truncates an existing one, opened for
                // reading and writing. The previous m_fileStream is replaced without being closed,
                // and on failure the field keeps its old value.
                m_fileStream = new FileStream(outFilename,FileMode.Create, FileAccess.ReadWrite);
            }
            catch (System.Exception ex)
            {
                success = S57CONVERTERERRORS.S57CNV_CREATEFILESTREAM_ERR.ToString() + "\r\n" + ex.ToString();
            }
            return success;
        }

        /// <summary>
        /// Property for Cell name
        /// </summary>
        public string CellName
        {
            get { return this.m_cellName; }
            set { m_cellName = value; }
        }

        /// <summary>
        /// Property for output file name
        /// </summary>
        public string S57OutFilename
        {
            get { return m_outFileName; }
            set { m_outFileName = value; }
        }

        /// <summary>
        /// Property for LogPath
        /// </summary>
        public string LogPath
        {
            get { return m_logPath; }
            set { m_logPath = value; }
        }

        /// <summary>
        /// Property for Log Path for CU Data Errors
        /// </summary>
        public string LogPathDatErr
        {
            get { return m_logPathDatErr; }
            set { m_logPathDatErr = value; }
        }

        /// <summary>
        /// Property for ISO8211Writer
        /// </summary>
        public ISO8211Writer Iso8211Writer
        {
            get { return m_writer; }
            // Replacing the writer here redirects every later record; Create8211Writer overwrites
            // it.
            set { m_writer = value; }
        }

        /// <summary>
        /// Property for data set name
        /// </summary>
        public string DataSetName
        {
            // Create8211Writer overwrites this with the output file name.
            set { m_dataSetName = value; }
            get { return m_dataSetName; }
        }

        /// <summary>
        /// Property for s57 metadata
        /// </summary>
        public S57MetaCollection S57MetaCollection
        {
            // Write-only. It must be set before Create8211Writer or CreateCatalogue, which read
            // the DSID, DSSI and CATD entries from it.
            set { m_s57Meta = value; }
        }

        /// <summary>
        /// Property for COMF
        /// </summary>
        public double COMF
        {
            get { return m_comf; }
            set { m_comf = value; }
        }

        /// <summary>
        /// Property for SOMF
        /// </summary>
        public double SOMF
        {
            get { return m_somf; }
            set { m_somf = value; }
        }

		/// <summary>
		/// Feeds the low 8 bits of data into accum one bit at a time, least significant first. When
		/// the incoming bit differs from the register's low bit, the register shifts right and is
		/// XORed with Polynomial; otherwise it only shifts. Bits above the eighth are never
		/// reached.
		/// </summary>
		private uint crc_calc(ushort data, uint accum)
		{
			//	Performs a CRC calculation the data byte and returns the result
			int bitNum;
			for (bitNum = 8; bitNum > 0; --bitNum)
			{
				if(((data ^ accum)&0x01)==0x01)
				{
					accum = (accum>>1)^Polynomial;
				}
				else
				{
					accum = accum >> 1;
				}
				data =(ushort)(data>>1);
			}
			//calculated using polynomial coefficients
			return accum;
		}

		/// <summary>
		/// Reads characters until a zero character and folds each code into the CRC. If the stream
		/// ends first, ReadChar throws, the exception is logged and crc_num stays 0. The int result
		/// is 0 on every path; the checksum comes through crc_num.
		/// </summary>
		private int crc_check(BinaryReader binReader,out uint crc_num)
		{
			crc_num = 0;
			int bytesRead = 0;
			int one = 0;
			uint holder=0;
			uint holder_init=0;
			// The register starts as all ones and is XORed with all ones again at the end, as in
			// the usual CRC-32.
			holder = ~holder_init;
			Polynomial = 0;
			try
			{
				for (bytesRead=0;bytesRead < PolyCoefficients.Length -1;bytesRead++)
				{
					// Sets bit 31 minus k for each exponent k, which reverses the polynomial to
					// suit the right-shifting register in crc_calc.
					Polynomial |= (Convert.ToUInt32(1L << (31 - PolyCoefficients[bytesRead])));
				}
				while ((one = binReader.ReadChar()) != 0)
				{
					bytesRead++;
					// ReadChar decodes with the reader's encoding, and crc_calc uses only the low
					// 8 bits of each character code.
					holder = crc_calc(Convert.ToUInt16(one),holder);
				}
				crc_num = holder^(~holder_init);
			}
			catch (System.Exception ex)	
			{
				Galdara.DotNetRoutines.LogHandler.WriteLogLine(m_logPath,"crc_check", ex.ToString());
			}
			return 0;
		}
		/// <summary>
		/// Reads the whole stream from its current position into one buffer and runs each byte
		/// through crc_calc. The nine ASCII bytes 123456789 give CBF43926, the usual CRC-32 check
		/// value. A file too large for one array throws; the exception is logged and crc_num stays
		/// 0.
		/// </summary>
		private int crc_check(FileStream fs,out uint crc_num)
		{
			crc_num = 0;
			long bytesRead = 0;

			uint holder=0;
			uint holder_init=0;
			holder = ~holder_init;
			Polynomial = 0;
			try
			{
				for (int i=0;i < PolyCoefficients.Length -1;i++)
				{
					Polynomial |= (Convert.ToUInt32(1L << (31 - PolyCoefficients[i])));
				}
				// The buffer is the full file length, so the whole file sits in memory at once.
				long fsLength = fs.Length;
				byte[] bytes = new byte[fsLength];
				fs.Read(bytes, 0, Convert.ToInt32(fsLength));
				for (int i=0;i < bytes.Length;i++)
				{
					holder = crc_calc(Convert.ToUInt16(bytes[i]),holder);
					bytesRead++;
				}
				// The final XOR inverts the register, so an empty file gives 0.
				crc_num = holder^(~holder_init);
			}
			catch (System.Exception ex)	
			{
				Galdara.DotNetRoutines.LogHandler.WriteLogLine(m_logPath,"crc_check", ex.ToString());
			}
			return 0;
		}
		/// <summary>
		/// Opens the file read-only with FileShare.None, so it throws when any other handle on the
		/// file is open, such as an unclosed m_fileStream; that exception reaches the caller. A
		/// read failure inside crc_check yields 0 instead.
		/// </summary>
		private uint CRC(string filename)
		{
			FileStream fs = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.None);
			uint crc = 0;
			crc_check(fs, out crc);
			fs.Close();
			return crc;
		}

		/// <summary>
		/// Each helper appends one subfield per call, so the call order in each Build_ or Insert_
		/// method sets the subfield order. That order must follow the field's format in the
		/// structure list the writer was created with.
		/// </summary>
		public static void AddSubfieldBUI8(GeneralField genField, string label, byte b)
		{
			GeneralSubfield objGenSubField = new GeneralSubfield();
			genField.SubfieldList.Add(objGenSubField);
			objGenSubField.Label = label;
			objGenSubField.SetBUI8(ref b);
		}
		/// <summary>
		/// No range check happens here; a uint above 65535 is passed to SetBUI16 as it is.
		/// </summary>
		public static void AddSubfieldBUI16(GeneralField genField, string label, uint val)
		{
			GeneralSubfield objGenSubField = new GeneralSubfield();
			genField.SubfieldList.Add(objGenSubField);
			objGenSubField.Label = label;
			objGenSubField.SetBUI16(ref val);
		}
		public static void AddSubfieldBUI32(GeneralField genField, string label, uint val)
		{
			GeneralSubfield objGenSubField = new GeneralSubfield();
			genField.SubfieldList.Add(objGenSubField);
			objGenSubField.Label = label;
			objGenSubField.SetBUI32(ref val);
		}
		public static void AddSubfieldBI8(GeneralField genField, string label, int val)
		{
			GeneralSubfield objGenSubField = new GeneralSubfield();
			genField.SubfieldList.Add(objGenSubField);
			objGenSubField.Label = label;
			objGenSubField.SetBI8(ref val);
		}
		public static void AddSubfieldBI16(GeneralField genField, string label, int val)
		{
			GeneralSubfield objGenSubField = new GeneralSubfield();
			genField.SubfieldList.Add(objGenSubField);
			objGenSubField.Label = label;
			objGenSubField.SetBI16(ref val);
		}
		public static void AddSubfieldBI32(GeneralField genField, string label, int val)
		{
			GeneralSubfield objGenSubField = new GeneralSubfield();
			genField.SubfieldList.Add(objGenSubField);
			objGenSubField.Label = label;
			objGenSubField.SetBI32(ref val);
		}
		/// <summary>
		/// The overload is chosen by the argument's compile-time type: text goes through SetA, int
		/// through SetI and double through SetR. So SLAT, written as empty text in
		/// Build_CATD_record and as a double in Build_CATD_ExchgDataSet_record, takes different
		/// setters.
		/// </summary>
		public static void AddSubfield(GeneralField genField, string label, string val)
		{
			GeneralSubfield objGenSubField = new GeneralSubfield();
			genField.SubfieldList.Add(objGenSubField);
			objGenSubField.Label = label;
			objGenSubField.SetA(ref val);
		}
		public static void AddSubfield(GeneralField genField, string label, int val)
		{
			GeneralSubfield objGenSubField = new GeneralSubfield();
			genField.SubfieldList.Add(objGenSubField);
			objGenSubField.Label = label;
			objGenSubField.SetI(ref val);
		}
		public static void AddSubfield(GeneralField genField, string label, double val)
		{
			GeneralSubfield objGenSubField = new GeneralSubfield();
			genField.SubfieldList.Add(objGenSubField);
			objGenSubField.Label = label;
			objGenSubField.SetR(ref val);
		}

        /// <summary>
        /// Build DataSet General Information Record
        /// </summary>
        /// <param name="genRec"></param>
        /// <param name="s57MetaColl"></param>
        /// <param name="dsnm"></param>
        /// <param name="nomr"></param>
        /// <param name="nolr"></param>
        /// <param name="nogr"></param>
        /// <param name="noin"></param>
        /// <param name="nocn"></param>
        /// <param name="noed"></param>
		private void Build_DSGI_record(GeneralRecord genRec, S57MetaCollection s57MetaColl, 
			string dsnm, uint nomr, uint nolr, uint nogr, uint noin, uint nocn, uint noed)
		{
            // Both metadata entries come from the collection passed to WriteGeneralRecords, not
            // from m_s57Meta.
            S57MetaDSSI s57MetaDSSI = (S57MetaDSSI)s57MetaColl.GetByName("DSSI");
            S57MetaDSID s57MetaDSID = (S57MetaDSID)s57MetaColl.GetByName("DSID");

			GeneralField genField1 = new GeneralField();
			genField1.Label = "DSID";
			// RCNM is the constant soundMultFact, which is 10, and RCID is fixed at 1.
			AddSubfieldBUI8(genField1, "RCNM", soundMultFact);
			AddSubfieldBUI32(genField1, "RCID", 1);
			// Convert.ToByte throws OverflowException for values outside 0 to 255, and
			// FormatException for text that is not a number. Either one ends WriteGeneralRecords
			// with its error code.
			AddSubfieldBUI8(genField1, "EXPP", Convert.ToByte(s57MetaDSID.EXPP));
			AddSubfieldBUI8(genField1, "INTU", Convert.ToByte(s57MetaDSID.INTU));
			AddSubfield(genField1, "DSNM", dsnm);
			AddSubfield(genField1, "EDTN", s57MetaDSID.EDTN.ToString());
            AddSubfield(genField1, "UPDN", s57MetaDSID.UPDN.ToString());
            AddSubfield(genField1, "UADT", s57MetaDSID.UADT.ToString());
            AddSubfield(genField1, "ISDT", s57MetaDSID.ISDT);
			// STED is the real number 3.1, written through SetR rather than taken from metadata.
			AddSubfield(genField1, "STED", 3.1);
			AddSubfieldBUI8(genField1, "PRSP", Convert.ToByte(s57MetaDSID.PRSP));
            AddSubfield(genField1, "PSDN", s57MetaDSID.PSDN);
            AddSubfield(genField1, "PRED", s57MetaDSID.PRED);
			AddSubfieldBUI8(genField1, "PROF", Convert.ToByte(s57MetaDSID.PROF));
			AddSubfieldBUI16(genField1, "AGEN", s57MetaDSID.AGEN);
            AddSubfield(genField1, "COMT", s57MetaDSID.COMT);
			genRec.FieldList.Add(genField1);

			GeneralField genField2 = new GeneralField();
			genField2.Label = "DSSI";
			AddSubfieldBUI8(genField2, "DSTR", Convert.ToByte(s57MetaDSSI.DSTR));
            AddSubfieldBUI8(genField2, "AALL", Convert.ToByte(s57MetaDSSI.AALL));
            AddSubfieldBUI8(genField2, "NALL", Convert.ToByte(s57MetaDSSI.NALL));
			AddSubfieldBUI32(genField2, "NOMR", nomr);
            // NOCR and NOFA are fixed at 0; the other counts come from the caller.
            AddSubfieldBUI32(genField2, "NOCR", 0);
            AddSubfieldBUI32(genField2, "NOGR", nogr);
            AddSubfieldBUI32(genField2, "NOLR", nolr);
            AddSubfieldBUI32(genField2, "NOIN", noin);
            AddSubfieldBUI32(genField2, "NOCN", nocn);
            AddSubfieldBUI32(genField2, "NOED", noed);
            AddSubfieldBUI32(genField2, "NOFA", 0);
			genRec.FieldList.Add(genField2);
		}

        /// <summary>
        /// Build DataSet Geographic Reference Record, this is for saving the projection and other parameters
        /// </summary>
        /// <param name="genRec"></param>
        /// <param name="s57MetaColl"></param>
		private void Build_DSGR_record(GeneralRecord genRec, S57MetaCollection s57MetaColl)
		{
            S57MetaDSPM s57MetaDSPM = (S57MetaDSPM)s57MetaColl.GetByName("DSPM");

			GeneralField genField1 = new GeneralField();
			genField1.Label = "DSPM";
			// DSPM uses RCNM 0x14, which is 20, and the fixed RCID 2.
			AddSubfieldBUI8(genField1, "RCNM", 0x14);
			AddSubfieldBUI32(genField1, "RCID", 2);
			AddSubfieldBUI8(genField1, "HDAT", Convert.ToByte(s57MetaDSPM.HDAT));
			AddSubfieldBUI8(genField1, "VDAT", Convert.ToByte(s57MetaDSPM.VDAT));
			AddSubfieldBUI8(genField1, "SDAT", Convert.ToByte(s57MetaDSPM.SDAT));
			AddSubfieldBUI32(genField1, "CSCL", s57MetaDSPM.CSCL);
            AddSubfieldBUI8(genField1, "DUNI", Convert.ToByte(s57MetaDSPM.DUNI));
            AddSubfieldBUI8(genField1, "HUNI", Convert.ToByte(s57MetaDSPM.HUNI));
            AddSubfieldBUI8(genField1, "PUNI", Convert.ToByte(s57MetaDSPM.PUNI));
            AddSubfieldBUI8(genField1, "COUN", Convert.ToByte(s57MetaDSPM.COUN));
			// COMF and SOMF here come from the DSPM metadata, while node and edge coordinates are
			// scaled by m_comf and m_somf, so the two must agree. With COMF 10000000, YCOO
			// 511234568 reads back as 51.1234568.
			AddSubfieldBUI32(genField1, "COMF", s57MetaDSPM.COMF);
			AddSubfieldBUI32(genField1, "SOMF", s57MetaDSPM.SOMF);
            AddSubfield(genField1, "COMT", s57MetaDSPM.COMT);
			genRec.FieldList.Add(genField1);
		}

        /// <summary>
        /// Insert node record
        /// </summary>
        /// <param name="genRec"></param>
        /// <param name="s57Node"></param>
		public virtual void Insert_node_record(GeneralRecord genRec, S57Node s57Node)
		{
			GeneralField genVRID_Field = new GeneralField();
			genVRID_Field.Label = "VRID";
			// RCNM and RVER come from the node, while RUIN is always the Insert instruction.
			AddSubfieldBUI8(genVRID_Field, "RCNM", s57Node.RCNM);
			AddSubfieldBUI32(genVRID_Field, "RCID", s57Node.RCID);
			AddSubfieldBUI16(genVRID_Field, "RVER", s57Node.RVER);
			AddSubfieldBUI8(genVRID_Field, "RUIN", Convert.ToByte(UpdateInstruction.Insert));
			genRec.FieldList.Add(genVRID_Field);

			// AddATTVField keeps only attribute codes from 400 to 499; a null dictionary adds no
			// ATTV field at all.
			if (s57Node.AttrDictionary != null)
			{
				AddATTVField(genRec, s57Node);
			}

			PointCoordinates TheCoord = s57Node.NodeCoord;
			GeneralField genField1 = new GeneralField();
            
			// HasZ picks either one SG3D field with a depth or one SG2D field without one; YCOO
			// precedes XCOO in both.
			if (s57Node.HasZ)
			{
				genField1.Label = "SG3D";
				// Coordinates are scaled by m_comf and rounded to Int32; for example,
				// y = 51.123456789 with comf 10000000 gives 511234568. Products above
				// about 2.1e9 overflow the cast. m_comf defaults to 1.0 when the parameterless
				// constructor is used.
				AddSubfieldBI32(genField1, "YCOO", (Int32)Math.Round(TheCoord.y * m_comf));
				AddSubfieldBI32(genField1, "XCOO", (Int32)Math.Round(TheCoord.x * m_comf));
				// Depths use m_somf (sounding factor) instead of m_comf; with somf 10, z = 12.37
				// becomes 124.
				AddSubfieldBI32(genField1, "VE3D", (Int32)Math.Round(TheCoord.z * m_somf));
			}
			else
			{
				genField1.Label = "SG2D";
				AddSubfieldBI32(genField1, "YCOO", (Int32)Math.Round(TheCoord.y * m_comf));
				AddSubfieldBI32(genField1, "XCOO", (Int32)Math.Round(TheCoord.x * m_comf));
			}
			genRec.FieldList.Add(genField1);
		}

        /// <summary>
        /// Insert 3D nodes
        /// </summary>
        /// <param name="genRec"></param>
        /// <param name="s57Node"></param>
		public virtual void Insert_3D_node_record(GeneralRecord genRec, S57IsolatedNode3D s57Node)
		{
			GeneralField genVRID_Field = new GeneralField();
			genVRID_Field.Label = "VRID";
			AddSubfieldBUI8(genVRID_Field,"RCNM", s57Node.RCNM);
			AddSubfieldBUI32(genVRID_Field,"RCID", s57Node.RCID);
			AddSubfieldBUI16(genVRID_Field,"RVER", s57Node.RVER);
			AddSubfieldBUI8(genVRID_Field, "RUIN", Convert.ToByte(UpdateInstruction.Insert));
			genRec.FieldList.Add(genVRID_Field);

			if (s57Node.AttrDictionary != null)
			{
				AddATTVField(genRec, s57Node);
			}

            // One SG3D field is added per coordinate, in list order. An empty list leaves only
            // VRID and any ATTV fields, and a null list throws and ends WriteIsolatedNodes_3D.
            List<PointCoordinates> alNodeCoords = s57Node.NodeCoordCollection3D;
			foreach (PointCoordinates TheCoord in alNodeCoords)
			{
				GeneralField genField1 = new GeneralField();
				genField1.Label = "SG3D";
				AddSubfieldBI32(genField1, "YCOO", (Int32)Math.Round(TheCoord.y * m_comf));
				AddSubfieldBI32(genField1, "XCOO", (Int32)Math.Round(TheCoord.x * m_comf));
				AddSubfieldBI32(genField1, "VE3D", (Int32)Math.Round(TheCoord.z * m_somf));
				genRec.FieldList.Add(genField1);
			}
		}

		/// <summary>
        /// Insert edge record
		/// </summary>
		/// <param name="genRec"></param>
		/// <param name="s57Edge"></param>
		public virtual void Insert_edge_record(GeneralRecord genRec, S57Edge s57Edge)
		{
            GeneralField genVRID_Field = new GeneralField();
			genVRID_Field.Label = "VRID";
            // RCNM comes from RecordName.Edge and RVER is fixed at 1, whereas nodes take both from
            // the object.
            AddSubfieldBUI8(genVRID_Field, "RCNM", Convert.ToByte(RecordName.Edge));
			AddSubfieldBUI32(genVRID_Field, "RCID", s57Edge.RCID);
			AddSubfieldBUI16(genVRID_Field, "RVER", 0x01);
            AddSubfieldBUI8(genVRID_Field, "RUIN", Convert.ToByte(UpdateInstruction.Insert));
			genRec.FieldList.Add(genVRID_Field);

			if (s57Edge.AttrDictionary != null)
			{
				AddATTVField(genRec, s57Edge);
			}

			GeneralField genVRPTField = new GeneralField();
			genVRPTField.Label = "VRPT";
			// NAME is text: the decimal value of RecordName.ConnectedNode followed by the node
			// RCID zero-padded to 10 digits, so RCID 42 contributes 0000000042. Every uint fits in
			// 10 digits, so the width is fixed.
			string name = Convert.ToString((Byte)RecordName.ConnectedNode) + s57Edge.BeginningNodeRCID.ToString().PadLeft(soundMultFact,'0');
			AddSubfield(genVRPTField, "NAME", name);
            AddSubfieldBUI8(genVRPTField, "ORNT", Convert.ToByte(Orientation.NotOriented));
            AddSubfieldBUI8(genVRPTField, "USAG", Convert.ToByte(UsageIndicator.NotUsageIndicator));
            AddSubfieldBUI8(genVRPTField, "TOPI", Convert.ToByte(TopologyIndicator.BeginningNode));
            AddSubfieldBUI8(genVRPTField, "MASK", Convert.ToByte(MaskIndicator.NoMask));
			genRec.FieldList.Add(genVRPTField);

			// The end-node pointer follows the beginning-node pointer, and each is marked by its
			// TOPI value.
			genVRPTField = new GeneralField();
			genVRPTField.Label = "VRPT";
			name = Convert.ToString((Byte)RecordName.ConnectedNode) + s57Edge.EndNodeRCID.ToString().PadLeft(soundMultFact,'0');
			AddSubfield(genVRPTField, "NAME", name);
            AddSubfieldBUI8(genVRPTField, "ORNT", Convert.ToByte(Orientation.NotOriented));
            AddSubfieldBUI8(genVRPTField, "USAG", Convert.ToByte(UsageIndicator.NotUsageIndicator));
            AddSubfieldBUI8(genVRPTField, "TOPI", Convert.ToByte(TopologyIndicator.EndNode));
            AddSubfieldBUI8(genVRPTField, "MASK", Convert.ToByte(MaskIndicator.NoMask));
			genRec.FieldList.Add(genVRPTField);

			// Edge vertices are written as SG2D only, so any z value is dropped. An empty list
			// adds no SG2D field, and a null list throws and ends WriteEdges.
			List<PointCoordinates> alEdgeCoords = s57Edge.EdgeCoordinates;
			
			for (int i = 0; i < alEdgeCoords.Count; i++)
			{
                PointCoordinates TheCoord = alEdgeCoords[i];

				GeneralField genSGField = new GeneralField();
				genSGField.Label = "SG2D";
				AddSubfieldBI32(genSGField, "YCOO", (Int32)Math.Round(TheCoord.y * m_comf));
				AddSubfieldBI32(genSGField, "XCOO", (Int32)Math.Round(TheCoord.x * m_comf));
				genRec.FieldList.Add(genSGField);
			}
		}

        /// <summary>
        /// Insert Point Features - 0D
        /// </summary>
        /// <param name="genRec"></param>
        /// <param name="s57Feature"></param>
		public virtual void Insert_pfeature_record(GeneralRecord genRec, S57Feature s57Feature)
		{
            // 01 FRID field
            AddFRIDField(genRec, s57Feature);

            // 02 FOID field
            AddFOIDField(genRec, s57Feature);

            // 03 ATTF field(s)
            if (s57Feature.AttrDictionary != null)
            {
                AddATTFField(genRec, s57Feature);
            }

            // 04 FSPT field. Will always have only one spatial pointer (the node RCID) for point features
			GeneralField genFSPTField = new GeneralField();
			genFSPTField.Label = "FSPT"; //Feature to spatial pointer field
			// NodeName becomes text through Convert.ToString, followed by the node RCID
			// zero-padded to 10 digits, as in the edge pointers.
			string name = Convert.ToString(s57Feature.NodeName) +
                s57Feature.NodeRCID.ToString().PadLeft(soundMultFact,'0');
			AddSubfield(genFSPTField, "NAME", name);
            AddSubfieldBUI8(genFSPTField, "ORNT", Convert.ToByte(Orientation.NotOriented));
            AddSubfieldBUI8(genFSPTField, "USAG", Convert.ToByte(UsageIndicator.NotUsageIndicator));
            AddSubfieldBUI8(genFSPTField, "MASK", Convert.ToByte(MaskIndicator.NoMask));
			genRec.FieldList.Add(genFSPTField);

			// LNAMSlaves must not be null, since its Count is read directly. Each entry becomes an
			// FFPT field with RIND Slave and an empty COMT.
			if (s57Feature.LNAMSlaves.Count > 0)
			{
				// write in the FFPT field for foreign 
                // key to simply connect masters to slaves
                for (int i = 0; i < s57Feature.LNAMSlaves.Count; i++)
				{
					GeneralField genFFPTField = new GeneralField();
					genFFPTField.Label = "FFPT";
					AddSubfield(genFFPTField, "LNAM", s57Feature.LNAMSlaves[i]);
                    AddSubfieldBUI8(genFFPTField, "RIND", Convert.ToByte(RelationshipIndicator.Slave));
					AddSubfield(genFFPTField, "COMT", "");
					genRec.FieldList.Add(genFFPTField);
				}
			}
		}

        /// <summary>
        /// Insert Line/Area Features - 1D/2D
        /// </summary>
        /// <param name="genRec"></param>
        /// <param name="s57Feature"></param>
		public virtual void Insert_afeature_record(GeneralRecord genRec, S57Feature s57Feature)
		{
            // 01 FRID field
            AddFRIDField(genRec, s57Feature);

            // 02 FOID field
            AddFOIDField(genRec, s57Feature);

            // 03 ATTF field(s)
            if (s57Feature.AttrDictionary != null)
            {
                AddATTFField(genRec, s57Feature);
            }

            // 04 FSPT field(s). Will always have 1 or more edge RCIDs 
            // for line / area features
			GeneralField genFSPTField = null;

            // Pointers are written in EdgeRCIDs order; the dictionary only supplies ORNT, USAG and
            // MASK for each edge. A missing key throws KeyNotFoundException and ends
            // WriteFeatures_1D2D.
            Dictionary<uint, FeatureToSpatialPointer> spatialPointers =
                s57Feature.FeatureToVectorPointers;
            List<uint> alEdgeRCIDs = s57Feature.EdgeRCIDs;

			for (int i = 0; i < alEdgeRCIDs.Count; i++)
			{
				uint edgeRCID = Convert.ToUInt32(alEdgeRCIDs[i]);
                FeatureToSpatialPointer fPointer = spatialPointers[edgeRCID];
				genFSPTField = new GeneralField();
				genFSPTField.Label = "FSPT";
				// Same NAME layout as the edge VRPT pointers, here with the Edge record name: RCID
				// 7 gives the Edge value followed by 0000000007.
				string name = Convert.ToString((Byte)RecordName.Edge) + 
                    edgeRCID.ToString().PadLeft(soundMultFact,'0');
				AddSubfield(genFSPTField, "NAME", name);
				AddSubfieldBUI8(genFSPTField, "ORNT", fPointer.ornt);
                AddSubfieldBUI8(genFSPTField, "USAG", fPointer.usag);
                AddSubfieldBUI8(genFSPTField, "MASK", fPointer.mask);
				genRec.FieldList.Add(genFSPTField);
			}
		}

        /// <summary>
        /// Insert collection record
        /// </summary>
        /// <param name="genRec"></param>
        /// <param name="s57Feature"></param>
		public virtual void Insert_collection_record(GeneralRecord genRec, S57Feature s57Feature)
		{
			// A feature with no aggregate LNAMs leaves genRec without any fields.
			if (s57Feature.LNAMAggr.Count <= 0) //not an aggregate feature
				return;
            
            AddFRIDField(genRec, s57Feature);
            AddFOIDField(genRec, s57Feature);

            if (s57Feature.AttrDictionary != null)
            {
                AddATTFField(genRec, s57Feature);
            }

			// Each aggregated LNAM becomes one FFPT field with RIND Aggregate. No FSPT fields are
			// written, so the record carries no geometry of its own.
			for (int i = 0; i < s57Feature.LNAMAggr.Count; i++)
			{
				GeneralField genFFPTField = new GeneralField();
				genFFPTField.Label = "FFPT";
				AddSubfield(genFFPTField, "LNAM", s57Feature.LNAMAggr[i]);
                AddSubfieldBUI8(genFFPTField, "RIND", Convert.ToByte(RelationshipIndicator.Aggregate));
				AddSubfield(genFFPTField, "COMT", "");
				genRec.FieldList.Add(genFFPTField);
			}
		}

        /// <summary>
        /// Add FRID field
        /// </summary>
        /// <param name="genRec"></param>
        /// <param name="s57Feature"></param>
        private void AddFRIDField(GeneralRecord genRec, S57Feature s57Feature)
        {
            GeneralField genFRIDField = new GeneralField();
            genFRIDField.Label = "FRID";
            // RCNM is the constant 0x64, which is 100, for every feature. RUIN comes from the
            // feature instead of being forced to Insert, as it is for nodes and edges.
            AddSubfieldBUI8(genFRIDField, "RCNM", 0x64);
            AddSubfieldBUI32(genFRIDField, "RCID", s57Feature.RCID);
            AddSubfieldBUI8(genFRIDField, "PRIM", s57Feature.PRIM);
            AddSubfieldBUI8(genFRIDField, "GRUP", s57Feature.GRUP);
            AddSubfieldBUI16(genFRIDField, "OBJL", s57Feature.OBJL);
            AddSubfieldBUI16(genFRIDField, "RVER", s57Feature.RVER);
            AddSubfieldBUI8(genFRIDField, "RUIN", s57Feature.RUIN);
            genRec.FieldList.Add(genFRIDField);

        }

        /// <summary>
        /// Add FOID field
        /// </summary>
        /// <param name="genRec"></param>
        /// <param name="s57Feature"></param>
        private void AddFOIDField(GeneralRecord genRec, S57Feature s57Feature)
        {
            GeneralField genFOIDField = new GeneralField();
            genFOIDField.Label = "FOID";
            AddSubfieldBUI16(genFOIDField, "AGEN", s57Feature.AGEN);
            AddSubfieldBUI32(genFOIDField, "FIDN", s57Feature.FIDN);
            AddSubfieldBUI16(genFOIDField, "FIDS", s57Feature.FIDS);
            genRec.FieldList.Add(genFOIDField);
        }

        /// <summary>
        /// Add ATTF field
        /// </summary>
        /// <param name="genRec"></param>
        /// <param name="s57Feature"></param>
        private void AddATTFField(GeneralRecord genRec, S57Feature s57Feature)
        {
            GeneralField genATTFField = null;
            uint attrVal = 0;

            Dictionary<uint, string> attributeDictionary = s57Feature.AttrDictionary;
            // Keys are visited in Dictionary enumeration order, which .NET does not define, so
            // attribute order within each pass can vary with how the dictionary was filled.
            IEnumerator keyEnumerator = attributeDictionary.Keys.GetEnumerator();
            keyEnumerator.Reset();

            // write out regular attributes first
            while (keyEnumerator.MoveNext())
            {
                attrVal = (uint)keyEnumerator.Current;
                // Codes from 300 to 399 are held back for the NATF pass.
                if (attrVal < 300 || attrVal >= 400)
                {
                    // Example: keys 75, 301 and 116 yield ATTF 75, ATTF 116 and then NATF 301.
                    // Codes of 400 and above are written as ATTF too.
                    genATTFField = new GeneralField();
                    genATTFField.Label = "ATTF";
                    AddSubfieldBUI16(genATTFField, "ATTL", attrVal);
                    AddSubfield(genATTFField, "ATVL", attributeDictionary[attrVal]);
                    genRec.FieldList.Add(genATTFField);
                }
            }
            // attribute values for national use attributes come after ALL of the 
            // regular attributes have been written
            keyEnumerator.Reset();
            while (keyEnumerator.MoveNext())
            {
                attrVal = (uint)keyEnumerator.Current;
                if (attrVal >= 300 && attrVal < 400) // national use attribute, write out
                {
                    genATTFField = new GeneralField();
                    genATTFField.Label = "NATF";
                    AddSubfieldBUI16(genATTFField, "ATTL", attrVal);
                    AddSubfield(genATTFField, "ATVL", attributeDictionary[attrVal]);
                    genRec.FieldList.Add(genATTFField);
                }
            }
        }

        /// <summary>
        /// Add ATTV field
        /// </summary>
        /// <param name="genRec"></param>
        /// <param name="s57SpObj"></param>
        private void AddATTVField(GeneralRecord genRec, S57Spatial s57SpObj)
        {
            GeneralField genATTVField = null;
            uint attrVal = 0;

            Dictionary<uint, string> attributeDictionary = s57SpObj.AttrDictionary;
            IEnumerator keyEnumerator = attributeDictionary.Keys.GetEnumerator();
            keyEnumerator.Reset();

            // Codes outside 400 to 499 are skipped without notice; for keys 402 and 116, only the
            // value for 402 is written.
            while (keyEnumerator.MoveNext())
            {
                attrVal = (uint)keyEnumerator.Current;
                if (attrVal >= 400 && attrVal < 500)
                {
                    genATTVField = new GeneralField();
                    genATTVField.Label = "ATTV";
                    AddSubfieldBUI16(genATTVField, "ATTL", attrVal);
                    AddSubfield(genATTVField, "ATVL", attributeDictionary[attrVal]);
                    genRec.FieldList.Add(genATTVField);
                }
            }
        }

		/// <summary>
		/// Builds the catalogue's entry for itself. RCNM is the text CD, RCID is recnum through
		/// SetI, and the bounds and CRCS are empty text.
		/// </summary>
		public void Build_CATD_record(GeneralRecord genRec, String filename, String impl, int recnum)
		{
			GeneralField genField = new GeneralField();
			genField.Label = "CATD";
			AddSubfield(genField, "RCNM", "CD");
			AddSubfield(genField, "RCID", recnum);
			AddSubfield(genField, "FILE", filename);
			AddSubfield(genField, "LFIL", "");
			AddSubfield(genField, "VOLM", "V01X01");
			AddSubfield(genField, "IMPL", impl);
			AddSubfield(genField, "SLAT", "");
			AddSubfield(genField, "WLON", "");
			AddSubfield(genField, "NLAT", "");
			AddSubfield(genField, "ELON", "");
			AddSubfield(genField, "CRCS", "");
			AddSubfield(genField, "COMT", "");
			genRec.FieldList.Add(genField);
		}
		/// <summary>
		/// Differs from Build_CATD_record only in CRCS, which holds crc in lowercase hex with no
		/// leading zeros, so 0x0A1B2C3D is written as a1b2c3d.
		/// </summary>
		public void Build_CATD_File_record(GeneralRecord genRec, ulong crc, String filename, String impl, int recnum)
		{
			GeneralField genField = new GeneralField();
			genField.Label = "CATD";
			AddSubfield(genField, "RCNM", "CD");
			AddSubfield(genField, "RCID", recnum);
			AddSubfield(genField, "FILE", filename);
			AddSubfield(genField, "LFIL", "");
			AddSubfield(genField, "VOLM", "V01X01");
			AddSubfield(genField, "IMPL", impl);
			AddSubfield(genField, "SLAT", "");
			AddSubfield(genField, "WLON", "");
			AddSubfield(genField, "NLAT", "");
			AddSubfield(genField, "ELON", "");
			AddSubfield(genField, "CRCS", crc.ToString("x"));
			AddSubfield(genField, "COMT", "");
			genRec.FieldList.Add(genField);
		}
		/// <summary>
		/// Carries the data set's bounds as reals: ymin goes in SLAT, xmin in WLON, ymax in NLAT
		/// and xmax in ELON. IMPL is fixed at BIN, and the CRC uses the same unpadded lowercase
		/// hex.
		/// </summary>
		public void Build_CATD_ExchgDataSet_record(GeneralRecord genRec,ulong crc, double xmin, double xmax, double ymin, double ymax, string filename, int recnum)
		{
			GeneralField genField = new GeneralField();
			genField.Label = "CATD";
			AddSubfield(genField, "RCNM", "CD");
			AddSubfield(genField, "RCID", recnum);
			AddSubfield(genField, "FILE", filename);
			AddSubfield(genField, "LFIL", "");
			AddSubfield(genField, "VOLM", "V01X01");
			AddSubfield(genField, "IMPL", "BIN");
			AddSubfield(genField, "SLAT", ymin);
			AddSubfield(genField, "WLON", xmin);
			AddSubfield(genField, "NLAT", ymax);
            AddSubfield(genField, "ELON", xmax);
            AddSubfield(genField, "CRCS", crc.ToString("x"));
			AddSubfield(genField, "COMT", "");
			genRec.FieldList.Add(genField);
		}
        /// <summary>
        /// Write parameters to Log
        /// </summary>
        /// <param name="args"></param>
        private void WriteParamsToLog(string args)
        {
            string[] arguments = args.Split('|');
        }
	}
}
