/*
 * Two small value types hold the one-byte indicators of pointer records; only the vector-to-vector
 * form carries a topology indicator.
 */
namespace Galdara.S57Objects
{
    public struct VectorToVectorPointer
    {
        /// <summary>
        /// Each byte is stored exactly as passed, with no range check.
        /// </summary>
        public byte ornt; //orientation
        public byte usag; //usage indicator
        public byte topi; //topology indicator
        public byte mask; //masking indicator

        public VectorToVectorPointer(byte ornt0, byte usag0, byte topi0, byte mask0)
        {
            this.ornt = ornt0;
            this.usag = usag0;
            this.topi = topi0;
            this.mask = mask0;
        }
    }

    /// <summary>
    /// Same indicators as above minus topology; the constructor copies arguments in order.
    /// </summary>
    public struct FeatureToSpatialPointer
    {
        public byte ornt; //orientation
        public byte usag; //usage indicator
        public byte mask; //masking indicator

        public FeatureToSpatialPointer(byte ornt0, byte usag0, byte mask0)
        {
            this.ornt = ornt0;
            this.usag = usag0;
            this.mask = mask0;
        }
    }
}
