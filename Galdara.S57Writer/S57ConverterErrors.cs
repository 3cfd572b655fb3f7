namespace Galdara.S57Writer
{
    /// <summary>
    /// Results of the writer's steps. Each step returns the name of one of these: S57CNV_SUCCESS
    /// when it worked, else the name of its error followed by the details.
    /// </summary>
    public enum S57CONVERTERERRORS
    {
        S57CNV_SUCCESS,
        S57CNV_ADD_DDR_ERR,
        S57CNV_CLOSEFILESTREAM_ERR,
        S57CNV_CREATEFILESTREAM_ERR,
        S57CNV_CREATE_CAT_ERR,
        S57CNV_CREATE_ISO8211WRITER_ERR,
        S57CNV_WRITE_GENERAL_RECORDS_ERR,
        S57CNV_WRITE_PICDOCS_ERR,
        S57CNV_WRITE_S57AGGR_ERR,
        S57CNV_WRITE_S57EDGES_ERR,
        S57CNV_WRITE_S57FEATURES_ERR,
        S57CNV_WRITE_S57NODES_ERR
    }
}
