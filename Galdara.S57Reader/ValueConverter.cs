using System;
using System.Text;

namespace Galdara.S57Reader
{
    /// <summary>
    /// Class ValueConverter:
    /// A class with static methods to convert values stored bytewise in UInt32
    /// Int32 or UInt16 to target data types.
    /// </summary>

    static class ValueConverter
    {
        /// <summary>
        /// Terminates a whole field in the record buffer, as distinct from the unit separator that
        /// ends each subfield.
        /// </summary>
        public static byte FIELD_SEPARATOR = 0x1E;
        /// <summary>
        /// Ends a variable-length subfield in text encoded at lexical level 1; every separator
        /// search below looks for this single byte.
        /// </summary>
        public static byte UNIT_SEPARATOR_LEVEL1 = 0x1F;
        /// <summary>
        /// Two-byte form of the unit separator for lexical level 2 text, where each character
        /// occupies two bytes.
        /// </summary>
        public static byte[] UNIT_SEPARATOR_LEVEL2 = { 0x1F, 0x00 };

        //-----------------------------
        //Method GetValue_b11
        //-----------------------------
        public static UInt16 GetValue_b11(byte[] byteArr, int pos)
        {
            // Reads one unsigned byte at pos, so the result is always 0 to 255 despite the UInt16
            // return type.
            byte[] paramString = new byte[1];
            Array.Copy(byteArr, pos, paramString, 0, 1);
            return paramString[0];
        }// End method GetValue_b11

        //-----------------------------
        //Method GetValue_b12
        //-----------------------------
        public static UInt16 GetValue_b12(byte[] byteArr, int pos)
        {
            byte[] paramString = new byte[2];
            Array.Copy(byteArr, pos, paramString, 0, 2);
            // BitConverter uses the machine's byte order, so this matches little-endian file data
            // only on little-endian hosts.
            return BitConverter.ToUInt16(paramString, 0);
        }// End method GetValue_b12

        //-----------------------------
        //Method GetValue_B14
        //-----------------------------
        public static UInt32 GetValue_b14(byte[] byteArr, int pos)
        {
            byte[] paramString = new byte[4];
            Array.Copy(byteArr, pos, paramString, 0, 4);
            // Same host byte order rule as GetValue_b12; four bytes from pos must exist or
            // Array.Copy throws.
            return BitConverter.ToUInt32(paramString, 0);
        }// End method GetValue_B14

        //-----------------------------
        //Method GetValue_R (Real)
        //-----------------------------
        public static double GetValue_Real(byte[] byteArr, int startInd)
        {
            byte[] paramString = new byte[4];
            Array.Copy(byteArr, startInd, paramString, 0, 4);
            // Decodes a 4-byte single-precision float and widens it to double, so precision stays
            // at float level.
            return BitConverter.ToSingle(paramString, 0);
        }// End method GetValue_R

        //-----------------------------
        //Method GetString
        // reads a string from the buffer
        // input:
        // byte[] byteArr : byte array containing the string
        // int indUnitSepInd : index of the end of the string ("Unit Seperator")
        // int startInd : index of the first character
        // UInt16 ushLexLevel : denotes the character encoding scheme (lexical level) 0 and 1 = code page 1252, 2 = UCS-2
        //-----------------------------
        public static string GetString(byte[] byteArr, int indUnitSepInd , int startInd , UInt16 ushLexLevel)
        {
            string resultStr = "";
            // The separator index is exclusive, so bytes 7..11 with the separator at 12 give a
            // 5-byte string; a separator not found (-1) gives a negative length and the allocation
            // throws.
            int intStringLength = indUnitSepInd - startInd;
            byte[] paramString = new byte[intStringLength];
            // String is located between startInd an indUnitSepInd
            Array.Copy(byteArr, startInd, paramString, 0, paramString.Length);

            // Lexical levels: UCS-2 or ASCII
            if (ushLexLevel != 2)
                resultStr = Encoding.GetEncoding(1252).GetString(paramString);
            // UCS-2
            else
                resultStr = Encoding.GetEncoding(1200).GetString(paramString);

            // Trim leading and trailing blanks
            resultStr = resultStr.Trim();

            // Trimmed result; an empty subfield (separator right at startInd) yields an empty
            // string.
            return resultStr;
        }// End method GetString

        //-----------------------------
        //Method GetFixedString
        // reads a string from the buffer with a fixed length (no seperator required)
        // input:
        // byte[] byteArr : byte array containing the string 
        // int stringLength : length of the string in bytes
        // int startInd : index of the first character
        // UInt16 ushLexLevel : denotes the character encoding scheme (lexical level) 0 and 1 = code page 1252, 2 = UCS-2
        //-----------------------------
        public static string GetFixedString(byte[] byteArr, int stringLength, int startInd, UInt16 ushLexLevel)
        {
            string resultStr = "";
            byte[] paramString = new byte[stringLength];
           
            // String is located between startInd and startInd + stringLength
            Array.Copy(byteArr, startInd, paramString, 0, paramString.Length);

            // Lexical levels: UCS-2 or ASCII
            if (ushLexLevel != 2)
                resultStr = Encoding.GetEncoding(1252).GetString(paramString);  // ASCII 
            // UCS-2
            else
                resultStr = Encoding.GetEncoding(1200).GetString(paramString);

            // Unlike GetString, padding blanks are kept because the length is fixed.
            return resultStr;
        }// End method GetFixedString
       
    }// End class ValueConverter
}
