/*
 * Models ISO 8211 records in memory and turns them into bytes. GeneralBuffer collects field bytes.
 * ISO8211Record keeps its field area and directory in step through AddSingleField, and
 * CompleteLeader fills the leader's lengths before WriteToStream emits leader, directory and field
 * area, in that order. ISO8211StreamWriter's Write overloads hand each object back to that
 * object's own WriteToStream. ISO8211DR can skip repeating its leader and directory, and reads
 * fields back by seeking to each directory entry's offset. Build8211FieldFormat turns a DDR field
 * description into subfield formats by pairing labels and format controls by index.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Text;


namespace Galdara.ISO8211
{

	/// <summary>
	/// Encapsulates a subfield of a iso8211 module.  Objects that are subfields of 
	/// iso8211 modules must inherit from this class.
	/// </summary>
	public class GeneralSubfield
	{
		private string m_name;
		private string m_label;
		/// <summary>
		/// A new instance starts as type A, the first enum member, with a null value, so every
		/// getter returns false until a Set method runs.
		/// </summary>
		private iso8211SubfieldType m_type;
		/// <summary>
		/// Holds the boxed value. m_type records which getter may read it, and each Set method
		/// writes both fields together.
		/// </summary>
		private object m_value;
		public GeneralSubfield()
		{
		}
		public GeneralSubfield(String name, String label) 
		{
			m_name  = name;
			m_label = label;
		}
		public GeneralSubfield(GeneralSubfield generalSubfield) 
		{
		}
		public enum iso8211SubfieldType {
			A,
				I,
				R,
				B,
				BI8, 
				BI16, 
				BI24, 
				BI32,
				BUI8,
				BUI16,
				BUI24,
				BUI32,
				NULL,
		} ;
		/// <summary>
		/// All getters follow this pattern: on a type mismatch or null value they return false and
		/// leave val as it was; otherwise they copy the value out and return true.
		/// </summary>
		public bool GetA(ref String val)
		{
			if (m_type == iso8211SubfieldType.A && m_value != null)
				val = (string)m_value;
			else
				return false;
			return true;
		}
		public bool GetI(ref Int32 val)
		{
			// The direct casts in GetA, GetI, GetR, GetBUI24 and GetBI24 need the boxed value to
			// be exactly the cast type, which the matching Set method provides.
			if (m_type == iso8211SubfieldType.I && m_value != null)
				val = (int)m_value;
			else
				return false;
			return true;
		}
		public bool GetR(ref Double val)
		{
			if (m_type == iso8211SubfieldType.R && m_value != null)
				val = (double)m_value;
			else
				return false;
			return true;
		}
		public bool GetBUI8(ref Byte val)
		{
			// Convert.ToByte accepts any boxed numeric type but throws OverflowException above
			// 255. A value of 300 stored through the UInt32 SetBUI8 overload fails here.
			if (m_type == iso8211SubfieldType.BUI8 && m_value != null)
				val = Convert.ToByte(m_value);
			else
				return false;
			return true;
		}
		public bool GetBUI16(ref UInt16 val)
		{
			if (m_type == iso8211SubfieldType.BUI16 && m_value != null)
				val = Convert.ToUInt16(m_value);
			else
				return false;
			return true;
		}
		public bool GetBUI24(ref UInt32 val)
		{
			// SetBUI24 boxes a UInt32, so this unboxing cast works; any other boxed type would
			// throw InvalidCastException.
			if (m_type == iso8211SubfieldType.BUI24 && m_value != null)
				val = (UInt32)m_value;
			else
				return false;
			return true;
		}
		public bool GetBUI32(ref UInt32 val)
		{
			if (m_type == iso8211SubfieldType.BUI32 && m_value != null)
				val = Convert.ToUInt32(m_value);
			else
				return false;
			return true;
		}
		public bool GetBI8(ref SByte val)
		{
			// SetBI8 stores an Int32, so values outside -128..127 make Convert.ToSByte throw
			// OverflowException.
			if (m_type == iso8211SubfieldType.BI8 && m_value != null)
				val = Convert.ToSByte(m_value);
			else
				return false;
			return true;
		}
		public bool GetBI16(ref Int16 val)
		{
			if (m_type == iso8211SubfieldType.BI16 && m_value != null)
				val = Convert.ToInt16(m_value);
			else
				return false;
			return true;
		}
		public bool GetBI24(ref Int32 val)
		{
			if (m_type == iso8211SubfieldType.BI24 && m_value != null)
				val = (Int32)m_value;
			else
				return false;
			return true;
		}
		public bool GetBI32(ref Int32 val)
		{
			if (m_type == iso8211SubfieldType.BI32 && m_value != null)
				val = Convert.ToInt32(m_value);
			else
				return false;
			return true;
		}
		/// <summary>
		/// Replaces any earlier value and retags the subfield, even if it held another type. Like
		/// every setter, it returns true.
		/// </summary>
		public bool SetA(ref String val)
		{
			m_value = val;
			m_type = iso8211SubfieldType.A;
			return true;
		}
		public bool SetI(ref Int32 val)
		{
			m_value = val;
			m_type = iso8211SubfieldType.I;
			return true;
		}
		public bool SetR(ref Double val)
		{
			m_value = val;
			m_type = iso8211SubfieldType.R;
			return true;
		}
		public bool SetBUI8(ref Byte val)
		{
			m_value = val;
			m_type = iso8211SubfieldType.BUI8;
			return true;
		}
		/// <summary>
		/// Stores the UInt32 unchanged. The range check only happens later, when GetBUI8 converts
		/// the value to a byte.
		/// </summary>
		public bool SetBUI8(ref UInt32 val)
		{
			m_value = val;
			m_type = iso8211SubfieldType.BUI8;
			return true;
		}
		public bool SetBUI16(ref UInt32 val)
		{
			m_value = val;
			m_type = iso8211SubfieldType.BUI16;
			return true;
		}
		public bool SetBUI24(ref UInt32 val)
		{
			m_value = val;
			m_type = iso8211SubfieldType.BUI24;
			return true;
		}
		public bool SetBUI32(ref UInt32 val)
		{
			m_value = val;
			m_type = iso8211SubfieldType.BUI32;
			return true;
		}
		/// <summary>
		/// The BI8 and BI16 setters take an Int32 and keep it as is. GetBI8 and GetBI16 narrow it
		/// with Convert and throw if it does not fit.
		/// </summary>
		public bool SetBI8(ref Int32 val)
		{
			m_value = val;
			m_type = iso8211SubfieldType.BI8;
			return true;
		}
		public bool SetBI16(ref Int32 val)
		{
			m_value = val;
			m_type = iso8211SubfieldType.BI16;
			return true;
		}
		public bool SetBI24(ref Int32 val)
		{
			m_value = val;
			m_type = iso8211SubfieldType.BI24;
			return true;
		}
		public bool SetBI32(ref Int32 val)
		{
			m_value = val;
			m_type = iso8211SubfieldType.BI32;
			return true;
		}
		public void SetNoValue()
		{
		}
		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}
		public string Label
		{
			get
			{
				return m_label;
			}
			set
			{
				m_label = value;
			}
		}
		public iso8211SubfieldType Type
		{
			get
			{
				return m_type;
			}
			set
			{
				m_type = value;
			}
		}
		/// <summary>
		/// Read-only; the value can only change through the typed Set methods, which keep it
		/// matched to Type.
		/// </summary>
		public object Value
		{
			get
			{
				return m_value;
			}
		}
		public bool IsNoValue()
		{
			return true;
		}
		public bool GetDouble(ref double val) 
		{
			return true;
		}
		public bool GetFloat(ref float val) 
		{
			return true;
		}
		public bool GetInteger(ref int val) 
		{
			return true;
		}

		public void WriteToStream(ISO8211StreamWriter binWriter) 
		{
		}
        
	}
    
	/// <summary>                  
	/// Holds the terminator and instruction characters used by ISO8211 data.
	/// </summary>
	public class ISO8211Utilities
	{
		#region Constants
		
		/// <summary>
		/// Byte value of the ISO8211 Field Terminator (0x1e), printed as ';'
		/// </summary>
		public const char iso8211FieldTerminator = (char)0x1e;
		/// <summary>
		/// Byte value of the ISO8211 Unit Terminator (0x1f), printed as '&'
		/// </summary>
		public const char iso8211UnitTerminator = (char)0x1f;
		/// <summary>
		/// Byte value of the ISO8211 Delete Instruction (0x7f)
		/// </summary>
		public const char iso8211DeleteInstruction = (char)0x7f;
		#endregion

		public ISO8211Utilities()
		{
		}
	}
    
	/// <summary>
	/// Encapsulates a field area, which contains the fields for an iso8211 record.
	/// </summary>
	public class ISO8211FieldArea
	{
		/// <summary>
		/// Holds ISO8211Field objects only, since WriteToStream casts each element. List order is
		/// write order and matches the directory entries added by AddSingleField.
		/// </summary>
		private ArrayList m_isoFieldList = new ArrayList();
		/// <summary>
		/// Default constructor of record.
		/// </summary>
		public ISO8211FieldArea()
		{
		}

		public ArrayList ISOFieldList
		{
			get
			{
				return m_isoFieldList;
			}
			set
			{
				m_isoFieldList = value;
			}
		}
		/// <summary>
		/// The method writes the data to a stream.
		/// </summary>
		public void WriteToStream(ISO8211StreamWriter binWriter) 
		{
			// Fields are written back to back with no separators; any terminators must already be
			// inside each field's data.
			for (int i=0; i < m_isoFieldList.Count;i++) 
			{
				ISO8211Field isoField = (ISO8211Field)m_isoFieldList[i];
				isoField.WriteToStream(binWriter);
			}
		}
	}

	/// <summary>
	/// Encapsulates the data of a ISO8211FieldFormat object.
	/// </summary>
	public struct ISO8211FieldFormatStruct
	{
		/// <summary>
		/// Plain data copied by value. ISO8211FieldFormat stores one in a field, so its property
		/// setters change the stored copy directly.
		/// </summary>
		public iso8211DataStructCode dataStructCode;
		public iso8211DataTypeCode dataTypeCode;
		public string tag;
		public string name;
		public char fieldTerminator;
		public char unitTerminator;
		public bool isRepeating;

	
		public ISO8211FieldFormatStruct(
			iso8211DataStructCode dataStructCode0, 
			iso8211DataTypeCode dataTypeCode0,
			string tag0, 
			string name0, 
			char fieldTerminator0, 
			char unitTerminator0, 
			bool isRepeating0)
		{
			dataStructCode = dataStructCode0;
			dataTypeCode   = dataTypeCode0;
			tag = tag0;
			name = name0; 
			fieldTerminator = fieldTerminator0;
			unitTerminator = unitTerminator0;
			isRepeating = isRepeating0;
		}
	}

	/// <summary>
	/// Encapsulates a field format of an iso8211 record.  This object describes a field format
	/// for a specific record.
	/// </summary>
	public class ISO8211FieldFormat 
	{
		/// <summary>
		/// This struct is a field, not a property, so the setters below can assign its members in
		/// place instead of changing a temporary copy.
		/// </summary>
		private ISO8211FieldFormatStruct m_ISO8211FieldFormatStruct;
		private ArrayList m_iso8211SubFieldFormatList;
		/// <summary>
		/// Default constructor of ISO8211FieldFormat.
		/// </summary>
		public ISO8211FieldFormat()
		{
			// Defaults use the printable ';' and '&' rather than the control bytes in
			// ISO8211Utilities. A new format is an elementary implicit_point field with an empty
			// tag and name.
			m_ISO8211FieldFormatStruct = new ISO8211FieldFormatStruct();
			m_ISO8211FieldFormatStruct.tag = "";
			m_ISO8211FieldFormatStruct.name = "";
			m_ISO8211FieldFormatStruct.dataStructCode = iso8211DataStructCode.elementary;
			m_ISO8211FieldFormatStruct.dataTypeCode = iso8211DataTypeCode.implicit_point;
			m_ISO8211FieldFormatStruct.fieldTerminator = ';';
			m_ISO8211FieldFormatStruct.unitTerminator = '&';
			m_ISO8211FieldFormatStruct.isRepeating = false;
			m_iso8211SubFieldFormatList = new ArrayList();
		}
		public string Name
		{
			get
			{
				return m_ISO8211FieldFormatStruct.name;
			}
			set
			{
				m_ISO8211FieldFormatStruct.name = value;
			}
		}
		public string Tag
		{
			get
			{
				return m_ISO8211FieldFormatStruct.tag;
			}
			set
			{
				m_ISO8211FieldFormatStruct.tag = value;
			}
		}
		public iso8211DataStructCode DataStructCode
		{
			get
			{
				return m_ISO8211FieldFormatStruct.dataStructCode;
			}
			set
			{
				m_ISO8211FieldFormatStruct.dataStructCode = value;
			}
		}
		public iso8211DataTypeCode DataTypeCode
		{
			get
			{
				return m_ISO8211FieldFormatStruct.dataTypeCode;
			}
			set
			{
				m_ISO8211FieldFormatStruct.dataTypeCode = value;
			}
		}
		public char FieldTerminator
		{
			get
			{
				return m_ISO8211FieldFormatStruct.fieldTerminator;
			}
			set
			{
				m_ISO8211FieldFormatStruct.fieldTerminator = value;
			}
		}
		public char UnitTerminator
		{
			get
			{
				return m_ISO8211FieldFormatStruct.unitTerminator;
			}
			set
			{
				m_ISO8211FieldFormatStruct.unitTerminator = value;
			}
		}
		public bool Repeating
		{
			get
			{
				return m_ISO8211FieldFormatStruct.isRepeating;
			}
			set
			{
				m_ISO8211FieldFormatStruct.isRepeating = value;
			}
		}
		public ArrayList SubFieldFormatList
		{
			get
			{
				return m_iso8211SubFieldFormatList;
			}
			set
			{
				m_iso8211SubFieldFormatList = value;
			}
		}
		/// <summary>
		/// The method writes out the data of the field format.
		/// </summary>
		public void WriteToStream(ISO8211StreamWriter binWriter) 
		{
		}



		/// <summary>
		/// Fills fldFormat, the argument, rather than this instance. It returns true on every path,
		/// so bad input shows up as an exception. Examples: a non-numeric width in Convert.ToInt32,
		/// or fewer format controls than labels.
		/// </summary>
		public bool Build8211FieldFormat(ISO8211FieldFormat fldFormat, string tag, ISO8211DDRField ddrField, Dictionary<string, ISO8211Converter> dctISO8211Converters)
		{
			bool bSuccess = true;

		
			fldFormat.Tag = tag;
			fldFormat.Name = ddrField.FieldName;

			Int16 dataStructCode = ddrField.DataStructureCode;
			Int16 dataTypeCode = ddrField.DataTypeCode;

			// Codes outside 0 to 3 leave DataStructCode as it was, which is elementary for a newly
			// built format.
			switch (dataStructCode)
			{
				case 0:
					fldFormat.DataStructCode = iso8211DataStructCode.elementary;
					break;

				case 1:
					fldFormat.DataStructCode = iso8211DataStructCode.vector;
					break;

				case 2:
					fldFormat.DataStructCode = iso8211DataStructCode.array;
					break;

				case 3:
					fldFormat.DataStructCode = iso8211DataStructCode.concatenated;
					break;

				default:
					break;
			}


			// Codes outside 0 to 6 leave DataTypeCode as it was, which is implicit_point for a
			// newly built format.
			switch (dataTypeCode)
			{
				case 0:
					fldFormat.DataTypeCode = iso8211DataTypeCode.char_string;
					break;

				case 1:
					fldFormat.DataTypeCode = iso8211DataTypeCode.implicit_point;
					break;

				case 2:
					fldFormat.DataTypeCode = iso8211DataTypeCode.explicit_point;
					break;

				case 3:
					fldFormat.DataTypeCode = iso8211DataTypeCode.explicit_point_scaled;
					break;

				case 4:
					fldFormat.DataTypeCode = iso8211DataTypeCode.char_bit_string;
					break;

				case 5:
					fldFormat.DataTypeCode = iso8211DataTypeCode.bit_string;
					break;

				case 6:
					fldFormat.DataTypeCode = iso8211DataTypeCode.mixed_data_type;
					break;

				default:
					break;
			}

			string arrayDescriptor = ddrField.ArrayDescriptor;
			// Labels are separated by '!'. For example, "RCNM!RCID!*YCOO!XCOO" gives four raw
			// labels, and MakeSubFieldLabelList then strips the leading '*'. An empty descriptor
			// yields one empty label.
			string[] arrSubFieldLabels = arrayDescriptor.Split('!');
			List<string> lstSubfieldLabels = new List<string>();
			MakeSubFieldLabelList(arrSubFieldLabels, lstSubfieldLabels);
			

			string strArray = ddrField.FormatControls;
			// Counts leading '(' and removes that many characters from both ends. For example,
			// "(A(2),2b12)" has iOpen 1 and becomes "A(2),2b12", and "((A,I))" has iOpen 2 and
			// becomes "A,I".
			int iOpen = strArray.Length - strArray.TrimStart('(').Length;
			strArray = strArray.Substring(iOpen, strArray.Length - 2 * iOpen);
			// Splitting on ',' gives "A(2)" and "2b12". The list step then expands "2b12" into
			// "b12","b12", so one control lines up with each label.
			string[] arrFormatCntrls = strArray.Split(',');
			List<string> lstFormatCntrls = new List<string>();
			MakeSubFieldFormatCntrlsList(arrFormatCntrls, lstFormatCntrls);
	
			// Labels drive the loop: extra format controls are ignored, and a missing control
			// makes lstFormatCntrls[iSubField] throw ArgumentOutOfRangeException.
			for (int iSubField = 0; iSubField < lstSubfieldLabels.Count; iSubField++)
			{
				ISO8211SubfieldFormat iso8211SubFieldFormat = new ISO8211SubfieldFormat();
				iso8211SubFieldFormat.Label = lstSubfieldLabels[iSubField];
				string strFormatCntrl = lstFormatCntrls[iSubField];

				// For binary controls, Length is 8, 16 or 32, matching the BUI8/BI8 to BUI32/BI32
				// format chosen. The text controls below instead take the count written in
				// parentheses.
				if (strFormatCntrl.StartsWith("b"))
				{
					switch (strFormatCntrl)
					{
						case "b11":
							iso8211SubFieldFormat.BinDataFormat = iso8211BinDataFormat.b11;
							iso8211SubFieldFormat.AsciiDataFormat = iso8211AsciiDataFormat.BUI8;
							iso8211SubFieldFormat.Length = 8; 
							iso8211SubFieldFormat.Converter = new ISO8211ConverterBUI8();
							break;

						case "b12":
							iso8211SubFieldFormat.BinDataFormat = iso8211BinDataFormat.b12;
							iso8211SubFieldFormat.AsciiDataFormat = iso8211AsciiDataFormat.BUI16;
							iso8211SubFieldFormat.Length = 16; 
							iso8211SubFieldFormat.Converter = new ISO8211ConverterBUI16();
							break;

						case "b14":
							iso8211SubFieldFormat.BinDataFormat = iso8211BinDataFormat.b14;
							iso8211SubFieldFormat.AsciiDataFormat = iso8211AsciiDataFormat.BUI32;
							iso8211SubFieldFormat.Length = 32; 
							iso8211SubFieldFormat.Converter = new ISO8211ConverterBUI32();
							break;

						case "b21":
							iso8211SubFieldFormat.BinDataFormat = iso8211BinDataFormat.b21;
							iso8211SubFieldFormat.AsciiDataFormat = iso8211AsciiDataFormat.BI8;
							iso8211SubFieldFormat.Length = 8; 
							iso8211SubFieldFormat.Converter = new ISO8211ConverterBI8();
							break;

						case "b22":
							iso8211SubFieldFormat.BinDataFormat = iso8211BinDataFormat.b22;
							iso8211SubFieldFormat.AsciiDataFormat = iso8211AsciiDataFormat.BI16;
							iso8211SubFieldFormat.Length = 16; 
							iso8211SubFieldFormat.Converter = new ISO8211ConverterBI16();
							break;

						case "b24":
							iso8211SubFieldFormat.BinDataFormat = iso8211BinDataFormat.b24;
							iso8211SubFieldFormat.AsciiDataFormat = iso8211AsciiDataFormat.BI32;
							iso8211SubFieldFormat.Length = 32; 
							iso8211SubFieldFormat.Converter = new ISO8211ConverterBI32();
							break;

						// An unlisted code such as "b13" leaves the formats, Length and Converter
						// unset. The subfield is still marked fixedLength and added to the list.
						default:
							break;
					}
		
					iso8211SubFieldFormat.SubFieldType = iso8211SubfieldType.fixedLength;
				}

				else if (strFormatCntrl.StartsWith("A"))
				{
					iso8211SubFieldFormat.AsciiDataFormat = iso8211AsciiDataFormat.A;
					iso8211SubFieldFormat.BinDataFormat   = iso8211BinDataFormat.b00;

					// A '(' right after the letter means a fixed width. For "A(12)" (length 5),
					// Substring(2, 2) gives "12", so Length becomes 12.
					if (strFormatCntrl.IndexOf("(") == 1)
					{
						iso8211SubFieldFormat.SubFieldType = iso8211SubfieldType.fixedLength;
						iso8211SubFieldFormat.Length = Convert.ToInt32 (strFormatCntrl.Substring (2, strFormatCntrl.Length - 3));
					}		
					else
					{
						// Without a width, the subfield ends at the unit terminator byte instead
						// of after a counted length.
						iso8211SubFieldFormat.SubFieldType = iso8211SubfieldType.variableLength;
						iso8211SubFieldFormat.Delimiter = ISO8211Utilities.iso8211UnitTerminator;
					}
				
					iso8211SubFieldFormat.Converter = new ISO8211ConverterA();
				}

				else if (strFormatCntrl.StartsWith("R"))
				{
					iso8211SubFieldFormat.AsciiDataFormat = iso8211AsciiDataFormat.R;
					iso8211SubFieldFormat.BinDataFormat   = iso8211BinDataFormat.b00;

					if (strFormatCntrl.IndexOf("(") == 1)
					{
						iso8211SubFieldFormat.SubFieldType = iso8211SubfieldType.fixedLength;
						iso8211SubFieldFormat.Length = Convert.ToInt32 (strFormatCntrl.Substring (2, strFormatCntrl.Length - 3));
					}		
					else
					{
						iso8211SubFieldFormat.SubFieldType = iso8211SubfieldType.variableLength;
						iso8211SubFieldFormat.Delimiter = ISO8211Utilities.iso8211UnitTerminator;
					}			

					iso8211SubFieldFormat.Converter = new ISO8211ConverterR();
					
				}
			
				else if (strFormatCntrl.StartsWith("I"))
				{
					iso8211SubFieldFormat.AsciiDataFormat = iso8211AsciiDataFormat.I;
					iso8211SubFieldFormat.BinDataFormat   = iso8211BinDataFormat.b00;

					if (strFormatCntrl.IndexOf("(") == 1)
					{
						iso8211SubFieldFormat.SubFieldType = iso8211SubfieldType.fixedLength;
						iso8211SubFieldFormat.Length = Convert.ToInt32 (strFormatCntrl.Substring (2, strFormatCntrl.Length - 3));
					}		
					else
					{
						iso8211SubFieldFormat.SubFieldType = iso8211SubfieldType.variableLength;
						iso8211SubFieldFormat.Delimiter = ISO8211Utilities.iso8211UnitTerminator;
					}			
			
					iso8211SubFieldFormat.Converter = new ISO8211ConverterI();
				}
				else if (strFormatCntrl.StartsWith("B"))
				{
					iso8211SubFieldFormat.AsciiDataFormat = iso8211AsciiDataFormat.B;
					iso8211SubFieldFormat.BinDataFormat   = iso8211BinDataFormat.b00;
					
					if (strFormatCntrl.IndexOf("(") == 1)
					{
						iso8211SubFieldFormat.SubFieldType = iso8211SubfieldType.fixedLength;
						iso8211SubFieldFormat.Length = Convert.ToInt32 (strFormatCntrl.Substring (2, strFormatCntrl.Length - 3));
					}		
					else
					{
						iso8211SubFieldFormat.SubFieldType = iso8211SubfieldType.variableLength;
						iso8211SubFieldFormat.Delimiter = ISO8211Utilities.iso8211UnitTerminator;
					}			
					
					iso8211SubFieldFormat.Converter = new ISO8211ConverterB();
				}



				// Every label produces a subfield format, including one whose control starts with
				// an unhandled letter; that format keeps its defaults and has no converter.
				fldFormat.SubFieldFormatList.Add (iso8211SubFieldFormat);						
			}
				
			

			return bSuccess;
		}


		/// <summary>
		/// Leading non-letter characters form a repeat count that must parse as an integer. For
		/// example, "3I(5)" adds "I(5)" three times, "0A" adds nothing, and "A(4)" is added once as
		/// is.
		/// </summary>
		private static void MakeSubFieldFormatCntrlsList(string[] arrFormatCntr, List<string> lstFormatCntrs)
		{
			foreach (string strFctrl in arrFormatCntr)
			{
				string strTrimmedFormatCntrl = strFctrl;
				StringBuilder sbRepVal = new StringBuilder();
				int iLen = 0;
				foreach (char ch in strTrimmedFormatCntrl.ToCharArray())
				{
					// Stops at the first letter, so digits inside the control itself, such as the
					// 12 in "b12", are not read as part of the count.
					if (char.IsLetter (ch))
						break;
				
					sbRepVal.Append(ch);
					iLen++;
				}

				if (iLen > 0)
				{
					int iRepVal = Convert.ToInt32 (sbRepVal.ToString());
					strTrimmedFormatCntrl = strTrimmedFormatCntrl.Remove(0, iLen);
					for (int iRep = 0; iRep < iRepVal;iRep++)
						lstFormatCntrs.Add (strTrimmedFormatCntrl);
				}
				else
				{
					lstFormatCntrs.Add (strTrimmedFormatCntrl);
				}			
			}
		}

		/// <summary>
		/// A label starting with '*' is added without its leading stars; "*YCOO" becomes "YCOO". A
		/// label with an inner '*' splits into its two parts; "ATTL*ATVL" gives "ATTL","ATVL".
		/// </summary>
		private static void MakeSubFieldLabelList(string[] arrLabels, List<string> lstLabels)
		{
			foreach (string strLabel in arrLabels)
			{
																			
				if (strLabel.Contains ("*"))
				{
					string strSubLabel = strLabel;

					if (strLabel.IndexOf("*") == 0)
					{
						strSubLabel = strLabel.TrimStart('*');
						lstLabels.Add (strSubLabel);
															
					}
					else 
					{
						string[] temp = strLabel.Split('*');
						// A label that splits into more than two parts, such as "A*B*C", adds
						// nothing at all, so the label count drops.
						if (temp.Length == 2)
						{
							lstLabels.Add (temp[0]);
							lstLabels.Add (temp[1]);

						}
					}
					
				}
				else
				{
					lstLabels.Add(strLabel);				
				}

			}
		}



		

	}
	public class GeneralRecord 
	{
		private List<GeneralField> m_genFieldList = new List<GeneralField>(); 
		public GeneralRecord()
		{
		}
		public List<GeneralField> FieldList
		{
			get
			{
				return m_genFieldList;
			}
			set
			{
				m_genFieldList = value;
			}
		}

		public void WriteToStream(ISO8211StreamWriter binWriter) 
		{
		}

	}

	/// <summary>
	/// Encapsulates the base of a 8211 record.
	/// </summary>
	public class ISO8211Record
	{
		/// <summary>
		/// Code in this class reaches the leader only through the virtual Leader property. That
		/// lets a subclass such as ISO8211DR decide which leader object is completed and written.
		/// </summary>
		protected ISO8211Leader m_leader;
		private ISO8211Directory m_directory = new ISO8211Directory();
		private ISO8211FieldArea m_fieldArea = new ISO8211FieldArea();
		/// <summary>
		/// Default constructor of record.
		/// </summary>
		public ISO8211Record()
		{
		}
		/// <summary>
		/// Copy constructor of record.
		/// </summary>
		public ISO8211Record(ISO8211Record rec)
		{
		}

		protected virtual ISO8211Leader Leader 
		{
			get 
			{
				return m_leader;
			}
			set 
			{
				m_leader = value;
			}
		}

		public ISO8211Directory Directory 
		{
			get 
			{
				return m_directory;
			}
			set 
			{
				m_directory = value;
			}
		}			
		protected ISO8211FieldArea FieldArea 
		{
			get 
			{
				return m_fieldArea;
			}
			set 
			{
				m_fieldArea = value;
			}
		}
		/// <summary>
		/// Appends the field and its directory entry together, so their indexes correspond.
		/// Positions are offsets within the field area; fields of 10 and 6 bytes get positions 0
		/// and 10, and a third would start at 16.
		/// </summary>
		public bool AddSingleField(string tag, ISO8211Field isoField) 
		{
			m_fieldArea.ISOFieldList.Add(isoField);
			ISO8211DirectoryEntry dirEntry = new ISO8211DirectoryEntry(Leader);
			dirEntry.IsoField = isoField;
			dirEntry.FieldTag = tag;
			if ( m_directory.DirectoryEntryList.Count == 0 ) 
			{
				dirEntry.FieldPosition = 0;
			}
			else 
			{
				ISO8211DirectoryEntry lastDirEntry = m_directory.LastDirectoryEntry;
				dirEntry.FieldPosition = lastDirEntry.FieldPosition + lastDirEntry.FieldLength;
			}
			// The directory length is taken from the field's DataLength when it is added. Later
			// changes to the field must update the entry themselves, as AddRepeatingField does.
			dirEntry.FieldLength = (int) isoField.DataLength;
			m_directory.DirectoryEntryList.Add(dirEntry);

			return true;
		}
		public bool AddSingleField(string tag, GeneralBuffer fieldData) 
		{
			ISO8211Field isoField = new ISO8211Field(fieldData);
			return AddSingleField(tag, isoField);
		}
		/// <summary>
		/// Must run before the leader is written, because it sets RecordLength and
		/// AddressOfFieldArea from the directory and field data present at that moment.
		/// </summary>
		protected virtual void CompleteLeader()
		{
			// Get the record length and positions

			int recordLength = 24;

			// Each directory entry takes the field length, position and tag widths set by the
			// leader. For example, 3 entries with widths 3+4+4 give a 33-byte directory.
			int directoryLength = Directory.GetDirectorySize() * ( Leader.SizeOfFieldLength + Leader.SizeOfFieldPos + Leader.SizeOfFieldTag );
			
			// The 24-byte ISO 8211 leader, plus the directory, plus one byte for the field
			// terminator ending the directory. Continuing the example, 24+33+1 = 58.
			recordLength += directoryLength + 1;

			int fieldAreaLength = 0;

			ArrayList fieldAreaList = FieldArea.ISOFieldList;
			for ( int i=0; i < fieldAreaList.Count; i ++ ) 
			{
				// Record length counts the actual byte length of each field stream, not the
				// FieldLength stored in the directory entries.
				fieldAreaLength += (int)((ISO8211Field)fieldAreaList[i]).Data.Length;
				recordLength += (int)((ISO8211Field)fieldAreaList[i]).Data.Length;

			}

			Leader.RecordLength =  recordLength;
			// The field area begins right after the directory's terminator; in the example that is
			// byte 58.
			Leader.AddressOfFieldArea = 24 + directoryLength + 1;
		}
		
		public virtual void WriteToStream(ISO8211StreamWriter binWriter) 
		{
			// Leader values depend on the current directory and fields, so they are recomputed on
			// every write before anything is emitted.
			CompleteLeader();
			binWriter.Write(Leader);
			binWriter.Write(Directory);
			binWriter.Write(FieldArea);
		}
		public virtual void ExtractFromStream(BinaryReader binReader) 
		{
		}
	}
	/// <summary>
	/// Encapsulates dr part of a 8211 module.
	/// </summary>
	public class ISO8211DR : ISO8211Record
	{
		/// <summary>
		/// Replaces the base leader for this record type through the Leader override. The directory
		/// entries made in AddSingleField get this leader.
		/// </summary>
		private ISO8211DRLeader m_leaderDR = new ISO8211DRLeader(); 
		private bool m_reuseLeaderAndDir = false;
		private bool m_wroteDroppedLeaderAndDir = false;
		/// <summary>
		/// Default constructor of dr.
		/// </summary>
		public ISO8211DR() 
		{
		}
		protected override ISO8211Leader Leader 
		{
			get 
			{
				return m_leaderDR;
			}
		}
		/// <summary>
		/// Set/Get an indicator whether the reuse the leader and directory.
		/// </summary>
		/// <value><b>true</b> for reuse, otherwise <b>false/</b></value>
		public bool ReuseLeaderAndDirectory 
		{
			get 
			{
				// Reads the leader identifier rather than m_reuseLeaderAndDir. The setter keeps
				// the two matched, with 'R' for reuse and 'D' otherwise.
				return m_leaderDR.LeaderIdentifier == 'R';
			}
			set 
			{
				m_reuseLeaderAndDir = value;
				m_leaderDR.LeaderIdentifier = value ? 'R' : 'D';
			}
		}

		/// <summary>
		/// Set by the caller once a leader and directory have been written for a reusing record.
		/// Together with reuse, this makes WriteToStream emit only the field area.
		/// </summary>
		public bool WroteDroppedLeaderAndDir
		{
			get
			{
				return m_wroteDroppedLeaderAndDir;
			}
			set
			{
				m_wroteDroppedLeaderAndDir = value;
			}
		}


		/// <summary>
		/// Extends the last field: writing starts one byte before its end, overwriting its final
		/// byte. The buffer is expected to bring its own ending. For example, a 10-byte field plus
		/// a 7-byte buffer becomes 16 bytes. At least one field must exist.
		/// </summary>
		public bool AddRepeatingField(GeneralBuffer buffer, bool isLastSubFieldVarLenght) 
		{
			int dirEntryLength = Directory.DirectoryEntryList.Count - 1;
			int index = FieldArea.ISOFieldList.Count;
			int isoIndex = index - 1;
			int length = (int) (((ISO8211Field)FieldArea.ISOFieldList[isoIndex]).Data.Length - 1);
			

			if (isLastSubFieldVarLenght)
				((ISO8211Field)FieldArea.ISOFieldList[isoIndex]).Data.Position = Convert.ToInt64(length);
			else
				((ISO8211Field)FieldArea.ISOFieldList[isoIndex]).Data.Position = length;
			

			((ISO8211Field)FieldArea.ISOFieldList[isoIndex]).Data.Write(buffer.Data.ToArray(),0,(int)buffer.Data.Length);
			((ISO8211DirectoryEntry)Directory.DirectoryEntryList[dirEntryLength]).FieldLength = (int )((ISO8211Field)FieldArea.ISOFieldList[isoIndex]).Data.Length;
			// Only the last directory entry needs its length updated, since no entries follow it
			// whose positions would shift.
			return true;
		}


		/// <summary>
		/// Same as AddRepeatingField but backs up two bytes, the width of one UTF-16 character. A
		/// 10-byte field plus a 6-byte buffer is written from position 8 and ends at 14 bytes.
		/// </summary>
		public bool AddRepeatingUnicodeField(GeneralBuffer buffer, bool isLastSubFieldVarLenght) 
		{
			int dirEntryLength = Directory.DirectoryEntryList.Count - 1;
			int index = FieldArea.ISOFieldList.Count;
			int isoIndex = index - 1;
			int length = (int) (((ISO8211Field)FieldArea.ISOFieldList[isoIndex]).Data.Length - 2);
			

			if (isLastSubFieldVarLenght)
				((ISO8211Field)FieldArea.ISOFieldList[isoIndex]).Data.Position = Convert.ToInt64(length);
			else
				((ISO8211Field)FieldArea.ISOFieldList[isoIndex]).Data.Position = length;
			

			((ISO8211Field)FieldArea.ISOFieldList[isoIndex]).Data.Write(buffer.Data.ToArray(),0,(int)buffer.Data.Length);
			((ISO8211DirectoryEntry)Directory.DirectoryEntryList[dirEntryLength]).FieldLength = (int )((ISO8211Field)FieldArea.ISOFieldList[isoIndex]).Data.Length;
			return true;
		}



		public override void WriteToStream(ISO8211StreamWriter binWriter) 
		{
			// Leader and directory are skipped only when both flags are set, so the first reusing
			// record still writes them.
			if ( ! m_reuseLeaderAndDir || ! m_wroteDroppedLeaderAndDir ) {
				CompleteLeader();
				binWriter.Write(Leader);
				binWriter.Write(Directory);
			}
			binWriter.Write(FieldArea);
		}
		public override void ExtractFromStream(BinaryReader binReader) 
		{
			if ( binReader.BaseStream == null )
				return;

			// A reusing record keeps the leader and directory from an earlier read. Only the field
			// data is read again, relative to the current stream position.
			if ( ! ReuseLeaderAndDirectory ) 
			{
				if ( binReader.BaseStream == null )
					return;
				Leader.ExtractFromStream(binReader);
				// The directory needs the leader before parsing, since the leader gives the widths
				// of each entry's length, position and tag.
				Directory.Leader = Leader;
				Directory.ExtractFromStream(binReader);
			}
			//Create 8211 records based on directory
			FieldArea.ISOFieldList.Clear();
			// Directory positions are offsets from the point just after the directory, so each
			// field is found by seeking from here.
			long datasetStartInd = binReader.BaseStream.Position;
			for ( int i=0; i < Directory.DirectoryEntryList.Count; i++ ) {

				ISO8211DirectoryEntry dirEntry = (ISO8211DirectoryEntry)Directory.DirectoryEntryList[i];
				long fieldPosition = dirEntry.FieldPosition;
				long fieldLength = dirEntry.FieldLength;
				// Rejects entries that are negative or run past the end of the stream before any
				// seek or read is tried for that field.
				if ( fieldPosition < 0 || fieldLength < 0 ||
					datasetStartInd + fieldPosition + fieldLength > binReader.BaseStream.Length )
					throw new InvalidDataException("Directory entry " + i + " lies outside the record data.");
				binReader.BaseStream.Position = datasetStartInd + dirEntry.FieldPosition;
				ISO8211Field fld = new ISO8211Field(dirEntry.FieldLength);
				FieldArea.ISOFieldList.Add(fld);
				fld.ExtractFromStream(binReader);
				// Links the entry to the field just read, which is the same object as fld.
				dirEntry.IsoField = (ISO8211Field)FieldArea.ISOFieldList[FieldArea.ISOFieldList.Count-1];
			}
		}
	}


	/// <summary>
	/// This class is the base for memory buffers, whose only job is to
	/// write at and read from an address.
	/// </summary>
	public class GeneralBuffer
	{
		/// <summary>
		/// All writes append at the stream's current position. Callers such as AddRepeatingField
		/// may move Position to overwrite bytes.
		/// </summary>
		private MemoryStream m_memoryStream = new MemoryStream();
		/// <summary>
		/// Default constructor of GeneralBuffer.
		/// </summary>
		public GeneralBuffer()
		{
		}

		public GeneralBuffer(GeneralBuffer ba) 
		{
			byte[] arr = ba.Data.ToArray();
			m_memoryStream.Write( arr, 0, arr.Length );
		} 
		/// <summary>
		/// Copies the source stream's contents and then closes it, so the caller cannot use
		/// memStream afterwards.
		/// </summary>
		public GeneralBuffer(MemoryStream memStream)
		{
			m_memoryStream = new MemoryStream();
			memStream.WriteTo(m_memoryStream);
			memStream.Close();
		}
		
		public GeneralBuffer(StringBuilder sb) 
		{
			char[] chars = sb.ToString().ToCharArray();
			byte[] arr = new byte[chars.Length];
			for ( int i=0; i < chars.Length; i++ ) 
			{
				// Keeps only the low byte of each UTF-16 char: 'é' (0xE9) survives, but a char
				// such as 0x0141 is stored as 0x41.
				arr[i] = (byte)chars[i];
			}
			m_memoryStream.Write( arr, 0, arr.Length );
		}
		/// <summary>
		/// Each element's ToString text is truncated to bytes the same way, and the elements are
		/// concatenated with no separator.
		/// </summary>
		public GeneralBuffer(ArrayList al) 
		{
			for ( int i=0; i < al.Count; i++ ) 
			{
				char[] chars = al[i].ToString().ToCharArray();
				byte[] arr = new byte[chars.Length];
				for ( int j=0; j < chars.Length; j++ ) 
				{
					arr[j] = (byte)chars[j];
				}
				m_memoryStream.Write( arr, 0, arr.Length );
			}
		}
		public GeneralBuffer(char[] charArray)
		{
			
			// Encoding.Default depends on the runtime: the system ANSI code page on .NET Framework
			// and UTF-8 on .NET Core. The byte count can therefore differ from the char count.
			byte[] arr = System.Text.Encoding.Default.GetBytes(charArray);
			m_memoryStream.Write( arr, 0, arr.Length );
		}
		public MemoryStream Data 
		{
			get 
			{
				return m_memoryStream;
			}
		}
		public int Lenght
		{
			get 
			{
				return (int)m_memoryStream.Length;
			}
		}
		public bool WriteData(byte[] data, int startInd,  int len) 
		{
			m_memoryStream.Write(data,  startInd, len);
			return true;
		}

		public bool WriteData(byte data) 
		{
			m_memoryStream.WriteByte(data);
			return true;
		}

		public bool WriteData(char data) 
		{
			byte byteData = (byte)data;
			m_memoryStream.WriteByte( byteData );
			return true;
		}
		public bool WriteData(char[] chars) 
		{
			byte[] byteData = System.Text.Encoding.Default.GetBytes(chars);
            m_memoryStream.Write(byteData, 0, byteData.Length);
			return true;
		}
		/// <summary>
		/// Writes the first length bytes of the encoded text. A length greater than the encoded
		/// byte count makes MemoryStream.Write throw ArgumentException.
		/// </summary>
		public bool WriteData(char[] chars, int length) 
		{
			byte[] byteData = Encoding.Default.GetBytes(chars);
			m_memoryStream.Write(byteData, 0, length);
			return true;
		}
		public bool WriteData(String data, int length) 
		{
			byte[] byteData = Encoding.Default.GetBytes(data);
			m_memoryStream.Write(byteData, 0, length);
			return true;
		}

		/// <summary>
		/// The length argument is replaced by the full UTF-16 byte count: two bytes per character
		/// for BMP text, so "AB" writes 4 bytes.
		/// </summary>
		public bool WriteUnicodeData(String data, int length) 
		{
			char[] chars = data.ToCharArray();
			length = Encoding.Unicode.GetBytes(chars).Length;
			m_memoryStream.Write(Encoding.Unicode.GetBytes(chars), 0, length);
			return true;
		}


		public bool WriteUT() 
		{
			m_memoryStream.WriteByte( (byte)ISO8211Utilities.iso8211UnitTerminator );
			return true;
		}
		
		public bool WriteFT() 
		{
			m_memoryStream.WriteByte( (byte)ISO8211Utilities.iso8211FieldTerminator );
			return true;
		}
		public bool WriteDEL() 
		{
			m_memoryStream.WriteByte( (byte)ISO8211Utilities.iso8211DeleteInstruction );
			return true;
		}

		public bool WriteNullChar()
		{
			m_memoryStream.WriteByte( 0 );
			return true;
		}
	}


	/// <summary>
	/// Each overload calls back into the object's own WriteToStream, and the object then calls
	/// Write on its parts. Overloads are chosen by compile-time type, while WriteToStream
	/// dispatches virtually, so an ISO8211DR gets its own logic.
	/// </summary>
	public class ISO8211StreamWriter : BinaryWriter
	{
		/// <summary>
		/// The encoding only affects the inherited BinaryWriter char and string writes; byte writes
		/// are unaffected.
		/// </summary>
		public ISO8211StreamWriter(Stream stream, Encoding encoding) : base(stream, encoding) 
		{
		}
		public ISO8211StreamWriter(Stream stream) :base(stream) 
		{
		}
		public void Write(ISO8211Record isoRecord) 
		{
			isoRecord.WriteToStream(this);
		}
		public void Write(ISO8211FieldArea isoFieldArea) 
		{
			isoFieldArea.WriteToStream(this);
		}
		public void Write(ISO8211Field isoField) 
		{
			isoField.WriteToStream(this);
		}
		public void Write(ISO8211Directory isoDirectory) 
		{
			isoDirectory.WriteToStream(this);
		}
		public void Write(ISO8211Leader isoLeader) 
		{
			isoLeader.WriteToStream(this);
		}
		public void Write(ISO8211DirectoryEntry isoDirEntry) 
		{
			isoDirEntry.WriteToStream(this);
		}

		public void Write(ISO8211SubfieldFormat isoSubfieldFormat) 
		{
			isoSubfieldFormat.WriteToStream(this);
		}
		public void Write(ISO8211FieldFormat isoFieldFormat) 
		{
			isoFieldFormat.WriteToStream(this);
		}

		public void Write(GeneralField genField) 
		{
			genField.WriteToStream(this);
		}
		public void Write(GeneralSubfield genSubfield) 
		{
			genSubfield.WriteToStream(this);
		}
		
		public void Write(GeneralRecord genRecord) 
		{
			genRecord.WriteToStream(this);
		}

		

	}

	/// <summary>
	/// Encapsulates the data of a ISO8211SubfieldFormat object.
	/// </summary>
	public struct ISO8211SubfieldFormatStruct
	{
		public string name;
		public string label;
		public iso8211AsciiDataFormat asciiDataFormat;
		public iso8211BinDataFormat binaryDataFormat;
		public iso8211SubfieldType subfieldType;
		public ISO8211Converter converter;
		public Control control;

		public ISO8211SubfieldFormatStruct(string name0, string label0, iso8211AsciiDataFormat asciiDataFormat0, iso8211BinDataFormat binDataFormat0, iso8211SubfieldType subFieldType0, ISO8211Converter iso8211Converter0, Control control0)
		{
			name = name0;
			label = label0;
			asciiDataFormat = asciiDataFormat0;
			binaryDataFormat = binDataFormat0;
			subfieldType = subFieldType0;
			converter = iso8211Converter0;
			control = control0;
		}
	}

	/// <summary>
	/// Enclosing struct.
	/// </summary>
	public struct Control
	{
		public char delimiter;
		public int length;
		public Control(char delimiter0)
		{
			delimiter = delimiter0;
			length = 0;
		}
		public Control(int length0)
		{
			length = length0;
			delimiter = new char();
		}
	}
}
