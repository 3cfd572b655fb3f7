/*
 * Text subfield conversion: the three MakeFixedSubfield overloads copy the first length characters
 * or bytes of a buffer, turn them into a string and store it with SetA, returning length so the
 * caller can step past the subfield. AddSubfield, AddFixedSubfield and AddSubfieldUnicode go the
 * other way, reading the string with GetA and writing it to a GeneralBuffer, and they write
 * nothing when GetA reports no value.
 */
using System;
using System.Text;

namespace Galdara.ISO8211
{
    public class ISO8211ConverterA : ISO8211Converter
    {
        public ISO8211ConverterA()
        {
        }

        /// <summary>
        /// Copies the first length characters as text; a length of 0 or less stores an empty
        /// string.
        /// </summary>
        public override int MakeFixedSubfield(int length, Char[] data, GeneralSubfield genSubfield)
        {
            // The base MakeVarSubfield passes -1 here when no delimiter is found; that case stores
            // an empty string and the -1 is returned unchanged.
            if (length > 0)
            {
                char[] tmp = new char[length];
                Array.Copy(data, 0, tmp, 0, length);

                StringBuilder sb = new StringBuilder();
                sb.Append(tmp);

                string str = sb.ToString();
                genSubfield.SetA(ref str);
            }
            else
            {
                string str = string.Empty;
                genSubfield.SetA(ref str);
            }

            return length;
        }

        public override int MakeFixedSubfield(byte[] data, GeneralSubfield genSubfield, int length)
        {
            if (length > 0)
            {
                byte[] tmp = new byte[length];
                Array.Copy(data, 0, tmp, 0, length);

                // These bytes are decoded with Encoding.Default, unlike the lex overload below,
                // which names its code pages explicitly.
                Char[] cdata = Encoding.Default.GetChars(tmp);

                StringBuilder sb = new StringBuilder();
                sb.Append(cdata);
                string str = sb.ToString();

                genSubfield.SetA(ref str);
            }
            else
            {
                string str = string.Empty;
                genSubfield.SetA(ref str);
            }

            return length;
        }

        /// <summary>
        /// Lexical level 2 decodes UTF-16LE (code page 1200); all other levels use Windows-1252.
        /// </summary>
        public override int MakeFixedSubfield(byte[] data, GeneralSubfield genSubfield, int length, ushort lex)
        {
            if (length > 0)
            {
                byte[] tmp = new byte[length];
                Array.Copy(data, 0, tmp, 0, length);

                string str = string.Empty;

                if (lex == 2)
                {
                    // Each UTF-16 character takes two bytes, so length should be even; e.g. 6
                    // bytes give 3 characters.
                    str = Encoding.GetEncoding(1200).GetString(tmp);
                }
                else
                {
                    str = Encoding.GetEncoding(1252).GetString(tmp);
                }

                genSubfield.SetA(ref str);
            }
            else
            {
                string str = string.Empty;
                genSubfield.SetA(ref str);
            }

            return length;
        }

        public override int AddSubfield(GeneralSubfield subfield, GeneralBuffer buffer)
        {
            string data = "";

            if (!subfield.GetA(ref data))
            {
                // A missing value writes nothing; every path returns 0, so callers cannot learn
                // the written size from the result.
                return 0;
            }

            buffer.WriteData(data, data.Length);

            return 0;
        }

        public override int AddFixedSubfield(int length, GeneralSubfield subfield, GeneralBuffer buffer)
        {
            string data = "";

            if (!subfield.GetA(ref data))
            {
                return 0;
            }

            // The value is cut to length characters and padded with blanks when shorter.
            buffer.WriteData(data.PadRight(length), length);

            return 0;
        }

        public int AddSubfieldUnicode(GeneralSubfield subfield, GeneralBuffer buffer)
        {
            string data = "";

            if (!subfield.GetA(ref data))
            {
                return 0;
            }

            // data.Length counts UTF-16 characters, not bytes.
            buffer.WriteUnicodeData(data, data.Length);

            return 0;
        }
    }
}
