namespace Galdara.S57AdjChecks
{
    /// <summary>
    /// Object classes picked by the kind of node their points stand on.
    /// </summary>
    public enum CodesPrimitives : uint
    {
        /// <summary>SOUNDG: its points are 3-D isolated nodes.</summary>
        Isolated_Node_3D = 129
    }

    /// <summary>
    /// Attribute codes that carry the test reports in the error objects: INFORM, NINFOM and
    /// NTXTDS, filled in that order.
    /// </summary>
    public enum CodesNAT_TEST_S57Attributes : uint
    {
        TEST = 102,
        TEST_ANOM = 300,
        TEST_ANOM_FOID = 304
    }
}
