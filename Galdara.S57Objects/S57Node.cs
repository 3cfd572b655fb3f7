/*
 * Base node that adds one coordinate and a has-z flag to the common record fields; it leaves RCNM
 * at 0 for subclasses to set.
 */
using Galdara.S57Objects;

namespace Galdara.S57Objects
{
	public class S57Node:S57Spatial 
	{	//ノードの座標情報
        protected PointCoordinates m_iNodeCoord;
		protected bool m_hasZ;
		
		public S57Node(uint rcid, ushort rver, byte ruin)
		{
			RCID = rcid;
			RVER = rver;
			RUIN = ruin;
		}

		public S57Node(uint rcid, ushort rver, byte ruin, int x, int y, int z)
		{
			RCID = rcid;
			RVER = rver;
			RUIN = ruin;
			NodeCoord = new PointCoordinates(x, y, z);
			// A z of 0 leaves HasZ false, as the coordinate-less constructor does; e.g. (5, 7, 0)
			// gives false, (5, 7, -3) true.
			if(z != 0)
			{
				m_hasZ = true;
			}
		}

        public PointCoordinates NodeCoord
        {
            get { return m_iNodeCoord; }
            set { m_iNodeCoord = value; }
        }

		public bool HasZ
		{
			get { return m_hasZ; }
			set { m_hasZ = value; }
		}
	}

}
