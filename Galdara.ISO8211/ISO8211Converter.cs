/*
 * Base for subfield converters. The MakeVarSubfield overloads find the delimiter in the raw data
 * and pass its index, as the length, to a virtual MakeFixedSubfield overload. AddSubfield and
 * AddFixedSubfield encode a subfield into a GeneralBuffer. The virtual methods here do nothing and
 * return 0, so a derived converter such as ISO8211ConverterB supplies the real decoding and
 * encoding. AddEmptySubfield and AddDeleteInstruction write their single marker straight to the
 * buffer.
 */
using System;
using System.Globalization;

namespace Galdara.ISO8211
{
    public class ISO8211Converter
    {
        #region Protected Data
        public const int TwoToTheEigth = 256;
        public const int TwoToTheSixteenth = 65536;
        public const int TwoToTheTwentyFourth = 16777216;

        /// <summary>
        /// Agency code text that ISO8211ConverterB parses as a UInt16 when it encodes an LNAM
        /// subfield; set it before AddSubfield runs on LNAM data.
        /// </summary>
        public string foid_agen = "";

        public NumberFormatInfo m_provider = new NumberFormatInfo();
        #endregion

        public ISO8211Converter()
        {
            m_provider.NumberDecimalSeparator = ".";
        }

        public int MakeVarSubfield(Char[] data, GeneralSubfield genSubfield, int maxLen, char delimiter)
        {
            // Array.IndexOf gives -1 when the delimiter is absent, and that -1 is passed on as the
            // length.
            int bitLen = Array.IndexOf(data, delimiter);

            return MakeFixedSubfield(bitLen, data, genSubfield);
        }

        public int MakeVarSubfield2(byte[] data, GeneralSubfield genSubfield, int maxLen, char delimiter)
        {
            int bitLen = Array.IndexOf(data, (byte)delimiter);

            return MakeFixedSubfield(data, genSubfield, bitLen);
        }

        public int MakeVarSubfield(byte[] data, GeneralSubfield genSubfield, int maxLen, char delimiter, ushort lex)
        {
            int bitLen = Array.IndexOf(data, (byte)delimiter);

            return MakeFixedSubfield(data, genSubfield, bitLen, lex);
        }

        public virtual int MakeFixedSubfield(int bitLen, Char[] data, GeneralSubfield genSubfield)
        {

            return 0;
        }

        public virtual int MakeFixedSubfield(byte[] data, GeneralSubfield genSubfield, int bitLen)
        {

            return 0;
        }

        public virtual int MakeFixedSubfield(byte[] data, GeneralSubfield genSubfield, int bitLen, ushort lex)
        {

            return 0;
        }

        public virtual int AddSubfield(GeneralSubfield subfield, GeneralBuffer buffer)
        {

            return 0;
        }

        public virtual int AddFixedSubfield(int len, GeneralSubfield subfield, GeneralBuffer buffer)
        {

            return 0;
        }


        // For blank space or unit terminator
        public int AddEmptySubfield(GeneralBuffer buffer)
        {
            buffer.WriteUT();

            return 0;
        }

        public int AddDeleteInstruction(GeneralBuffer buffer)
        {
            buffer.WriteDEL();

            return 0;
        }
    }
}
