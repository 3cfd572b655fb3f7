/*
 * Gathers S-57 isolated nodes, 3D isolated nodes, connected nodes, edges, features and metadata,
 * then writes them into one ISO/IEC 8211 file through a single S57Writer. The constructor sets the
 * writer's output file, log path and cell name. Callers then fill the list properties,
 * MetaObjects, Comf and Somf before calling WriteToS57File. That method writes in a fixed order:
 * general records, isolated nodes, 3D isolated nodes, connected nodes, edges, point features, then
 * line and area features. It stops at the first step that does not return the success name.
 * Progress goes to both the console and the log file.
 */
using System;
using System.Collections.Generic;
using Galdara.S57Writer;

using Galdara.S57Objects;
using System.Windows.Forms;
using Galdara.DotNetRoutines;

namespace Galdara.S57OverlayWriter 
{
    /// <summary>
    /// Class to write S57 file based on given S57 overlay classes
    /// </summary>
    public class S57Overlay
    {
        /// <summary>
        /// One writer serves the whole object: the MetaObjects setter and WriteToS57File both
        /// configure it, and the constructor creates it so neither meets a null writer.
        /// </summary>
        private S57Writer.S57Writer enWriter;
        private string m_logPath;

        //output S57 file path
        private string m_outputPath;

        /// <summary>
        /// These lists start as null, and WriteToS57File reads Count on all five, so each must be
        /// assigned before that call; an empty list is enough.
        /// </summary>
        private List<S57IsolatedNode> m_lstS57INode;
        private List<S57IsolatedNode3D> m_lstS57INode3D;
        private List<S57Feature> m_lstS57Features;
        private List<S57ConnectedNode> m_lstS57CNode;
        private List<S57Edge> m_lstS57Edge;

        /// <summary>
        /// CellName and CellPath are only stored here; the writer's cell name comes from the output
        /// path in the constructor instead.
        /// </summary>
        private string m_name;
        private string m_path;
        /// <summary>
        /// Copied into the writer's COMF and SOMF at the start of each WriteToS57File call, so they
        /// must be set before it.
        /// </summary>
        private double m_comf;
        private double m_somf;

        private S57MetaCollection m_MetaObjects;

        public S57Overlay(string outPath, string logPath)
        {
            m_outputPath = outPath;
            m_logPath = logPath;
            enWriter = new Galdara.S57Writer.S57Writer();
            enWriter.LogPath = logPath;
            enWriter.S57OutFilename = m_outputPath;
            // For an output path ending in "cell1.000" the cell name becomes "cell1".
            enWriter.CellName = System.IO.Path.GetFileNameWithoutExtension(m_outputPath);
            
        }

        #region Properties

        public List<S57IsolatedNode> S57IsolatedNodes
        {
            get { return m_lstS57INode; }
            set { m_lstS57INode = value; }
        }

        public List<S57IsolatedNode3D> S57IsolatedNodes3D
        {
            get { return m_lstS57INode3D; }
            set { m_lstS57INode3D = value; }
        }

        public List<S57Feature> S57Features
        {
            get { return m_lstS57Features; }
            set { m_lstS57Features = value; }
        }

        public List<S57ConnectedNode> S57ConnectedNodes
        {
            get { return m_lstS57CNode; }
            set { m_lstS57CNode = value; }
        }

        public List<S57Edge> S57Edges
        {
            get { return m_lstS57Edge; }
            set { m_lstS57Edge = value; }
        }

        public string CellName
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string CellPath
        {
            get { return m_path; }
            set { m_path = value; }
            
        }

        public double Comf
        {
            get { return m_comf; }
            set { m_comf = value; }
        }

        public double Somf
        {
            get { return m_somf; }
            set { m_somf = value; }
        }

        /// <summary>
        /// Write-only; a later value changes the log file used by this class, but enWriter.LogPath
        /// keeps the value given to the constructor.
        /// </summary>
        public string LogPath
        {
            set { m_logPath = value; }
        }

        public S57MetaCollection MetaObjects
        {
            get { return m_MetaObjects; }
            set 
            {
                m_MetaObjects = value;
                // Forwarded to the writer at once; WriteToS57File also passes the same collection
                // explicitly to WriteGeneralRecords.
                enWriter.S57MetaCollection = m_MetaObjects;
            }
        }
        #endregion

        /// <summary>
        /// Write S57 file
        /// </summary>
        public void WriteToS57File()
        {   
            string error;
            // Fixed at two, whatever MetaObjects holds.
            uint noOfMetaRecords = 2;
            // Counts every feature, point features included; since noOfPointFeatures stays 0, the
            // subtraction below passes the full count, e.g. 5 features with 2 points still gives
            // 5.
            uint noOfLineAndAreaFeatures = (uint)m_lstS57Features.Count;
            // Plain and 3D isolated nodes are reported as one total, e.g. 4 + 3 gives 7; connected
            // nodes and edges are counted separately.
            uint noOfNodes = (uint)(m_lstS57INode.Count + m_lstS57INode3D.Count);
            uint noOfPointFeatures = 0;

            enWriter.COMF = this.Comf;
            enWriter.SOMF = this.Somf;

            // Log stuff
            LogHandler.WriteDoubleLine(m_logPath);
            LogHandler.WriteLogLine(m_logPath,"INFO:","Write S57 Objects");

            // Create the S.57 ISO/IEC 8211 writer
            Console.WriteLine(DateTime.Now.ToString() + " Create 8211 Writer");
            LogHandler.WriteLogLine(m_logPath, "INFO:", "Create 8211 Writer");
            // If this fails, the method returns without calling CloseFileStream.
            error = enWriter.Create8211Writer(m_outputPath);
            // Success is detected by comparing the returned string with the name of
            // S57CONVERTERERRORS.S57CNV_SUCCESS. Any other text, including an empty string, is
            // treated as failure.
            if (error != S57CONVERTERERRORS.S57CNV_SUCCESS.ToString())
            {
                LogHandler.WriteLogLine(m_logPath, "ERROR:", "Creating S57Writer failed");
                return;
            }

            // Write the General Records as defined in 6.3 and 6.4
            Console.WriteLine(DateTime.Now.ToString() + " Write Genaral Records");
            LogHandler.WriteLogLine2(m_logPath, "INFO:", "Write Genaral Records");
            // The general records carry the record counts before any spatial or feature record is
            // written, so the counts are taken from the lists up front and the lists should not
            // change until the method returns.
            error = enWriter.WriteGeneralRecords(m_MetaObjects, noOfMetaRecords,
                  0, noOfLineAndAreaFeatures - noOfPointFeatures , noOfNodes, 
                  (uint) (m_lstS57CNode.Count), (uint) (m_lstS57Edge.Count));
            if (error != S57CONVERTERERRORS.S57CNV_SUCCESS.ToString())
            {
                LogHandler.WriteLogLine(m_logPath, "ERROR:", "Writing general recors");
                // Only this step shows the error text to the user. Every other step only logs its
                // failure, closes the file and returns.
                MessageBox.Show(error);
                enWriter.CloseFileStream();
                return;
            }

            // Write the Isolated nodes as defined in 6.7
            Console.WriteLine(DateTime.Now.ToString() + " Write Isolated nodes");
            LogHandler.WriteLogLine2(m_logPath, "INFO:", "Write Isolated nodes");
            // Each following step runs only if every earlier step returned the success name; on
            // failure the stream is closed and nothing after it is written.
            error = enWriter.WriteIsolatedNodes(m_lstS57INode);
            if (error != S57CONVERTERERRORS.S57CNV_SUCCESS.ToString())
            {
                LogHandler.WriteLogLine(m_logPath, "ERROR:", "Writing INodes failed");
                enWriter.CloseFileStream();
                return;
            }

            // Write the Isolated nodes 3D as defined in 6.7
            Console.WriteLine(DateTime.Now.ToString() + " Write 3D Isolated nodes");
            LogHandler.WriteLogLine2(m_logPath, "INFO:", "Write 3D Isolated nodes");
            error = enWriter.WriteIsolatedNodes_3D(m_lstS57INode3D);
            if (error != S57CONVERTERERRORS.S57CNV_SUCCESS.ToString())
            {
                LogHandler.WriteLogLine(m_logPath, "ERROR:", "Writing 3D nodes failed");
                enWriter.CloseFileStream();
                return;
            }

            // Write the Connected nodes as defined in 6.7
            Console.WriteLine(DateTime.Now.ToString() + " Write Connected nodes");
            LogHandler.WriteLogLine2(m_logPath, "INFO:", "Write Connected nodes");
            error = enWriter.WriteConnectedNodes(m_lstS57CNode);
            if (error != S57CONVERTERERRORS.S57CNV_SUCCESS.ToString())
            {
                LogHandler.WriteLogLine(m_logPath, "ERROR:", "Writing CNodes failed");
                enWriter.CloseFileStream();
                return;
            }

            //Write the Edges as defined in 6.7
            Console.WriteLine(DateTime.Now.ToString() + " Write edges");
            LogHandler.WriteLogLine2(m_logPath, "INFO:", "Write edges");
            error = enWriter.WriteEdges(m_lstS57Edge);
            if (error != S57CONVERTERERRORS.S57CNV_SUCCESS.ToString())
            {
                LogHandler.WriteLogLine(m_logPath, "ERROR:", "Writing edges failed");
                enWriter.CloseFileStream();
                return;
            }

            // Write the Features
            // Writing Point Features at first...(pure points without pointers to an edge file)
            Console.WriteLine(DateTime.Now.ToString() + " Write point features");
            LogHandler.WriteLogLine2(m_logPath, "INFO:", "Write point features");
            List<S57Feature> tmpListFeatures;
            // FindAll builds a new list, so m_lstS57Features itself is left unchanged; PRIM 1
            // selects point features.
            tmpListFeatures = m_lstS57Features.FindAll(delegate(S57Feature s57f) 
            { 
                return s57f.PRIM == 1; 
            });
            error = enWriter.WriteFeatures_0D(tmpListFeatures);
            if (error != S57CONVERTERERRORS.S57CNV_SUCCESS.ToString())
            {
                LogHandler.WriteLogLine(m_logPath, "ERROR:", "Writing 0D features failed");
                enWriter.CloseFileStream();
                return;
            }

            // Line and area features
            Console.WriteLine(DateTime.Now.ToString() + " Write line and area features");
            LogHandler.WriteLogLine2(m_logPath, "INFO:", "Write line and area features");
            tmpListFeatures = m_lstS57Features.FindAll(delegate(S57Feature s57f)
            {
                // Lines (PRIM 2) and areas (PRIM 3) go together in one call. A feature whose PRIM
                // is not 1, 2 or 3 falls into neither subset and is never written, although it
                // still counts in noOfLineAndAreaFeatures.
                return s57f.PRIM == 2 || s57f.PRIM == 3;
            });
            error = enWriter.WriteFeatures_1D2D(tmpListFeatures);
            if (error != S57CONVERTERERRORS.S57CNV_SUCCESS.ToString())
            {
                LogHandler.WriteLogLine(m_logPath, "ERROR:", "Writing 1D and 2D features failed");
                enWriter.CloseFileStream();
                return;
            }

            // Close file
            error = enWriter.CloseFileStream();
            // The method returns nothing, so a failure at any step, including this close, shows up
            // only in the log (and, for the general records, in a message box).
            if (error != S57CONVERTERERRORS.S57CNV_SUCCESS.ToString())
            {
                LogHandler.WriteLogLine(m_logPath, "ERROR:", "Closing file failed");
            }
           
        }
    }
}
