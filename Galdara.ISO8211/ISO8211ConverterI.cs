/*
 * Integer subfield conversion: the MakeFixedSubfield overloads parse the leading length characters
 * or ASCII bytes as a signed decimal with TryParse and store it with SetI, returning length for
 * the caller to advance. AddSubfield writes unpadded digits and AddFixedSubfield writes them
 * zero-padded to a width, both skipping the write when GetI fails.
 */
using System;
using System.Text;

namespace Galdara.ISO8211
{
    public class ISO8211ConverterI : ISO8211Converter
    {
        public ISO8211ConverterI()
        {
        }

        /// <summary>
        /// Reads the decimal digits that AddSubfield and AddFixedSubfield write; blanks give 0.
        /// </summary>
        public override int MakeFixedSubfield(int length, Char[] data, GeneralSubfield genSubfield)
        {
            if (length > 0)
            {
                Char[] tmp = new Char[length];
                Array.Copy(data, 0, tmp, 0, length);

                int num;
                // NumberStyles.Integer accepts surrounding white space and a leading sign, so "
                // -12 " gives -12; text such as "12a" fails and TryParse leaves num at 0.
                int.TryParse(new string(tmp), System.Globalization.NumberStyles.Integer, m_provider, out num);
                genSubfield.SetI(ref num);
            }
            else
            {
                int num = 0;
                genSubfield.SetI(ref num);
            }

            return length;
        }

        public override int MakeFixedSubfield(byte[] data, GeneralSubfield genSubfield, int length)
        {
            if (length > 0)
            {
                int num;
                int.TryParse(Encoding.ASCII.GetString(data, 0, length), System.Globalization.NumberStyles.Integer, m_provider, out num);
                genSubfield.SetI(ref num);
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
            int i = 0;
            if (!subfield.GetI(ref i))
            {
                return 0;
            }

            // No padding is applied here, so -7 is written as "-7".
            buffer.WriteData((i.ToString()).ToCharArray());

            return 0;
        }

        public override int AddFixedSubfield(int lenght, GeneralSubfield subfield, GeneralBuffer buffer)
        {
            int i = 0;
            if (!subfield.GetI(ref i))
            {
                return 0;
            }

            // The value is zero-padded to the width, after the sign; WriteData then receives the width.
            string str = i < 0 ? "-" + (-(long)i).ToString().PadLeft(lenght - 1, '0') : i.ToString().PadLeft(lenght, '0');

            // E.g. -7 at width 4 becomes "-007"; negating through long keeps int.MinValue from
            // overflowing, and PadLeft never shortens, so wider values come out longer than
            // lenght.
            buffer.WriteData(str, lenght);

            return 0;
        }
    }
}
