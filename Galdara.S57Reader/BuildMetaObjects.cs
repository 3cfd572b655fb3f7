/*
 * Turns the raw bytes or characters of S-57 record fields into meta objects. The data set
 * structure (DSSI), identification (DSID) and parameter (DSPM) fields are read from byte arrays,
 * and the catalogue directory (CATD) field from a char array. Each static method moves a running
 * offset through its buffer. It reads fixed-width binary integers through ValueConverter and reads
 * variable-length text up to the next 0x1F unit separator. Offsets are purely positional, so
 * fields must be read in order and each step must advance by exactly the width just consumed; one
 * misplaced width shifts every later field.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Galdara.S57Objects;
using System.Windows.Forms;

namespace Galdara.S57Reader
{
    /// <summary>
    /// Class BuildMetaObjects
    /// A class that analyzes the records in the catalogue file (*.000)
    /// and has methods to create meta objects
    /// </summary>

    public class BuildMetaObjects
    {
        //-----------------------------
        //Method CreateDSSIObject
        //-----------------------------
        public static S57MetaDSSI CreateDSSIObject(byte[] bDssi)
        {
            // DSSI is all binary: three one-byte values at offsets 0 to 2, then eight four-byte
            // counts packed back to back from offset 3 (3, 7, 11 up to 31). The buffer therefore
            // needs at least 35 bytes, or Array.Copy throws. Multi-byte values go through
            // BitConverter, so they are read in the host's byte order.
            S57MetaDSSI dssi = new S57MetaDSSI();

            dssi.DSTR = ValueConverter.GetValue_b11(bDssi, 0);
            dssi.AALL = ValueConverter.GetValue_b11(bDssi, 1);
            dssi.NALL = ValueConverter.GetValue_b11(bDssi, 2);
            dssi.NOMR = ValueConverter.GetValue_b14(bDssi, 3);
            dssi.NOCR = ValueConverter.GetValue_b14(bDssi, 7);
            dssi.NOGR = ValueConverter.GetValue_b14(bDssi, 11);
            dssi.NOLR = ValueConverter.GetValue_b14(bDssi, 15);
            dssi.NOIN = ValueConverter.GetValue_b14(bDssi, 19);
            dssi.NOCN = ValueConverter.GetValue_b14(bDssi, 23);
            dssi.NOED = ValueConverter.GetValue_b14(bDssi, 27);
            dssi.NOFA = ValueConverter.GetValue_b14(bDssi, 31);

            return dssi;


        }// End method CreateDSSIObject

        //-----------------------------
        //Method CreateDSIDObject
        //-----------------------------
        public static S57MetaDSID CreateDSIDObject(byte[] bDsid)
        {
            // The first 7 bytes are binary: RCNM at 0, RCID in bytes 1 to 4, EXPP at 5 and INTU at
            // 6; text begins at offset 7.
            S57MetaDSID dsid = new S57MetaDSID();

            dsid.RCNM = ValueConverter.GetValue_b11(bDsid, 0);
            dsid.RCID = ValueConverter.GetValue_b14(bDsid, 1);
            dsid.EXPP = ValueConverter.GetValue_b11(bDsid, 5);
            dsid.INTU = ValueConverter.GetValue_b11(bDsid, 6);

            // Search for separators
            int startIndex = 7;
            // If no separator follows, IndexOf returns -1, the length passed on to GetString
            // becomes negative and the call throws.
            int endIndex = Array.IndexOf(bDsid, ValueConverter.UNIT_SEPARATOR_LEVEL1, startIndex);

            // DSNM
            dsid.DSNM = ValueConverter.GetString(bDsid, endIndex, startIndex, 1);

            // EDTN            
            startIndex = endIndex + 1;
            // Each variable field ends at a 0x1F separator, and the next field starts one byte
            // past it. Example: DSNM "AB" in bytes 7 and 8 with the separator at 9 puts EDTN at
            // 10.
            endIndex = Array.IndexOf(bDsid, ValueConverter.UNIT_SEPARATOR_LEVEL1, startIndex);
            dsid.EDTN = ValueConverter.GetString(bDsid, endIndex, startIndex, 1);

            // UPDN
            startIndex = endIndex + 1;
            endIndex = Array.IndexOf(bDsid, ValueConverter.UNIT_SEPARATOR_LEVEL1, startIndex);
            dsid.UPDN = ValueConverter.GetString(bDsid, endIndex, startIndex, 1);

            // UADT
            startIndex = endIndex + 1;
            // UADT and ISDT are fixed 8-byte texts with no separator after them, so startIndex
            // advances by the width itself rather than by a search.
            dsid.UADT = ValueConverter.GetFixedString(bDsid, 8, startIndex, 1);
            startIndex = startIndex + 8;

            // ISDT
            dsid.ISDT = ValueConverter.GetFixedString(bDsid, 8, startIndex, 1);
            startIndex = startIndex + 8;

            // STED
            endIndex = Array.IndexOf(bDsid, ValueConverter.UNIT_SEPARATOR_LEVEL1, startIndex);
            // STED is read as a fixed 4-byte text from startIndex, and PRSP follows it directly as
            // one binary byte.
            dsid.STED = ValueConverter.GetFixedString(bDsid, 4, startIndex, 1);
            startIndex = startIndex + 4;

            // PRSP
            dsid.PRSP = ValueConverter.GetValue_b11(bDsid, startIndex);
            startIndex++;

            // PSDN
            endIndex = Array.IndexOf(bDsid, ValueConverter.UNIT_SEPARATOR_LEVEL1, startIndex);
            dsid.PSDN = ValueConverter.GetString(bDsid, endIndex, startIndex, 1);

            // PRED
            startIndex = endIndex + 1;
            endIndex = Array.IndexOf(bDsid, ValueConverter.UNIT_SEPARATOR_LEVEL1, startIndex);
            dsid.PRED = ValueConverter.GetString(bDsid, endIndex, startIndex, 1);

            // PROF
            startIndex = endIndex + 1;
            // PROF is one byte and AGEN a two-byte binary value, so no separator lies between
            // them; COMT starts right after AGEN.
            dsid.PROF = ValueConverter.GetValue_b11(bDsid, startIndex);
            startIndex++;

            // AGEN
            dsid.AGEN = ValueConverter.GetValue_b12(bDsid, startIndex);
            startIndex = startIndex + 2;

            // COMT
            endIndex = Array.IndexOf(bDsid, ValueConverter.UNIT_SEPARATOR_LEVEL1, startIndex);
            dsid.COMT = ValueConverter.GetString(bDsid, endIndex, startIndex, 1);

            return dsid;
        }// End method CreateDSIDObject

        //-----------------------------
        //Method CreateDSPMObject
        //-----------------------------
        public static S57MetaDSPM CreateDSPMObject(byte[] bDspm, string strDataDirectory)
        {
            // DSPM layout: RCNM at 0, RCID 1 to 4, HDAT 5, VDAT 6, SDAT 7, CSCL 8 to 11, DUNI 12,
            // HUNI 13.
            S57MetaDSPM dspm = new S57MetaDSPM();
            int intStart = 0;

            dspm.RCNM = ValueConverter.GetValue_b11(bDspm, intStart);
            intStart++;
            dspm.RCID = ValueConverter.GetValue_b14(bDspm, intStart);
            intStart += 4;

            dspm.HDAT = ValueConverter.GetValue_b11(bDspm, intStart);
            intStart++;
            dspm.VDAT = ValueConverter.GetValue_b11(bDspm, intStart);
            intStart++;
            dspm.SDAT = ValueConverter.GetValue_b11(bDspm, intStart);
            intStart++;
            dspm.CSCL = ValueConverter.GetValue_b14(bDspm, intStart);
            intStart += 4;
            dspm.DUNI = ValueConverter.GetValue_b11(bDspm, intStart);
            intStart++;
            dspm.HUNI = ValueConverter.GetValue_b11(bDspm, intStart);
            // PUNI is read only when the data directory string contains "!PUNI!". With it, COUN
            // sits at 15 and COMF at 16 to 19; without it, COUN is at 14 and COMF at 15 to 18.
            // Every later field shifts by that one byte.
            if (strDataDirectory.Contains("!PUNI!"))
            {
                intStart++;
                dspm.PUNI = ValueConverter.GetValue_b11(bDspm, intStart);
            }
            intStart++;
            dspm.COUN = ValueConverter.GetValue_b11(bDspm, intStart);
            intStart++;
            dspm.COMF = ValueConverter.GetValue_b14(bDspm, intStart);
            intStart += 4;
            dspm.SOMF = ValueConverter.GetValue_b14(bDspm, intStart);
            intStart += 4;
            // COMT runs from just after SOMF up to the next separator.
            int intEnd = Array.IndexOf(bDspm, ValueConverter.UNIT_SEPARATOR_LEVEL1, intStart);
            dspm.COMT = ValueConverter.GetString(bDspm, intEnd, intStart, 1);

            return dspm;
        }// end method

        //-----------------------------
        //Method CreateCATDObject
        //-----------------------------
        public static S57MetaCATD CreateCATDObject(char[] buff)
        {
            // A fixed "." decimal separator makes the coordinate parsing independent of the
            // current culture, so "52.5" gives the same value on a machine whose culture uses a
            // comma.
            NumberFormatInfo provider = new NumberFormatInfo();
            provider.NumberDecimalSeparator = ".";

            S57MetaCATD catd = new S57MetaCATD();
            int ind = 0;
            int separatorInd = 0;
            int len = 0;

            // CATD is stored as text. RCNM is the first 2 chars, and RCID is the next 10 chars
            // parsed as an unsigned decimal number; Convert.ToUInt32 throws if they are not
            // numeric.
            catd.RCNM = new string(buff, 0, 2);
            catd.RCID = Convert.ToUInt32(new string(buff, 2, 10));
            ind = 12;

            // FILE
            separatorInd = Array.IndexOf<char>(buff, (char)ValueConverter.UNIT_SEPARATOR_LEVEL1, ind);
            len = separatorInd - ind;
            // Two adjacent separators give len 0 and an empty string; in either branch, ind then
            // moves one past the separator.
            if(len > 0)
                catd.FILE = new string(buff, ind, len);
            else
                catd.FILE = "";
            ind = ind + len + 1;
            
            // LFIL
            separatorInd = Array.IndexOf<char>(buff, (char)ValueConverter.UNIT_SEPARATOR_LEVEL1, ind);
            len = separatorInd - ind;
            if (len > 0)
                catd.LFIL = new string(buff, ind, len);
            else
                catd.LFIL = "";
            ind = ind + len + 1;

            // VOLM
            separatorInd = Array.IndexOf<char>(buff, (char)ValueConverter.UNIT_SEPARATOR_LEVEL1, ind);
            len = separatorInd - ind;
            // VOLM has no length check; a zero length still yields an empty string.
            catd.VOLM = new string(buff, ind, len);
            ind = ind + len + 1;

            // IMPL
            catd.IMPL = new string(buff, ind, 3);
            ind = ind + 3;

            // SLAT
            separatorInd = Array.IndexOf<char>(buff, (char)ValueConverter.UNIT_SEPARATOR_LEVEL1, ind);
            len = separatorInd - ind;
            catd.SLAT = len > 0 ? Convert.ToDouble(new string(buff, ind, len), provider) : 0;
            ind = ind + len + 1;

            // WLON
            separatorInd = Array.IndexOf<char>(buff, (char)ValueConverter.UNIT_SEPARATOR_LEVEL1, ind);
            len = separatorInd - ind;
            catd.WLON = len > 0 ? Convert.ToDouble(new string(buff, ind, len), provider) : 0;
            ind = ind + len + 1;

            // NLAT
            separatorInd = Array.IndexOf<char>(buff, (char)ValueConverter.UNIT_SEPARATOR_LEVEL1, ind);
            len = separatorInd - ind;
            catd.NLAT = len > 0 ? Convert.ToDouble(new string(buff, ind, len), provider) : 0;
            ind = ind + len + 1;

            // ELON
            separatorInd = Array.IndexOf<char>(buff, (char)ValueConverter.UNIT_SEPARATOR_LEVEL1, ind);
            len = separatorInd - ind;
            catd.ELON = len > 0 ? Convert.ToDouble(new string(buff, ind, len), provider) : 0;
            ind = ind + len + 1;

            // CRCS
            separatorInd = Array.IndexOf<char>(buff, (char)ValueConverter.UNIT_SEPARATOR_LEVEL1, ind);
            // CRCS is measured only to step over it; its text is not stored.
            len = separatorInd - ind;
            ind = ind + len + 1;

            // COMT
            separatorInd = Array.IndexOf<char>(buff, (char)ValueConverter.UNIT_SEPARATOR_LEVEL1, ind);
            len = separatorInd - ind;
            // COMT is the last field read and runs up to the next separator.
            catd.COMT = new string(buff, ind, len);

            return catd;
        }// End method CreateCATDObject
    }// End class BuildMetaObjects
}
