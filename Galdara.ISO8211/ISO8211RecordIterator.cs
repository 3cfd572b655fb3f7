/*
 * Steps through the data records of a file opened by ISO8211Reader. The shared
 * ISO8211RecordIteratorStruct holds the offset just past the last record read, the current record
 * object and an end flag. Call DRNext to load the next record into the struct, then GetRecord to
 * have the reader copy it into a GeneralRecord. The parameterless constructor leaves the struct
 * null, so the property must be set before use.
 */
using System;
using System.Windows.Forms;

namespace Galdara.ISO8211
{
    #region CLASS ISO8211RecordIterator
    public class ISO8211RecordIterator
    {
        #region Protected Data Members
        private ISO8211RecordIteratorStruct m_recIterStruct;
        #endregion

        public ISO8211RecordIterator()
        {
        }

        public ISO8211RecordIterator(ISO8211Reader reader)
        {
            m_recIterStruct = new ISO8211RecordIteratorStruct(reader);
        }

        #region Public Properties
        public ISO8211RecordIteratorStruct ISO8211RecIterStructure
        {
            get
            {
                return m_recIterStruct;
            }
            set
            {
                m_recIterStruct = value;
            }
        }
        #endregion

        public bool DRNext()
        {
            bool success = true;

            try
            {
                m_recIterStruct.iso8211Reader.ISO8211ReaderStructure.binReader.BaseStream.Seek(m_recIterStruct.pastDrEnd, System.IO.SeekOrigin.Begin);

                int nextChar = m_recIterStruct.iso8211Reader.ISO8211ReaderStructure.binReader.PeekChar();

                // PeekChar returns -1 at end of stream, which sets isDone while DRNext still
                // returns true. Callers check isDone for the end, and use the return value only
                // for errors shown in the message box.
                if (nextChar != -1)
                {
                    m_recIterStruct.iso8211DR.ExtractFromStream(m_recIterStruct.iso8211Reader.ISO8211ReaderStructure.binReader);
                    long endPos = m_recIterStruct.iso8211Reader.ISO8211ReaderStructure.binReader.BaseStream.Position;

                    m_recIterStruct.pastDrEnd = endPos;
                }
                else
                {
                    m_recIterStruct.isDone = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());

                success = false;
            }

            return success;
        }

        public bool GetRecord(GeneralRecord genRec)
        {
            bool ret = true;

            ret = m_recIterStruct.iso8211Reader.PopulateRecord(m_recIterStruct.iso8211DR, genRec);

            if (!ret)
            {
                return false;
            }

            return ret;
        }
    }
    #endregion
}
