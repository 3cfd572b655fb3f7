/*
 * Converts one unsigned 8-bit binary subfield between a single raw byte and a GeneralSubfield. The
 * MakeFixedSubfield overloads read only the first array element and store it with SetBUI8 as a
 * uint. AddSubfield takes the byte from GetBUI8 and writes it to a GeneralBuffer, and
 * AddFixedSubfield delegates.
 */
using System;

namespace Galdara.ISO8211
{
    /// <summary>
    /// work with data type B
    /// </summary>
    public class ISO8211ConverterBUI8 : ISO8211Converter
    {
        public ISO8211ConverterBUI8() : base()
        {
            
        }

        public override int MakeFixedSubfield(int lenght, char[] data, GeneralSubfield genSubfield)
        {
            int multiplicators = lenght / 8;
            if (multiplicators < 1)
            { 
                
                return 0;
            }

            // The char's full code is widened to UInt32, so only data[0] is used and a code above
            // 255 is passed on unchanged.
            UInt32 value = data[0];
            genSubfield.SetBUI8(ref value);

            return multiplicators;
        
        }

        public override int MakeFixedSubfield(byte[] data, GeneralSubfield genSubfield, int lenght)
        {
            int multiplicators = lenght / 8;

            if (multiplicators < 1)
            { 
                return 0;
            }

            uint value = data[0];
            genSubfield.SetBUI8(ref value);

            return multiplicators;
        }

        public override int AddSubfield(GeneralSubfield subfield, GeneralBuffer buffer)
        {
            byte subValue = 0;
            if (!subfield.GetBUI8(ref subValue))
            {
                return 0;
            }

            Byte[] code = new byte[1];
            code[0] = subValue; 

            // Exactly one byte is written, after which 0 is returned, the same as when GetBUI8
            // reports false.
            buffer.WriteData(code, 0, 1);

            return 0;
        }

        public override int AddFixedSubfield(int lenght, GeneralSubfield subfield, GeneralBuffer buffer)
        {
            // te same dzialanie
            return AddSubfield(subfield, buffer);
        }
    }
}
