/*
 * Converts one signed 16-bit binary subfield between two raw bytes and a GeneralSubfield. The two
 * MakeFixedSubfield overloads read the first two elements of a char or byte array and store the
 * number with SetBI16. AddSubfield reads it back with GetBI16 and writes two bytes to a
 * GeneralBuffer, and AddFixedSubfield ignores its length and delegates to AddSubfield.
 */
using System;
using System.Text;

namespace Galdara.ISO8211
{
    /// <summary>
    /// work with data type B
    /// </summary>
    public class ISO8211ConverterBI16 : ISO8211Converter
    {

        public ISO8211ConverterBI16() : base()
        {
        }

        public override int MakeFixedSubfield(int lenght, char[] data, GeneralSubfield genSubfield)
        {
            // lenght / 8 must reach 2 before any data is read: 16 gives 2 and the value is set,
            // while 15 gives 1 and the method returns 0 with the subfield untouched.
            int multiplicators = lenght / 8;
            
            if (multiplicators < 2)
            { 
                return 0;
            }

            System.Char[] chars = new System.Char[2];
            Array.Copy(data, 0, chars, 0, 2);
            // Each char holds one byte, as AddSubfield writes it.
            Byte[] code = { (byte)chars[0], (byte)chars[1] };
            // BitConverter uses the machine byte order, so on a little-endian host the bytes 0x34,
            // 0x12 give 0x1234 (4660) and 0xFF, 0xFF give -1.
            Int32 value = BitConverter.ToInt16(code, 0);
            genSubfield.SetBI16(ref value);

            return multiplicators;
        }

        public override int MakeFixedSubfield(byte[] data, GeneralSubfield genSubfield, int lenght)
        {
            int multiplicators = lenght / 8;
            if (multiplicators < 2)
            { 
                return 0;
            }


            byte[] bytesInt = new byte[2];
            Array.Copy(data, 0, bytesInt, 0, 2);

            int value = BitConverter.ToInt16(bytesInt, 0);

            genSubfield.SetBI16(ref value);

            return multiplicators;

        }

        public override int AddSubfield(GeneralSubfield subfield, GeneralBuffer buffer)
        {
            Int16 subValue = 0; 
            if (!subfield.GetBI16(ref subValue))
            {
                return 0;
            }

            Byte[] code;
            code = BitConverter.GetBytes(subValue);
            
            buffer.WriteData(code, 0, 2);
            
            // On success the return is the value written, not a byte count, and 0 comes back when
            // GetBI16 reports false and nothing is written.
            return subValue;

        }

        public override int AddFixedSubfield(int lenght, GeneralSubfield subfield, GeneralBuffer buffer)
        {
            return AddSubfield(subfield, buffer);
            
        }
    }
}
