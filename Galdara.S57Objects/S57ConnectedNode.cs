/*
 * Node subtype whose constructors reuse the base node setup and then set the record name to the
 * connected-node code.
 */
using Galdara.S57Objects;

namespace Galdara.S57Objects
{
	public class S57ConnectedNode:S57Node
	{
		public S57ConnectedNode(uint rcid, ushort rver, byte ruin):base(rcid,rver,ruin)
		{
			m_RCNM = S57Spatial.RCNM_VC;
		}

        public S57ConnectedNode(uint rcid, ushort rver, byte ruin, int x, int y, int z)
            : base(rcid, rver, ruin, x, y, z)
		{
            m_RCNM = S57Spatial.RCNM_VC;
		}
	}
}
