/*
 * Decodes and encodes the NAME and LNAM subfields between their packed binary form and a digit
 * string, which is stored with GeneralSubfield.SetA and read back with GetA. BitConverter reads
 * and writes the binary numbers in the host's byte order, which is little-endian on common hosts.
 * Decoding writes the leading byte or ushort as plain decimal digits and pads the numbers after it
 * to 10 and 5 digits. AddSubfield reverses this by cutting the string at fixed offsets and writing
 * 5 or 8 bytes.
 */
using System;
using System.Text;

namespace Galdara.ISO8211
{
    public class ISO8211ConverterB : ISO8211Converter
    {
        public ISO8211ConverterB()
        {
        }

        public override int MakeFixedSubfield(int length, Char[] data, GeneralSubfield genSubfield)
        {
            // A length of 0, or -1 when the delimiter was not found, stores an empty string and
            // returns that length unchanged.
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
                uint RCID1;
                uint RCIDn;

                // Needs at least five bytes: one byte, then a four-byte number. For example, bytes
                // 100,1,0,0,0 give "100" + "0000000001" = "1000000000001" on a little-endian host.
                RCID1 = data[0];

                byte[] data2 = new byte[4];
                Array.Copy(data, 1, data2, 0, 4);

                RCIDn = BitConverter.ToUInt32(data2, 0);

                string str = RCID1.ToString() + RCIDn.ToString("0000000000");
                genSubfield.SetA(ref str);
            }
            else
            {
                string str = string.Empty;
                genSubfield.SetA(ref str);
            }

            return length;
        }

        public int MakeFixedSubfield_NAME(byte[] data, GeneralSubfield genSubfield, int length)
        {
            // length counts bits, so 40 bits give a size of 5 bytes; anything shorter returns 0
            // and leaves the subfield untouched.
            int size = length / 8;

            if (size < 5)
            {
                return 0;
            }

            uint RCNM;
            uint RCID;

            RCNM = data[0];

            byte[] data2 = new byte[4];
            Array.Copy(data, 1, data2, 0, 4);

            RCID = BitConverter.ToUInt32(data2, 0);

            string str = RCNM.ToString() + RCID.ToString("0000000000");
            genSubfield.SetA(ref str);

            return size;
        }

        public int MakeFixedSubfield_LNAM(byte[] data, GeneralSubfield genSubfield, int length)
        {
            // Needs 64 bits (8 bytes): a two-byte agency, a four-byte FIDN and a two-byte FIDS.
            // For example, 550, 1234 and 1 give "550" + "0000001234" + "00001".
            int size = length / 8;

            if (size < 8)
            {
                return 0;
            }

            uint AGEN;
            uint	FIDN;
            uint	FIDS;

            byte[] data2 = new byte[2];
            Array.Copy(data, 0, data2, 0, 2);

            AGEN = BitConverter.ToUInt16(data2, 0);

            data2 = new byte[4];
            Array.Copy(data, 2, data2, 0, 4);

            FIDN = BitConverter.ToUInt32(data2, 0);

            data2 = new byte[2];
            Array.Copy(data, 6, data2, 0, 2);

            FIDS = BitConverter.ToUInt16(data2, 0);

            string str = AGEN.ToString() + FIDN.ToString("0000000000") + FIDS.ToString("00000");
            genSubfield.SetA(ref str);

            return size;
        }

        public override int AddSubfield(GeneralSubfield subfield, GeneralBuffer buffer)
        {
            string data = "";

            if (!subfield.GetA(ref data))
            {
                return 0;
            }

            if (subfield.Label == "NAME")
            {
                // Expects exactly three leading digits before the ten-digit id. The agency value
                // must fit in a byte, or Convert.ToByte throws OverflowException.
                string grup = data.Substring(0, 3);
                string id = data.Substring(3, 10);

                ushort agen = Convert.ToUInt16(grup);
                uint fidn = Convert.ToUInt32(id);
                byte[] fidnBuff = BitConverter.GetBytes(fidn);

                byte rcnm = Convert.ToByte(agen);

                buffer.WriteData(rcnm);
                buffer.WriteData(fidnBuff, 0, 4);
            }
            else if (subfield.Label == "LNAM")
            {
                // The agency code comes from foid_agen, not from data. The 10 FIDN digits and the
                // 5 FIDS digits end the string, after an agency code of any width.
                ushort agen = Convert.ToUInt16(foid_agen);
                string id = data.Substring(data.Length - 15, 10);
                uint fidn = Convert.ToUInt32(id);
                string fids = data.Substring(data.Length - 5, 5);
                int lnam = Convert.ToInt32(fids);

                byte[] agenBuff = BitConverter.GetBytes(agen);
                byte[] fidnBuff = BitConverter.GetBytes(fidn);
                // GetBytes on the int gives four bytes, and only the first two are written; on a
                // little-endian host these are the low-order ones.
                byte[] fidsBuff = BitConverter.GetBytes(lnam);

                buffer.WriteData(agenBuff, 0, 2);
                buffer.WriteData(fidnBuff, 0, 4);
                buffer.WriteData(fidsBuff, 0, 2);
            }

            // Returns 0 whether or not bytes were written, so callers cannot use the result as a
            // byte count.
            return 0;
        }

        public override  int AddFixedSubfield(int lenght, GeneralSubfield subfield, GeneralBuffer buffer)
        {
            // same calculation as the variable length subfield
            return AddSubfield(subfield, buffer);
        }
    }
}
