/*
 * Holds one field's contents in three separate forms: a MemoryStream used for building and
 * writing, a byte array read from a file, and a char array that subfield parsing walks. The
 * GeneralBuffer constructor fills all three from a buffer. AddData only appends to the stream, and
 * ExtractFromStream only fills the byte array. The forms can therefore differ unless the caller
 * keeps them in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Galdara.ISO8211
{
    public class ISO8211Field
    {
        #region Protected data members

        protected long m_size;      // size of the field in bytes
        /// <summary>
        /// Must be set through BinDataLength before ExtractFromStream, which reads exactly this
        /// many bytes.
        /// </summary>
        protected long m_bsize;     // size of the field for Binary data in number of bytes

        protected MemoryStream m_dataStream = new MemoryStream();  // field data as Memory Stream
        private char[] m_data;      // field data as characters
        private byte[] m_bindata;      // original binary field data
        #endregion

        #region Constructor
        public ISO8211Field()
        {
            m_size = 0;
            m_bsize = 0;
            m_dataStream = new MemoryStream();
            m_data = new char[0];
            m_bindata = new byte[0];
        }

        public ISO8211Field(int size)
        {
            m_size = size;
            m_bsize = size;
            m_dataStream = new MemoryStream(size);
            m_data = new char[size];
            m_bindata = new byte[size];
        }

        public ISO8211Field(GeneralBuffer genBuffer)
        {
            // The Data stream, its bytes and their character view are taken from genBuffer, whose
            // Data stream is closed afterwards.
            m_size = genBuffer.Data.Length;
            
            genBuffer.Data.WriteTo(m_dataStream);
            m_bindata = genBuffer.Data.ToArray();
            m_bsize = m_bindata.Length;
            genBuffer.Data.Close();

            // Each byte becomes the char with the same code, so values above 127 map to Latin-1
            // characters rather than being decoded.
            m_data = Array.ConvertAll(m_bindata, b => (char)b);
        }    
        #endregion

        #region Public properties

        public long DataLength
        {
            // The getter reports the stream length, while the setter only changes m_size, the
            // value GetCharDataLength returns.
            get { return m_dataStream.Length; }
            set { m_size = value; }
        }

        public long BinDataLength
        {
            get { return m_bsize; }
            set { m_bsize = value; }
        }

        public MemoryStream Data
        {
            get { return m_dataStream; }
            set { m_dataStream = value; m_size = value.Length; }
        }

        public char[] CharData
        {
            get { return m_data; }
            set { m_data = value; m_size = m_data.Length; }
        }

        public byte[] BinData
        {
            get { return m_bindata; }
            // This setter updates m_size, not m_bsize, so BinDataLength keeps its old value.
            set { m_bindata = value; m_size = m_bindata.Length; }
        }
        #endregion

        #region Public methods

        public long GetCharDataLength()
        {
            return m_size;
        }

        public bool AddData(StringBuilder data)
        {
            // Encoding.Default is the process default encoding, so the same text can produce
            // different bytes on different platforms.
            byte[] bytData = Encoding.Default.GetBytes(data.ToString());

            m_dataStream.Write(bytData, 0, bytData.Length);
            m_size = m_dataStream.Length;

            return true;
        }

        public bool AddData(string data)
        {
            byte[] bytData = Encoding.Default.GetBytes(data);

            m_dataStream.Write(bytData, 0, bytData.Length);
            m_size = m_dataStream.Length;

            return true;
        }

        public char[] GetData()
        {
            return m_data;
        }

        public ISO8211Field GetField()
        {
            ISO8211Field field = new ISO8211Field(new GeneralBuffer(m_dataStream));

            return field;
        }

        // collects the chars of one subfield up to delim and advances startPos
        public bool GetVariableSubfield(List<char> subfieldData, ref int startPos, char delim)
        {
            int dataLen = m_data.Length;

            if (startPos < 0 || startPos >= dataLen)
            {
                return false;
            }

            subfieldData.Clear();

            int pos = startPos;
            // Example with data "AB\x1fC": starting at 0, it collects A and B and leaves startPos
            // at 3, past the delimiter. Starting at 3, it collects C and leaves 5, and a further
            // call returns false. Starting on a delimiter yields an empty list and advances by
            // one.
            char c = m_data[startPos];

            while (c != delim && pos < dataLen)
            {
                subfieldData.Add(c);
                pos++;

                startPos = startPos + 1;

                if (pos < dataLen)
                {
                    c = m_data[pos];
                }
            }

            startPos = startPos + 1;	// move past the unit delimiter
            
            return true;
        }

        public void WriteToStream(ISO8211StreamWriter binWriter)
        {
            m_dataStream.WriteTo(binWriter.BaseStream);
            // The stream is closed after the copy, so Data cannot be written or read again and a
            // second WriteToStream call fails.
            m_dataStream.Close();
        }

        public void ExtractFromStream(BinaryReader binReader)
        {
            try
            {
                m_bindata = binReader.ReadBytes((int)m_bsize);
            }
            catch (Exception e)
            {
                Console.WriteLine(" ");
                Console.WriteLine("!!!!!");
                Console.WriteLine(e.ToString());
                Console.WriteLine(" ");
                throw;
            }
        }
        #endregion
    }
}
