namespace Galdara.ISO8211
{
    public enum iso8211SubfieldType
    {
        fixedLength,         //A,I,R,B,BUI8,BUI16,BUI32,BDI32,BI8,BI16,BI32
        variableLength,      //A,I,R
        // the names S57Structure uses
        fixed_length = fixedLength,
        delimited = variableLength
    }

    /// <summary>
    /// These are the format letters; the B types carry their width in the name, for example BUI16
    /// is 16 bits.
    /// </summary>
    public enum iso8211AsciiDataFormat
    {
        A,
        I,
        R,
        B,
        BUI8,
        BUI16,
        BUI24,
        BUI32,
        BI8,
        BI16,
        BI24,
        BI32,
        // the names S57Structure uses
        alphanumeric = A,
        integer = I,
        real = R,
        binary_uint8 = BUI8,
        binary_uint16 = BUI16,
        binary_uint32 = BUI32,
        binary_int32 = BI32
    }

   /// <summary>
   /// The first digit is the kind, where 1 means unsigned and 2 means signed, and the second digit
   /// is the width in bytes. For example, b22 is a 2-byte signed integer.
   /// </summary>
   public enum iso8211BinDataFormat
    {
        b00,    // 0 0 X
        b11,    // 1 1 unsigned integer
        b12,    // 1 2 unsigned integer
        b13,    // 1 3 unsigned integer
        b14,    // 1 4 unsigned integer
        b21,    // 2 1 signed integer
        b22,    // 2 2 signed integer
        b23,    // 2 3 signed integer
        b24,    // 2 4 signed integer
        // the names S57Structure uses
        none = b00,
        unsigned_8 = b11,
        unsigned_16 = b12,
        unsigned_32 = b14,
        signed_32 = b24
    }

   /// <summary>
   /// The order sets the numeric codes, starting at 0, so inserting or reordering members changes
   /// the stored values.
   /// </summary>
   public enum iso8211DataTypeCode : short
   { 
        char_string,
        implicit_point,
        explicit_point,
        explicit_point_scaled,
        char_bit_string,
        bit_string,
        mixed_data_type,
        // the names S57Structure uses
        character_string = char_string,
        binary = bit_string
    }
   /// <summary>
   /// The members count up from 0 in this order, so reordering them changes their values.
   /// </summary>
   public enum iso8211DataStructCode : short
   { 
        elementary,
        vector,
        array,
        concatenated,
        // the name S57Structure uses for a repeating field
        vector_repeating_fixed = array
    }

}
