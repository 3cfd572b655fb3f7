/*
 * Edge record holding the common record fields, the RCIDs of its start and end connected nodes,
 * and a caller-supplied list of vertex coordinates that ToVertexes turns into 2D point geometries.
 * An RCID of 0 means that node is not yet known, and HasVC1Rcid and HasVC2Rcid return true in that
 * case while also handing out the stored value.
 */
using System.Collections.Generic;
using Galdara.Geometries;

namespace Galdara.S57Objects
{
    public class S57Edge : S57Spatial
    {
        /// <summary>
        /// Neither constructor creates this list, so it is null until assigned and ToVertexes needs
        /// it set first.
        /// </summary>
        private List<PointCoordinates> m_edgeCoordinates; //list of point coordinates representing edges.

        //接続ノードに対する情報
        uint m_beggNodeRCID; //first node RCID
        uint m_endNodeRCID; //last node RCID

        /// <summary>
        /// Leaves both node RCIDs at 0, so both Has methods then return true.
        /// </summary>
        public S57Edge(uint rcid, ushort rver, byte ruin)
        {
            this.RCNM = S57Spatial.RCNM_VE;
            RCID = rcid;
            RVER = rver;
            RUIN = ruin;
        }

        /// <summary>
        /// Node RCIDs come before rver and ruin here, unlike the other constructor.
        /// </summary>
        public S57Edge(uint rcid, uint cnode1, uint cnode2, ushort rver, byte ruin)
        {
            RCNM = S57Spatial.RCNM_VE;
            RCID = rcid;
            RVER = rver;
            RUIN = ruin;
            BeginningNodeRCID = cnode1;
            EndNodeRCID = cnode2;
        }

        public List<PointCoordinates> EdgeCoordinates
        {
            get { return m_edgeCoordinates; }
            set { m_edgeCoordinates = value; }
        }

        public uint BeginningNodeRCID
        {
            get { return m_beggNodeRCID; }
            set { m_beggNodeRCID = value; }
        }

        public uint EndNodeRCID
        {
            get { return m_endNodeRCID; }
            set { m_endNodeRCID = value; }
        }

        /// <summary>
        /// 始点ノードのRCIDを取得
        /// </summary>
        /// <param name="vc1Rcid">始点ノードのRcid</param>
        /// <returns>Rcidが0の時true(インポートが必要)</returns>
        public bool HasVC1Rcid(out uint vc1Rcid)
        {
            vc1Rcid = m_beggNodeRCID;
            // With RCID 0 it outputs 0 and returns true; with 57 it outputs 57 and returns false.
            return m_beggNodeRCID == 0;//trueはvc1rcid必要
        }

        /// <summary>
        /// 終点ノードのRCIDを取得
        /// </summary>
        /// <param name="vc2Rcid">終点ノードのRcid</param>
        /// <returns>Rcidが0の時true(インポートが必要)</returns>
        public bool HasVC2Rcid(out uint vc2Rcid)
        {
            vc2Rcid = m_endNodeRCID;
            return m_endNodeRCID == 0; //trueはvc2rcid必要
        }

        /// <summary>
        /// 点列Geometryを生成する
        /// </summary>
        public List<IPoint> ToVertexes()
        {
            var points = new List<IPoint>();
            IPoint geometry = null;
            // Builds one new Point per vertex from x and y in list order, dropping z; an empty
            // list gives an empty result.
            for (int i = 0; i < m_edgeCoordinates.Count; i++)
            {
                geometry = new Point(m_edgeCoordinates[i].x, m_edgeCoordinates[i].y);
                points.Add(geometry);
            }

            return points;
        }
    }
}
