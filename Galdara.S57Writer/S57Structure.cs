/*
 * Builds the ISO 8211 field descriptions used to write S-57 records. Each description set is
 * returned as an ArrayList of ISO8211FieldFormat objects, and each field's SubFieldFormatList
 * holds ISO8211SubfieldFormat entries in the order the subfields are encoded. ENStructure and
 * ERStructure describe the binary-encoded data fields. ERStructure also inserts the control fields
 * VRPC, SGCC, FFPC and FSPC, each directly before the pointer or coordinate field it precedes.
 * CatalogueStructure describes a text-only catalogue record. Every call creates its own converters
 * and its own list, so the methods share no state and can be called in any order and any number of
 * times.
 */
using System;
using System.Collections;
using System.IO;
using Galdara.ISO8211;
using Galdara.S57Objects;
using Galdara.DotNetRoutines;


namespace Galdara.S57Writer
{
	/// <summary>
	/// The class S57Structure contains static methods for constructing
	/// metadata for S-57 encoded ENC records. Records are constructed as an
	/// ArrayList of ISO8211FieldFormat objects, each constructed with its
	/// own ISO8211SubfieldFormat objects.
	/// </summary>
	public class S57Structure
	{
		/// <summary>
		/// The class has no fields and every method is static, so an instance made through this
		/// constructor holds nothing. The structure methods are called on the type itself, and
		/// creating an object first changes nothing about what they return.
		/// </summary>
		public S57Structure()
		{

		}
//--------------------------------------------------------------------------------------
		/// <summary>
		/// Returns an ArrayList containing field definitions for a S-57 new edition
		/// record based on the ISO/IEC 8211 standard. Unlike ERStructure it holds
		/// no update control fields.
		/// </summary>
		public static ArrayList ENStructure(uint agency)
		{
			// Converters
			ISO8211ConverterA caChar = new ISO8211ConverterA();
			// The converters are created afresh on each call. Each subfield below takes the one
			// that matches its declared format: caBUI8, caBUI16 or caBUI32 for unsigned binary
			// widths, caBI32 for signed coordinates, caChar for text, caReal for the STED real,
			// and caBin for the record-name subfields. Because the objects are built inside the
			// method, two calls never give their subfields the same converter objects.
			ISO8211ConverterI caInt  = new ISO8211ConverterI();
			ISO8211ConverterR caReal = new ISO8211ConverterR();
			ISO8211ConverterB caBin  = new ISO8211ConverterB();
			ISO8211ConverterBUI8  caBUI8  = new ISO8211ConverterBUI8();
			ISO8211ConverterBUI16 caBUI16 = new ISO8211ConverterBUI16();
			ISO8211ConverterBUI32 caBUI32 = new ISO8211ConverterBUI32();
			ISO8211ConverterBI8   caBI8   = new ISO8211ConverterBI8();
			ISO8211ConverterBI16  caBI16  = new ISO8211ConverterBI16();
			ISO8211ConverterBI32  caBI32  = new ISO8211ConverterBI32();

			// The agency number enters the structure only here, as decimal text on caBin; for
			// agency 550, foid_agen becomes "550". It is set before any subfield is given caBin.
			// caBin is the converter for the NAME subfields of VRPT and FSPT and for the LNAM
			// subfield of FFPT. This method does not check the value against the 16-bit AGEN
			// width, and it does not write the argument into the AGEN subfields of DSID or FOID.
			caBin.foid_agen = agency.ToString();

			// for constructing list of metadata
			ArrayList structure = new ArrayList();

			// ISO 8211 Record Identifier Field ("Leader field")
			ISO8211FieldFormat fieldFormat = new ISO8211FieldFormat();
			// The record identifier field, tag 0001, is the first entry of the list. It is an
			// elementary bit_string field with a single 16-bit unsigned subfield read through
			// caBUI16. CatalogueStructure gives its own 0001 field a 5-position integer subfield
			// instead, so the leader layout depends on which method built the list.
			fieldFormat.DataStructCode = iso8211DataStructCode.elementary;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.bit_string;
			fieldFormat.Name           = "ISO 8211 Record Identifier";
			fieldFormat.Tag            = "0001";

			ISO8211SubfieldFormat subFieldFormat = new ISO8211SubfieldFormat();
			// The single subfield of the 0001 field carries an empty label. ERStructure uses the
			// same empty label, while CatalogueStructure labels its 0001 subfield with a single
			// space.
			subFieldFormat.Label          = "";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			// For every binary subfield in this method, Length equals the bit width named by
			// BinDataFormat: 16 for unsigned_16 here, and 8 for unsigned_8 and 32 for unsigned_32
			// or signed_32 below. AsciiDataFormat, BinDataFormat, Length and Converter are set
			// separately. Changing a subfield's width therefore means changing all four together,
			// or the description will mismatch itself.
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// ArrayList.Add appends, so the sequence of structure.Add calls is the sequence of
			// fields in the returned list. 0001 sits at index 0, and each later section appends
			// one more field after it.
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Data Set Identification Field
			fieldFormat = new ISO8211FieldFormat();
			// DSID is a vector field of mixed_data_type because its 16 subfields mix several kinds
			// of value. It combines unsigned binary integers of 8, 16 and 32 bits, fixed-length
			// text, one fixed-length real and several delimited text values. Subfields are added
			// in encoding order, so moving one of these blocks changes the layout of the written
			// field.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Data Set Identification Field";
			fieldFormat.Tag            = "DSID";

			// Subfield "RCNM" : Record Name
			subFieldFormat = new ISO8211SubfieldFormat();
			// RCNM and RCID open DSID, DSPM, VRID and FRID with the same pair of widths. Each pair
			// is an 8-bit unsigned value through caBUI8 followed by a 32-bit unsigned value
			// through caBUI32.
			subFieldFormat.Label          = "RCNM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RCID" : Record ID
			subFieldFormat = new ISO8211SubfieldFormat();
			// RCID is 32-bit unsigned, so a record ID can range from 0 to 4294967295. A larger
			// number cannot be described by this subfield format.
			subFieldFormat.Label          = "RCID";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "EXPP" : Exchange Purpose
			subFieldFormat = new ISO8211SubfieldFormat();
			// EXPP and INTU are single 8-bit unsigned values through caBUI8, each limited to 0 to
			// 255.
			subFieldFormat.Label          = "EXPP";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "INTU" : Intended usage
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "INTU";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "DSNM" : Dataset Name
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "DSNM";
			// DSNM is the first delimited subfield in this method and sets no Length. Across all
			// three methods, every delimited subfield leaves Length unset and every fixed_length
			// subfield sets it. That rule is how the two kinds are told apart when editing.
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			// caChar is the converter given to every alphanumeric subfield in this class, whether
			// fixed-length like UADT or delimited like DSNM.
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "EDTN" : Dataset ENC edition
			subFieldFormat = new ISO8211SubfieldFormat();
			// EDTN and UPDN, like DSNM, are delimited text. The edition and update numbers are
			// therefore described as strings of any length, not as binary integers with a fixed
			// width.
			subFieldFormat.Label          = "EDTN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "UPDN" : Dataset ENC update
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "UPDN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "UADT" : Dataset update application date
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "UADT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			// UADT is the first fixed-length text subfield in DSID. Its Length of 8 is paired with
			// an alphanumeric format and caChar instead of a binary width, so it fixes a count of
			// text positions, not bits. ISDT below repeats exactly these settings.
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "ISDT" : Dataset data issue date
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "ISDT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "STED" : Specification Edition
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "STED";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			// STED is the only real-valued subfield in DSID: fixed length 4, no binary format,
			// converted by caReal. The real subfields of the catalogue structure are delimited
			// instead, so STED is the one real whose size the format fixes.
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.real;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Length		  = 4;
			subFieldFormat.Converter	  = caReal;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "PRSP" : Product specification
			subFieldFormat = new ISO8211SubfieldFormat();
			// PRSP and PROF are 8-bit unsigned codes through caBUI8. PSDN and PRED, which sit
			// between them, are delimited text through caChar.
			subFieldFormat.Label          = "PRSP";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "PSDN" : Product specification description
			subFieldFormat = new ISO8211SubfieldFormat();
			// PSDN and PRED are delimited, so they take their text at whatever length it has. They
			// add no fixed width to DSID.
			subFieldFormat.Label          = "PSDN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "PRED" : Product specification edition
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "PRED";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "PROF" : Profile identifier
			subFieldFormat = new ISO8211SubfieldFormat();
			// PROF is the last 8-bit subfield of DSID and is followed by the 16-bit AGEN.
			subFieldFormat.Label          = "PROF";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "AGEN" : Producing Agency
			subFieldFormat = new ISO8211SubfieldFormat();
			// The AGEN of DSID is its own 16-bit unsigned subfield, holding values from 0 to
			// 65535. The agency argument does not fill it; that value went only to
			// caBin.foid_agen.
			subFieldFormat.Label          = "AGEN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length		  = 16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "COMT" : Comment
			subFieldFormat = new ISO8211SubfieldFormat();
			// COMT closes DSID as delimited text through caChar. DSPM and FFPT also end with a
			// COMT that has these same settings.
			subFieldFormat.Label          = "COMT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Data Set Structure Information Field
			fieldFormat = new ISO8211FieldFormat();
			// DSSI holds only fixed-length unsigned binary subfields: the 8-bit DSTR, AALL and
			// NALL, then eight 32-bit counts from NOMR to NOFA. Summing the Length values gives
			// 3×8 + 8×32 = 280 bits. One DSSI field therefore occupies 35 bytes whatever values it
			// carries, and it contains no delimited part.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Data Set Structure Information Field";
			fieldFormat.Tag            = "DSSI";

			// Subfield "DSTR" : Data Structure
			subFieldFormat = new ISO8211SubfieldFormat();
			// DSTR, AALL and NALL each go through caBUI8, so each holds a value from 0 to 255.
			subFieldFormat.Label          = "DSTR";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "AALL" : Allow Additional Fields
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "AALL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "NALL" : Allow Interleaved Dimensions
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NALL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "NOMR" : Number of Multipoint Records
			subFieldFormat = new ISO8211SubfieldFormat();
			// The eight counts from NOMR to NOFA have identical settings and differ only in their
			// label. Their order fixes each count's position within the field, so any code that
			// fills DSSI by position depends on this order staying as it is. Each count can reach
			// 4294967295 through caBUI32.
			subFieldFormat.Label          = "NOMR";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "NOCR" : Number of Cartographic Records
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NOCR";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "NOGR" : Number of Geometry Records
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NOGR";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "NOLR" : Number of Collection Object Records
			subFieldFormat = new ISO8211SubfieldFormat();
			// NOLR, like its neighbours, is an unsigned 32-bit count. Inserting another count
			// anywhere in this run would add 32 to the 280-bit total of DSSI.
			subFieldFormat.Label          = "NOLR";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "NOIN" : Number of isolated Node Records
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NOIN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "NOCN" : Number of Connected Node Records
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NOCN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "NOED" : Number of Edge Records
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NOED";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "NOFA" : Number of Face Records
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NOFA";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// DSSI is appended third, after 0001 and DSID. ERStructure appends the same three
			// fields in the same order, so these indexes agree between the two binary structures.
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Data Set Parameter Field
			fieldFormat = new ISO8211FieldFormat();
			// DSPM starts with the RCNM/RCID pair, carries further 8- and 32-bit unsigned
			// parameters, and ends with a delimited COMT. It has eight 8-bit subfields (RCNM,
			// HDAT, VDAT, SDAT, DUNI, HUNI, PUNI, COUN) and four 32-bit ones (RCID, CSCL, COMF,
			// SOMF). These sum to 8×8 + 4×32 = 192 bits, that is 24 bytes, ahead of the COMT text.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Data Set Parameter Field";
			fieldFormat.Tag            = "DSPM";

			// Subfield "RCNM" : Record name
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "RCNM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RCID": Record ID
			subFieldFormat = new ISO8211SubfieldFormat();
			// This RCID has the same 32-bit settings as the DSID RCID, so both fields give a
			// record ID the same range.
			subFieldFormat.Label          = "RCID";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "HDAT"
			subFieldFormat = new ISO8211SubfieldFormat();
			// HDAT, VDAT and SDAT are consecutive 8-bit unsigned subfields with identical
			// settings. Only their labels tell them apart, so values must be supplied in this same
			// order.
			subFieldFormat.Label          = "HDAT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "VDAT"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "VDAT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "SDAT"
			subFieldFormat = new ISO8211SubfieldFormat();
			// SDAT is the last of the three 8-bit subfields before the first 32-bit parameter in
			// DSPM.
			subFieldFormat.Label          = "SDAT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "CSCL"
			subFieldFormat = new ISO8211SubfieldFormat();
			// CSCL is one of the three 32-bit parameters in DSPM. A value such as 100000 needs
			// more than 16 bits, and it can be represented only because CSCL uses unsigned_32 and
			// caBUI32.
			subFieldFormat.Label          = "CSCL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "DUNI"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "DUNI";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "HUNI"
			subFieldFormat = new ISO8211SubfieldFormat();
			// DUNI, HUNI, PUNI and COUN are four more 8-bit unsigned subfields through caBUI8,
			// each limited to 0 to 255.
			subFieldFormat.Label          = "HUNI";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "PUNI"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "PUNI";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "COUN"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "COUN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "COMF"
			subFieldFormat = new ISO8211SubfieldFormat();
			// COMF and SOMF are 32-bit unsigned through caBUI32. They are the last fixed-width
			// subfields of DSPM before the delimited COMT.
			subFieldFormat.Label          = "COMF";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "SOMF"
			subFieldFormat = new ISO8211SubfieldFormat();
			// SOMF completes the fixed part of DSPM. Every subfield up to this point has a set
			// Length, which is what makes the 192-bit total hold.
			subFieldFormat.Label          = "SOMF";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "COMT" : Comment
			subFieldFormat = new ISO8211SubfieldFormat();
			// The COMT of DSPM has the same delimited alphanumeric settings as the COMT of DSID.
			subFieldFormat.Label          = "COMT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Vector Record Identified Field
			fieldFormat = new ISO8211FieldFormat();
			// VRID identifies a vector record with RCNM (8), RCID (32), RVER (16) and RUIN (8), 64
			// bits in all. It is a plain vector field and does not repeat. Its RCNM and RCID
			// widths match those of FRID, and the NAME subfields of VRPT and FSPT are sized to
			// that same 8 + 32.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Vector Record Identified Field";
			fieldFormat.Tag            = "VRID";

			// Subfield "RCNM" : Record name
			subFieldFormat = new ISO8211SubfieldFormat();
			// Because RCNM here uses the same 8-bit settings as in FRID, both kinds of record
			// begin their identifier with an identical first subfield.
			subFieldFormat.Label          = "RCNM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RCID" : Record Id
			subFieldFormat = new ISO8211SubfieldFormat();
			// RCID in VRID shares the 32-bit width used in DSID, DSPM and FRID.
			subFieldFormat.Label          = "RCID";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RVER" : Record Version
			subFieldFormat = new ISO8211SubfieldFormat();
			// RVER is 16-bit unsigned here and in FRID, so a record version can run from 0 to
			// 65535.
			subFieldFormat.Label          = "RVER";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RUIN" : Record update instruction
			subFieldFormat = new ISO8211SubfieldFormat();
			// RUIN is a single 8-bit unsigned value, and both VRID and FRID end with it.
			subFieldFormat.Label          = "RUIN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Vector Record Attribute Field
			fieldFormat = new ISO8211FieldFormat();
			// ATTV is the first repeating field. In both binary structures, every field marked
			// vector_repeating_fixed also sets Repeating to true, and no other field sets
			// Repeating, so the two settings go together. Each repetition is one ATTL/ATVL pair.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Vector Record Attribute Field";
			// Repeating is set between Name and Tag here. The order of these property assignments
			// on a fresh ISO8211FieldFormat does not change which values it ends up holding.
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "ATTV";

			// Subfield "ATTL"
			subFieldFormat = new ISO8211SubfieldFormat();
			// ATTL is 16-bit unsigned through caBUI16, so attribute codes range from 0 to 65535.
			// ATTF and NATF use exactly these ATTL settings.
			subFieldFormat.Label          = "ATTL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "ATVL"
			subFieldFormat = new ISO8211SubfieldFormat();
			// ATVL is delimited alphanumeric, so every attribute value, numeric or not, is
			// described as text of any length through caChar. It is the only variable-length part
			// of an ATTV repetition.
			subFieldFormat.Label          = "ATVL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Vector Record Pointer Field
			fieldFormat = new ISO8211FieldFormat();
			// VRPT repeats once per pointer. Each repetition is NAME followed by ORNT, USAG, TOPI
			// and MASK. Its DataTypeCode is character_string, not the mixed_data_type used by
			// ATTV.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.character_string;
			fieldFormat.Name           = "Vector Record Pointer Field";
			// Repeating is set alongside vector_repeating_fixed, as for every repeating field in
			// these methods.
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "VRPT";

			// Subfield "NAME" Name of pointed-to record
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NAME";
			// NAME is fixed_length with the B format, no binary format and caBin as its converter.
			// caBin is the converter whose foid_agen received the agency text.
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.B;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			// The 40 equals the RCNM width (8) plus the RCID width (32) declared in VRID and FRID.
			// If either of those widths changes, this Length and the NAME Length in FSPT have to
			// change with it.
			subFieldFormat.Length		  = 40;
			subFieldFormat.Converter	  = caBin;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "ORNT" Is it pointing forwards or backwards
			subFieldFormat = new ISO8211SubfieldFormat();
			// ORNT, USAG, TOPI and MASK are each a single 8-bit unsigned value through caBUI8. One
			// VRPT repetition therefore totals 40 + 4×8 = 72.
			subFieldFormat.Label          = "ORNT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "USAG" : Boundary or interior node
			subFieldFormat = new ISO8211SubfieldFormat();
			// USAG has the same 8-bit settings as ORNT, so only its position in the repetition
			// distinguishes the two.
			subFieldFormat.Label          = "USAG";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "TOPI" : Beginning or end node
			subFieldFormat = new ISO8211SubfieldFormat();
			// TOPI exists in VRPT only, and FSPT has the same layout without it. MASK is therefore
			// the fifth subfield here but the fourth in FSPT, so code that fills the two fields by
			// position has to treat them separately.
			subFieldFormat.Label          = "TOPI";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "MASK" : Masking indicator
			subFieldFormat = new ISO8211SubfieldFormat();
			// MASK ends each VRPT repetition. Because every subfield of the repetition is
			// fixed-length, repetitions follow one another at a constant 72.
			subFieldFormat.Label          = "MASK";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// 2-D Coordinate Field
			fieldFormat = new ISO8211FieldFormat();
			// SG2D is repeating and binary. Each repetition is YCOO then XCOO, both signed 32-bit
			// integers through caBI32, so n points take n repetitions of 64 bits; for example, 10
			// points take 640.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.binary;
			fieldFormat.Name           = "2-D Coordinate Field";
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "SG2D";

			// Subfield "YCOO" : Latitude
			subFieldFormat = new ISO8211SubfieldFormat();
			// YCOO comes first in every repetition, so Y is written before X throughout SG2D and
			// SG3D.
			subFieldFormat.Label          = "YCOO";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_int32;
			// The coordinate subfields are the only signed ones in these structures. signed_32
			// covers -2147483648 to 2147483647, so negative values fit without any offset.
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.signed_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "XCOO" : Longitude
			subFieldFormat = new ISO8211SubfieldFormat();
			// XCOO has the same settings as YCOO. Only their order, Y before X, distinguishes
			// them, so values must be supplied in that order.
			subFieldFormat.Label          = "XCOO";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_int32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.signed_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// 3-D Coordinate Field
			fieldFormat = new ISO8211FieldFormat();
			// SG3D repeats the SG2D pair and adds VE3D as a third signed 32-bit value, so each
			// repetition spans 96 bits. YCOO and XCOO keep the same widths and order as in SG2D.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.binary;
			fieldFormat.Name           = "3-D Coordinate Field";
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "SG3D";

			// Subfield "YCOO" : Latitude
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "YCOO";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_int32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.signed_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "XCOO" : Longitude
			subFieldFormat = new ISO8211SubfieldFormat();
			// XCOO in SG3D matches XCOO in SG2D, so a coordinate pair has the same layout in both
			// fields.
			subFieldFormat.Label          = "XCOO";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_int32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.signed_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "VE3D" : Sounding value
			subFieldFormat = new ISO8211SubfieldFormat();
			// VE3D is signed like the coordinates, so a negative value can be represented; it is
			// converted through caBI32.
			subFieldFormat.Label          = "VE3D";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_int32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.signed_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Feature record identity field
			fieldFormat = new ISO8211FieldFormat();
			// FRID identifies a feature record with RCNM, RCID, PRIM, GRUP, OBJL, RVER and RUIN at
			// widths 8, 32, 8, 8, 16, 16 and 8, which is 96 bits in all. It begins with the same
			// RCNM/RCID pair as VRID.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Feature Record Identified Field";
			fieldFormat.Tag            = "FRID";

			// Subfield "RCNM" : Record type
			subFieldFormat = new ISO8211SubfieldFormat();
			// RCNM in FRID is the same 8-bit subfield as in VRID, so both record kinds start with
			// an identically described first value.
			subFieldFormat.Label          = "RCNM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RCID" : Record ID
			subFieldFormat = new ISO8211SubfieldFormat();
			// RCID in FRID has the same 32-bit range as in VRID, 0 to 4294967295.
			subFieldFormat.Label          = "RCID";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "PRIM" : Primitive used in spatial
			subFieldFormat = new ISO8211SubfieldFormat();
			// PRIM and GRUP are 8-bit unsigned through caBUI8, each limited to 0 to 255.
			subFieldFormat.Label          = "PRIM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "GRUP" : Group
			subFieldFormat = new ISO8211SubfieldFormat();
			// GRUP is followed by the 16-bit OBJL, so the widths change from 8 to 16 at this point
			// in FRID.
			subFieldFormat.Label          = "GRUP";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "OBJL" : Object label code
			subFieldFormat = new ISO8211SubfieldFormat();
			// OBJL is 16-bit unsigned, so object class codes range from 0 to 65535. It sits
			// between the 8-bit GRUP and the 16-bit RVER.
			subFieldFormat.Label          = "OBJL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RVER" : Record version
			subFieldFormat = new ISO8211SubfieldFormat();
			// RVER in FRID uses the same 16-bit settings as RVER in VRID.
			subFieldFormat.Label          = "RVER";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RUIN" : Record update instruction
			subFieldFormat = new ISO8211SubfieldFormat();
			// RUIN closes FRID with the same 8-bit settings it has in VRID.
			subFieldFormat.Label          = "RUIN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Feature object identifier field
			fieldFormat = new ISO8211FieldFormat();
			// FOID holds AGEN (16), FIDN (32) and FIDS (16), which is 64 bits in all. That total
			// is the Length given to LNAM in FFPT, so the two need to change together.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Feature Object Identifier Field";
			fieldFormat.Tag            = "FOID";

			// Subfield "AGEN" : Producing agency
			subFieldFormat = new ISO8211SubfieldFormat();
			// The AGEN of FOID is a separate 16-bit subfield. The agency argument does not fill
			// it; that value went only to caBin.
			subFieldFormat.Label          = "AGEN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "FIDN" : Feature record id reference number
			subFieldFormat = new ISO8211SubfieldFormat();
			// FIDN is 32-bit unsigned and FIDS is 16-bit unsigned, so FIDN can reach 4294967295
			// and FIDS can reach 65535.
			subFieldFormat.Label          = "FIDN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "FIDS" : Feature record id subdivision
			subFieldFormat = new ISO8211SubfieldFormat();
			// FIDS completes the 64-bit FOID layout that LNAM mirrors.
			subFieldFormat.Label          = "FIDS";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Feature record attribute field
			fieldFormat = new ISO8211FieldFormat();
			// ATTF mirrors ATTV for feature records. It repeats, and each repetition holds one
			// 16-bit ATTL followed by a delimited ATVL.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Feature Record Attribute Field";
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "ATTF";

			// Subfield "ATTL" : Attribute label/code
			subFieldFormat = new ISO8211SubfieldFormat();
			// This ATTL repeats the ATTV ATTL settings exactly: 16-bit unsigned through caBUI16.
			subFieldFormat.Label          = "ATTL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "ATVL" : Attribute value
			subFieldFormat = new ISO8211SubfieldFormat();
			// This ATVL is delimited text through caChar, like ATVL in ATTV, so attribute values
			// of any length are accepted by the format.
			subFieldFormat.Label          = "ATVL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Feature record national attribute field
			fieldFormat = new ISO8211FieldFormat();
			// NATF has exactly the ATTF layout, and only Name and Tag differ. Both fields can
			// therefore be filled from the same label/value pairs.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Feature Record National Attribute Field";
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "NATF";

			// Subfield "ATTL" : Attribute label/code
			subFieldFormat = new ISO8211SubfieldFormat();
			// NATF ATTL keeps the 16-bit code range of 0 to 65535.
			subFieldFormat.Label          = "ATTL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "ATVL" : Attribute value
			subFieldFormat = new ISO8211SubfieldFormat();
			// NATF ATVL is delimited alphanumeric through caChar, like its ATTF counterpart.
			subFieldFormat.Label          = "ATVL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Feature pointer field
			fieldFormat = new ISO8211FieldFormat();
			// FFPT repeats once per referenced feature object, with a 64-wide LNAM, an 8-bit RIND
			// and a delimited COMT. The trailing COMT makes each repetition variable in length,
			// unlike VRPT at 72 and FSPT at 64.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.character_string;
			fieldFormat.Name           = "Feature Record To Feature Object Pointer";
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "FFPT";

			// Subfield "LNAM"
			subFieldFormat = new ISO8211SubfieldFormat();
			// LNAM uses the B format at Length 64 through caBin, the converter that carries the
			// agency text.
			subFieldFormat.Label          = "LNAM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.B;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			// Length 64 equals the 16 + 32 + 16 of the FOID subfields AGEN, FIDN and FIDS.
			subFieldFormat.Length		  = 64;
			subFieldFormat.Converter	  = caBin;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RIND" : Relationship indicator
			subFieldFormat = new ISO8211SubfieldFormat();
			// RIND is a single 8-bit unsigned value through caBUI8.
			subFieldFormat.Label          = "RIND";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "COMT" : Comment
			subFieldFormat = new ISO8211SubfieldFormat();
			// This COMT belongs to each FFPT repetition, unlike the single COMT that closes DSID
			// and DSPM.
			subFieldFormat.Label          = "COMT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Feature record to spatial record pointer field
			fieldFormat = new ISO8211FieldFormat();
			// FSPT points from a feature record to spatial records. Its layout is VRPT without
			// TOPI: NAME (40), then ORNT, USAG and MASK at 8 each, which makes 64 per repetition.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.character_string;
			fieldFormat.Name           = "Feature Record to Spatial Record Pointer Field";
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "FSPT";

			// Subfield "NAME" Name of pointed-to record
			subFieldFormat = new ISO8211SubfieldFormat();
			// NAME here matches NAME in VRPT: fixed_length, B format, no binary format.
			subFieldFormat.Label          = "NAME";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.B;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			// Length 40 and caBin are the same as for NAME in VRPT, so the same agency text
			// applies.
			subFieldFormat.Length		  = 40;
			subFieldFormat.Converter	  = caBin;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "ORNT" Is it pointing forwards or backwards
			subFieldFormat = new ISO8211SubfieldFormat();
			// ORNT, USAG and MASK keep their VRPT settings, one 8-bit unsigned value each.
			subFieldFormat.Label          = "ORNT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "USAG" : Boundary or interior node
			subFieldFormat = new ISO8211SubfieldFormat();
			// USAG is followed directly by MASK, because FSPT has no TOPI.
			subFieldFormat.Label          = "USAG";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "MASK" : Masking indicator
			subFieldFormat = new ISO8211SubfieldFormat();
			// MASK is the fourth and last subfield of an FSPT repetition.
			subFieldFormat.Label          = "MASK";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list
			structure.Add(fieldFormat);

			// The returned list holds 15 fields in the order 0001, DSID, DSSI, DSPM, VRID, ATTV,
			// VRPT, SG2D, SG3D, FRID, FOID, ATTF, NATF, FFPT, FSPT. A new list and new field
			// objects are built on every call, so changing one returned list does not affect a
			// list from another call.
			return structure;
		}
//--------------------------------------------------------------------------------------
		public static ArrayList CatalogueStructure()
		{
			// Converters
			ISO8211ConverterA caChar = new ISO8211ConverterA();
			// The catalogue structure uses text formats only. It creates the alphanumeric, integer
			// and real converters, takes no agency and has no caBin, so nothing in it depends on a
			// producing agency.
			ISO8211ConverterI caInt  = new ISO8211ConverterI();
			ISO8211ConverterR caReal = new ISO8211ConverterR();

			// for constructing list of metadata
			ArrayList structure = new ArrayList();
		
			// ISO 8211 Record Identifier Field ("Leader field")
			ISO8211FieldFormat fieldFormat = new ISO8211FieldFormat();
			// Unlike the binary structures, the catalogue 0001 field has DataTypeCode
			// implicit_point and one fixed 5-position integer subfield read through caInt. That
			// subfield is labelled with a single space, not the empty string used by ENStructure
			// and ERStructure.
			fieldFormat.DataStructCode = iso8211DataStructCode.elementary;		// no subfields -> elementary
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.implicit_point;
			fieldFormat.Name           = "ISO 8211 Record Identifier";
			fieldFormat.Tag            = "0001";

			ISO8211SubfieldFormat subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = " ";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.integer;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			// Here Length counts text positions, not bits: 5 for this integer, and 2, 10 and 3 for
			// the fixed CATD subfields below. For example, the number 42 uses 2 of these 5
			// positions; how the rest is filled is left to caInt.
			subFieldFormat.Length         =   5;
			subFieldFormat.Converter	  = caInt;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Record Identifier Field
			fieldFormat = new ISO8211FieldFormat();
			// CATD is a mixed-type vector field of 12 subfields. RCNM, RCID and IMPL have fixed
			// lengths, and the other nine are delimited.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Catalogue Directory Field";
			fieldFormat.Tag            = "CATD";

			// Subfield "RCNM" : Record Name
			subFieldFormat = new ISO8211SubfieldFormat();
			// The catalogue RCNM is 2-position alphanumeric text, not the 8-bit binary RCNM of
			// DSID, VRID and FRID. The record name is therefore written as two characters.
			subFieldFormat.Label          = "RCNM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Length         =   2;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RCID" : Record ID
			subFieldFormat = new ISO8211SubfieldFormat();
			// RCID is a 10-position integer through caInt. 4294967295, the largest 32-bit unsigned
			// value, has exactly 10 digits and so still fits.
			subFieldFormat.Label          = "RCID";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.integer;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Length         =   10;
			subFieldFormat.Converter	  = caInt;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "FILE" : File name
			subFieldFormat = new ISO8211SubfieldFormat();
			// FILE, LFIL and VOLM are delimited text through caChar, so names of any length are
			// accepted by the format.
			subFieldFormat.Label          = "FILE";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "LFIL" : Long File name
			subFieldFormat = new ISO8211SubfieldFormat();
			// LFIL follows FILE with identical settings, so only its position separates the two
			// names.
			subFieldFormat.Label          = "LFIL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "VOLM" : Volume
			subFieldFormat = new ISO8211SubfieldFormat();
			// VOLM is the last of the three delimited name subfields before the fixed IMPL.
			subFieldFormat.Label          = "VOLM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "IMPL" : Implementation
			subFieldFormat = new ISO8211SubfieldFormat();
			// IMPL is fixed at 3 text positions. Apart from RCNM and RCID, it is the only
			// fixed-length subfield in CATD.
			subFieldFormat.Label          = "IMPL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Length         =   3;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "SLAT" : Min Latitude 
			subFieldFormat = new ISO8211SubfieldFormat();
			// SLAT, WLON, NLAT and ELON are delimited reals through caReal, in that order. Unlike
			// STED in DSID they carry no Length, so the number of digits is not fixed by the
			// format.
			subFieldFormat.Label          = "SLAT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.real;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caReal;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "WLON" : Min Longitude 
			subFieldFormat = new ISO8211SubfieldFormat();
			// WLON has the same delimited real settings as SLAT; the four bounds differ only in
			// label and position.
			subFieldFormat.Label          = "WLON";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.real;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caReal;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "NLAT" : Max Latitude 
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NLAT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.real;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caReal;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "ELON" : Max Longitude 
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "ELON";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.real;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caReal;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "CRCS" : Coordinate Reference System
			subFieldFormat = new ISO8211SubfieldFormat();
			// CRCS and COMT close CATD as delimited text through caChar.
			subFieldFormat.Label          = "CRCS";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "COMT" : Comment
			subFieldFormat = new ISO8211SubfieldFormat();
			// COMT is the final subfield of CATD, as it is of DSID and DSPM in the binary
			// structures.
			subFieldFormat.Label          = "COMT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);

			// The catalogue list holds two fields, 0001 then CATD, and is built fresh on each
			// call.
			return structure;		
		}
//--------------------------------------------------------------------------------------
		/// <summary>
		/// Returns an ArrayList containing field definitions for a S-57 Exchange 
		/// Record based on the ISO/IEC 8211 standard.
		/// </summary>
		public static ArrayList ERStructure(uint agency)
		{
			// Converters
			ISO8211ConverterA caChar = new ISO8211ConverterA();
			// The converters and the agency handling repeat those of ENStructure. New converter
			// objects are created on each call, and the agency text is set on caBin before any
			// subfield receives it.
			ISO8211ConverterI caInt  = new ISO8211ConverterI();
			ISO8211ConverterR caReal = new ISO8211ConverterR();
			ISO8211ConverterB caBin  = new ISO8211ConverterB();
			ISO8211ConverterBUI8  caBUI8  = new ISO8211ConverterBUI8();
			ISO8211ConverterBUI16 caBUI16 = new ISO8211ConverterBUI16();
			ISO8211ConverterBUI32 caBUI32 = new ISO8211ConverterBUI32();
			ISO8211ConverterBI8   caBI8   = new ISO8211ConverterBI8();
			ISO8211ConverterBI16  caBI16  = new ISO8211ConverterBI16();
			ISO8211ConverterBI32  caBI32  = new ISO8211ConverterBI32();

			// As in ENStructure, agency becomes decimal text; for example, 550 gives "550". It is
			// stored only on caBin, the converter of NAME in VRPT and FSPT and of LNAM in FFPT.
			caBin.foid_agen = agency.ToString();

			// for constructing list of metadata
			ArrayList structure = new ArrayList();
	
			
			// ISO 8211 Record Identifier Field ("Leader field")
			ISO8211FieldFormat fieldFormat = new ISO8211FieldFormat();
			// The 0001 field has the same settings as in ENStructure: an elementary bit_string
			// field with one 16-bit unsigned subfield.
			fieldFormat.DataStructCode = iso8211DataStructCode.elementary;		// no subfields -> elementary
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.bit_string;
			fieldFormat.Name           = "ISO 8211 Record Identifier";
			fieldFormat.Tag            = "0001";

			ISO8211SubfieldFormat subFieldFormat = new ISO8211SubfieldFormat();
			// The empty label matches the one used by ENStructure for its 0001 subfield.
			subFieldFormat.Label          = "";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Data Set Identification Field
			fieldFormat = new ISO8211FieldFormat();
			// DSID, DSSI, DSPM, VRID and ATTV below repeat the ENStructure definitions subfield
			// for subfield. The two methods build separate copies, so a change to one copy needs
			// the same change in the other, or the two record kinds will describe these fields
			// differently.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Data Set Identification Field";
			fieldFormat.Tag            = "DSID";

			// Subfield "RCNM" : Record Name
			subFieldFormat = new ISO8211SubfieldFormat();
			// The DSID RCNM/RCID pair keeps the 8- and 32-bit widths used throughout the binary
			// structures.
			subFieldFormat.Label          = "RCNM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RCID" : Record ID
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "RCID";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "EXPP" : Exchange Purpose
			subFieldFormat = new ISO8211SubfieldFormat();
			// EXPP and INTU are 8-bit unsigned values, as in ENStructure.
			subFieldFormat.Label          = "EXPP";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "INTU" : Intended usage
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "INTU";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "DSNM" : Dataset Name
			subFieldFormat = new ISO8211SubfieldFormat();
			// DSNM is delimited text with no Length, matching the ENStructure DSID.
			subFieldFormat.Label          = "DSNM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "EDTN" : Dataset ENC edition
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "EDTN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "UPDN" : Dataset ENC update 
			subFieldFormat = new ISO8211SubfieldFormat();
			// UPDN is delimited text here too, so neither binary structure gives the update number
			// a binary width.
			subFieldFormat.Label          = "UPDN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "UADT" : Dataset update application date 
			subFieldFormat = new ISO8211SubfieldFormat();
			// UADT and ISDT keep their fixed 8-position alphanumeric settings.
			subFieldFormat.Label          = "UADT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "ISDT" : Dataset data issue date 
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "ISDT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "STED" : Specification Edition 
			subFieldFormat = new ISO8211SubfieldFormat();
			// STED keeps the fixed real of length 4 through caReal used in ENStructure.
			subFieldFormat.Label          = "STED";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.real;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Length		  = 4;
			subFieldFormat.Converter	  = caReal;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "PRSP" : Product specification
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "PRSP";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "PSDN" : Product specification description
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "PSDN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "PRED" : Product specification edition
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "PRED";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "PROF" : Profile identifier
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "PROF";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "AGEN" : Producing Agency
			subFieldFormat = new ISO8211SubfieldFormat();
			// This AGEN is 16-bit unsigned and is not filled from the agency argument, as in
			// ENStructure.
			subFieldFormat.Label          = "AGEN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length		  = 16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "COMT" : Comment
			subFieldFormat = new ISO8211SubfieldFormat();
			// COMT closes DSID with the same delimited text settings as in ENStructure.
			subFieldFormat.Label          = "COMT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Data Set Structure Information Field
			fieldFormat = new ISO8211FieldFormat();
			// DSSI has the same 280-bit fixed layout as in ENStructure: three 8-bit flags followed
			// by eight 32-bit counts.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Data Set Structure Information Field";
			fieldFormat.Tag            = "DSSI";

			// Subfield "DSTR" : Data Structure
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "DSTR";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "AALL" : Allow Additional Fields
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "AALL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "NALL" : Allow Interleaved Dimensions
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NALL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "NOMR" : Number of Multipoint Records
			subFieldFormat = new ISO8211SubfieldFormat();
			// The eight 32-bit counts keep the same order as in ENStructure, so a writer can fill
			// DSSI identically for both record kinds.
			subFieldFormat.Label          = "NOMR";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "NOCR" : Number of Cartographic Records
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NOCR";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "NOGR" : Number of Geometry Records
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NOGR";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "NOLR" : Number of Collection Object Records
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NOLR";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "NOIN" : Number of isolated Node Records
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NOIN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "NOCN" : Number of Connected Node Records
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NOCN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "NOED" : Number of Edge Records
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NOED";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "NOFA" : Number of Face Records
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NOFA";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// DSSI is the third entry here as well, so the first four entries of both binary
			// structures sit at the same indexes.
			structure.Add(fieldFormat);
			//----------------------------------------------------------
			// Data Set Parameter Field
			fieldFormat = new ISO8211FieldFormat();
			// DSPM matches the DSPM of ENStructure: 192 bits of fixed subfields followed by a
			// delimited COMT.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Data Set Parameter Field";
			fieldFormat.Tag            = "DSPM";

			// Subfield "RCNM" : Record name
			subFieldFormat = new ISO8211SubfieldFormat();
			// The DSPM RCNM and RCID keep their 8- and 32-bit widths.
			subFieldFormat.Label          = "RCNM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RCID": Record ID
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "RCID";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "HDAT"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "HDAT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "VDAT"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "VDAT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "SDAT"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "SDAT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "CSCL"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "CSCL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "DUNI"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "DUNI";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "HUNI"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "HUNI";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "PUNI"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "PUNI";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "COUN"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "COUN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "COMF"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "COMF";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "SOMF"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "SOMF";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "COMT" : Comment
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "COMT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);	
			//----------------------------------------------------------
			// Vector Record Identified Field
			fieldFormat = new ISO8211FieldFormat();
			// VRID keeps the 64-bit layout of ENStructure: RCNM, RCID, RVER, RUIN.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Vector Record Identified Field";
			fieldFormat.Tag            = "VRID";

			// Subfield "RCNM" : Record name
			subFieldFormat = new ISO8211SubfieldFormat();
			// The VRID RCNM keeps its 8-bit width, which the NAME Length of 40 depends on.
			subFieldFormat.Label          = "RCNM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RCID" : Record Id
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "RCID";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RVER" : Record Version : new or modified
			subFieldFormat = new ISO8211SubfieldFormat();
			// RVER keeps 16 bits, giving the range 0 to 65535.
			subFieldFormat.Label          = "RVER";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RUIN" : Record update instruction
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "RUIN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

		
			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);	
			//----------------------------------------------------------
			// Vector Record Attribute Field
			fieldFormat = new ISO8211FieldFormat();
			// ATTV is repeating with the same ATTL/ATVL pair. It is the sixth entry in both binary
			// structures, and from the next entry on the indexes of the two lists diverge.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Vector Record Attribute Field";
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "ATTV";

			// Subfield "ATTL"
			subFieldFormat = new ISO8211SubfieldFormat();
			// ATTL keeps the 16-bit code range of 0 to 65535.
			subFieldFormat.Label          = "ATTL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "ATVL"
			subFieldFormat = new ISO8211SubfieldFormat();
			// ATVL stays delimited text through caChar.
			subFieldFormat.Label          = "ATVL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);	
			//----------------------------------------------------------
			// Vector Record pointer control field
			fieldFormat = new ISO8211FieldFormat();
			// VRPC is the first of the four control fields that appear only in ERStructure. It is
			// a plain vector that does not repeat, and it is appended right before VRPT, so VRPT
			// lands at index 7 here instead of 6. Its subfields total 8 + 16 + 16 = 40 bits.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Vector Record pointer control field";
			fieldFormat.Tag            = "VRPC";

			// Subfield "VPUI" : update instructions
			subFieldFormat = new ISO8211SubfieldFormat();
			// VPUI is 8-bit unsigned through caBUI8, limited to 0 to 255.
			subFieldFormat.Label          = "VPUI";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "VPIX"
			subFieldFormat = new ISO8211SubfieldFormat();
			// VPIX and NVPT are 16-bit unsigned through caBUI16, so each can express 0 to 65535.
			// The same 8/16/16 pattern recurs in SGCC, FFPC and FSPC.
			subFieldFormat.Label          = "VPIX";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "NVPT"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NVPT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);	
			//----------------------------------------------------------
			// Vector Record Pointer Field
			fieldFormat = new ISO8211FieldFormat();
			// VRPT matches the VRPT of ENStructure: it repeats, with NAME (40) followed by four
			// 8-bit subfields, 72 per repetition.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.character_string;
			fieldFormat.Name           = "Vector Record Pointer Field";
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "VRPT";

			// Subfield "NAME" Name of pointed-to record
			subFieldFormat = new ISO8211SubfieldFormat();
			// NAME keeps the B format with no binary format.
			subFieldFormat.Label          = "NAME";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.B;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			// Length 40 and caBin are unchanged, so the agency text set on caBin applies here as
			// well.
			subFieldFormat.Length		  = 40;
			subFieldFormat.Converter	  = caBin;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "ORNT" Is it pointing forwards or backwards
			subFieldFormat = new ISO8211SubfieldFormat();
			// ORNT, USAG, TOPI and MASK keep their 8-bit settings and their order.
			subFieldFormat.Label          = "ORNT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "USAG" : Boundary or interior node
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "USAG";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "TOPI" : Beginning or end node
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "TOPI";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "MASK" : Masking indicator
			subFieldFormat = new ISO8211SubfieldFormat();
			// MASK ends each VRPT repetition, as in ENStructure.
			subFieldFormat.Label          = "MASK";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);	
				
			//----------------------------------------------------------
			// Coordinate Field Control Field
			fieldFormat = new ISO8211FieldFormat();
			// SGCC is the coordinate control field. It is a vector that does not repeat, and it is
			// appended just before SG2D, following the same placement as VRPC before VRPT.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;	
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Coordinate control field";
			fieldFormat.Tag            = "SGCC";

			// Subfield "CCUI" : update instructions
			subFieldFormat = new ISO8211SubfieldFormat();
			// CCUI is 8-bit and CCIX and CCNC are 16-bit, giving 40 bits, the same layout as VRPC.
			subFieldFormat.Label          = "CCUI";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "CCIX"
			subFieldFormat = new ISO8211SubfieldFormat();
			// CCIX and CCNC go through caBUI16, so each holds 0 to 65535.
			subFieldFormat.Label          = "CCIX";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "CCNC"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "CCNC";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);						
			
			//----------------------------------------------------------
			// 2-D Coordinate Field
			fieldFormat = new ISO8211FieldFormat();
			// SG2D matches the SG2D of ENStructure: repeating YCOO/XCOO pairs of signed 32-bit
			// integers through caBI32.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.binary;
			fieldFormat.Name           = "2-D Coordinate Field";
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "SG2D";

			// Subfield "YCOO" : Latitude
			subFieldFormat = new ISO8211SubfieldFormat();
			// YCOO comes before XCOO here too, so coordinate order is the same in both binary
			// structures.
			subFieldFormat.Label          = "YCOO";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_int32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.signed_32;			
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "XCOO" : Longitude
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "XCOO";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_int32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.signed_32;			
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);	

			//----------------------------------------------------------
			// 3-D Coordinate Field
			fieldFormat = new ISO8211FieldFormat();
			// SG3D matches the SG3D of ENStructure: YCOO, XCOO and VE3D, which makes 96 bits per
			// repetition.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.binary;
			fieldFormat.Name           = "3-D Coordinate Field";
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "SG3D";

			// Subfield "YCOO" : Latitude
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "YCOO";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_int32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.signed_32;			
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "XCOO" : Longitude
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "XCOO";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_int32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.signed_32;			
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "VE3D" : Sounding value in metre        
			subFieldFormat = new ISO8211SubfieldFormat();
			// VE3D stays a signed 32-bit value through caBI32.
			subFieldFormat.Label          = "VE3D";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_int32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.signed_32;			
			subFieldFormat.Length		  = 32;
			subFieldFormat.Converter	  = caBI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);								
			//----------------------------------------------------------
			// Feature record identity field
			fieldFormat = new ISO8211FieldFormat();
			// FRID keeps the 96-bit layout of ENStructure and begins with the same RCNM/RCID pair
			// as VRID.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Feature Record Identified Field";
			fieldFormat.Tag            = "FRID";

			// Subfield "RCNM" : Record type
			subFieldFormat = new ISO8211SubfieldFormat();
			// The FRID RCNM keeps 8 bits and RCID keeps 32, matching the widths that NAME sums to
			// 40.
			subFieldFormat.Label          = "RCNM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RCID" : Record ID
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "RCID";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "PRIM" : Primitive used in spatial 
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "PRIM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "GRUP" : Group
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "GRUP";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "OBJL" : Object label code
			subFieldFormat = new ISO8211SubfieldFormat();
			// OBJL keeps its 16-bit unsigned width.
			subFieldFormat.Label          = "OBJL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RVER" : Record version
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "RVER";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
		
			// Subfield "RUIN" : Record update instruction
			subFieldFormat = new ISO8211SubfieldFormat();
			// RUIN closes FRID as an 8-bit value.
			subFieldFormat.Label          = "RUIN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
			
			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);	
			//----------------------------------------------------------
			// Feature object identifier field
			fieldFormat = new ISO8211FieldFormat();
			// FOID keeps AGEN, FIDN and FIDS at 16, 32 and 16 bits, which totals the 64 given to
			// LNAM in FFPT below.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Feature Object Identifier Field";
			fieldFormat.Tag            = "FOID";

			// Subfield "AGEN" : Producing agency
			subFieldFormat = new ISO8211SubfieldFormat();
			// This AGEN is not filled from the agency argument; that value reached only caBin.
			subFieldFormat.Label          = "AGEN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "FIDN" : Feature record id reference number
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "FIDN";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint32;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_32;
			subFieldFormat.Length         =   32;
			subFieldFormat.Converter	  = caBUI32;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "FIDS" : Feature record id subdivision
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "FIDS";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);	

			//----------------------------------------------------------
			// Feature record attribute field
			fieldFormat = new ISO8211FieldFormat();
			// ATTF and NATF below match those of ENStructure: a repeating 16-bit ATTL with a
			// delimited ATVL.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Feature Record Attribute Field";
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "ATTF";

			// Subfield "ATTL" : Attribute label/code
			subFieldFormat = new ISO8211SubfieldFormat();
			// ATTL keeps caBUI16 and the 0 to 65535 range.
			subFieldFormat.Label          = "ATTL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "ATVL" : Attribute value
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "ATVL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);	

			//----------------------------------------------------------
			// Feature record national attribute field
			fieldFormat = new ISO8211FieldFormat();
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Feature Record National Attribute Field";
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "NATF";

			// Subfield "ATTL" : Attribute label/code
			subFieldFormat = new ISO8211SubfieldFormat();
			// NATF ATTL matches ATTF ATTL exactly.
			subFieldFormat.Label          = "ATTL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "ATVL" : Attribute value
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "ATVL";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);	
			//----------------------------------------------------------
			// Feature record to feature object pointer control field
			fieldFormat = new ISO8211FieldFormat();
			// FFPC is the third control field. It does not repeat and is appended just before
			// FFPT; FFUI is 8-bit while FFIX and NFPT are 16-bit, 40 bits in all.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Feature Record to Feature Object pointer control field";
			fieldFormat.Tag            = "FFPC";

			// Subfield "FFUI" : Update information
			subFieldFormat = new ISO8211SubfieldFormat();
			// FFUI is 8-bit unsigned through caBUI8.
			subFieldFormat.Label          = "FFUI";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "FFIX" : First list index
			subFieldFormat = new ISO8211SubfieldFormat();
			// FFIX and NFPT are 16-bit, so a first index or a count above 65535 cannot be
			// expressed in this field.
			subFieldFormat.Label          = "FFIX";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "NFPT" : Count of next list
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NFPT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);	
			//----------------------------------------------------------
			// Feature pointer field
			fieldFormat = new ISO8211FieldFormat();
			// FFPT matches the FFPT of ENStructure: each repetition holds LNAM (64), RIND (8) and
			// a delimited COMT.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.character_string;
			fieldFormat.Name           = "Feature Record To Feature Object Pointer";
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "FFPT";

			// Subfield "LNAM"
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "LNAM";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.B;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			// LNAM keeps Length 64 and caBin, equal to the FOID widths 16 + 32 + 16.
			subFieldFormat.Length		  = 64;
			subFieldFormat.Converter	  = caBin;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "RIND" : Relationship indicator
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "RIND";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);
			
			// Subfield "COMT" : Comment
			subFieldFormat = new ISO8211SubfieldFormat();
			// The per-repetition COMT keeps FFPT repetitions variable in length.
			subFieldFormat.Label          = "COMT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.delimited;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.alphanumeric;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			subFieldFormat.Converter	  = caChar;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);	
			//----------------------------------------------------------
			// Feature record to spatial record pointer field control field
			fieldFormat = new ISO8211FieldFormat();
			// FSPC is the last control field. It does not repeat and is appended just before FSPT;
			// FSUI is 8-bit while FSIX and NSPT are 16-bit, again 40 bits.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.mixed_data_type;
			fieldFormat.Name           = "Feature Record to Spatial Record pointer control field";
			fieldFormat.Tag            = "FSPC";

			// Subfield "FSUI" : update instructions
			subFieldFormat = new ISO8211SubfieldFormat();
			// FSUI is 8-bit unsigned, limited to 0 to 255.
			subFieldFormat.Label          = "FSUI";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length         =   8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "FSIX" : first spatial pointer index
			subFieldFormat = new ISO8211SubfieldFormat();
			// FSIX and NSPT go through caBUI16, each limited to 0 to 65535.
			subFieldFormat.Label          = "FSIX";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "NSPT" : Count of spatial pointers
			subFieldFormat = new ISO8211SubfieldFormat();
			// NSPT is the last subfield of FSPC, so the control field is fully fixed-width at 40.
			subFieldFormat.Label          = "NSPT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint16;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_16;
			subFieldFormat.Length         =   16;
			subFieldFormat.Converter	  = caBUI16;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);	
			//----------------------------------------------------------
			// Feature record to spatial record pointer field
			fieldFormat = new ISO8211FieldFormat();
			// FSPT matches the FSPT of ENStructure: NAME (40), ORNT, USAG and MASK, 64 per
			// repetition, without the TOPI found in VRPT.
			fieldFormat.DataStructCode = iso8211DataStructCode.vector_repeating_fixed;
			fieldFormat.DataTypeCode   = iso8211DataTypeCode.character_string;
			fieldFormat.Name           = "Feature Record to Spatial Record Pointer Field";
			fieldFormat.Repeating = true;
			fieldFormat.Tag            = "FSPT";

			// Subfield "NAME" Name of pointed-to record
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "NAME";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.B;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.none;
			// NAME keeps Length 40, the 8 + 32 of RCNM and RCID, with caBin as its converter.
			subFieldFormat.Length		  = 40;
			subFieldFormat.Converter	  = caBin;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "ORNT" Is it pointing forwards or backwards
			subFieldFormat = new ISO8211SubfieldFormat();
			// ORNT keeps its 8-bit settings and stays directly after NAME.
			subFieldFormat.Label          = "ORNT";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "USAG" : Boundary or interior node
			subFieldFormat = new ISO8211SubfieldFormat();
			subFieldFormat.Label          = "USAG";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// Subfield "MASK" : Masking indicator
			subFieldFormat = new ISO8211SubfieldFormat();
			// MASK is the fourth and last FSPT subfield, as in ENStructure.
			subFieldFormat.Label          = "MASK";
			subFieldFormat.SubFieldType   = iso8211SubfieldType.fixed_length;
			subFieldFormat.AsciiDataFormat= iso8211AsciiDataFormat.binary_uint8;
			subFieldFormat.BinDataFormat  = iso8211BinDataFormat.unsigned_8;
			subFieldFormat.Length		  = 8;
			subFieldFormat.Converter	  = caBUI8;
			fieldFormat.SubFieldFormatList.Add(subFieldFormat);

			// add the fieldFormat to the structure list		
			structure.Add(fieldFormat);	

			// The returned list holds 19 fields: 0001, DSID, DSSI, DSPM, VRID, ATTV, VRPC, VRPT,
			// SGCC, SG2D, SG3D, FRID, FOID, ATTF, NATF, FFPC, FFPT, FSPC, FSPT. Each of the four
			// control fields sits directly before the field it is paired with, and a new list is
			// built on every call.
			return structure;		
		}
	}
}
