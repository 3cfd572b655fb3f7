/*
 * Holds a record's directory entries in an ArrayList and moves them to and from a stream. Writing
 * emits each entry in list order, then the 0x1E field terminator. Reading clears the list, builds
 * entries until that terminator is next, and steps past it. Set Leader before ExtractFromStream,
 * because each new entry receives it.
 */
using System.Collections;
using System.IO;

namespace Galdara.ISO8211
{
    public class ISO8211Directory
    {
        // directory entry definitionsList
        private ISO8211Leader m_leader = null;

        private ArrayList m_isoDirEntry = new ArrayList();

        public ISO8211Directory()
        {
        }

        #region Public properties
        public ArrayList DirectoryEntryList
        {
            get { return m_isoDirEntry; }
            set { m_isoDirEntry = value; }
        }

        public ISO8211Leader Leader
        {
            get { return m_leader; }
            set { m_leader = value; }
        }
        #endregion

        public int GetDirectorySize()
        {
            return m_isoDirEntry.Count;
        }

        public ISO8211DirectoryEntry LastDirectoryEntry
        {
            get 
            { 
                // Returns null for an empty directory rather than throwing.
                if (m_isoDirEntry.Count > 0)
                    return (ISO8211DirectoryEntry)m_isoDirEntry[m_isoDirEntry.Count - 1];
                else
                    return null;
            }
        }

        public void WriteToStream(ISO8211StreamWriter binWriter)
        {
            ISO8211DirectoryEntry dirEntry = null;

            for (int i = 0; i < m_isoDirEntry.Count; i++)
            {
                dirEntry = (ISO8211DirectoryEntry)m_isoDirEntry[i];
                dirEntry.WriteToStream(binWriter);
            }

            binWriter.Write('\u001E');
        }

        public void ExtractFromStream(BinaryReader binReader)
        {
            DirectoryEntryList.Clear();

            // PeekChar returns 30 for the 0x1E terminator without consuming it; the Seek below
            // then moves over that one byte.
            while (binReader.PeekChar() != 30 && binReader != null)
            {
                ISO8211DirectoryEntry isoDirEntry = new ISO8211DirectoryEntry();

                isoDirEntry.IsoLeader = m_leader;
                isoDirEntry.ExtractFromStream(binReader);
                m_isoDirEntry.Add(isoDirEntry);
            }

            binReader.BaseStream.Seek(1, SeekOrigin.Current);
        }
    }
}
