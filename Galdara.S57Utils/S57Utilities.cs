/*
 * Reads comma-separated text files into dictionaries keyed by the unsigned integer in each row's
 * first field. Each of the five methods follows the same path: it creates the output dictionary,
 * prints a message and returns it empty if the file is missing, skips the first line as a header,
 * splits every later line on commas and adds one entry per row. The methods share no state and can
 * be called in any order; they differ only in which fields they keep and how they trim or split
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Galdara.S57Utils
{
    public static class S57Utilities
    {
        /// <summary>
        /// Rows with fewer than three fields are skipped; each other row stores its second and
        /// third fields as a two-item list, and any later fields are dropped.
        /// </summary>
        public static void CreateCatalogDictionary(string file, out Dictionary<uint, List<string>> dctCatalog)
        {
            // The out parameter is assigned before the existence check, so callers get an empty
            // dictionary rather than null when the file is missing.
            dctCatalog = new Dictionary<uint, List<string>>();
            char[] delimiters = new char[] { ',' };

            if (!File.Exists(file))
            {
                Console.WriteLine("{0} does not exist.", file);
                return;
            }
            
            using (StreamReader sr = File.OpenText(file))
            {
                int nLine = 0;
                string sLine = "";
                while ((sLine = sr.ReadLine()) != null)
                {
                    // Line index 0 is the header; a file holding only a header yields an empty
                    // dictionary.
                    if (nLine > 0)
                    {
                        string[] parts = sLine.Split(delimiters);
                        if (parts.Length > 2)
                        {
                            List<string> info = new List<string>(2);
                            info.Add(parts[1]);
                            info.Add(parts[2]);
                            // A first field that repeats throws from Dictionary.Add, and one that
                            // is not a non-negative integer throws from Convert.ToUInt32.
                            dctCatalog.Add(Convert.ToUInt32(parts[0]), info);
                        }
                    }

                    nLine++;
                }
            }
            
            Console.WriteLine("Object catalog created");
        }

        /// <summary>
        /// Groups rows by first field into a map from the second field to the third; rows "5,1,a"
        /// and "5,2,b" give dctEnum[5] = {"1": "a", "2": "b"}.
        /// </summary>
        public static void CreateEnumDictionary(string file, out Dictionary<uint, Dictionary<string, string>> dctEnum)
        {
            dctEnum = new Dictionary<uint, Dictionary<string,string>>();
            char[] delimiters = new char[] { ',' };

            if (!File.Exists(file))
            {
                Console.WriteLine("{0} does not exist.", file);
                return;
            }

            using (StreamReader sr = File.OpenText(file))
            {
                int nLine = 0;
                string sLine = "";
                while ((sLine = sr.ReadLine()) != null)
                {
                    if (nLine > 0)
                    {
                        string[] parts = sLine.Split(delimiters);                        
                        // There is no field-count check here, so a row with fewer than three
                        // fields throws IndexOutOfRangeException, and a blank line fails
                        // conversion of its empty first field.
                        uint nParam = Convert.ToUInt32(parts[0]);
                        if (dctEnum.ContainsKey(nParam))
                        {
                            Dictionary<string, string> enums = dctEnum[nParam];
                            // When a code repeats under the same key, the first row's value is
                            // kept and later ones are ignored.
                            if(!enums.ContainsKey(parts[1]))
                            {
                                enums.Add(parts[1], parts[2]);
                            }
                            dctEnum[nParam] = enums;
                        }
                        else
                        {
                            Dictionary<string, string> enums = new Dictionary<string, string>();
                            enums.Add(parts[1], parts[2]);
                            dctEnum.Add(nParam, enums);
                        }
                    }

                    nLine++;
                }
            }

            Console.WriteLine("Enum catalog created");
        }

        /// <summary>
        /// Needs at least six fields; the fourth, fifth and sixth are semicolon-separated lists
        /// that are flattened, in that order, into one list.
        /// </summary>
        public static void CreateAttributeDictionary(string file, out Dictionary<uint, List<string>> dctCatalog)
        {
            dctCatalog = new Dictionary<uint, List<string>>();
            char[] delimiters = new char[] { ',' };
            char[] subdelimiters = new char[] { ';' };

            if (!File.Exists(file))
            {
                Console.WriteLine("{0} does not exist.", file);
                return;
            }

            using (StreamReader sr = File.OpenText(file))
            {
                int nLine = 0;
                string sLine = "";
                while ((sLine = sr.ReadLine()) != null)
                {
                    if (nLine > 0)
                    {
                        string[] parts = sLine.Split(delimiters);
                        if (parts.Length > 5)
                        {
                            // Trailing semicolons are removed before splitting so "A;B;" yields A
                            // and B without an extra empty item; a field that is only ";" trims to
                            // "" and still adds one empty string.
                            string att1 = parts[3].TrimEnd(subdelimiters);
                            string att2 = parts[4].TrimEnd(subdelimiters);
                            string att3 = parts[5].TrimEnd(subdelimiters);
                            string[] subatt1 = att1.Split(subdelimiters);
                            string[] subatt2 = att2.Split(subdelimiters);
                            string[] subatt3 = att3.Split(subdelimiters);
                            List<string> info = new List<string>();
                            info.AddRange(subatt1);
                            info.AddRange(subatt2);
                            info.AddRange(subatt3);
                            dctCatalog.Add(Convert.ToUInt32(parts[0]), info);
                        }
                    }

                    nLine++;
                }
            }

            Console.WriteLine("Attribute catalog created");
        }

        /// <summary>
        /// Keeps the second through eighth fields in order as a seven-item list, with semicolons
        /// stripped from both ends of the eighth; a row with fewer than eight fields throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static void CreateSymbolDictionary(string file, out Dictionary<uint, List<string>> dctCatalog)
        {
            dctCatalog = new Dictionary<uint, List<string>>();
            char[] delimiters = new char[] { ',' };

            if (!File.Exists(file))
            {
                Console.WriteLine("{0} does not exist.", file);
                return;
            }

            using (StreamReader sr = File.OpenText(file))
            {
                int nLine = 0;
                string sLine = "";
                while ((sLine = sr.ReadLine()) != null)
                {
                    if (nLine > 0)
                    {
                        string[] parts = sLine.Split(delimiters);
                        List<string> info = new List<string>();
                        info.Add(parts[1]);
                        info.Add(parts[2]);
                        info.Add(parts[3]);
                        info.Add(parts[4]);
                        info.Add(parts[5]);
                        info.Add(parts[6]);
                        info.Add(parts[7].Trim(new char[]{';'}));
                        dctCatalog.Add(Convert.ToUInt32(parts[0]), info);
                    }

                    nLine++;
                }
            }

            Console.WriteLine("Object catalog created");
        }

        /// <summary>
        /// Needs at least four fields; only the fourth is kept, as the list of its
        /// semicolon-separated values.
        /// </summary>
        public static void CreateScaminDictionary(string file, out Dictionary<uint, List<string>> dctCatalog)
        {
            dctCatalog = new Dictionary<uint, List<string>>();
            char[] delimiters = new char[] { ',' };
            char[] subdelimiters = new char[] { ';' };

            if (!File.Exists(file))
            {
                Console.WriteLine("{0} does not exist.", file);
                return;
            }

            using (StreamReader sr = File.OpenText(file))
            {
                int nLine = 0;
                string sLine = "";
                while ((sLine = sr.ReadLine()) != null)
                {
                    if (nLine > 0)
                    {
                        string[] parts = sLine.Split(delimiters);
                        if (parts.Length > 3)
                        {
                            string att = parts[3];
                            // Whitespace is trimmed before semicolons because a trailing space
                            // would otherwise stop TrimEnd from reaching the semicolon: " 10;20; "
                            // becomes "10;20;", then "10;20", then the list 10, 20.
                            att = att.Trim();
                            att = att.TrimEnd(subdelimiters);
                            string[] subatt = att.Split(subdelimiters);
                            List<string> info = new List<string>();
                            info.AddRange(subatt);
                            dctCatalog.Add(Convert.ToUInt32(parts[0]), info);
                        }
                    }

                    nLine++;
                }
            }

            Console.WriteLine("Scamin catalog created");
        }
    }
}
