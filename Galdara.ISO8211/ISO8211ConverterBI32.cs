/*
 * Converts one signed 32-bit binary subfield between four raw bytes and a GeneralSubfield. The two
 * MakeFixedSubfield overloads read the first four elements of a char or byte array and store the
 * number with SetBI32. AddSubfield reads it back with GetBI32 and appends four bytes to a
 * GeneralBuffer, and AddFixedSubfield ignores its length and delegates.
 */
using System;
using System.Text;

namespace Galdara.ISO8211
{
    /// <summary>
    /// work with data type B
    /// </summary>
    public class ISO8211ConverterBI32 : ISO8211Converter
    {
        public ISO8211ConverterBI32() : base()
        {
        }

        public override int MakeFixedSubfield(int lenght, char[] data, GeneralSubfield genSubfield)
        {
            // lenght / 8 must be at least 4, so 32 proceeds while 24 gives 3 and returns 0 with no
            // value set.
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
            // In machine byte order: on a little-endian host 0x78, 0x56, 0x34, 0x12 give
            // 0x12345678.
            Int32 value = BitConverter.ToInt32(code, 0);
            genSubfield.SetBI32(ref value);

            return multiplicators;
        }

        public override int MakeFixedSubfield(byte[] data, GeneralSubfield genSubfield, int lenght)
        {
            int multiplicators = lenght / 8;
            if (multiplicators < 4)
            { 
                return 0;
            }


            byte[] bytesInt = new byte[4];

            // A failed copy, for example when the data holds fewer than four bytes, returns -1.
            try
            {
                Array.Copy(data, 0, bytesInt, 0, 4);
                Int32 value = BitConverter.ToInt32(bytesInt, 0);
                genSubfield.SetBI32(ref value);
            }
            catch (Exception ex)
            {
                // The exception text is printed to the console between blank lines, and the method
                // returns -1 rather than the 0 used for a too-short length.
                Console.WriteLine(""); 
                Console.WriteLine("!!!! ");
                Console.WriteLine(ex.ToString());
                Console.WriteLine("");
                return -1;
            }

            return multiplicators;
        }

        public override int AddSubfield(GeneralSubfield subfield, GeneralBuffer buffer)
        {
            Int32 subValue = 0; 
            if (!subfield.GetBI32(ref subValue))
            {
                return 0;
            }

            Byte[] code;
            code = BitConverter.GetBytes(subValue);
            buffer.WriteData(code, 0, 4);
            
            // Success returns the value written, which is 0 when the value itself is 0.
            return subValue;
        }

        public override int AddFixedSubfield(int lenght, GeneralSubfield subfield, GeneralBuffer buffer)
        {
            return AddSubfield(subfield, buffer);
        }
    }
}
