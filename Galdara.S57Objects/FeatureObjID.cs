/*
 * Value type holding two uint fields, objl and rcid, set together.
 */
namespace Galdara.S57Objects
{
    public struct FeatureObjID
    {
        public uint objl;
        public uint rcid;

        public FeatureObjID(uint olab, uint id)
        {
            objl = olab; rcid = id;
        }
    }
}
