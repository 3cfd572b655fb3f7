/*
 * Static helpers that derive names and paths for a cell from a file path. GetCellName,
 * GetCatlogFileName, GetDirectoryName and GetProfile first check File.Exists and return an empty
 * string when the file is missing. The two finder methods return a path only when exactly one file
 * matches.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Galdara.S57Reader
{
    public class S57ReaderUtilities
    {
        /// <summary>
        /// CellName = path.Filename
        /// </summary>
        public static string GetCellName(string path)
        {
            string cellname = string.Empty;

            if (File.Exists(path))
            {
                cellname = System.IO.Path.GetFileNameWithoutExtension(path);
            }
            return cellname;
        }

        public static string GetAgency(string cellName)
        {
            // Throws ArgumentOutOfRangeException for names shorter than two characters, such as
            // the empty string GetCellName returns for a missing file.
            return cellName.Substring(0, 2).ToUpper();
        }

        /// <summary>
        /// Returns the catalog file name
        /// </summary>
        public static string GetCatlogFileName(string path)
        {
            string cataloguefilename = "";
            if (File.Exists(path))
            {
                string dirName = System.IO.Path.GetDirectoryName(path);
                // Searches only the cell's own directory; CATALOG may carry any extension.
                string[] catalogfile = System.IO.Directory.GetFiles(dirName, "CATALOG.*");

                // Die gefundene Catalogdatei in den Pfad bzw filenamen einbinden.
                if (catalogfile.Length == 1)
                {
                    // Zero or several matches both leave the result empty.
                    cataloguefilename = catalogfile[0];
                }
            }
            return cataloguefilename;
        }

        public static string GetDirectoryName(string path)
        {
            string dirname = "";
            if (File.Exists(path))
            {
                dirname = System.IO.Path.GetDirectoryName(path);
            }

            return dirname;
        }

        public static string GetProfile(string path)
        {
            string profile = string.Empty;
            if (File.Exists(path))
            {
                string suffix = System.IO.Path.GetExtension(path);
                // Drops the leading dot; a path without an extension makes GetExtension return an
                // empty string, and Remove(0, 1) then throws.
                suffix = suffix.Remove(0, 1);

                // Only the exact suffix 000 gives EN; any other, e.g. 001, gives ER.
                if (suffix == "000")
                {
                    profile = "EN";
                }
                else
                {
                    profile = "ER";
                }
            }
            return profile;
        }

        public static string GetENFileName(string dir, string cellName)
        {
            string en = "";
            // There is no existence check here, so GetFiles throws if dir is empty or missing.
            string[] enfilename = System.IO.Directory.GetFiles(dir, cellName + ".000");
            if (enfilename.Length == 1)
            {
                en = enfilename[0];
            }
            return en;
        }
    }
}
