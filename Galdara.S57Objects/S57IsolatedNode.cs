/*
 * Node subtype that reuses the base node setup and then sets the record name to the isolated-node
 * code.
 */
using Galdara.S57Objects;

namespace Galdara.S57Objects
{
	public class S57IsolatedNode:S57Node
	{
		public S57IsolatedNode(uint rcid, ushort rver, byte ruin):base(rcid,rver,ruin)
		{
			m_RCNM = S57Spatial.RCNM_VI;
		}

        public S57IsolatedNode(uint rcid, ushort rver, byte ruin, int x, int y, int z)
            : base(rcid, rver, ruin, x, y, z)
		{
            m_RCNM = S57Spatial.RCNM_VI;
		}
	}
}
