using Galdara.Geometries;
using Galdara.S57Utils;

namespace Galdara.S57Objects
{
    #region S-57 DSID RELATED CLASSES
    /// <summary>
    /// RECORD NAME (for different records)
    /// </summary>
    public enum RecordName : byte
    {
        /// <summary>
        /// Explicit byte values let a code read from a file be cast straight to this enum; a code
        /// not listed still casts without error, so check it with Enum.IsDefined.
        /// </summary>
        FEATURE = 100,
        ISOLATED_NODE = 110,
        CONNECTED_NODE = 120,
        EDGE = 130,
        ConnectedNode = CONNECTED_NODE,
        Edge = EDGE
    }
    /// <summary>
    /// S57 Topology Indicator
    /// </summary>
    public enum TopologyIndicator : byte
    {
        BEGINNING_NODE = 1,
        END_NODE = 2,
        BeginningNode = BEGINNING_NODE,
        EndNode = END_NODE,
        /// <summary>
        /// 255 stands for an absent value here and in the enums below, keeping each within one byte
        /// while leaving 0 undefined.
        /// </summary>
        NULL = 255
    }
    /// <summary>
    /// UPDATE INSTRUCTION (not in DSID Module!, but is essential for object updating models
    /// </summary>
    public enum UpdateInstruction : byte
    {
        /// <summary>
        /// No NULL member, so a zero or missing instruction has no named value.
        /// </summary>
        INSERT = 1,
        Insert = INSERT,
        DELETE = 2,
        MODIFY = 3
    }
    #endregion

    #region S-57 SSI RELATED CLASSES
    public enum Orientation : byte
    {
        FORWARD = 1,
        REVERSE = 2,
        NULL = 255,
        NotOriented = NULL
    }
    public enum MaskIndicator : byte
    {
        MASK = 1,
        SHOW = 2,
        NULL = 255,
        NoMask = NULL
    }
    public enum UsageIndicator : byte
    {
        EXTERIOR = 1,
        INTERIOR = 2,
        TRUNCATED = 3,
        NULL = 255,
        NotUsageIndicator = NULL
    }
    public enum RelationshipIndicator : byte
    {
        /// <summary>
        /// No NULL member here, unlike the other indicators.
        /// </summary>
        MASTER = 1,
        SLAVE = 2,
        PEER = 3,
        Slave = SLAVE,
        // members of a collection (C_AGGR) are its peers
        Aggregate = PEER
    }
    #endregion

    #region S-57 GEOM RELATED CLASSES
    // 2. Relates to Table GEOM.1
    public enum GeometricPrimitive : byte
    {
        /// <summary>
        /// NONSPATIAL is listed first but takes 255, so the declared order does not match the
        /// numeric order; do not rely on the member order for sorting or iteration.
        /// </summary>
        NONSPATIAL = 255,
        POINT = 1,
        LINE = 2,
        AREA = 3
    }
    // 3. Relates to Table OGR.1
    public enum Group : byte
    {
        NULL = 255,
        TOPO = 1,
        NONTOPO = 2
    }
    #endregion
}
