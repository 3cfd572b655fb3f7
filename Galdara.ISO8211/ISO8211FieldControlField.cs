/*
 * Builds the field control field that opens the descriptive record. It writes a 9-character
 * control part with both codes 0, the title set by the constructor, a unit terminator, a run of
 * four-character tags, then a field terminator. Titles containing "(Catalogue File)" get the short
 * run "0001CATD". Otherwise a positive applProfile selects the longer run, which adds the VRPC,
 * SGCC, FFPC and FSPC entries to the shorter one.
 */
using System;
using System.IO;

namespace Galdara.ISO8211
{
    /// <summary>
    /// Summary description for ISO8211FieldControlField.
    /// </summary>
    public class ISO8211FieldControlField : ISO8211DDRField
    {
        public ISO8211FieldControlField()
        {
        }

        public ISO8211FieldControlField(string title)
        {
            DataStructureCode = 0;
            DataTypeCode = 0;

            FieldName = title;
        }

        public GeneralBuffer BuildFieldControlField(short applProfile)
        {
            GeneralBuffer generalBuffer = new GeneralBuffer();

            generalBuffer.WriteData(DataStructureCode.ToString() + DataTypeCode.ToString() + "00;&   ", 9);
            generalBuffer.WriteData(FieldName, FieldName.Length);
            generalBuffer.WriteUT();
            
            int ind = FieldName.IndexOf("(Catalogue File)");
            
            if(ind > -1)
            {
                generalBuffer.WriteData("0001CATD", 8);
            }
            else
            {
                string recuKey = "";

                if (applProfile > 0)
                {
                    recuKey = "0001DSIDDSIDDSSI0001DSPM0001VRIDVRIDATTVVRIDVRPCVRIDVRPTVRIDSGCCVRIDSG2DVRIDSG3D0001FRIDFRIDFOIDFRIDATTFFRIDNATFFRIDFFPCFRIDFFPTFRIDFSPCFRIDFSPT";
                }
                else
                {
                    recuKey = "0001DSIDDSIDDSSI0001DSPM0001VRIDVRIDATTVVRIDVRPTVRIDSG2DVRIDSG3D0001FRIDFRIDFOIDFRIDATTFFRIDNATFFRIDFFPTFRIDFSPT";
                }
                generalBuffer.WriteData(recuKey, recuKey.Length);
            }

            generalBuffer.WriteFT();

            return generalBuffer;
        }
    }
}
