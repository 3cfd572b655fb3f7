/*
 * Converts one unsigned 16-bit binary subfield between two raw bytes and a GeneralSubfield. The
 * two MakeFixedSubfield overloads read the first two array elements and hand the number to
 * SetBUI16 widened to UInt32. AddSubfield takes a UInt16 from GetBUI16 and writes two bytes to a
 * GeneralBuffer, and AddFixedSubfield delegates to it.
 */
using System;
using System.Text;

namespace Galdara.ISO8211
{
    /// <summary>
    /// work with data type B
    /// </summary>
    public class ISO8211ConverterBUI16 : ISO8211Converter
    {
        public ISO8211ConverterBUI16() : base()
        {
        }

        public override int MakeFixedSubfield(int lenght, char[] data, GeneralSubfield genSubfield)
        {
            int multiplicators = lenght / 8;
            if (multiplicators < 2)
            { 
                return 0;
            }


            System.Char[] chars = new System.Char[2];
            Array.Copy(data, 0, chars, 0, 2);
            Byte[] code;
            // Each char holds one byte.
            code = Array.ConvertAll(chars, c => (byte)c);
            UInt16 nValue = BitConverter.ToUInt16(code, 0);

            // SetBUI16 takes a UInt32 by ref, so the 16-bit result is widened first; 0xFFFF stays
            // 65535.
            UInt32 value = nValue;
            genSubfield.SetBUI16(ref value);

            return multiplicators;
        }

        public override int MakeFixedSubfield(byte[] data, GeneralSubfield genSubfield, int lenght)
        {
            int multiplicators = lenght / 8;

            if (multiplicators < 2)
            { 
                return 0;
            }

            byte[] bytesShort = new byte[2];
            UInt32 value = 0;

            // Unlike the other overload, this one returns bytes consumed: 2 on success even when
            // lenght / 8 is larger, or data.Length (0 or 1) with nothing set when the array is too
            // short.
            if (data.Length >= bytesShort.Length)
            { 
                
                Array.Copy(data, 0, bytesShort, 0, 2);

                UInt16 nValue = BitConverter.ToUInt16(bytesShort, 0);

                value = nValue;
                genSubfield.SetBUI16(ref value);

                return 2;

            }
            else
            {
              return data.Length;
            }

        }

        public override int AddSubfield(GeneralSubfield subfield, GeneralBuffer buffer)
        {
            UInt16 subValue = 0;
            if (!subfield.GetBUI16(ref subValue))
            {
                return 0;
            }

            Byte[] code;
            code = BitConverter.GetBytes(subValue);
            buffer.WriteData(code, 0, 2);

            // Returns 0 both after writing and when GetBUI16 reports false and nothing is written.
            return 0;
        }

        public override int AddFixedSubfield(int lenght, GeneralSubfield subfield, GeneralBuffer buffer)
        {
            return AddSubfield(subfield, buffer);
        }
    }
}
