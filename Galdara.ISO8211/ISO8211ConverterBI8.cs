/*
 * Converts one signed 8-bit binary subfield between a single raw byte and a GeneralSubfield. The
 * MakeFixedSubfield overloads read only the first element of a char or byte array into SetBI8.
 * AddSubfield writes the value from GetBI8 as one byte, and AddFixedSubfield delegates to it.
 */
using System;

namespace Galdara.ISO8211
{
    /// <summary>
    /// work with data type B
    /// </summary>
    public class ISO8211ConverterBI8 : ISO8211Converter
    {
        public ISO8211ConverterBI8() : base()
        {
        }

        public override int MakeFixedSubfield(int lenght, char[] data, GeneralSubfield genSubfield)
        {
            int multiplicators = lenght / 8;
            if (multiplicators < 1)
            { 
                return 0;
            }

            int value = data[0];
            
            genSubfield.SetBI8(ref value);

            return multiplicators;
        }

        public override int MakeFixedSubfield(byte[] data, GeneralSubfield genSubfield, int lenght)
        {
            int multiplicators = lenght / 8;
            if (multiplicators < 1)
            { 
                return 0;
            }

            int value = data[0];
            
            genSubfield.SetBI8(ref value);

            return multiplicators;
        }

        public override int AddSubfield(GeneralSubfield subfield, GeneralBuffer buffer)
        {
            sbyte subValue = 0; 
            if (!subfield.GetBI8(ref subValue))
            {
                return 0;
            }

            // The cast keeps the bit pattern, so -1 is written as 0xFF; 0 is returned both here
            // and when GetBI8 fails.
            buffer.WriteData((byte)subValue);
          
            return 0;
        }

        public override int AddFixedSubfield(int lenght, GeneralSubfield subfield, GeneralBuffer buffer)
        {
            return AddSubfield(subfield, buffer);
        }
    }
}
