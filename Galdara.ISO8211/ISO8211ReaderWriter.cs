/*
 * Reads and writes ISO 8211 files: the data descriptive record (DDR) that defines field and
 * subfield formats, followed by the data records (DRs). On the writing side, ISO8211Writer turns a
 * list of ISO8211FieldFormat objects into a DDR. That DDR is a 0000 control field followed by one
 * descriptive field per format, each with a format control string built by run-length grouping of
 * subfields. It then encodes each GeneralRecord into a DR by looking up formats by tag and
 * subfields by label. On the reading side, ISO8211Reader parses the DDR into field formats and
 * remembers where the first DR starts. ISO8211RecordIteratorStruct seeks there to extract a DR,
 * and PopulateRecord decodes its fields into GeneralFields. Directory entries share one leader
 * whose width fields grow as larger values are assigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Galdara.ISO8211
{
	/// <summary>
	/// Describes one subfield: its label, ASCII and binary format codes, fixed or variable type,
	/// converter, and a control holding a width or a delimiter. AddField matches these to record
	/// values by Label, and BuildFieldFormatString reads them to build the DDR format string.
	/// </summary>
	public class ISO8211SubfieldFormat
	{
		private ISO8211SubfieldFormatStruct m_ISO8211SubfieldFormatStruct;

		/// <summary>
		/// Defaults are format A with binary code b11 and fixed length. Because AppendFormat writes
		/// a width only when the binary code is b00, a default format contributes just "A," to the
		/// format string.
		/// </summary>
		public ISO8211SubfieldFormat()
		{
			m_ISO8211SubfieldFormatStruct = new ISO8211SubfieldFormatStruct();
			m_ISO8211SubfieldFormatStruct.name = "";
			m_ISO8211SubfieldFormatStruct.label = "";
			m_ISO8211SubfieldFormatStruct.asciiDataFormat = iso8211AsciiDataFormat.A;
			m_ISO8211SubfieldFormatStruct.binaryDataFormat = iso8211BinDataFormat.b11;
			m_ISO8211SubfieldFormatStruct.subfieldType = iso8211SubfieldType.fixedLength;
			m_ISO8211SubfieldFormatStruct.converter = new ISO8211Converter();
			m_ISO8211SubfieldFormatStruct.control = new Control(0);
		}

		public ISO8211SubfieldFormat(ISO8211SubfieldFormatStruct ISO8211SubfieldFormatStruct)
		{
			m_ISO8211SubfieldFormatStruct = ISO8211SubfieldFormatStruct;
		}

		public ISO8211SubfieldFormat(string name0, string label0, iso8211AsciiDataFormat asciiFormat0, iso8211BinDataFormat binFormat0, iso8211SubfieldType subType0, ISO8211Converter converter0, Control control0)
		{
			m_ISO8211SubfieldFormatStruct = new ISO8211SubfieldFormatStruct();
			m_ISO8211SubfieldFormatStruct.name = name0;
			m_ISO8211SubfieldFormatStruct.label = label0;
			m_ISO8211SubfieldFormatStruct.asciiDataFormat = asciiFormat0;
			m_ISO8211SubfieldFormatStruct.binaryDataFormat = binFormat0;
			m_ISO8211SubfieldFormatStruct.subfieldType = subType0;
			m_ISO8211SubfieldFormatStruct.converter = converter0;
			m_ISO8211SubfieldFormatStruct.control = control0;
		}

		public string Name
		{
			get
			{
				return m_ISO8211SubfieldFormatStruct.name;
			}
		}

		public string Label
		{
			get
			{
				return m_ISO8211SubfieldFormatStruct.label;
			}
			set
			{
				m_ISO8211SubfieldFormatStruct.label = value;
			}
		}

		public iso8211AsciiDataFormat AsciiDataFormat
		{
			get
			{
				return m_ISO8211SubfieldFormatStruct.asciiDataFormat;
			}
			set
			{
				m_ISO8211SubfieldFormatStruct.asciiDataFormat = value;
			}
		}

		public iso8211BinDataFormat BinDataFormat
		{
			get
			{
				return m_ISO8211SubfieldFormatStruct.binaryDataFormat;
			}
			set
			{
				m_ISO8211SubfieldFormatStruct.binaryDataFormat = value;
			}
		}

		public iso8211SubfieldType SubFieldType
		{
			get
			{
				return m_ISO8211SubfieldFormatStruct.subfieldType;
			}
			set
			{
				m_ISO8211SubfieldFormatStruct.subfieldType = value;
			}
		}

		/// <summary>
		/// Length and Delimiter share one control. Assigning either one also switches SubFieldType,
		/// so the last of the two setters called decides whether the subfield is written and read
		/// as fixed or delimited.
		/// </summary>
		public int Length
		{
			get
			{
				return m_ISO8211SubfieldFormatStruct.control.length;
			}
			set
			{
				// Setting a width makes the subfield fixed-length even if a delimiter was set
				// earlier.
				m_ISO8211SubfieldFormatStruct.subfieldType = iso8211SubfieldType.fixedLength;
				m_ISO8211SubfieldFormatStruct.control.length = value;
			}
		}

		public char Delimiter
		{
			get
			{
				return m_ISO8211SubfieldFormatStruct.control.delimiter;
			}
			set
			{
				// Setting a delimiter makes the subfield variable-length even if a width was set
				// earlier.
				m_ISO8211SubfieldFormatStruct.subfieldType = iso8211SubfieldType.variableLength;
				m_ISO8211SubfieldFormatStruct.control.delimiter = value;
			}
		}

		public ISO8211Converter  Converter
		{
			get
			{
				return m_ISO8211SubfieldFormatStruct.converter;
			}
			set
			{
				m_ISO8211SubfieldFormatStruct.converter = value;
			}
		}

		public void WriteToStream(ISO8211StreamWriter binWriter)
		{
		}
	}

	/// <summary>
	/// One directory entry: a field's tag, its length and its position relative to the field area.
	/// Every width used to write or read an entry comes from the leader, so the leader must be
	/// supplied through the constructor or IsoLeader before any setter below, WriteToStream or
	/// ExtractFromStream is used.
	/// </summary>
	public class ISO8211DirectoryEntry
	{
		private string m_fieldTag;
		private int m_fieldLength;
		private int m_fieldPosition;
		/// <summary>
		/// Filled by ISO8211DDR.ExtractFromStream with the field data read at this entry's
		/// position.
		/// </summary>
		private ISO8211Field m_isoField;
		private ISO8211Leader m_isoLeader;
		private UTF8Encoding m_utf8 = new UTF8Encoding();

		public ISO8211DirectoryEntry()
		{
		}

		public ISO8211DirectoryEntry(ISO8211Leader leader)
		{
			m_isoLeader = leader;
		}

		 /// <summary>
		 /// Each setter only ever widens the leader's size fields. Entries that share a leader
		 /// therefore end up written with the width of the largest value among them.
		 /// </summary>
		 public int FieldLength
		{
			get
			{
				return m_fieldLength;
			}
			set
			{
				m_fieldLength = value;
				// For example, a length of 1234 gives MaxSize 4, so a leader width of 3 is raised
				// to 4.
				int fieldLengthSize = MaxSize(m_fieldLength);
				if(fieldLengthSize > m_isoLeader.SizeOfFieldLength)
				{
					m_isoLeader.SizeOfFieldLength = fieldLengthSize;
				}
			}
		}

		 public int FieldPosition
		{
			get
			{
				return m_fieldPosition;
			}
			set
			{
				m_fieldPosition = value;
				int fieldPosSize = MaxSize(m_fieldPosition);
				if(fieldPosSize  > m_isoLeader.SizeOfFieldPos)
				{
					m_isoLeader.SizeOfFieldPos = fieldPosSize;
				}
			}
		}

		 public string FieldTag
		{
			get
			{
				return m_fieldTag;
			}
			set
			{
				m_fieldTag = value;
				// The tag width is raised to the longest tag assigned; it is never reduced.
				if(m_fieldTag.Length > m_isoLeader.SizeOfFieldTag)
				{
					m_isoLeader.SizeOfFieldTag = m_fieldTag.Length;
				}
			}
		}

		 public ISO8211Field IsoField
		{
			get
			{
				return m_isoField;
			}
			set
			{
				m_isoField = value;
			}
		}

		 public ISO8211Leader IsoLeader
		{
			get
			{
				return m_isoLeader;
			}
			set
			{
				m_isoLeader = value;
			}
		}

		public void WriteToStream(ISO8211StreamWriter binWriter)
		{
			// Values are padded with '0' on the left to the leader widths. For example, a length
			// of 57 with a width of 3 is written as "057". PadLeft never truncates, so a value
			// wider than its width is written in full.
			binWriter.Write(m_fieldTag.PadLeft(m_isoLeader.SizeOfFieldTag,'0').ToCharArray());
			binWriter.Write(m_fieldLength.ToString().PadLeft(m_isoLeader.SizeOfFieldLength,'0').ToCharArray());
			binWriter.Write(m_fieldPosition.ToString().PadLeft(m_isoLeader.SizeOfFieldPos,'0').ToCharArray());
		}

		/// <summary>
		/// Reads the three parts in the same order WriteToStream writes them: tag, then length,
		/// then position. Convert.ToInt32 throws FormatException if a length or position is not
		/// numeric text.
		/// </summary>
		public void ExtractFromStream(BinaryReader binReader)
		{
			int formatLength = 
				m_isoLeader.SizeOfFieldLength + 
				m_isoLeader.SizeOfFieldPos + 
				m_isoLeader.SizeOfFieldTag;

			byte [] dirEntryBytes = new byte[formatLength];
			binReader.Read(dirEntryBytes, 0, formatLength);

			int pos = 0;
			m_fieldTag = m_utf8.GetString(dirEntryBytes, pos, m_isoLeader.SizeOfFieldTag);
			pos += m_isoLeader.SizeOfFieldTag;

			m_fieldLength = System.Convert.ToInt32(m_utf8.GetString(dirEntryBytes, pos, m_isoLeader.SizeOfFieldLength));
			pos += m_isoLeader.SizeOfFieldLength;
			m_fieldPosition = System.Convert.ToInt32(m_utf8.GetString(dirEntryBytes, pos, m_isoLeader.SizeOfFieldPos));
		}

		/// <summary>
		/// Counts the decimal digits of val, capped at 6 and at least 1. Trace for 1234:
		/// 1234/100000 and 1234/10000 are 0, and 1234/1000 is 1, so it returns 4. Any value of
		/// 100000 or more returns 6. Zero and negative values never pass the test, and the loop
		/// ends with retVal 0, so the result is 1.
		/// </summary>
		private int MaxSize(int val)
		{
			int retVal = 6;
			int div = 100000;
			while(div != 0)
			{
				if((val/div) > 0)	{ return retVal; }
				div  = div/10;
				retVal--;
			}

			if(retVal > 0) { return retVal; }
			else { return 1; }
		}
	}

	/// <summary>
	/// Holds all of an ISO8211Writer's state. iso8211FieldFormatList holds ISO8211FieldFormat
	/// elements, which AddField and AddDataDescriptiveFields cast without checking.
	/// </summary>
	internal struct ISO8211WriterStruct
	{
		public ArrayList iso8211FieldFormatList;
		public string title;
		public ISO8211StreamWriter	binaryWriter;
		public ISO8211DDR ddr;
		public short prodType;
		public short lexicalLevel;
		/// <summary>
		/// True when the format list contains a field with tag "0001". In that case AddRecord adds
		/// a record identification field to every DR.
		/// </summary>
		public bool haveRecIdenField;
		public ISO8211RecordIdentifierField recIdentField;
		/// <summary>
		/// droppedLeaderAndDir asks DRs to reuse the leader and directory. wroteDroppedLeaderAndDir
		/// becomes true after the first DR written under that request. So the first such DR carries
		/// only ReuseLeaderAndDirectory, and every later one carries both flags.
		/// </summary>
		public bool droppedLeaderAndDir;
		public bool wroteDroppedLeaderAndDir;

		private ISO8211WriterStruct(ArrayList iso8211Structure0, string title0, ISO8211StreamWriter binaryWriter0, short prodType0, short lexLevel)
		{
			this.title = title0;
			this.binaryWriter = binaryWriter0;
			this.iso8211FieldFormatList = iso8211Structure0;
			this.prodType = prodType0;
			this.lexicalLevel = lexLevel;
			this.haveRecIdenField = false;
			this.droppedLeaderAndDir = false;
			this.wroteDroppedLeaderAndDir = false;
			this.ddr = new ISO8211DDR();
			this.recIdentField = new ISO8211RecordIdentifierField();
			this.haveRecIdenField = ISO8211Writer.FindRecordIdentField(iso8211Structure0);
		}
	}

	/// <summary>
	/// Call AddDDR once, then AddRecord once per record. Both write through the same
	/// ISO8211StreamWriter, so the DDR comes first in the stream.
	/// </summary>
	public class ISO8211Writer
	{
		private ISO8211WriterStruct m_writerBase;

		/// <summary>
		/// This constructor leaves the stream writer and the format list unset. StreamWriter and
		/// ISO8211FieldFormatList must be assigned before AddDDR or AddRecord can work.
		/// </summary>
		public ISO8211Writer(short prodType, short lexLevel)
		{
			m_writerBase.title = "";
			m_writerBase.droppedLeaderAndDir = false;
			m_writerBase.wroteDroppedLeaderAndDir = false;
			m_writerBase.haveRecIdenField = false;
			m_writerBase.prodType = prodType;
			m_writerBase.lexicalLevel = lexLevel;
			m_writerBase.ddr = new ISO8211DDR();
			m_writerBase.recIdentField = new ISO8211RecordIdentifierField();
		}

		public ISO8211Writer(ISO8211StreamWriter bw, string title, ArrayList iso8211FieldsStructure, short prodType, short lexLevel)
		{
			m_writerBase = new ISO8211WriterStruct();
			m_writerBase.iso8211FieldFormatList = iso8211FieldsStructure;
			m_writerBase.title = title;
			m_writerBase.prodType = prodType;
			m_writerBase.lexicalLevel = lexLevel;
			m_writerBase.binaryWriter = bw;
			m_writerBase.ddr = new ISO8211DDR();
			m_writerBase.droppedLeaderAndDir = false;
			m_writerBase.wroteDroppedLeaderAndDir = false;
			m_writerBase.recIdentField= new ISO8211RecordIdentifierField();
			m_writerBase.haveRecIdenField = FindRecordIdentField(iso8211FieldsStructure);
		}

		public string FileTitle
		{
			get
			{
				return m_writerBase.title;
			}
			set
			{
				m_writerBase.title = value;
			}
		}

		public ISO8211StreamWriter StreamWriter
		{
			get
			{
				return m_writerBase.binaryWriter;
			}
			set
			{
				m_writerBase.binaryWriter = value;
			}
		}

		public ArrayList ISO8211FieldFormatList
		{
			get
			{
				return m_writerBase.iso8211FieldFormatList;
			}
			set
			{
				m_writerBase.iso8211FieldFormatList = value;
				// Replacing the list can add or remove a "0001" format, so the flag is recomputed.
				// A null list makes FindRecordIdentField throw.
				m_writerBase.haveRecIdenField = FindRecordIdentField(m_writerBase.iso8211FieldFormatList);
			}
		}

		public bool ReusingLeaderAndDirectory
		{
			get
			{
				return m_writerBase.droppedLeaderAndDir;
			}
			set
			{
				m_writerBase.droppedLeaderAndDir = value;
			}
		}

		public bool Success()
		{
			return true;
		}

		/// <summary>
		/// Exceptions from building or writing the DDR are not caught here; this method always
		/// returns true when it returns at all.
		/// </summary>
		public bool AddDDR()
		{
			BuildDDR();
			m_writerBase.binaryWriter.Write(m_writerBase.ddr);
			return true;
		}

		/// <summary>
		/// Builds one DR from genRec and writes it. Failures are logged to the console and return
		/// false. An early false return leaves the DR unwritten. Exceptions are caught, printed and
		/// also turn into false.
		/// </summary>
		public bool AddRecord(GeneralRecord genRec)
		{
			bool bRet = true;
			try
			{
				ISO8211DR dr = new ISO8211DR();
				Console.WriteLine("New DR ={0}",m_writerBase.recIdentField.RecordNumber);
				int remainder;

				Math.DivRem(m_writerBase.recIdentField.RecordNumber,1000,out remainder);

				if(m_writerBase.haveRecIdenField)
				{
					// Titles containing "(Catalogue File)" get the record number from
					// BuildRecordNumerASCII, and all others from BuildRecordNumber.
					if(m_writerBase.title.IndexOf("(Catalogue File)") > -1)
					{
						if(!WriteRecordIdentFieldASCII(m_writerBase.recIdentField, dr))
						{
							Console.WriteLine("Write Record Identification field failed");
							return false;
						}
					}
					else
					{
						if(!WriteRecordIdentField(m_writerBase.recIdentField, dr))
						{
							Console.WriteLine("Write Record Identification field failed");
							return false;
						}
					}
				}

				// The counter advances whether or not a 0001 field was written. It is not rolled
				// back if a later field fails, so a failed record still uses up a number.
				m_writerBase.recIdentField.RecordNumber = m_writerBase.recIdentField.RecordNumber + 1;

				string prevTag = "";
				List<GeneralField> fieldList = genRec.FieldList;
				for(int ndx = 0; ndx < fieldList.Count; ndx++)
				{
					// A field counts as repeating only when its label equals the label just before
					// it. For labels A, A, B, A, the fields are added as single, repeating,
					// single, single.
					if (fieldList[ndx].Label == prevTag)
					{
						if(!AddField(m_writerBase.iso8211FieldFormatList, fieldList[ndx], dr, true))
						{
							Console.WriteLine("Add Repeating field failed. Some mess here " + prevTag);
							return false;
						}
					}
					else
					{
						if(!AddField(m_writerBase.iso8211FieldFormatList, fieldList[ndx], dr, false))
						{
							Console.WriteLine("Not repeating field. AddField failed. Some mess here " + fieldList[ndx].Label);
							return false;
						}
					}
					prevTag = fieldList[ndx].Label;
				}

				if(m_writerBase.droppedLeaderAndDir)
				{
					dr.ReuseLeaderAndDirectory = true;
				}

				if(m_writerBase.wroteDroppedLeaderAndDir)
				{
					dr.WroteDroppedLeaderAndDir = true;
				}

				// The DR reaches the stream only after every field has been added successfully.
				m_writerBase.binaryWriter.Write(dr);

				if(m_writerBase.droppedLeaderAndDir)
				{
					m_writerBase.wroteDroppedLeaderAndDir = true;
				}

			}
			catch(Exception e)
			{
				Console.WriteLine(e.ToString());
				bRet = false;
			}
			return bRet;
		}

		/// <summary>
		/// Encodes one GeneralField into a GeneralBuffer and adds it to dr. The format is the first
		/// entry whose Tag equals the field's Label exactly. Subfield values are processed in the
		/// order they appear in the field, each matched to the first subfield format with the same
		/// Label. Values with no matching format are skipped silently.
		/// </summary>
		private bool AddField(ArrayList iso8211Structure0, GeneralField genField, ISO8211DR dr, bool repeatingField)
		{
			//Find the format definition for this field.
			ISO8211FieldFormat isoFieldFormat = null;
			int fieldNdx = 0;
			for (fieldNdx = 0; fieldNdx < iso8211Structure0.Count; fieldNdx++)
			{
				if(((ISO8211FieldFormat)iso8211Structure0[fieldNdx]).Tag == genField.Label)
				{
					isoFieldFormat = (ISO8211FieldFormat)iso8211Structure0[fieldNdx];
					break;
				}
			}

			if(isoFieldFormat == null)
			{
				Console.WriteLine("Can not find ISO8211FieldFormat match for " + genField.Label);
				return false;
			}

			ArrayList    subfieldFormatList = isoFieldFormat.SubFieldFormatList;
			List<GeneralSubfield> genSubfieldList = genField.SubfieldList;

			//For each subfield create a converter and add it to buffer
			GeneralBuffer genBuffer = new GeneralBuffer();
			bool fieldHasVarSubfield = false;
			for(int subFieldNdx = 0; subFieldNdx < genSubfieldList.Count; subFieldNdx++)
			{
				GeneralSubfield genSubField = genSubfieldList[subFieldNdx];

				for(int i = 0; i< subfieldFormatList.Count; i++)
				{
					ISO8211SubfieldFormat   isoSubfieldFormat = (ISO8211SubfieldFormat )subfieldFormatList[i];

					if(isoSubfieldFormat.Label == genSubField.Label)
					{
						ISO8211Converter isoConverter = isoSubfieldFormat.Converter;
						
						if(isoConverter != null)
						{
							if(iso8211SubfieldType.fixedLength == isoSubfieldFormat.SubFieldType)
							{
								isoConverter.AddFixedSubfield(isoSubfieldFormat.Length, genSubField, genBuffer);
							}
							else
							{
								// Delimited NATF subfields at lexical level 2 go through
								// ISO8211ConverterA.AddSubfieldUnicode. The cast throws if the
								// format's converter is another type, and AddRecord's catch then
								// turns that into false.
								if(genField.Label == "NATF" && m_writerBase.lexicalLevel == 2)
								{
									// A string value of exactly "DELETE" is written as a delete
									// instruction instead of as data.
									if(genSubField.Value is string && genSubField.Value.ToString() == "DELETE")
									{
										isoConverter.AddDeleteInstruction(genBuffer);
									}
									else
									{
										((ISO8211ConverterA)isoConverter).AddSubfieldUnicode(genSubField, genBuffer);
									}
								}
								else
								{
									if(genSubField.Value is string && genSubField.Value.ToString() == "DELETE")
									{
										isoConverter.AddDeleteInstruction(genBuffer);
									}
									else
									{
										isoConverter.AddSubfield(genSubField, genBuffer);
									}
								}
							}
						}
						else if(iso8211SubfieldType.fixedLength == isoSubfieldFormat.SubFieldType)
						{
							// Without a converter the subfield is left empty: blanks over a fixed
							// width, or just the unit terminator below.
							genBuffer.WriteData(new string(' ', isoSubfieldFormat.Length), isoSubfieldFormat.Length);
						}

						// This flag is overwritten for each matched subfield. After the loop it
						// tells whether the last matched subfield was delimited, and that is the
						// value passed to the repeating-field methods.
						fieldHasVarSubfield = (isoSubfieldFormat.SubFieldType == iso8211SubfieldType.variableLength);
						if(fieldHasVarSubfield)
						{
							genBuffer.WriteUT();
							// For NATF at level 2, each unit terminator is followed by a null
							// character, forming a two-byte terminator. The reader skips both
							// bytes when nall is 2.
							if(genField.Label == "NATF" && m_writerBase.lexicalLevel == 2)
							{
								genBuffer.WriteNullChar();
							}
						}
						break;
					}
				}
			}

			//Write filed terminator character
			genBuffer.WriteFT();
			// The field terminator gets the same two-byte form for NATF at level 2.
			if(genField.Label == "NATF" && m_writerBase.lexicalLevel == 2)
			{
				genBuffer.WriteNullChar();
			}

			//Add a new field to DR and write genBuffer data to DR.
			if(repeatingField)
			{
				// Repeating fields are added without a tag, unlike the single-field path, which
				// passes the format's tag.
				if(genField.Label == "NATF" && m_writerBase.lexicalLevel == 2)
				{
					dr.AddRepeatingUnicodeField(genBuffer, fieldHasVarSubfield);
				}
				else
				{
					dr.AddRepeatingField(genBuffer, fieldHasVarSubfield);
				}
			}
			else
			{
				dr.AddSingleField(isoFieldFormat.Tag, genBuffer);
			}
			return true;
		}

		/// <summary>
		/// Both identification writers always return true. AddRecord's failure branches for them
		/// can therefore only be reached through an exception.
		/// </summary>
		private bool WriteRecordIdentField(ISO8211RecordIdentifierField recIdenField, ISO8211DR dr)
		{
			dr.AddSingleField("0001", recIdenField.BuildRecordNumber()); 
			return true;
		}

		private bool WriteRecordIdentFieldASCII(ISO8211RecordIdentifierField recIdenField, ISO8211DR dr)
		{
			dr.AddSingleField("0001", recIdenField.BuildRecordNumerASCII()); 
			return true;
		}

		/// <summary>
		/// The DDR is built in a fixed order: field 0000 from the title and product type first,
		/// then one descriptive field per format in list order.
		/// </summary>
		private void BuildDDR()
		{
			ISO8211FieldControlField isoFCF = new ISO8211FieldControlField(m_writerBase.title);

			m_writerBase.ddr.AddSingleField("0000", isoFCF.BuildFieldControlField(m_writerBase.prodType));

			AddDataDescriptiveFields(m_writerBase.ddr, m_writerBase.iso8211FieldFormatList, m_writerBase.lexicalLevel);
		}

		/// <summary>
		/// One ISO8211DDRField is reused for every format, and its properties are reassigned on
		/// each pass. An unknown structure code returns false at once, so formats after it are
		/// never described. Fields added before it stay in the DDR.
		/// </summary>
		private bool AddDataDescriptiveFields(ISO8211DDR ddr, ArrayList isoStructure, short lexLevel)
		{
			ISO8211DDRField isoDDRField = new ISO8211DDRField();
			System.Text.StringBuilder arrayDesc = null;
			System.Text.StringBuilder fieldFormat = null;
			GeneralBuffer areaGenBuff = null;
			ISO8211FieldFormat isoFieldFormat = null;
			ArrayList isoSubfields = null;

			for(int i = 0; i < isoStructure.Count; i++)
			{
				arrayDesc = new System.Text.StringBuilder();
				fieldFormat = new System.Text.StringBuilder();
				isoFieldFormat = (ISO8211FieldFormat)isoStructure[i];
				isoDDRField.DataStructureCode = (short)isoFieldFormat.DataStructCode;
				isoDDRField.DataTypeCode = (short)isoFieldFormat.DataTypeCode;
				isoDDRField.FieldName = isoFieldFormat.Name;

				switch(isoFieldFormat.DataStructCode)
				{
					case iso8211DataStructCode.elementary:
					{
						fieldFormat.Remove(0, fieldFormat.Length); //2.0 kill current contents
						BuildFieldFormatString(isoFieldFormat, fieldFormat);
						isoDDRField.FormatControls = fieldFormat.ToString();
						areaGenBuff = isoDDRField.BuildDataDescriptiveField(lexLevel);
						ddr.AddSingleField(isoFieldFormat.Tag, areaGenBuff);
						break;
					}
					case iso8211DataStructCode.array:
						// An array structure puts '*' before the label list. For subfields X and
						// Y, the descriptor is "*X!Y"; vector and concatenated fields get "X!Y".
						arrayDesc.Append('*');
						goto case iso8211DataStructCode.concatenated;

					case iso8211DataStructCode.vector:
					case iso8211DataStructCode.concatenated:
					{
						isoSubfields = isoFieldFormat.SubFieldFormatList;
						// Assumes at least one subfield; an empty list throws
						// ArgumentOutOfRangeException.
						arrayDesc.Append(((ISO8211SubfieldFormat)isoSubfields[0]).Label);
						for(int j = 1; j < isoSubfields.Count; j++)
						{
							arrayDesc.Append('!');
							arrayDesc.Append(((ISO8211SubfieldFormat)isoSubfields[j]).Label);
						}
						isoDDRField.ArrayDescriptor = arrayDesc.ToString();

						fieldFormat.Remove(0, fieldFormat.Length); //2.0 kill current contents
						BuildFieldFormatString(isoFieldFormat, fieldFormat);
						isoDDRField.FormatControls = fieldFormat.ToString();
						areaGenBuff = isoDDRField.BuildDataDescriptiveField(lexLevel);
						ddr.AddSingleField(isoFieldFormat.Tag, areaGenBuff);
						break;
					}
					default:
						return false;
				}
			}
			return true;
		}

		private bool BuildFieldFormatString(ISO8211FieldFormat isoFieldFormat, System.Text.StringBuilder fieldFormatString)
		{
			fieldFormatString.Append("(");
			int count = 1;
			ArrayList isoSubfields = isoFieldFormat.SubFieldFormatList;
			// As with the array descriptor, an empty subfield list throws here.
			ISO8211SubfieldFormat sub1 = (ISO8211SubfieldFormat)isoSubfields[0];
			ISO8211SubfieldFormat sub0 = sub1;

			for(int j = 1; j < isoSubfields.Count; j++)
			{
				sub1 = (ISO8211SubfieldFormat)isoSubfields[j];
				if(sub0 != null 
					&& (sub1.SubFieldType == sub0.SubFieldType)
					&& (sub1.AsciiDataFormat == sub0.AsciiDataFormat))
				{
					switch(sub0.SubFieldType)
					{
						case iso8211SubfieldType.fixedLength:
						{
							if(sub0.Length == sub1.Length)
							{
								count++;
							}
							else
							{
								AppendFormat(sub0, count, fieldFormatString);
								count = 1;
								sub0 = sub1;
							}
							break;
						}
						case iso8211SubfieldType.variableLength:
						{
							if(sub0.Delimiter == sub1.Delimiter)
							{
								count++;
							}
							else
							{
								AppendFormat(sub0, count, fieldFormatString);
								count = 1;
								sub0 = sub1;
							}
							break;
						}
					}
				}
				else
				{
					AppendFormat(sub0, count, fieldFormatString);
					count = 1;
					sub0 = sub1;
				}
			}

			// Flushes the last run, which the loop never writes.
			AppendFormat(sub0, count, fieldFormatString);

			// AppendFormat always ends with ',', so the last character is that comma and becomes
			// the closing parenthesis.
			fieldFormatString.Replace(',', ')', fieldFormatString.Length - 1, 1);

			FixBinaryRepeatingField(isoFieldFormat, fieldFormatString);
			return true;
		}

		/// <summary>
		/// A repeating bit-string field gets one more pair of parentheses around the whole string.
		/// For example, "(b11,b12)" becomes "((b11,b12))".
		/// </summary>
		private bool FixBinaryRepeatingField(ISO8211FieldFormat isoFieldFormat, System.Text.StringBuilder fieldFormatString)
		{
			//Binary data must be bracketed as described in 7.3.2 of ISO8211
			if(isoFieldFormat.Repeating	&& (isoFieldFormat.DataTypeCode == iso8211DataTypeCode.bit_string))
			{
				fieldFormatString.Insert(0,"(");
				fieldFormatString.Append(")");
			}
			return true;
		}

		/// <summary>
		/// Writes one group: the repeat count when it is above 1, then the code for the ASCII
		/// format, then an optional width, then a comma. For example, count 3, format A, width 2
		/// and binary code b00 give "3A(2),". A format missing from the switch writes no code but
		/// still gets its width and comma.
		/// </summary>
		private bool AppendFormat(ISO8211SubfieldFormat subfieldFormat, int count, System.Text.StringBuilder fieldFormatString)
		{
			if(count > 1)
			{
				fieldFormatString.Append(count);
			}
			switch(subfieldFormat.AsciiDataFormat)
			{
				case iso8211AsciiDataFormat.A:
					fieldFormatString.Append("A");
					break;
				case iso8211AsciiDataFormat.I:
					fieldFormatString.Append("I");
					break;
				case iso8211AsciiDataFormat.R:
					fieldFormatString.Append("R");
					break;
				case iso8211AsciiDataFormat.B:
					fieldFormatString.Append("B");
					break;

				case iso8211AsciiDataFormat.BUI8:
					fieldFormatString.Append("b11");
					break;

				case iso8211AsciiDataFormat.BUI16:
					fieldFormatString.Append("b12");
					break;

				case iso8211AsciiDataFormat.BUI24:
					fieldFormatString.Append("b13");
					break;

				case iso8211AsciiDataFormat.BUI32:
					fieldFormatString.Append("b14");
					break;

				case iso8211AsciiDataFormat.BI8:
					fieldFormatString.Append("b21");
					break;

				case iso8211AsciiDataFormat.BI16:
					fieldFormatString.Append("b22");
					break;

				case iso8211AsciiDataFormat.BI24:
					fieldFormatString.Append("b23");
					break;

				case iso8211AsciiDataFormat.BI32:
					fieldFormatString.Append("b24");
					break;
			}

			// A width is written only for fixed-length subfields with no binary format (b00), as in
			// "A(5)" or "B(40)"; binary ones carry their width in their code. Delimited subfields
			// get no width.
			if(( iso8211BinDataFormat.b00 == subfieldFormat.BinDataFormat) &&
				(iso8211SubfieldType.fixedLength == subfieldFormat.SubFieldType))
			{
				fieldFormatString.Append("(");
				fieldFormatString.Append(subfieldFormat.Length);
				fieldFormatString.Append(")");
			}
			fieldFormatString.Append(",");
			return true;
		}

		/// <summary>
		/// Looks for the tag "0001" with an exact, case-sensitive match. The Count call throws if
		/// the list is null.
		/// </summary>
		public static bool FindRecordIdentField(ArrayList isoStructure)
		{
			bool haveRecIdenField = false;
			for(int ndx = 0; ndx < isoStructure.Count; ndx ++)
			{
				ISO8211FieldFormat fieldFormat = (ISO8211FieldFormat)isoStructure[ndx];
				if(fieldFormat.Tag == "0001")
				{
					haveRecIdenField = true;
					break;
				}
			}
			return haveRecIdenField;
		}
	}

	/// <summary>
	/// The DDR record. Its constructor gives the directory the DDR leader, so directory entries
	/// read their widths from that leader.
	/// </summary>
	public class ISO8211DDR : ISO8211Record
	{
		private ISO8211DDRLeader m_leaderDDR = new ISO8211DDRLeader();

		public ISO8211DDR()
		{
			this.Directory.Leader = m_leaderDDR;
		}

		 protected override ISO8211Leader Leader
		{
			get
			{
				return m_leaderDDR;
			}
			set
			{
				// Only an ISO8211DDRLeader can be assigned; any other leader type throws
				// InvalidCastException.
				m_leaderDDR = (ISO8211DDRLeader)value;
			}
		}

		/// <summary>
		/// Reads the leader, then the directory. It then seeks to each entry's field by adding the
		/// entry's position to the field area's base address. For example, base 100, position 20
		/// and length 15 make it seek to 120, and the stream must be at least 135 bytes long.
		/// </summary>
		public override void ExtractFromStream(BinaryReader binReader)
		{
			Leader.ExtractFromStream(binReader);  // leader
			Directory.ExtractFromStream(binReader); // directory

			int baseAddressOfFieldArea = m_leaderDDR.AddressOfFieldArea;

			for(int i = 0; i < this.Directory.DirectoryEntryList.Count; i++)
			{
				ISO8211DirectoryEntry isoDE = (ISO8211DirectoryEntry) this.Directory.DirectoryEntryList[i];
				long fieldPosition = (long)baseAddressOfFieldArea + isoDE.FieldPosition;
				if(isoDE.FieldLength < 1 || isoDE.FieldPosition < 0 || fieldPosition < 0
					|| fieldPosition + isoDE.FieldLength > binReader.BaseStream.Length)
				{
					throw new InvalidDataException("Directory entry " + i + " lies outside the data descriptive record.");
				}
				binReader.BaseStream.Position = fieldPosition;
				// The field is sized one byte shorter than the directory length. The check above
				// rejects lengths under 1, so this size is never negative.
				ISO8211Field isoField = new ISO8211Field(isoDE.FieldLength - 1);
				FieldArea.ISOFieldList.Add(isoField);
				isoField.ExtractFromStream(binReader);
				isoDE.IsoField = isoField;
			}

			// skip over terminator of data descriptive record which is common to all DRs
			binReader.BaseStream.Seek(1, SeekOrigin.Current); // one byte seek
		}
	}

	/// <summary>
	/// The reader's state. drStart is the stream position just after the DDR. aall and nall (1
	/// unless given) are passed to the converters for ATTF and NATF subfields. An nall of 2 also
	/// makes NATF terminators two bytes long.
	/// </summary>
	public struct ISO8211ReaderStruct
	{
		public BinaryReader binReader;
		public ISO8211DDR	ddr;
		public List<ISO8211FieldFormat> iso8211FieldFormatList;
		public long drStart;
		public ushort aall;
		public ushort nall;
		public ISO8211ReaderStruct(BinaryReader br0)
		{
			binReader = br0;
			ddr = new ISO8211DDR();
			iso8211FieldFormatList = new List<ISO8211FieldFormat>();
			drStart = 0;
			aall = 1;
			nall = 1;
		}
		public ISO8211ReaderStruct(BinaryReader br0, ushort aall0, ushort nall0)
		{
			binReader = br0;
			ddr = new ISO8211DDR();
			iso8211FieldFormatList = new List<ISO8211FieldFormat>();
			drStart = 0;
			aall = aall0;
			nall = nall0;
		}
	}

	/// <summary>
	/// Both constructors that take a BinaryReader read the DDR right away. That leaves the stream
	/// positioned at the first DR and fills the field format list. The parameterless constructor
	/// reads nothing and leaves binReader null.
	/// </summary>
	public class ISO8211Reader
	{
		private ISO8211ReaderStruct m_readerStruct;

		public ISO8211Reader()
		{
		}

		//Default ALL values = 1
		public ISO8211Reader(BinaryReader br0, Dictionary<string, ISO8211Converter> dctISO8211Converters)
		{
			m_readerStruct = new ISO8211ReaderStruct(br0);
			ReadDDR(ref m_readerStruct, dctISO8211Converters);
		}

		//Custom ALL Values
		public ISO8211Reader(BinaryReader br0, Dictionary<string, ISO8211Converter> dctISO8211Converters, ushort aall, ushort nall)
		{
			m_readerStruct = new ISO8211ReaderStruct(br0, aall, nall);
			ReadDDR(ref m_readerStruct, dctISO8211Converters);
		}

		/// <summary>
		/// ISO8211ReaderStruct is a value type, so this getter returns a copy. Assigning fields
		/// such as drStart on the returned value does not change the reader unless it is set back.
		/// The reader and list it refers to are shared, though.
		/// </summary>
		public ISO8211ReaderStruct ISO8211ReaderStructure
		{
			get
			{
				return m_readerStruct;
			}
			set
			{
				m_readerStruct = value;
			}
		}

		/// <summary>
		/// Returns false only for a missing BinaryReader. Exceptions from parsing the DDR or
		/// building formats reach the caller.
		/// </summary>
		private static bool ReadDDR(ref ISO8211ReaderStruct readStruct, Dictionary<string, ISO8211Converter> dctISO8211Converters)
		{
			bool bRet = true;

			if(null == readStruct.binReader)
			{
				return false;
			}

			readStruct.ddr.ExtractFromStream(readStruct.binReader);
			readStruct.drStart = readStruct.binReader.BaseStream.Position;
			for(int i = 0; i < readStruct.ddr.Directory.DirectoryEntryList.Count; i++)
			{
				ISO8211DirectoryEntry isoDE = (ISO8211DirectoryEntry) readStruct.ddr.Directory.DirectoryEntryList[i];
				// Tags starting with "000", such as 0000 and 0001, are not turned into field
				// formats. PopulateRecord therefore skips those fields in DRs. Substring throws if
				// a tag is shorter than three characters.
				if(isoDE.FieldTag.Substring(0,3) != "000")
				{
					ISO8211DDRLeader ddrLeader = (ISO8211DDRLeader)isoDE.IsoLeader;
					ISO8211Field isoField = isoDE.IsoField;
					ISO8211DDRField isoDDRField = new ISO8211DDRField(ddrLeader, isoField);
					ISO8211FieldFormat isoFieldFormat = new ISO8211FieldFormat();
					isoFieldFormat.Build8211FieldFormat(isoFieldFormat, isoDE.FieldTag, isoDDRField, dctISO8211Converters);
					readStruct.iso8211FieldFormatList.Add(isoFieldFormat);
				}
			}
			return bRet;
		}

		public List<ISO8211FieldFormat> GetFieldFormatList()
		{
			return m_readerStruct.iso8211FieldFormatList;
		}

		/// <summary>
		/// Decodes every directory entry of dr whose tag has a field format. Each repetition of a
		/// field becomes its own GeneralField appended to genRec. Entries with no format are
		/// skipped. On failure, the method returns false and genRec keeps the fields added so far.
		/// </summary>
		public bool PopulateRecord(ISO8211DR dr, GeneralRecord genRec)
		{
			ISO8211Directory isoDir = dr.Directory;

			long posFieldData = 0;
			ISO8211DirectoryEntry isoDE;
			ISO8211FieldFormat    isoent;
			GeneralField fld = null;

			for(int i = 0; i < isoDir.DirectoryEntryList.Count; i++)
			{
				isoDE = (ISO8211DirectoryEntry)isoDir.DirectoryEntryList[i];
				isoent = FindFormatByTag(m_readerStruct.iso8211FieldFormatList, isoDE.FieldTag);

				if(null != isoent)
				{
					ISO8211Field drField = isoDE.IsoField;
					do
					{
						fld = new GeneralField();
						genRec.FieldList.Add(fld);
						// PopulateGenField returns the offset of the next repetition, 0 when the
						// field is used up, or -1 on error. The loop therefore ends with
						// posFieldData at 0, and the next entry starts at offset 0.
						posFieldData = PopulateGenField(drField, isoent, fld, posFieldData);
					
						if(posFieldData < 0) 
						{
							return false;
						}
					} while(posFieldData > 0);  // if repeating
					//continue on the next dir field
				}
			}	
			return true;
		}

		public bool PopulateRecord(long drOffset, GeneralRecord rec)
		{
			return true;
		}
		
		/// <summary>
		/// The tag comparison ignores case, and the first match wins. It returns null when nothing
		/// matches.
		/// </summary>
		public ISO8211FieldFormat FindFormatByTag(List<ISO8211FieldFormat> lstFormats, string tag)
		{
			ISO8211FieldFormat isoFormat = null;

			foreach(ISO8211FieldFormat thisFormat in lstFormats)
			{
				if(thisFormat.Tag.ToUpper() == tag.ToUpper())
				{
					isoFormat = thisFormat;
					break;
				}
			}
			return isoFormat;
		}

		/// <summary>
		/// Decodes one repetition of a field, starting at posFieldData in drField's data. Each
		/// subfield format, in order, gets a GeneralSubfield whose Label and Name are both the
		/// format's label. The data is then cut again past the consumed bytes. Trace for a single
		/// fixed subfield of width 3 in 7 bytes ending with FT: the first call ends at 3 and
		/// returns 3. The second ends at 6, skips the lone FT to reach 7, and returns 0.
		/// </summary>
		public long PopulateGenField(ISO8211Field drField, ISO8211FieldFormat fieldFormat, GeneralField genField, long posFieldData)
		{
			byte []buf = drField.BinData;
			long bufLen = drField.BinDataLength;
			// Returns -1 for a missing buffer, a length larger than the buffer, or a start offset
			// outside 0..bufLen.
			if(buf == null || posFieldData < 0 || bufLen > buf.Length || posFieldData > bufLen)
			{
				return -1;
			}
			byte [] fieldDataBuf = new byte[(int)(bufLen-posFieldData)];

			Array.Copy(buf, (int)posFieldData, fieldDataBuf, 0, fieldDataBuf.Length);

			genField.Name = fieldFormat.Name;
			genField.Label = fieldFormat.Tag;
			bool isATTF = fieldFormat.Tag == "ATTF";
			bool isNATF = fieldFormat.Tag == "NATF";

			GeneralSubfield genSubfield = null;
			ISO8211SubfieldFormat isoSubfieldFormat = null;
			ISO8211Converter	isoConverter = null;

			ArrayList fieldSubfieldList = fieldFormat.SubFieldFormatList;
			for(int ndx = 0; ndx < fieldSubfieldList.Count; ndx++)
			{	
				genSubfield = new GeneralSubfield();
				genField.SubfieldList.Add(genSubfield);
	
				isoSubfieldFormat = (ISO8211SubfieldFormat)fieldSubfieldList[ndx];
                genSubfield.Label = isoSubfieldFormat.Label;
                genSubfield.Name = isoSubfieldFormat.Label;
	
				//Get converter for this subfield type.
				isoConverter = isoSubfieldFormat.Converter;

				if(null != isoConverter)
				{
					int lenConsumed = 0;
					switch(isoSubfieldFormat.SubFieldType)
					{
						case iso8211SubfieldType.fixedLength:
						{
							// NAME and LNAM subfields are decoded by ISO8211ConverterB methods.
							// The cast throws if their converter is another type.
							if(genSubfield.Label == "NAME")
							{
								lenConsumed = ((ISO8211ConverterB)isoConverter).MakeFixedSubfield_NAME(fieldDataBuf, genSubfield, isoSubfieldFormat.Length);
							}
							else if(genSubfield.Label == "LNAM")
							{
								lenConsumed = ((ISO8211ConverterB)isoConverter).MakeFixedSubfield_LNAM(fieldDataBuf, genSubfield, isoSubfieldFormat.Length);
							}
							else 
							{
								lenConsumed = isoConverter.MakeFixedSubfield(fieldDataBuf, genSubfield, isoSubfieldFormat.Length);
							}
							posFieldData += lenConsumed;
							break;
						}
						case iso8211SubfieldType.variableLength:
							if(isATTF)
							{
								lenConsumed = isoConverter.MakeVarSubfield(fieldDataBuf, genSubfield, isoSubfieldFormat.Length, isoSubfieldFormat.Delimiter, m_readerStruct.aall);
								// Delimited subfields consume the bytes the converter reports plus
								// one for the unit terminator. NATF with nall 2 adds two instead.
								posFieldData += (lenConsumed + 1);
							}
							else if(isNATF)
							{
								lenConsumed = isoConverter.MakeVarSubfield(fieldDataBuf, genSubfield, isoSubfieldFormat.Length, isoSubfieldFormat.Delimiter, m_readerStruct.nall);
								if(2 == m_readerStruct.nall)
								{
									//skip over ushort UT character
									posFieldData += (lenConsumed + 2);
								}
								else
								{
									posFieldData += (lenConsumed + 1);
								}
							}
							else
							{
								lenConsumed = isoConverter.MakeVarSubfield2(fieldDataBuf, genSubfield, isoSubfieldFormat.Length, isoSubfieldFormat.Delimiter);
								posFieldData += (lenConsumed + 1);
							}
							break;
					}
					// A negative consumption, or an offset past the data, aborts the field with
					// -1.
					if(lenConsumed < 0 || posFieldData < 0 || posFieldData > bufLen)
					{
						return -1;
					}
					fieldDataBuf = new byte[(int)(bufLen-posFieldData)];
					Array.Copy(buf, (int)posFieldData, fieldDataBuf, 0, fieldDataBuf.Length);
				}
				else //cannot convert to proper type
				{
					// A subfield with no converter fails the whole field. The GeneralSubfield
					// added above for it stays in the list.
					return -1;
				}
			}

			//Take care of trailing FT
			if(isNATF && 2 == m_readerStruct.nall)
			{
				//skip over ushort FT character
				if((bufLen - posFieldData == 2) 
					&& (buf[buf.Length - 2] == ISO8211Utilities.iso8211FieldTerminator)
					&& (buf[buf.Length - 1] == 0))
				{
					posFieldData += 2;
				}
			}
			else
			{
				//Skip over FT
				if((bufLen - posFieldData == 1) && (buf[buf.Length - 1] == ISO8211Utilities.iso8211FieldTerminator))
				{
					posFieldData += 1;
				}
			}

			//At this point we should be anywhere from this position to the end of the fieldData buffer
			//if this is a repeating field then there will be something waiting, else none.
			if(posFieldData < bufLen)
			{
				return posFieldData;
			}
			else
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// Iterates DRs with an ISO8211Reader. The constructor seeks to the reader's drStart and
	/// extracts the first DR there. If attaching fails, isDone is set.
	/// </summary>
	public struct ISO8211RecordIteratorStruct
	{
		public ISO8211Reader iso8211Reader;
		public bool isDone;

		/// <summary>
		/// Stream position just after the DR last extracted. It is left at 0 when the stream had
		/// nothing after the DDR.
		/// </summary>
		public long pastDrEnd;
		public ISO8211DR iso8211DR;

		public ISO8211RecordIteratorStruct(ISO8211Reader reader)
		{
			iso8211Reader = reader;
			isDone = false;
			pastDrEnd = 0;
			iso8211DR = new ISO8211DR();

			isDone = !AttachReader(reader);
		}

		/// <summary>
		/// Seeks the reader's shared stream back to drStart, so any position from earlier reads is
		/// lost. When PeekChar reports the end of the stream, no DR is read and true is still
		/// returned.
		/// </summary>
		public bool AttachReader(ISO8211Reader reader)
		{
			bool bRet = true;
			iso8211Reader = reader;

			try
			{
				long dirStart = iso8211Reader.ISO8211ReaderStructure.drStart;
				iso8211Reader.ISO8211ReaderStructure.binReader.BaseStream.Seek(dirStart, SeekOrigin.Begin);
				iso8211Reader.ISO8211ReaderStructure.binReader.PeekChar();

				if(iso8211Reader.ISO8211ReaderStructure.binReader.PeekChar() != -1)
				{
					// Reading the DR moves the shared stream past it, and pastDrEnd records that
					// position.
					iso8211DR.ExtractFromStream(iso8211Reader.ISO8211ReaderStructure.binReader);
					//Save position of stream to this position after each DR is read until EOF.
					pastDrEnd = iso8211Reader.ISO8211ReaderStructure.binReader.BaseStream.Position;
				}
				return bRet;
			}

			catch(Exception e)
			{
				// Errors are shown in a message box and the method returns false, which marks a
				// new iterator done.
				System.Windows.Forms.MessageBox.Show(e.ToString());
				bRet = false;
			}
			return bRet;
		}
	}
}
