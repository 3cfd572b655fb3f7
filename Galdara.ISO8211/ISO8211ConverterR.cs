/*
 * Real-number subfield conversion: the MakeFixedSubfield overloads turn the leading length
 * characters or bytes into a string, parse it with the base class's '.'-separator m_provider and
 * store it with SetR, returning length. AddSubfield and AddFixedSubfield format the value with
 * en-US rules, the fixed form zero-padded to a width, and write nothing when GetR fails.
 */
using System;
using System.Text;
using System.Globalization;

namespace Galdara.ISO8211
{
    public class ISO8211ConverterR : ISO8211Converter
    {
        public ISO8211ConverterR()
        {
        }

        public override int MakeFixedSubfield(int lenght, Char[] data, GeneralSubfield genSubfield)
        {
            // Unlike the integer converter, parsing here throws FormatException on blank or
            // non-numeric text instead of yielding 0.
            if (lenght > 0)
            {
                Char[] tmp = new Char[lenght];
                Array.Copy(data, 0, tmp, 0, lenght);

                StringBuilder sb = new StringBuilder();
                sb.Append(tmp);
                string str = sb.ToString();

                // Parses using the '.'-separator provider, so "1.5" gives 1.5 in any culture.
                double num = Convert.ToDouble(str, m_provider);
                genSubfield.SetR(ref num);
            }
            else
            {
                // A length of 0 or less stores 0.0; the float literal widens exactly to double
                // zero.
                double num = 0.0F;
                genSubfield.SetR(ref num);
            }

            return lenght;
        }

        public override int MakeFixedSubfield(byte[] data, GeneralSubfield genSubfield, int length)
        {

            if (length > 0)
            {
                byte[] tmp = new byte[length];
                Array.Copy(data, 0, tmp, 0, length);

                Char[] ctmp = Encoding.Default.GetChars(tmp);

                StringBuilder sb = new StringBuilder();
                sb.Append(ctmp);
                string str = sb.ToString();
                double num = Convert.ToDouble(str, m_provider);
                genSubfield.SetR(ref num);
            }
            else
            {
                double num = 0.0F;
                genSubfield.SetR(ref num);
            }

            return length;
        }

        public override int AddSubfield(GeneralSubfield subfield, GeneralBuffer buffer)
        {
            Double r = 0.0F;

            if (!subfield.GetR(ref r))
            {
                return 0;
            }

            // en-US formatting keeps '.' as the separator on output.
            CultureInfo ci = new CultureInfo("en-US");
            buffer.WriteData((r.ToString(ci)).ToCharArray());

            return 0;
        }

        public override int AddFixedSubfield(int lenght, GeneralSubfield subfield, GeneralBuffer buffer)
        {
            Double r = 0.0F;

            if (!subfield.GetR(ref r))
            {
                return 0;
            }

            CultureInfo ci = new CultureInfo("en-US");
            // Zeros go after the sign.
            string str = r < 0 ? "-" + (-r).ToString(ci).PadLeft(lenght - 1, '0') : r.ToString(ci).PadLeft(lenght, '0');

            // E.g. -2.5 at width 6 becomes "-002.5"; a value needing more characters than lenght
            // is not shortened by PadLeft.
            buffer.WriteData(str, lenght);

            return 0;
        }
    }
}
