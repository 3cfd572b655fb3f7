/*
 * Isolated node whose one constructor sets no coordinate; it carries a caller-supplied list of 3D
 * coordinates and a sounding RCID, both unset until assigned.
 */
using System.Collections.Generic;
using Galdara.S57Objects;

namespace Galdara.S57Objects
{
    public class S57IsolatedNode3D : S57Node
    {
        private List<PointCoordinates> m_nodeCoordColl3D;
        private uint m_soundRCID;

        public S57IsolatedNode3D(uint rcid, ushort rver, byte ruin)
            : base(rcid, rver, ruin)
        {
            // Same record-name code as a plain isolated node, so RCNM alone does not tell the two
            // apart.
            m_RCNM = S57Spatial.RCNM_VI;
        }


        public List<PointCoordinates> NodeCoordCollection3D
        {
            get { return m_nodeCoordColl3D; }
            set { m_nodeCoordColl3D = value; }
        }

        public uint SoundingRCID
        {
            get { return m_soundRCID; }
            set { m_soundRCID = value; }
        }
    }
}
