/*
 * Converts one unsigned 32-bit binary subfield between four raw bytes and a GeneralSubfield. The
 * two MakeFixedSubfield overloads read the first four elements of a char or byte array and store
 * the number with SetBUI32. AddSubfield takes the value from GetBUI32 and writes four bytes to a
 * GeneralBuffer, and AddFixedSubfield delegates.
 */
using System;
using System.Text;

namespace Galdara.ISO8211
{
    /// <summary>
    /// work with data type B
    /// </summary>
    public class ISO8211ConverterBUI32 : ISO8211Converter
    {
        public ISO8211ConverterBUI32() : base()
        {
        }

        public override int MakeFixedSubfield(int lenght, char[] data, GeneralSubfield genSubfield)
        {
            // lenght / 8 must be at least 4: 32 gives 4 and proceeds, while 31 gives 3 and returns
            // 0 without reading data.
            int multiplicators = lenght / 8;
            if (multiplicators < 4)
            { 
                
                return 0;
            }


            System.Char[] chars = new System.Char[4];
            Array.Copy(data, 0, chars, 0, 4);
            Byte[] code;
            // Each char holds one byte.
            code = Array.ConvertAll(chars, c => (byte)c);
            // In machine byte order, so on a little-endian host 0xFF, 0x00, 0x00, 0x00 gives 255
            // and four 0xFF bytes give 4294967295.
            UInt32 value = BitConverter.ToUInt32(code, 0);

            genSubfield.SetBUI32(ref value);

            return multiplicators;
        }

        public override int MakeFixedSubfield(byte[] data, GeneralSubfield genSubfield, int lenght)
        {
            int multiplicators = lenght / 8;
            
            if (multiplicators < 4)
            { 
                return 0;
            }

            byte[] bytesUInt = new byte[4];
            Array.Copy(data, 0, bytesUInt, 0, 4);
            
            UInt32 value = BitConverter.ToUInt32(bytesUInt, 0);

            genSubfield.SetBUI32(ref value);

            return multiplicators;
        }

        public override int AddSubfield(GeneralSubfield subfield, GeneralBuffer buffer)
        {
            UInt32 subValue = 0;
            if (!subfield.GetBUI32(ref subValue))
            {
                return 0;
            }

            Byte[] code;
            code = BitConverter.GetBytes(subValue);
            buffer.WriteData(code, 0, 4);

            // Returns 0 both after writing and when GetBUI32 reports false.
            return 0;
        }

        public override int AddFixedSubfield(int lenght, GeneralSubfield subfield, GeneralBuffer buffer)
        {
            return AddSubfield(subfield, buffer);
        }
    }
}
