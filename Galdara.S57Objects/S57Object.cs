/*
 * Two value structs hold S57 object records: one pairs a numeric label with a name and acronym,
 * the other ties an acronym to a condition, attribute names and two test values.
 */
using System;
using System.Windows.Forms;

namespace Galdara.S57Objects {
    public struct S57Object {
        public uint objl;
        public string fullname;
        public string achronym;
        public S57Object(uint olab, string name, string achro) {
            objl = olab;
            fullname = name;
            achronym = achro;
        }
    }
    public struct S57PriorityObject {
        public string condition;
        public Int16 ver_test;
        public Int16 hor_test;
        public string achronym;
        public string[] attributes;
        /// <summary>
        /// Arguments come in a different order than the fields, and the attributes array is stored
        /// by reference, so later changes by the caller show through.
        /// </summary>
        public S57PriorityObject(string achro, string con, string[] attr, Int16 ver, Int16 hor) {
            condition = con;
            achronym = achro;
            ver_test = ver;
            hor_test = hor;
            attributes = attr;
        }
    }

}
