using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Galdara.Geometries;
using System.Windows.Forms;
using Galdara.S57Utils;

namespace Galdara.S57Objects
{
    /// <summary>
    /// One of the several utility classes providing search methods for
    /// vectors, arrays and lists of S57 features and edges.
    /// </summary>
    public class S57ObjectSearch
    {
        //type Dictionary<uint, List<string>> contains four items:
        //Numeric code of entity, identical to OBJL
        //Entity Acronym 
        //Entity Name
        //Geo-reality type (P=point, L=line, A=area)
        //
        //The dictionary is obtained via the method CreateCatalogDictionary.
        Dictionary<uint, List<string>> m_dctObjCat;
        Dictionary<uint, List<string>> m_dctAttrCat;
        //type Dictionary<uint, string> contains the numeric code of the attribute,
        //numeric code of a dependent enumeration value (which is in List<string> at index 1),
        //and string with the enumeration value description
        Dictionary<uint, Dictionary<string, string>> m_dctAttrVal;

        Dictionary<uint, List<string>> m_dctObjAtr;

        Dictionary<uint, List<string>> m_dctScamin;

        Dictionary<string, S57PriorityObject> m_dctPriorObj;


        public S57ObjectSearch() { }

        /// <summary>
        /// Constructor allowing caller to specify a directory path in which
        /// catalog files can be found.
        /// </summary>
        /// <param name="catdir">S57 Catalog Directory path</param>
        public S57ObjectSearch(string catdir)
        {
            string fnameObj = catdir + @"\s57objectclasses.csv";
            string fnameAttr = catdir + @"\s57attributes.csv";
            string fnameAttrVal = catdir + @"\s57enums.csv";
            string fnameScamin = catdir + @"\s57scamin.csv";
            string fnamePriorObj = catdir + @"\s57priorityobjects.csv";

            S57Utilities.CreateCatalogDictionary(fnameObj, out m_dctObjCat);
            S57Utilities.CreateCatalogDictionary(fnameAttr, out m_dctAttrCat);
            S57Utilities.CreateEnumDictionary(fnameAttrVal, out m_dctAttrVal);
            S57Utilities.CreateAttributeDictionary(fnameObj, out m_dctObjAtr);
            S57Utilities.CreateScaminDictionary(fnameScamin, out m_dctScamin);
            CreatePriorityDictionary(fnamePriorObj, out m_dctPriorObj);
        }



        /// <summary>
        /// This method populates and returns the S57PriorityObject Dictionary       
        /// </summary>
        /// <param name="file">Catalogue data file path (path to CSV file).</param>
        /// <param name="dctCatalog">Dictionary<string, S57PriorityObject> object passed by
        /// reference so that this function may populate it with data contained
        /// in the specified data file.</param>
        public static void CreatePriorityDictionary(string file,
                        out Dictionary<string, S57PriorityObject> dctCatalog)
        {
            // The first line is a header. Column 0 is the key and column 2 is a list separated by
            // semicolons. Column 4 is passed before column 3. A missing file leaves the dictionary
            // empty, and a repeated key makes Add throw.
            const char COLDEL = ',';
            dctCatalog = new Dictionary<string, S57PriorityObject>();
            char[] arrColumnZero = { COLDEL };
            char[] arrInnerRowDel = { ';' };
            if (File.Exists(file) == false)
            {
                Console.WriteLine("{0} does not exist.", file);
                return;
            }
            else
            {
                using (StreamReader sr = File.OpenText(file))
                {
                    int nheader = 0;
                    string ReadS;
                    while ((ReadS = sr.ReadLine()) != null)
                    {
                        if (nheader > 0)
                        {//skip header
                            // Only lines that are completely empty are skipped. Any other line
                            // must have at least five columns.
                            if (ReadS.Length > 0)
                            {
                                string[] rowdata = ReadS.Split(arrColumnZero);
                                string strAttributes = rowdata[2];
                                string[] arrAttributes;
                                if (strAttributes.Length > 0)
                                {
                                    arrAttributes = strAttributes.Split(arrInnerRowDel);
                                }
                                else
                                    arrAttributes = new string[] { };

                                S57PriorityObject p = new S57PriorityObject(rowdata[0],
                                    rowdata[1],
                                    arrAttributes,
                                    Convert.ToInt16(rowdata[4]),
                                    Convert.ToInt16(rowdata[3]));
                                dctCatalog.Add(rowdata[0], p);
                            }
                        }
                        nheader += 1;
                    }
                    System.Console.WriteLine("Priority Object catalog created");
                }
            }
        }

        public Dictionary<string, S57PriorityObject> PriorityClasses
            (string checkType)
        {
            Dictionary<string, S57PriorityObject> lstObjPr = new Dictionary<string, S57PriorityObject>();

            IEnumerable<KeyValuePair<string, S57PriorityObject>> prObjects = null;

            // Only an exact "HOR" selects the horizontal test. Any other value selects the
            // vertical test.
            if (checkType == "HOR")
                prObjects = m_dctPriorObj
                        .Where(c => c.Value.hor_test == 1);
            else
                prObjects = m_dctPriorObj
                        .Where(c => c.Value.ver_test == 1);

            foreach (KeyValuePair<string, S57PriorityObject> kv in prObjects)
                lstObjPr.Add(kv.Key, kv.Value);

            return lstObjPr;
        }

        /// <summary>
        /// This method searches the current S57 catalog's dictionary of
        /// feature descriptions and returns the acronym for a given OBJL.
        /// If the OBJL does not yield a match in the dictionary then an empty
        /// string is returned.
        /// </summary>
        /// <param name="objl">OBJL numeric identifier of the feature description</param>
        /// <returns></returns>
        public string GetClassAcronym(uint objl)
        {
            string acro = "";

            if (m_dctObjCat.ContainsKey(objl))
            {
                acro = m_dctObjCat[objl][1];
            }
            return acro;
        }

        /// <summary>
        /// This method returns the String Acronym of the given Attribute Code        
        /// </summary>
        /// <param name="attl">Numeric code of an S57 attribute.</param>
        /// <returns></returns>
        public string GetAttrAcronym(uint attl)
        {
            string acro = "";

            if (m_dctAttrCat.ContainsKey(attl))
            {
                acro = m_dctAttrCat[attl][1];
            }
            return acro;
        }

        /// <summary>
        /// This method searches the current S57 catalog's dictionary of
        /// feature descriptions and returns the OBJL for a given class name.
        /// If the class name field yields a case-insensitive match this function
        /// returns the associated OBJL, else it returns zero.
        /// </summary>
        /// <param name="className">Acronym of an S-57 feature class such as COALNE</param>
        /// <returns></returns>
        public uint GetClassCode(string className)
        {
            uint objl = 0;
            var res = m_dctObjCat.Where(
                                    c => c.Value[1].ToUpper() == className.ToUpper());

            // Returns zero both when nothing matches and when several classes share the acronym.
            // The match is on column 1, ignoring case.
            if (res.Count() == 1)
            {
                var kv = res.ElementAt(0);
                objl = kv.Key;
            }
            return objl;
        }

        /// <summary>
        /// Use this method to get the numeric code of a given S-57 attribute acronym.
        /// Returns zero if the acronym does not yield a case-insentivie match
        /// in the dictionary.
        /// </summary>
        /// <param name="attrName">An S-57 attribute acronym such as CATROC</param>
        /// <returns></returns>
        public uint GetAttributeCode(string attrName)
        {
            uint attl = 0;
            var res = m_dctAttrCat.Where(
                                    c => c.Value[1].ToUpper() == attrName.ToUpper());

            if (res.Count() == 1)
            {
                var kv = res.ElementAt(0);
                attl = kv.Key;
            }
            return attl;
        }

        /// <summary>
        /// Use this method to get the enumeration description string for any enumerated S-57
        /// attribute.  
        /// </summary>
        /// <param name="attl">The numeric code of a self contained attribute expected to have
        /// a dependent enumeration.  This is NOT the enumeration code.</param>
        /// <param name="val">Refers to the enumeration code</param>
        /// <returns></returns>
        /// <remarks>Arg attl is also called the "attribute code" and val is the enumeration
        /// code which is itself a numeric string. </remarks>
        public string GetEnumString(uint attl, string val)
        {
            string enumstring = "";

            if (!m_dctAttrVal.ContainsKey(attl))
                return enumstring;

            char[] seperator = { ',' };
            // A comma-separated value is translated item by item, and unknown codes are dropped.
            // For example, "1,3" gives "desc1,desc3", and the trailing comma is trimmed.
            if (val.Contains(","))
            {
                string[] arrval = val.Split(seperator);
                for (int i = 0; i < arrval.Length; i++)
                {
                    if (m_dctAttrVal[attl].ContainsKey(arrval[i]))
                    {
                        enumstring += m_dctAttrVal[attl][arrval[i]] + ",";
                    }
                }
                enumstring = enumstring.TrimEnd(seperator);
            }
            else if (m_dctAttrVal[attl].ContainsKey(val))
            {
                enumstring = m_dctAttrVal[attl][val];
            }
            return enumstring;
        }

        public bool IsEnum(uint attl)
        {
            return m_dctAttrVal.ContainsKey(attl);
        }

        /// <summary>
        /// Use this method to extract a list of features by OBJL.
        /// </summary>
        /// <param name="lstS57Feat">A collection of features such as one might
        /// derive from S57Cell.S57Features</param>
        /// <param name="objl">OBJL number of the class for which you want to extract 
        /// features.</param>
        /// <returns>A feature List possibly containing many items or an empty list. </returns>
        public static List<S57Feature> SearchByObjl(List<S57Feature> lstS57Feat,
                                                        int objl)
        {
            List<S57Feature> lstS57Ftr = lstS57Feat
                             .FindAll(s57f => s57f.OBJL == objl);
            return lstS57Ftr;
        }

        /// <summary>
        /// Use this method to extract a list of features whose acronym is passed in.
        /// </summary>
        /// <param name="lstS57Feat">A collection of features such as one might
        /// derive from S57Cell.S57Features</param>
        /// <param name="name">S57 Feature Acronym such as "SWPARE"</param>
        /// <returns>A List of features.</returns>
        public List<S57Feature> SearchByAcronym(List<S57Feature> lstS57Feat,
                                                    string name)
        {
            List<S57Feature> lstS57Ftr = new List<S57Feature>();

            var result = m_dctObjCat
                            .Where(c => c.Value[1].ToUpper() == name.ToUpper());

            if (result.Count() == 1)
            {
                var kv = result.ElementAt(0);
                var objl = kv.Key;

                lstS57Ftr = lstS57Feat
                             .FindAll(s57f => s57f.OBJL == objl);
            }
            return lstS57Ftr;
        }

        /// <summary>
        /// Use this method to search a collection (such as cell coverage) for a single
        /// feature by its name and its RCID.
        /// </summary>
        /// <param name="lstS57Feat">The collection of features for searching, such as cell coverage.</param>
        /// <param name="objclsName">The Feature acronym such as "M_COVR".</param>
        /// <param name="rcid">The "Record Identification Number" of the feature for which you are searching.</param>
        /// <returns>An S57Feature.  If the name or the RCID don't yield an unambiguous match
        /// then you'll get a null value in return. </returns>
        public S57Feature SearchFeatureByRcid(List<S57Feature> lstS57Feat,
                                                string objclsName, uint rcid)
        {
            S57Feature s57f = null;
            var result = m_dctObjCat
                            .Where(c => c.Value[1].ToUpper() == objclsName.ToUpper());

            List<S57Feature> res = new List<S57Feature>();
            // The acronym only decides whether the search runs. Features are then matched by RCID
            // alone, and the first match wins.
            if (result.Count() == 1)
            {
                var kv = result.ElementAt(0);

                res = lstS57Feat
                             .FindAll(s57f1 => s57f1.RCID == rcid);
            }

            if (res.Count() > 0)
                s57f = res[0];

            return s57f;
        }

        /// <summary>
        /// Use this method to search a feature collection to find a single feature,
        /// using name and RCID as criteria, then return the feature's FOID string.
        /// </summary>
        /// <param name="lstS57Feat">The feature collection to search.  Such as coverage features.</param>
        /// <param name="objclsName">Acronym of object, such as "BOYBSB".</param>
        /// <param name="rcid">The RCID of the feature you're looking for.</param>
        /// <returns>The FOID string of the feature, or an empty string if no
        /// feature was found.</returns>
        public string GetFOID(List<S57Feature> lstS57Feat, string objclsName, uint rcid)
        {
            string foid = "";
            
            var result = m_dctObjCat
                            .Where(c => c.Value[1].ToUpper() == objclsName.ToUpper());

            List<S57Feature> res = new List<S57Feature>();
            if (result.Count() == 1)
            {
                var kv = result.ElementAt(0);

                res = lstS57Feat
                             .FindAll(s57f1 => s57f1.RCID == rcid);
            }

            if (res.Count() > 0)
                foid = GetFOID(res[0]);

            return foid;
        }

        /// <summary>
        /// Overloaded to work with a single feature instead of a collection.
        /// </summary>
        /// <param name="s57feat">The feature for which you want the FOID.</param>
        /// <returns>FOID string of form "agen-fidn-fids".</returns>
        public static string GetFOID(S57Feature s57feat)
        {
            // The parts are padded to fixed widths. For example, AGEN 550, FIDN 12345 and FIDS 1
            // give "550-0000012345-00001".
            string foid = s57feat.AGEN.ToString()
                 + "-"
                 + s57feat.FIDN.ToString("0000000000")
                 + "-"
                 + s57feat.FIDS.ToString("00000");
            return foid;
        }

        /// <summary>
        /// Use this method to find an array of S57 features by name and some search criteria as applied to their
        /// attributes.
        /// </summary>
        /// <param name="lstS57Feat">List of features to search.</param>
        /// <param name="objlAcronym">Object name, such as "LIGHTS" or "BOYSPP".</param>
        /// <param name="whereAttr">S57 attribute acronym followed by space followed by search criteria.
        /// The following valid search operators are available: >, <, =, >=, <=, !=
        /// For instance suppose you're operating within lstS57Feat an S57Cell.S57Features,
        /// and you want only LIGHTS with a VERLEN greater than 10, you would call this function
        /// <code>
        /// List<S57Feature> fLights = FindFeaturesByAttribute(lstS57Feat, "LIGHTS", "VERLEN >10");
        /// </code>
        /// </param>
        /// <returns></returns>
        public List<S57Feature> FindFeaturesByAttribute(List<S57Feature> lstS57Feat,
                                        string objlAcronym, string whereAttr)
        {
            string[] arrCE = { "=", ">=", "<=", "<>", ">", "<" };
            List<S57Feature> lstS57Ftr = new List<S57Feature>();
            lstS57Ftr = SearchByAcronym(lstS57Feat, objlAcronym);
            // Case and spaces are removed from the criteria. The first catalogue acronym found
            // anywhere in the text, in key order, is taken as the attribute.
            whereAttr = whereAttr.ToUpper().Replace(" ", "");
            string attv = "";
            string strOperator = "";
            uint attl = 0;
            foreach (uint key in m_dctAttrCat.Keys)
            {
                if (whereAttr.Contains(m_dctAttrCat[key][1].ToUpper()))
                {
                    attl = key;
                    whereAttr = whereAttr.Replace(m_dctAttrCat[key][1], String.Empty);
                    break;
                }
            }

            foreach (string op in arrCE)
            {
                if (whereAttr.Contains(op))
                {
                    int i = whereAttr.IndexOf(op);
                    strOperator = whereAttr.Substring(0, i + 1);
                    attv = whereAttr.Replace(strOperator, "");
                    break;
                }
            }

            List<S57Feature> res = new List<S57Feature>();
            switch (strOperator)
            {
                case "=":
                    res = lstS57Ftr
                             .FindAll(s57f => s57f.AttrDictionary[attl] == attv);
                    break;
                case "!=":
                    res = lstS57Ftr
                             .FindAll(s57f => s57f.AttrDictionary[attl] != attv);
                    break;
                case ">":
                    res = lstS57Ftr
                             .FindAll(s57f => Number(s57f.AttrDictionary[attl]) > Number(attv));
                    break;
                case "<":
                    res = lstS57Ftr
                             .FindAll(s57f => Number(s57f.AttrDictionary[attl]) < Number(attv));
                    break;
                case ">=":
                    res = lstS57Ftr
                             .FindAll(s57f => Number(s57f.AttrDictionary[attl]) >= Number(attv));
                    break;
                case "<=":
                    res = lstS57Ftr
                             .FindAll(s57f => Number(s57f.AttrDictionary[attl]) <= Number(attv));
                    break;
            }

            return res;
        }

        /// <summary>
        /// An attribute value as a number, for the ordering criteria.
        /// </summary>
        private static double Number(string value)
        {
            return double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void FindDataCov(List<S57Feature> lstS57Features,
            out IEnumerable<S57Feature> enmS57f_catcov1, out IEnumerable<S57Feature> enmS57f_catcov2)
        {
            // Both outputs are deferred queries, evaluated each time they are enumerated. Every
            // matching feature must carry attribute key 18, or the indexer throws.
            List<S57Feature> lstCovr = SearchByObjl(lstS57Features, 302);

            enmS57f_catcov1 = lstCovr
                .Where(c => c.AttrDictionary[18] == "1");

            enmS57f_catcov2 = lstCovr
                .Where(c => c.AttrDictionary[18] == "2");

        }

        public List<S57Feature> FindFeaturesByPrim(
            List<S57Feature> lstS57Feat, string acronym, byte prim)
        {
            List<S57Feature> lstS57Ftr = new List<S57Feature>();

            var result = m_dctObjCat
                            .Where(c => c.Value[1].ToUpper() == acronym.ToUpper());

            if (result.Count() == 1)
            {
                var kv = result.ElementAt(0);
                uint objl = kv.Key;

                lstS57Ftr = lstS57Feat
                             .FindAll(s57f => s57f.OBJL == objl && s57f.PRIM == prim);
            }
            return lstS57Ftr;
        }

        public void FindScamin(List<S57Feature> lstS57Feat,
                                out Dictionary<uint, List<int>> dctScamin)
        {
            dctScamin = new Dictionary<uint, List<int>>();
            int count = 0;
            foreach (uint objl in m_dctObjCat.Keys)
            {
                // A class qualifies only when it allows SCAMIN, has usable steps, and occurs in
                // the cell. The count output is not used here.
                if (HasScaminAttr(objl) && !NoScaminSteps(objl)
                    && HasObjectsInCell(lstS57Feat, objl, out count))
                {
                    // Collects the distinct SCAMIN values of one class in ascending order.
                    // Features without the attribute are skipped, and the values must parse as
                    // integers.
                    IEnumerable<int> res = lstS57Feat
                        .Where(s57f => s57f.OBJL == objl
                             && s57f.AttrDictionary != null
                             && s57f.AttrDictionary.ContainsKey(133))
                        .OrderBy(s57f => Convert.ToInt32(s57f.AttrDictionary[133]))
                        .Select(s57f => Convert.ToInt32(s57f.AttrDictionary[133]))
                        .Distinct();
                    dctScamin.Add(objl, res.ToList());
                }
            }
        }

        public bool HasObjectsInCell(List<S57Feature> lstS57Feat, uint objl, out int count)
        {
            count = lstS57Feat.Count(s57f => s57f.OBJL == objl);
            if (count > 0)
                return true;
            return false;
        }

        public bool HasScaminAttr(uint objl)
        {
            // A class missing from the attribute table is treated as allowing SCAMIN.
            bool res = true;
            if (m_dctObjAtr.ContainsKey(objl))
            {
                res = (m_dctObjAtr[objl].Contains("SCAMIN"));
            }
            return res;
        }

        public bool NoScaminSteps(uint objl)
        {
            // Returns true when the class has no step entry, or when its only step is "N".
            bool res = true;
            List<string> lst = new List<string>();
            if (m_dctScamin.ContainsKey(objl))
            {
                lst = m_dctScamin[objl];
                res = lst.Count == 1 && lst[0] == "N";
            }
            return res;
        }

        /// <summary>
        /// This method computes recommended scamin values for
        /// an object class as outlined in Appendix B.  Methodology
        /// was inspired by the Ad Hoc working group as described in
        /// S-66.
        /// </summary>
        /// <param name="objl"></param>
        /// <param name="cscl"></param>
        /// <param name="lstRecmdCscls"></param>
        /// <param name="lstRecmdScamins"></param>
        /// <returns></returns>
        public List<string> RecommendedScamin(uint objl, uint cscl,
                List<string> lstRecmdCscls, List<string> lstRecmdScamins)
        {
            //lstRecmdCscls contains compilation scales such as
            //['3500000','1500000','700000','350000']
            //List<string> lstRecmdScamins contains the SCAMIN values one below them, such as
            //['3499999','1499999','699999','349999']
            List<string> lstsc = new List<string>();
            // The class must be present in the step table, or the indexer throws.
            List<string> lstrto = m_dctScamin[objl];//Scamin Steps
            string ccode = cscl.ToString();
            //Get the CSCL that is recommended as an adjacent to the baseline
            if (!lstRecmdCscls.Contains(ccode))
                return lstsc;
            //Get the scale value that is recommended as adjacent to the baseline.
            //the lstRecmdScamins contains the scales of the next higher level category.
            //Therefore we need to decrease the cscl by 1.
            string scalestring = (Convert.ToInt32(cscl) - 1).ToString();
            if (!lstRecmdScamins.Contains(scalestring))
                return lstsc;
            foreach (string rto in lstrto)
            {
                if (rto != "N")
                {
                    //Decrease the scale by the value indicated in the list 
                    //of "scale ratio options"
                    int indexrecmd = lstRecmdScamins.IndexOf(scalestring);
                    // Each step moves the index back by its value from the recommended scale next
                    // to the baseline.
                    int rtoindex = indexrecmd - Convert.ToInt32(rto);
                    if (rtoindex >= 0 && lstRecmdScamins.Count > rtoindex)
                        lstsc.Add(lstRecmdScamins[rtoindex]);
                }
            }
            return lstsc;
        }

        public string ScaminSteps(uint objl)
        {
            string str = "";
            List<string> lstscamin = m_dctScamin[objl];
            foreach (string s in lstscamin)
            {
                str += s + ", ";
            }
            // An empty char array makes TrimEnd strip whitespace. For example, ["1","2"] builds
            // "1, 2, ", then becomes "1, 2," and finally "1, 2".
            str = str.TrimEnd(new char[] { }).
                TrimEnd(new char[] { ',' });
            return str;
        }

        public static List<IPoint> EdgesToPoints(List<uint> rcidEdges,
                                                    List<S57Edge> lstCellEdges)
        {
            List<IPoint> lstPoints = new List<IPoint>();
            // The order follows lstCellEdges, not rcidEdges. Distinct relies on the equality
            // defined by the point type.
            var coords = lstCellEdges.Where(e => rcidEdges.Contains(e.RCID))
                                    .Select(e => new List<PointCoordinates>(e.EdgeCoordinates));
            foreach (var lstcoord in coords)
                foreach (var coord in lstcoord)
                    lstPoints.Add(new Point(coord.x, coord.y));

            lstPoints = lstPoints.Distinct().ToList();
            return lstPoints;
        }

        /// <summary>
        /// Use this method to gather plain points from an array of edges.
        /// Remove duplicates from translated point list.
        /// </summary>
        /// <param name="lstEdges"></param>
        /// <returns></returns>
        public static List<IPoint> EdgesToPoints(List<S57Edge> lstEdges)
        {

            List<IPoint> lstPoints = new List<IPoint>();
            var coords = lstEdges.Select(e => new List<PointCoordinates>(e.EdgeCoordinates));
            foreach (var lstcoord in coords)
                foreach (var coord in lstcoord)
                    lstPoints.Add(new Point(coord.x, coord.y));

            lstPoints = lstPoints.Distinct().ToList();
            return lstPoints;
        }

        /// <summary>
        /// Use this method to convert an array of segments to an List of
        /// point objects.  Note that, unlike functions such as EdgesToPoints,
        /// this method does not remove duplicates from its output, so when
        /// and if you use this method later, depending on your purposes
        /// you may need to preprocess to remove duplicates from the output. 
        /// </summary>
        /// <param name="lstSegm">An array of segment objects (line objects with
        /// a from and a to point).</param>
        /// <returns>An ordered list of points derieved from the input line array.</returns>
        public static List<IPoint> SegmentsToPoints(List<ILine> lstSegm)
        {
            List<IPoint> lstVtxs = new List<IPoint>();
            foreach (ILine line in lstSegm)
            {
                lstVtxs.Add(line.FromPoint);
                lstVtxs.Add(line.ToPoint);
            }
            return lstVtxs;
        }

        public static List<IPoint> SegmentsToVertexes(List<ILine> lstSegm)
        {
            List<IPoint> lstVtxs = new List<IPoint>();
            foreach (ILine line in lstSegm)
            {
                lstVtxs.Add(line.FromPoint);
                lstVtxs.Add(line.ToPoint);
            }
            lstVtxs = lstVtxs.Distinct().ToList();
            return lstVtxs;
        }

        /// <summary>
        /// Use this method to gather an array of edges that belong to a
        /// given feature.
        /// </summary>
        /// <param name="s57f">A single S57 feature object.</param>
        /// <param name="lstS57Edges">An array of S57 Edges, quite often the
        /// basic edges from a cell</param>
        /// <returns>An array of S57 Edges</returns>
        public static List<S57Edge> GetS57Edges(S57Feature s57f, List<S57Edge> lstS57Edges)
        {
            List<S57Edge> lstS57E = new List<S57Edge>();
            // A point feature has no edges, so the result is empty.
            if (s57f.PRIM == 1)
                return lstS57E;
            var s57EdgesFoId = lstS57Edges.Where(s57e => s57f.EdgeRCIDs.Contains(s57e.RCID));
            lstS57E = s57EdgesFoId.ToList<S57Edge>();
            return lstS57E;
        }

        /// <summary>
        /// Use this method to gather a collection of record ideintification
        /// numbers from a collection of S-57 edges.
        /// </summary>
        /// <param name="lstS57Edges">Array of S57 Edge objects.</param>
        /// <returns>An array of keys for each member of lstS57Edges</returns>
        public static List<uint> GetRcids(List<S57Edge> lstS57Edges)
        {
            var lstRcids = lstS57Edges.Select(e => e.RCID);
            return lstRcids.ToList<uint>();
        }

        /// <summary>
        /// Use this method to get a collection of record id numbers from
        /// an array of s57 features.
        /// </summary>
        /// <param name="lstS57Feature">An array holding s57 Feature objects.</param>
        /// <returns>Array of RCIDs identifying for each member of lstS57Feature</returns>
        public static List<uint> GetRcids(List<S57Feature> lstS57Feature)
        {
            var lstRcids = lstS57Feature.Select(e => e.RCID);
            return lstRcids.ToList<uint>();
        }

        public static List<uint> CNodeRcids(List<S57Edge> lstS57Edges, List<uint> lstEdgeRcids)
        {
            List<uint> rcids = new List<uint>();
            // Returns each referenced edge's beginning and end node RCIDs once each.
            var endrcids = lstS57Edges.Where(ed => lstEdgeRcids.Contains(ed.RCID))
                                        .Select(ed => new { BNrcid = ed.BeginningNodeRCID, ENrcid = ed.EndNodeRCID });
            foreach (var endrcid in endrcids)
            {
                rcids.Add(endrcid.BNrcid);
                rcids.Add(endrcid.ENrcid);
            }

            rcids = rcids.Distinct().ToList();
            return rcids;
        }


        /// <summary>
        /// Use this method to get a list of s57Edges applicable to
        /// an S57 feature from the parent cell's s57Edges list.
        /// </summary>
        /// <param name="rcidEdges">A list of rcids who identify edges of interest.</param>
        /// <param name="lstS57Edges">A list of edges such as might be found in S57Cell object.</param>
        /// <returns></returns>
        public static List<List<ILine>> EdgesToSegments(List<uint> rcidEdges,
                                                        List<S57Edge> lstS57Edges)
        {
            List<List<ILine>> lstS57Lines = new List<List<ILine>>();
            // An edge with n coordinates yields n-1 segments, so an edge with a single coordinate
            // gives an empty list. The result is ordered by lstS57Edges.
            var coords = lstS57Edges.Where(e => rcidEdges.Contains(e.RCID))
                    .Select(e => new List<PointCoordinates>(e.EdgeCoordinates));
            List<List<PointCoordinates>> coordsListList = coords.ToList();
            for (int i = 0; i < coordsListList.Count(); i++)
            {
                List<PointCoordinates> coord = coordsListList[i];
                List<ILine> lstedge = new List<ILine>();
                for (int j = 0; j < coord.Count() - 1; j++)
                {
                    IPoint p1 = new Point(coord[j].x, coord[j].y);
                    IPoint p2 = new Point(coord[j + 1].x, coord[j + 1].y);
                    lstedge.Add(new Line(p1, p2));
                }
                lstS57Lines.Add(lstedge);
            }
            return lstS57Lines;
        }

        public static Dictionary<uint, List<ILine>>
                EdgesToSegments2(List<uint> rcidEdges, List<S57Edge> lstCellEdges)
        {
            Dictionary<uint, List<ILine>> dctEdgesSegments = new Dictionary<uint, List<ILine>>();
            // Every RCID must exist in lstCellEdges, or ElementAt throws. A repeated RCID makes
            // Add throw.
            foreach (uint rcid in rcidEdges)
            {
                var coords = lstCellEdges.Where(e => e.RCID == rcid)
                    .Select(e => e.EdgeCoordinates);
                List<PointCoordinates> coordsList = coords.ElementAt<List<PointCoordinates>>(0);
                List<ILine> lstedge = new List<ILine>();
                for (int j = 0; j < coordsList.Count() - 1; j++)
                {
                    IPoint p1 = new Point(coordsList[j].x, coordsList[j].y);
                    IPoint p2 = new Point(coordsList[j + 1].x, coordsList[j + 1].y);
                    ILine lnseg = new Line(p1, p2, rcid);
                    lstedge.Add(lnseg);
                }
                dctEdgesSegments.Add(rcid, lstedge);
            }
            return dctEdgesSegments;
        }

        public static List<ILine>
                EdgesToSegments4(List<uint> rcidEdges, List<S57Edge> lstCellEdges)
        {
            List<ILine> lstSegm = new List<ILine>();
            foreach (uint rcid in rcidEdges)
            {
                var coords = lstCellEdges.Where(e => e.RCID == rcid)
                    .Select(e => e.EdgeCoordinates);
                List<PointCoordinates> coordsList = coords.ElementAt<List<PointCoordinates>>(0);
                List<ILine> lstedge = new List<ILine>();
                for (int j = 0; j < coordsList.Count() - 1; j++)
                {
                    IPoint p1 = new Point(coordsList[j].x, coordsList[j].y);
                    IPoint p2 = new Point(coordsList[j + 1].x, coordsList[j + 1].y);
                    lstedge.Add(new Line(p1, p2, rcid));
                }
                lstSegm.AddRange(lstedge);
            }
            return lstSegm;
        }

        public static List<ILine> SelectedEdgeToSegment(S57Edge s57edge)
        {
            List<ILine> lstSegm = new List<ILine>();
            List<PointCoordinates> coords = s57edge.EdgeCoordinates;
            List<ILine> lstedge = new List<ILine>();
            for (int j = 0; j < coords.Count() - 1; j++)
            {
                IPoint p1 = new Point(coords[j].x, coords[j].y);
                IPoint p2 = new Point(coords[j + 1].x, coords[j + 1].y);
                lstedge.Add(new Line(p1, p2, s57edge.RCID));
            }
            lstSegm.AddRange(lstedge);
            return lstSegm;
        }

        public static List<ILine> SelectedEdgeToSegment(List<S57Edge> lstS57edges)
        {
            List<ILine> lstSegm = new List<ILine>();
            foreach (S57Edge s57e in lstS57edges)
            {
                List<PointCoordinates> coords = s57e.EdgeCoordinates;
                List<ILine> lstedge = new List<ILine>();
                for (int j = 0; j < coords.Count() - 1; j++)
                {
                    IPoint p1 = new Point(coords[j].x, coords[j].y);
                    IPoint p2 = new Point(coords[j + 1].x, coords[j + 1].y);
                    lstedge.Add(new Line(p1, p2, s57e.RCID));
                }
                lstSegm.AddRange(lstedge);
            }
            return lstSegm;
        }

        public static List<ILine> CoordsToSegment(List<PointCoordinates> lstV)
        {
            List<ILine> lstSegment = new List<ILine>();
            List<ILine> lstedge = new List<ILine>();
            for (int i = 0; i < lstV.Count - 1; i++)
            {
                IPoint p1 = new Point(lstV[i].x, lstV[i].y);
                IPoint p2 = new Point(lstV[i + 1].x, lstV[i + 1].y);
                lstedge.Add(new Line(p1, p2));
            }
            lstSegment.AddRange(lstedge);
            return lstSegment;
        }

        public static List<IPoint> CNodesToPoints(List<S57Edge> lstEdges,
                                                   List<S57ConnectedNode> lstS57CN,
                                                   bool bKeepDuplicates)
        {
            List<IPoint> lstPoints2 = new List<IPoint>();
            foreach (S57Edge s57e in lstEdges)
            {
                // Each edge adds one point per matching node, so shared nodes repeat unless
                // duplicates are removed below.
                var cnodes = lstS57CN.Where(cn => cn.RCID == s57e.BeginningNodeRCID || cn.RCID == s57e.EndNodeRCID)
                                .Select(cn => new Point(cn.NodeCoord.x, cn.NodeCoord.y));
                foreach (IPoint p in cnodes) lstPoints2.Add(p);
            }

            if (!bKeepDuplicates)
                lstPoints2 = lstPoints2.Distinct().ToList();

            return lstPoints2;
        }

        public static List<IPoint> CNodesToPoints(List<S57ConnectedNode> lstS57CN)
        {
            List<IPoint> lstPoints = new List<IPoint>(lstS57CN.Count);
            IPoint p = null;
            foreach (S57ConnectedNode s57CN in lstS57CN)
            {
                p = new Point(s57CN.NodeCoord.x, s57CN.NodeCoord.y);
                lstPoints.Add(p);
            }
            return lstPoints;
        }

        public static List<IPoint> CNodesToPoints(List<S57Node> lstS57CN)
        {
            List<IPoint> lstPoints = new List<IPoint>(lstS57CN.Count);
            IPoint p = null;
            foreach (S57Node s57CN in lstS57CN)
            {
                p = new Point(s57CN.NodeCoord.x, s57CN.NodeCoord.y);
                lstPoints.Add(p);
            }
            return lstPoints;
        }

        /// <summary>
        /// Use this method to acquire a dictionary of edge ids that are shared
        /// by two given features
        /// </summary>
        /// <param name="enmS57f1">A sequence of S57 features, such as a coverage or neartocoverage
        /// feature sequence.</param>
        /// <param name="enmS57f2">A second sequence of S57 features.</param>
        /// <param name="dctSharedEdgeRcids">A dictionary object who's key is a pair of RCIds identifying
        /// the features who share the edges identified in the value list.</param>
        /// <remarks>
        /// Features that belong to a catcov meta object will have 20 potential referenced
        /// edges in the edge_table.  Given an array of ordered pairs of features (the OPFs)
        /// we can identify the intersection of the two arrays via the following LINQ query:
        /// var vallstrcids1 =  lstOPFs.Select(s57opf=>s57opf.ReferDataSet).Select(s57f=>s57f.EdgeRCIDs);
        /// In the definition of method FindSharedEdges an anonymous type is defined in the declaration of valEdgeRcids.
        /// In order to extract that information from an intersection array you will find the following way useful:
        /// var lstValues = valEdgeRcids.Select(c => new { rcid1 = c.s57f1.RCID, rcid2 = c.s57f2.RCID, rcids = c.rcids }).ToList();
        /// An anonymous from the declaration can be extracted at lstValues. 
        /// </remarks>
        public static void FindSharedEdges(IEnumerable<S57Feature> enmS57f1,
                                            IEnumerable<S57Feature> enmS57f2,
                                            out Dictionary<RcidPair, List<uint>> dctSharedEdgeRcids)
        {
            // Every pair of features is compared. Each pair that shares at least one edge gets an
            // entry keyed by (feature-one RCID, feature-two RCID). If the same pair turns up
            // twice, Dictionary.Add throws.
            dctSharedEdgeRcids = new Dictionary<RcidPair, List<uint>>();
            foreach (S57Feature s57f1 in enmS57f1)
                foreach (S57Feature s57f2 in enmS57f2)
                {
                    var edgerc = s57f1.EdgeRCIDs.Intersect(s57f2.EdgeRCIDs);
                    if (edgerc.Count() > 0)
                    {
                        RcidPair pair = new RcidPair(s57f1.RCID, s57f2.RCID);
                        dctSharedEdgeRcids.Add(pair, edgerc.ToList());
                    }
                }
        }

        public static void FindCoverEdges(IEnumerable<S57Feature> enmS57f1,
                                            out Dictionary<RcidPair, List<uint>> dctSharedEdgeRcids)
        {
            dctSharedEdgeRcids = new Dictionary<RcidPair, List<uint>>();
            foreach (S57Feature s57f1 in enmS57f1)
            {
                // The second RCID is fixed at 0. The feature's own EdgeRCIDs list is stored as the
                // value, not a copy of it.
                RcidPair pair = new RcidPair(s57f1.RCID, 0);
                dctSharedEdgeRcids.Add(pair, s57f1.EdgeRCIDs);
            }
        }

        /// <summary>
        /// Use this method to construct a feature geometry from information
        /// obtained from its S57 loading.
        /// </summary>
        /// <param name="clsName">The acronym of a feature as a string. </param>
        /// <param name="rcid">The numeric identifier of a given feature.</param>
        /// <returns>An S57 Feature's geometry</returns>
        public IGeometry GetFeatureGeometry(S57Cell s57Cell, string clsName,
                                            uint rcid, double comf, double somf)
        {
            // The feature is looked up by acronym and RCID. If no feature is found, s57feat is
            // null and reading PRIM throws. A PRIM other than 1, 2 or 3 returns null.
            IGeometry geom = null;
            S57Feature s57feat = SearchFeatureByRcid(s57Cell.S57Features, clsName, rcid);
            List<S57Edge> lstEdges = s57Cell.S57Edges;
            List<S57ConnectedNode> lstConNodes = s57Cell.S57ConnectedNodes;
            List<S57IsolatedNode> lstIsNodes = s57Cell.S57IsolatedNodes;
            switch (s57feat.PRIM)
            {
                case 1://point
                    // Only the SOUNDG class is built as a multipoint of 3D soundings. The
                    // comparison is case-sensitive, unlike the acronym lookups elsewhere.
                    if (clsName == "SOUNDG")
                    {
                        IMultipoint mp = new Multipoint();
                        BuildMultiPoint(s57feat, s57Cell.S57IsolatedNodes3D, comf, somf, out mp);
                        geom = mp as IGeometry;
                    }
                    else
                    {
                        IPoint point;
                        BuildPoint(s57feat, lstIsNodes, lstConNodes, comf, out point);
                        geom = point as IGeometry;
                    }
                    break;
                case 2://Line
                    ILineString linestring;
                    BuildLineString(s57feat, lstEdges, comf, out linestring);
                    geom = linestring as IGeometry;
                    break;
                case 3://Polygon
                    IPolygon polygon;
                    BuildPolygon(s57feat, lstEdges, comf, out polygon);
                    geom = polygon as IGeometry;
                    break;

            }
            return geom;
        }

        public static void BuildMultiPoint(S57Feature s57Feat,
                                            List<S57IsolatedNode3D> lstIsNodes3D,
                                            double comf, double somf,
                                            out IMultipoint mpoint)
        {
            // A sounding feature can point to several 3D node records sharing one RCID, and all of
            // them go into the multipoint.
            List<S57IsolatedNode3D> lstNodes = lstIsNodes3D
                                    .FindAll(s57is => s57is.RCID == s57Feat.NodeRCID);
            mpoint = new Multipoint(lstNodes.Count);
            IPoint p;
            foreach (S57IsolatedNode3D s57is in lstNodes)
            {
                p = NewPoint3D(s57is, comf, somf);
                mpoint.AppendPoint(p);
            }
        }

        public static void BuildMultiPoint(List<S57IsolatedNode3D> lstIsNodes3D,
                                            double comf, double somf,
                                            out IMultipoint mpoint)
        {
            mpoint = new Multipoint(lstIsNodes3D.Count);
            IPoint p;
            foreach (S57IsolatedNode3D s57is in lstIsNodes3D)
            {
                p = NewPoint3D(s57is, comf, somf);
                mpoint.AppendPoint(p);
            }
        }

        public static void BuildMultiPoint(List<S57IsolatedNode> lstIsNodes,
                                            double comf, double somf,
                                            out IMultipoint mpoint)
        {
            mpoint = new Multipoint(lstIsNodes.Count);
            IPoint p;
            foreach (S57IsolatedNode s57is in lstIsNodes)
            {
                p = NewPoint(s57is, comf);
                mpoint.AppendPoint(p);
            }
        }

        /// <summary>
        /// This overload takes 3D nodes but builds 2D points, so depths are dropped.
        /// </summary>
        public static void BuildMultiPoint(List<S57IsolatedNode3D> lstIsNodes3D,
                                            double comf,
                                            out IMultipoint mpoint)
        {
            mpoint = new Multipoint(lstIsNodes3D.Count);
            IPoint p;
            foreach (S57IsolatedNode3D s57is in lstIsNodes3D)
            {
                p = NewPoint(s57is, comf);
                mpoint.AppendPoint(p);
            }
        }

        public static void BuildPoint(S57Feature s57Feat,
                                        List<S57IsolatedNode> lstIsNodes,
                                        List<S57ConnectedNode> lstConNodes,
                                        double comf, out IPoint point)
        {
            point = null;
            S57Node s57node;
            // A NodeName of 110 selects the isolated-node list; any other value looks the node up
            // among the connected nodes. If no node matches, point stays null.
            if (s57Feat.NodeName == 110)//isolated node
            {
                s57node = lstIsNodes.Find(s57is => s57is.RCID == s57Feat.NodeRCID);
            }
            else
            {
                s57node = lstConNodes.Find(s57cn => s57cn.RCID == s57Feat.NodeRCID);
            }
            if (s57node != null)
                point = NewPoint(s57node, comf);
        }

        public static void BuildPoint(S57Feature s57Feat,
                                        List<S57IsolatedNode3D> lstIsNodes,
                                        List<S57ConnectedNode> lstConNodes,
                                        double comf, out IPoint point)
        {
            point = null;
            S57Node s57node;
            if (s57Feat.NodeName == 110)//isolated node
            {
                s57node = lstIsNodes.Find(s57is => s57is.RCID == s57Feat.NodeRCID);
            }
            else
            {
                s57node = lstConNodes.Find(s57cn => s57cn.RCID == s57Feat.NodeRCID);
            }
            if (s57node != null)
                point = NewPoint(s57node, comf);
        }

        /// <summary>
        /// Builds a 3D point. X and Y are scaled by comf and Z by somf, each only when its factor
        /// is above 1. hasZ is always set, even when Z is left unscaled.
        /// </summary>
        public static IPoint NewPoint3D(S57IsolatedNode3D s57is3D,
                                        double comf, double somf)
        {
            IPoint p = new Point();
            double x = s57is3D.NodeCoord.x;
            if (comf > 1.0)
                x /= comf;
            p.X = x;
            double y = s57is3D.NodeCoord.y;
            if (comf > 1.0)
                y /= comf;
            p.Y = y;
            double z = s57is3D.NodeCoord.z;
            if (somf > 1.0)
                z /= somf;
            p.Z = z;
            p.hasZ = true;
            return p;
        }

        /// <summary>
        /// Builds a 2D point with the same rule as NewPoint3D for X and Y. Any Z the node carries
        /// is ignored.
        /// </summary>
        public static IPoint NewPoint(S57Node s57node, double comf)
        {
            IPoint p = new Point();
            double x = s57node.NodeCoord.x;
            if (comf > 1.0)
                x /= comf;
            p.X = x;
            double y = s57node.NodeCoord.y;
            if (comf > 1.0)
                y /= comf;
            p.Y = y;
            return p;
        }

        /// <summary>
        /// Use this function to get a reversed list of a given point coordinate
        /// list.
        /// </summary>
        /// <param name="lstCoord">A list of point coordinates.</param>
        /// <returns>A list of point coordinates, having been reversed.</returns>
        public static List<PointCoordinates>
            ReversedCoordList(List<PointCoordinates> lstCoord)
        {
            List<PointCoordinates> reverselst =
                new List<PointCoordinates>(lstCoord);
            reverselst.Reverse();
            return reverselst;
        }

        public static void BuildLineString(S57Feature s57Feat,
                                        List<S57Edge> lstS57Edges,
                                        double comf, out ILineString lineString)
        {
            lineString = new LineString();
            List<IPoint> points = new List<IPoint>();
            foreach (uint rcid in s57Feat.FeatureToVectorPointers.Keys)
            {
                // The edges are taken in the key order of FeatureToVectorPointers, and each one's
                // vertices are appended whole. Where two edges share a node, that vertex appears
                // twice in the line string.
                S57Edge availedge = lstS57Edges.Find(s57e => s57e.RCID == rcid);
                List<PointCoordinates> coords = availedge.EdgeCoordinates;
                //using ornt see page 29 lab 9.7
                if (s57Feat.FeatureToVectorPointers[rcid].ornt == 2)
                {
                    // An orientation of 2 means the edge is walked from its end node to its
                    // beginning node, so its coordinates are reversed before use.
                    List<PointCoordinates> reverselist =
                        ReversedCoordList(coords);
                    for (int i = 0; i < reverselist.Count; i++)
                    {
                        PointCoordinates p = reverselist[i];
                        double x = p.x;
                        // Coordinates are divided by comf only when comf is above 1. A comf of 1
                        // or less leaves the raw values. For example, x = 123456789 with comf =
                        // 10000000 gives 12.3456789.
                        if (comf > 1.0)
                            x /= comf;
                        double y = p.y;
                        if (comf > 1.0)
                            y /= comf;
                        IPoint pnt = new Point(x, y);
                        points.Add(pnt);
                    }
                }
                else
                {
                    for (int i = 0; i < coords.Count; i++)
                    {
                        PointCoordinates p = coords[i];
                        double x = p.x;
                        if (comf > 1.0)
                            x /= comf;
                        double y = p.y;
                        if (comf > 1.0)
                            y /= comf;
                        IPoint pnt = new Point(x, y);
                        points.Add(pnt);
                    }

                }
            }
            lineString.AddPoints(points);
        }

        public static void BuildPolygon(S57Feature s57feat,
                    List<S57Edge> lstS57Edges, double comf,
                    out IPolygon polygon)
        {
            //if prim is not AREA (3), no polygon is built
            if (s57feat.PRIM != 3)
            {
                polygon = null;
                return;
            }

            polygon = new Polygon();
            int idxouter = 0;
            PointCoordinates p1 = new PointCoordinates(0, 0, 0);
            PointCoordinates p2;
            List<uint> tmpRCIDs = new List<uint>(s57feat.EdgeRCIDs);
            IRing ring = new Ring();
            //find the outer ring
            for (int i = 0; i < s57feat.EdgeRCIDs.Count; ++i)
            {
                uint rcid = s57feat.EdgeRCIDs[i];
                // The outer ring is built from the feature's edge list in order, and only while
                // the usage is 1 or 3. The first edge with any other usage ends the outer ring,
                // and every later edge is left for the inner-ring pass.
                if (s57feat.FeatureToVectorPointers[rcid].usag != 1
                    && s57feat.FeatureToVectorPointers[rcid].usag != 3)
                    break;//get out of the for loop
                // Every referenced edge must be present in lstS57Edges. Find returns null for a
                // missing RCID, and reading EdgeCoordinates on null throws.
                S57Edge availedge = lstS57Edges.Find(s57e => s57e.RCID == rcid);
                List<PointCoordinates> coords = availedge.EdgeCoordinates;
                if (s57feat.FeatureToVectorPointers[rcid].ornt == 2)
                {
                    List<PointCoordinates> reverselist =
                        ReversedCoordList(coords);
                    // p2 is the last vertex of the edge in the direction it is walked. It is
                    // compared with the ring's first vertex p1 to detect closure.
                    p2 = reverselist[reverselist.Count - 1];
                    // Only the first edge keeps its starting vertex. Each later edge starts where
                    // the previous one ended, so its first vertex is dropped to avoid a doubled
                    // point. For example, edges (0,0)-(1,0) and (1,0)-(1,1)-(0,0) give the ring
                    // (0,0),(1,0),(1,1),(0,0).
                    if (idxouter == 0)
                        p1 = reverselist[0];
                    else
                        reverselist.RemoveAt(0);
                    AddPointsToRing(reverselist, comf, ring);
                }
                else
                {
                    List<PointCoordinates> mcoords = new List<PointCoordinates>();
                    mcoords.AddRange(coords);
                    p2 = mcoords[mcoords.Count - 1];
                    if (idxouter == 0)
                        p1 = mcoords[0];
                    else
                        mcoords.RemoveAt(0);
                    AddPointsToRing(mcoords, comf, ring);
                }
                idxouter += 1;
                // Edges consumed by the outer ring are struck from tmpRCIDs, so the inner-ring
                // pass only sees what is left.
                tmpRCIDs.Remove(rcid);
                //if ring is closed then get out of the loop
                if (p1.x == p2.x && p1.y == p2.y)
                    break;
            }

            // The sign of the area gives the winding. A positive outer ring is reversed, so the
            // outer ring always ends with a non-positive area. Inner rings are forced the other
            // way at the closure test further down, which gives the two kinds of ring opposite
            // orientation.
            double area = ring.Area();
            if (area > 0)
                ring.Reverse();
            polygon.AddRing(ring);

            //find an inner ring, if any
            IRing innerRing = null;
            // tmplst is a snapshot that the for loop walks. tmpRCIDs shrinks as edges are used,
            // and the snapshot is refreshed each time a ring closes or an edge is dropped.
            List<uint> tmplst = new List<uint>(tmpRCIDs);
            int idxrng = 0;
            //Used tmpRCIDs to keep track of the unused edges
            //from the list of referenced edges from the feature.
            //Used tmplst to keep track of the unused edges as
            //long as they are used.
            while (tmpRCIDs.Count > 0)
            {
                if (idxrng == 0)
                {
                    innerRing = new Ring();
                }
                for (int i = 0; i < tmplst.Count; ++i)
                {
                    uint rcid = tmplst[i];
                    if (s57feat.FeatureToVectorPointers[rcid].usag != 2
                        && s57feat.FeatureToVectorPointers[rcid].usag != 3)
                    {
                        // An edge whose usage is neither 2 nor 3 cannot form part of an inner
                        // ring. It is reported, removed from the pending set, and the scan
                        // restarts with a fresh snapshot.
                        MessageBox.Show("OBJL=" + s57feat.OBJL + " RCID=" + s57feat.RCID + " EDGE RCID=" + rcid + " outer!!!");
                        idxrng = 0;
                        tmpRCIDs.Remove(rcid);
                        tmplst = new List<uint>(tmpRCIDs);
                        break;
                    }
                    S57Edge availedge = lstS57Edges.Find(s57e => s57e.RCID == rcid);
                    List<PointCoordinates> coords = availedge.EdgeCoordinates;
                    //using ornt see page 29 lab 9.7
                    if (s57feat.FeatureToVectorPointers[rcid].ornt == 2)
                    {
                        List<PointCoordinates> reverselist =
                            ReversedCoordList(coords);
                        p2 = reverselist[reverselist.Count - 1];
                        if (idxrng == 0)
                            p1 = reverselist[0];
                        else
                            reverselist.RemoveAt(0);
                        AddPointsToRing(reverselist, comf, innerRing);
                    }
                    else
                    {
                        List<PointCoordinates> mcoords = new List<PointCoordinates>();
                        mcoords.AddRange(coords);
                        // The coordinates here are in the edge's stored order, so coords and
                        // mcoords give the same last vertex.
                        p2 = coords[mcoords.Count - 1];
                        if (idxrng == 0)
                            p1 = mcoords[0];
                        else
                            mcoords.RemoveAt(0);
                        AddPointsToRing(mcoords, comf, innerRing);
                    }
                    idxrng += 1;
                    tmpRCIDs.Remove(rcid);
                    //if ring is closed then get out of the loop
                    if (p1.x == p2.x && p1.y == p2.y)
                    {
                        // Once the ring closes, the counter is reset so the next edge starts a new
                        // ring and keeps its first vertex.
                        idxrng = 0;
                        area = innerRing.Area();
                        // Inner rings are made to have non-negative area, which is the opposite of
                        // the outer ring's orientation set above.
                        if (innerRing.Area() < 0)
                            innerRing.Reverse();
                        polygon.AddRing(innerRing);
                        tmplst = new List<uint>(tmpRCIDs);
                        break;
                    }
                }
            }
        }

        public static void AddPointsToRing(
                List<PointCoordinates> lstCoord, double comf, IRing ring)
        {
            for (int i = 0; i < lstCoord.Count; ++i)
            {
                IPoint p = new Point();
                double x = lstCoord[i].x;
                if (comf > 1.0)
                    x /= comf;
                p.X = x;
                double y = lstCoord[i].y;
                if (comf > 1.0)
                    y /= comf;
                p.Y = y;
                ring.AppendPoint(p);
            }
        }

        /// <summary>
        /// Use this method to construct a line running along the lats
        /// or longs of a vector path.
        /// </summary>
        /// <param name="lstP1">The ordereed collocection of linesegment
        /// end points</param>
        /// <param name="bHor">Indicates whether we are looking for the
        /// latitude (TRUE) or longitude (FALSE) path.</param>
        /// <returns></returns>
        public static void ConstructLineAlongAxis(List<IPoint> lstP1, out ILine line1, bool bHor)
        {
            // Sorts the caller's list in place, by X when bHor is true and by Y otherwise. The
            // line then runs from the smallest to the largest point. The list must not be empty.
            PointComparerX pcX = new PointComparerX();
            PointComparerY pcY = new PointComparerY();
            line1 = new Line();
            if (bHor)
                lstP1.Sort(pcX);
            else
                lstP1.Sort(pcY);

            line1.FromPoint = lstP1[0];
            line1.ToPoint = lstP1[lstP1.Count - 1];
        }

        /// <summary>
        /// Use this method to recover a list of points where line segment
        /// arrays intersect.
        /// </summary>
        /// <param name="lstSegments1">A list of line segement objects.</param>
        /// <param name="lstSegments2">A list of line segement objects.</param>
        /// <returns></returns>
        public static List<IPoint> GetSegmIntersectionPoints(
                List<ILine> lstSegments1,
                List<ILine> lstSegments2)
        {
            List<IPoint> lstIPoints = new List<IPoint>();
            // Tests every pair, so the cost grows with the product of the two counts. A point
            // shared by several pairs is added once for each pair.
            foreach (ILine line1 in lstSegments1)
            {
                foreach (ILine line2 in lstSegments2)
                {
                    IPoint p = null;
                    p = Line.SegmentIntersection(line1, line2);
                    if (p != null)
                        lstIPoints.Add(p);
                }
            }
            return lstIPoints;
        }

        /// <summary>
        /// Works on a copy of the points sorted by X. A segment end is an endpoint when it occurs
        /// exactly once. The scan stops after two are found, and idxSegm1 and idxSegm2 give the
        /// segments that hold them.
        /// </summary>
        public static void FindEndPoints(List<ILine> lstSegments,
                    out IPoint pe1, out IPoint pe2,out int idxSegm1, out int idxSegm2)
        {
            pe1 = null;
            pe2 = null;
            idxSegm1 = -1;
            idxSegm2 = -1;
            IPoint p1 = null;
            IPoint p2 = null;
            ILine line;
            List<IPoint> lstP1;
            List<IPoint> lstP2, lstP;
            lstP1 = null;
            lstP = SegmentsToPoints(lstSegments);
            PointsAscX(lstP, out lstP2);
            int idx = 0;
            for (int i = 0; i < lstSegments.Count; ++i)
            {
                if (idx == 2)
                    return;
                line = lstSegments[i];
                p1 = line.FromPoint;
                lstP1 = lstP2.FindAll(p => p.X == p1.X && p.Y == p1.Y);
                if (lstP1.Count == 1)
                {
                    if (pe1 == null)
                    {
                        pe1 = lstP1[0];
                        idxSegm1 = i;
                    }
                    else
                    {
                        pe2 = lstP1[0];
                        idxSegm2 = i;
                    }
                    ++idx;
                }
                p2 = line.ToPoint;
                lstP1 = lstP2.FindAll(p => p.X == p2.X && p.Y == p2.Y);
                if (lstP1.Count == 1)
                {
                    if (pe1 == null)
                    {
                        pe1 = lstP1[0];
                        idxSegm1 = i;
                    }
                    else
                    {
                        pe2 = lstP1[0];
                        idxSegm2 = i;
                    }
                    ++idx;
                }
            }
        }

        /// <summary>
        /// Overloaded method.  Find endpoint where SegmentsToPoints has
        /// been previously applied and the result is input here.
        /// </summary>
        /// <param name="lstSegmEndPoints"></param>
        /// <param name="pe1"></param>
        /// <param name="pe2"></param>
        public static void FindEndPoints(List<IPoint> lstSegmEndPoints,
            out IPoint pe1, out IPoint pe2)
        {
            pe1 = null;
            pe2 = null;
            IPoint p1 = null;
            List<IPoint> lstP1 = null;
            int idx = 0;
            // Stops after two unique points are found. If there are none, both outputs stay null.
            for (int i = 0; i < lstSegmEndPoints.Count; ++i)
            {
                if (idx == 2)
                    return;
                p1 = lstSegmEndPoints[i];
                lstP1 = lstSegmEndPoints.FindAll(p => p.X == p1.X && p.Y == p1.Y);
                if (lstP1.Count == 1)
                {
                    if (pe1 == null)
                    {
                        pe1 = lstP1[0];
                    }
                    else
                    {
                        pe2 = lstP1[0];
                    }
                    ++idx;
                }
            }
        }

        /// <summary>
        /// Chains the segments, starting with segment idx1. That segment is reversed if p1 is its
        /// ToPoint, so the walk moves away from p1. Each next segment must touch the current end
        /// point and is reversed if needed. bFull is false when no segment touches the current end
        /// while some are left over.
        /// </summary>
        public static void ConnectSegments(
                List<ILine> lstSegments,
                IPoint p1, int idx1,
                out List<ILine> lstOrderedSegments,
                out bool bFull)
        {
            bFull = true;
            lstOrderedSegments = new List<ILine>(lstSegments.Count);
            List<ILine> lstSegmRem = new List<ILine>(lstSegments.Count);
            lstSegmRem.AddRange(lstSegments);
            IPoint pc = p1;
            ILine line1 = lstSegments[idx1];
            if ((line1.ToPoint as Point) == (p1 as Point))
                line1.Reverse();
            pc = line1.ToPoint;
            lstOrderedSegments.Add(line1);
            lstSegmRem.RemoveAt(idx1);

            while (lstSegmRem.Count > 0)
            {
                var line2 = lstSegmRem
                        .Find(l => (Point)l.FromPoint == (Point)pc || (Point)l.ToPoint == (Point)pc);

                if (line2 != null)
                {
                    if ((line2.ToPoint as Point) == (pc as Point))
                        line2.Reverse();
                    pc = line2.ToPoint;
                    lstOrderedSegments.Add(line2);
                    lstSegmRem.Remove(line2);
                    continue;
                }
                bFull = false;
                return;
            }
        }

        /// <summary>
        /// Same walk as the overload above, but it also returns the segments that were not reached.
        /// </summary>
        public static void ConnectSegments(
            List<ILine> lstSegments,
            IPoint p1, int idx1,
            out List<ILine> lstOrderedSegments,
            out List<ILine> lstSegmentsRem,
            out bool bFull)
        {
            bFull = true;
            lstOrderedSegments = new List<ILine>(lstSegments.Count);
            lstSegmentsRem = new List<ILine>(lstSegments.Count);
            lstSegmentsRem.AddRange(lstSegments);
            IPoint pc = p1;
            ILine line1 = lstSegments[idx1];
            if ((line1.ToPoint as Point) == (p1 as Point))
                line1.Reverse();
            pc = line1.ToPoint;
            lstOrderedSegments.Add(line1);
            lstSegmentsRem.RemoveAt(idx1);

            while (lstSegmentsRem.Count > 0)
            {
                var line2 = lstSegmentsRem
                        .Find(l => (Point)l.FromPoint == (Point)pc || (Point)l.ToPoint == (Point)pc);

                if (line2 != null)
                {
                    if ((line2.ToPoint as Point) == (pc as Point))
                        line2.Reverse();
                    pc = line2.ToPoint;
                    lstOrderedSegments.Add(line2);
                    lstSegmentsRem.Remove(line2);
                    continue;
                }
                bFull = false;
                return;
            }
        }

        public static void PointsAscX(List<IPoint> lstPnt, out List<IPoint> lstPntOrdered)
        {
            lstPntOrdered = new List<IPoint>();
            var lstPOrd = lstPnt.OrderBy(p => p.X);
            lstPntOrdered.AddRange(lstPOrd);
        }

        public static void PointsAscY(List<IPoint> lstPnt, out List<IPoint> lstPntOrdered)
        {
            lstPntOrdered = new List<IPoint>();
            var lstPOrd = lstPnt.OrderBy(p => p.Y);
            lstPntOrdered.AddRange(lstPOrd);
        }

        /// <summary>
        /// Function to select a S57ConnectedNode based on a given connected node refernce ID.
        /// </summary>
        /// <param name="lstS57ConnNodes">NODES connected node list.</param>
        /// <param name="cnRcid1">BEGINNING NODE RCID or ENDING NODE RCID</param>
        /// <returns>The matching S57Connected Node, based on a given connected node refernce ID.</returns>
        public static S57ConnectedNode GetConnectedNodeByRcid(List<S57ConnectedNode> lstS57ConnNodes,
            uint cnRcid1)
        {
            S57ConnectedNode cnode = null;
            cnode = lstS57ConnNodes.Find(n => n.RCID == cnRcid1);
            return cnode;
        }

        /// <summary>
        /// Groups the edges into chains that are linked through shared nodes. Each edge is seeded
        /// once, then the chain is extended from its beginning node, and afterwards from its end
        /// node. lstUsedEdges stops any edge from joining two chains.
        /// </summary>
        public static void FindConnectedEdges(
                            List<S57Edge> lstS57Edges,
                            List<S57ConnectedNode> lstS57ConnNodes,
                            out List<List<S57Edge>> lstConnEdges)
        {
            lstConnEdges = new List<List<S57Edge>>();
            uint cnRcid1 = 0, cnRcid2 = 0;
            List<uint> lstUsedEdges = new List<uint>();
            foreach (S57Edge s57e in lstS57Edges)
            {
                cnRcid1 = s57e.BeginningNodeRCID;
                cnRcid2 = s57e.EndNodeRCID;
                if (!lstUsedEdges.Contains(s57e.RCID))
                {
                    lstUsedEdges.Add(s57e.RCID);
                    List<S57Edge> lstconedge = new List<S57Edge>();
                    lstconedge.Add(s57e);
                    // A node RCID of 0 stops the walk, so 0 must never be a real node RCID.
                    while (cnRcid1 > 0)
                    {
                        S57Edge s57eTmp = lstS57Edges
                            .Find(e => !lstUsedEdges.Contains(e.RCID)
                                     && (e.BeginningNodeRCID == cnRcid1
                                      || e.EndNodeRCID == cnRcid1)
                            );
                        if (s57eTmp != null)
                        {
                            lstUsedEdges.Add(s57eTmp.RCID);
                            lstconedge.Add(s57eTmp);
                            // The walk moves to whichever node of the found edge is not the
                            // current one. An edge whose two ends are the same node leaves the
                            // walk on that node.
                            if (s57eTmp.BeginningNodeRCID != cnRcid1)
                                cnRcid1 = s57eTmp.BeginningNodeRCID;
                            else
                                cnRcid1 = s57eTmp.EndNodeRCID;
                        }
                        else
                            cnRcid1 = 0;
                    }

                    while (cnRcid2 > 0)
                    {
                        S57Edge s57eTmp = lstS57Edges
                            .Find(e => !lstUsedEdges.Contains(e.RCID)
                                        && (e.EndNodeRCID == cnRcid2
                                         || e.BeginningNodeRCID == cnRcid2)
                            );
                        if (s57eTmp != null)
                        {
                            lstUsedEdges.Add(s57eTmp.RCID);
                            lstconedge.Add(s57eTmp);
                            if (s57eTmp.EndNodeRCID != cnRcid2)
                                cnRcid2 = s57eTmp.EndNodeRCID;
                            else
                                cnRcid2 = s57eTmp.BeginningNodeRCID;
                        }
                        else
                            cnRcid2 = 0;
                    }
                    // The edges are stored in discovery order: the seed, then the edges found from
                    // its beginning node, then those found from its end node. This is not the
                    // geometric order along the chain.
                    lstConnEdges.Add(lstconedge);
                }
            }
        }

        public static void ConstructSegmentsFromEdges(List<List<S57Edge>> lstConnEdges,
                                    List<List<S57ConnectedNode>> lstConnCNodes,
                                    out List<ILine> lstConnSegm)
        {
            lstConnSegm = new List<ILine>();
            for (int i = 0; i < lstConnEdges.Count; ++i)
            {
                List<S57Edge> lsts57e = lstConnEdges[i];
                // lstConnCNodes must run parallel to lstConnEdges, and within each group node j
                // belongs to edge j. An edge is reversed when its first coordinate does not equal
                // that node.
                List<S57ConnectedNode> lsts57cn = lstConnCNodes[i];
                List<PointCoordinates> lstCoord = new List<PointCoordinates>();
                //Build a list of coordinates from the connected Edges.
                //Reversing Edge if necessary so it fits coordinates from Nodes.
                for (int j = 0; j < lsts57e.Count; ++j)
                {
                    S57Edge s57e = lsts57e[j];
                    S57ConnectedNode cn = lsts57cn[j];
                    List<PointCoordinates> tmp = s57e.EdgeCoordinates;
                    if (s57e.EdgeCoordinates[0].x != cn.NodeCoord.x
                        || s57e.EdgeCoordinates[0].y != cn.NodeCoord.y)
                    {
                        List<PointCoordinates> revlst = new List<PointCoordinates>();
                        revlst.AddRange(tmp);
                        revlst.Reverse();
                        lstCoord.AddRange(revlst);
                    }
                    else
                        lstCoord.AddRange(tmp);
                }
                // Distinct removes the vertices repeated where edges meet. It also removes a
                // closing vertex equal to the first, so a closed chain comes back open.
                lstCoord = lstCoord.Distinct().ToList();

                List<ILine> lstSegment = CoordsToSegment(lstCoord);//the segments for all the edges

                int ctLstLines = lstSegment.Count;
                // Only chains with at least two segments are checked for collinear neighbours to
                // merge.
                if (ctLstLines > 1)
                {
                    //Identical values for Slope
                    //are an indication that the segments targeted for reduction to one
                    //geodesic line are colinear, so we can apply the Line.MergedLine method
                    //to them.
                    List<int> lstIdxSegSlp = new List<int>();
                    IdentSlopeLineIxd(lstSegment, lstIdxSegSlp);
                    if (lstIdxSegSlp.Count > 1)
                    {
                        //There may be repeats of the beginning and ending idx
                        //and they need to be removed.
                        RemoveRepeatingIdx(lstIdxSegSlp);

                        //Only if the slope idx contains index idxSegSlp, then we
                        //proceed to call the Merge function, else we do not execute the statement.
                        MergeSegments(lstConnSegm, lstSegment, lstIdxSegSlp);
                    }
                    else
                        lstConnSegm.AddRange(lstSegment);
                }
                else
                    lstConnSegm.AddRange(lstSegment);
            }

            //Ensure that FromPoint is the point nearer the >southwest<,
            //that is to say, the FromPoint is the one that has the smaller
            //latitude and longitude values.
            foreach (ILine iLine in lstConnSegm)
            {
                // Every output segment is turned so that FromPoint has the smaller X. Segments
                // with equal X are left as they are.
                if (iLine.FromPoint.X > iLine.ToPoint.X)
                    iLine.Reverse();
            }
        }

        private static void MergeSegments(List<ILine> lstSegm,
            List<ILine> lstEdgeSegm, List<int> lstIdx)
        {
            int i = lstEdgeSegm.Count;
            int j = 0;
            ILine newline = default;
            while (j < i)
            {
                if (lstIdx.Contains(j) && j + 1 < i && Line.IdenticalSlope(lstEdgeSegm[j], lstEdgeSegm[j + 1]))
                {
                    // j starts a run of collinear segments; the run becomes one line.
                    int k = j + 1;
                    while (k + 1 < i && Line.IdenticalSlope(lstEdgeSegm[k], lstEdgeSegm[k + 1]))
                        k++;
                    Line.MergedLine(lstEdgeSegm[j], lstEdgeSegm[k], out newline);
                    lstSegm.Add(newline);
                    j = k + 1;
                }
                else
                {
                    lstSegm.Add(lstEdgeSegm[j]);
                    ++j;
                }
            }

        }

        /// <summary>
        /// Removes adjacent duplicates only, which assumes the list is sorted. For example,
        /// [0,1,1,2] becomes [0,1,2].
        /// </summary>
        private static void RemoveRepeatingIdx(List<int> lstIdx)
        {
            for (int i = lstIdx.Count - 1; i > 0; --i)
            {
                if (lstIdx[i] == lstIdx[i - 1])
                    lstIdx.RemoveAt(i);
            }
        }

        /// <summary>
        /// For each pair of neighbouring segments with identical slope, both indices are added, so
        /// runs overlap. For example, segments 0, 1 and 2 all collinear give [0,1,1,2].
        /// </summary>
        private static void IdentSlopeLineIxd(
                List<ILine> lstEdgeSegm, List<int> lstIdx)
        {
            for (int i = 0; i < lstEdgeSegm.Count - 1; ++i)
            {
                ILine l1 = lstEdgeSegm[i];
                ILine l2 = lstEdgeSegm[i + 1];
                if (Line.IdenticalSlope(l1, l2))
                {
                    lstIdx.Add(i);
                    lstIdx.Add(i + 1);
                }
            }
        }

        /// <summary>
        /// Use this method to construct connected segments comprising zero or more
        /// checking lines and zero or more nonchecking lines.  Importantly, as the points are
        /// derieved from EDGES not Nodes, they represent intermediate points
        /// along a nonchecking line.  This will allow QC to identify
        /// errors that possess nonchecking segments that don't fall directly
        /// on the coordinate paths.
        /// </summary>
        /// <param name="lstConnEdges"></param>
        /// <param name="lstConnCNodes"></param>
        /// <param name="limitLineVtxs"></param>
        /// <param name="lstConnSegm"></param>
        /// <param name="lstConnSegmEpoints">List start and endpoints of output
        /// lstConnSegm.</param>
        /// <param name="dctVertex">Dictionary mapping lstConnSegm array elements to the vertexes
        /// that make up those members.</param>
        public static void ConstructSegmentsFromEdges2(List<List<S57Edge>> lstConnEdges,
                                    List<List<IPoint>> lstConnCNodes,
                                    IMultipoint limitLineVtxs,
                                    out List<ILine> lstConnSegm,
                                    out List<IPoint> lstConnSegmEpoints,
                                    out Dictionary<ILine, List<ILine>> dctContainedSegm,
                                    out Dictionary<ILine, List<IPoint>> dctVertex)
        {
            // The limit-line vertices drive the whole procedure. A segment end that is not one of
            // them is either snapped to the closest vertex or causes the segment to be dropped.
            lstConnSegm = new List<ILine>();
            lstConnSegmEpoints = new List<IPoint>();
            dctContainedSegm = new Dictionary<ILine, List<ILine>>();
            dctVertex = new Dictionary<ILine, List<IPoint>>();
            List<IPoint> points = limitLineVtxs.ToPointCollection();

            for (int i = 0; i < lstConnEdges.Count; ++i)
            {
                List<S57Edge> lsts57e = lstConnEdges[i];
                List<ILine> lstedgesegm = SelectedEdgeToSegment(lsts57e);

                // Segments are put in ascending X order before classification, so the indices
                // collected in lstixd refer to that order.
                Line.OrderAscX(lstedgesegm);

                List<int> lstixd = new List<int>();
                if (lstedgesegm.Count > 1)
                {
                    ILine l = null;
                    for (int j = 0; j < lstedgesegm.Count; ++j)
                    {
                        l = lstedgesegm[j];
                        // If both ends lie on limit-line vertices, the segment is kept as it is.
                        // If neither does, it is marked for removal. If only one does, the other
                        // end is moved to the nearest limit-line vertex.
                        if (points.Contains(l.FromPoint) && points.Contains(l.ToPoint))
                        {
                            //do nothing.
                        }
                        else if (!points.Contains(l.FromPoint) && !points.Contains(l.ToPoint))
                        {
                            lstixd.Add(j);
                        }
                        else if (points.Contains(l.FromPoint) && !points.Contains(l.ToPoint))
                        {
                            IPoint pselected = default;
                            Point.ClosestFromMultipoint(l.ToPoint, points, out pselected);
                            l.ToPoint = pselected;
                        }
                        else if (!points.Contains(l.FromPoint) && points.Contains(l.ToPoint))
                        {
                            IPoint pselected = default;
                            Point.ClosestFromMultipoint(l.FromPoint, points, out pselected);
                            l.FromPoint = pselected;
                        }
                    }

                    // Indices are removed from the highest down, so the removals do not shift the
                    // indices still waiting to be removed.
                    for (int j = lstixd.Count - 1; j > -1; --j)
                    {
                        int idx = lstixd[j];
                        lstedgesegm.RemoveAt(idx);
                    }
                }

                //For the current group of lines, remove duplicates:
                lstedgesegm = lstedgesegm.Distinct().ToList();

                //Build a list of points from the segments
                //that comprise the connected Edges.
                List<IPoint> lstPntsCp = SegmentsToPoints(lstedgesegm);
                // A group whose segments were all removed gives no line.
                if (lstPntsCp.Count == 0)
                    continue;

                //Endpoints for the collocation of long and short segments
                //comprising connected edges 
                IPoint pe1, pe2;
                // An endpoint is a point that occurs exactly once among the segment ends. For the
                // chain (0,0)-(1,0),(1,0)-(2,0), the points are (0,0),(1,0),(1,0),(2,0), so the
                // ends are (0,0) and (2,0).
                FindEndPoints(lstPntsCp, out pe1, out pe2);

                //Furthermore, separate endpoints will only
                //be other than on the same vector axis if this is a nonchecking
                //line that had point/contours not on checking lines.
                //Create a new segment from the endpoints.  Here we have created
                //a two-point segment from the current collocation of one or more
                //segments comprising the edges of the features.
                ILine thisLine = null;
                // When fewer than two unique ends are found, for example on a closed chain, the
                // first and last points of the list stand in for them.
                if (pe1 != null && pe2 != null)
                {
                    thisLine = new Line(pe1, pe2);
                }
                else if (pe1 != null && pe2 == null)
                {
                    if (!lstPntsCp[0].Equals(pe1))
                    {
                        thisLine = new Line(pe1, lstPntsCp[0]);
                    }
                    else
                    {
                        thisLine = new Line(pe1, lstPntsCp[lstPntsCp.Count - 1]);
                    }
                }
                else if (pe1 == null && pe2 != null)
                {
                    if (!lstPntsCp[0].Equals(pe2))
                    {
                        thisLine = new Line(lstPntsCp[0], pe2);
                    }
                    else
                    {
                        thisLine = new Line(lstPntsCp[lstPntsCp.Count - 1], pe2);
                    }
                }
                else
                {
                    thisLine = new Line(lstPntsCp[0], lstPntsCp[lstPntsCp.Count - 1]);
                }

                //This is larger than expected because now the meridian line is a
                //segment as it may pass through multiple cells.
                if (thisLine.FromPoint.X == thisLine.ToPoint.X && thisLine.FromPoint.Y > thisLine.ToPoint.Y)
                    thisLine.Reverse();
                else if (thisLine.FromPoint.X > thisLine.ToPoint.X)
                    thisLine.Reverse();

                dctContainedSegm.Add(thisLine, lstedgesegm);

                //add the line to the list that represents the result
                lstConnSegm.Add(thisLine);

                //This section visits the process of identifying and using only those vertices
                //that fall on segments Selected for connecting.
                List<IPoint> lstSelectedSegVtx = EdgesToPoints(lsts57e);
                List<int> ixds = new List<int>();
                for (int j = 0; j < lstSelectedSegVtx.Count; ++j)
                {
                    if (!points.Contains(lstSelectedSegVtx[j]))
                    {
                        ixds.Add(j);
                    }
                }

                // Removal runs backwards so that the stored indices stay valid.
                if (ixds.Count > 0)
                    for (int j = ixds.Count - 1; j > -1; --j)
                    {
                        int idx = ixds[j];
                        lstSelectedSegVtx.RemoveAt(idx);
                    }

                dctVertex.Add(thisLine, lstSelectedSegVtx);
            }

            // Gives two points per output line, in line order, and keeps duplicates.
            lstConnSegmEpoints = SegmentsToPoints(lstConnSegm);

        }

        private static void CorrectEndNodes(List<IPoint> lstLimitLineVtx, List<IPoint> lstN)
        {
            IPoint p1 = null;
            List<IPoint> pts = new List<IPoint>();
            List<IPoint> lstCorrectedN = new List<IPoint>(lstN);
            for (int i = 0; i < lstCorrectedN.Count; ++i)
            {
                if (!lstLimitLineVtx.Contains(lstCorrectedN[i]))
                {
                    IPoint pt = default;
                    Point.ClosestFromMultipoint(lstCorrectedN[i], lstLimitLineVtx, out pt);
                    if (!lstN.Contains(pt))
                    {
                        p1 = new Point(pt);
                        if (!pts.Contains(p1))
                        {
                            pts.Add(p1);
                            lstN[i] = p1;
                        }
                        else //is duplicate so remove from lstN
                        {
                            lstN.RemoveAt(i);
                        }
                    }
                }
            }
        }

    }
}
