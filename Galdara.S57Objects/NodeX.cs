/*
 * Orders nodes by their x coordinate, then by y, ignoring z; a null node throws when its
 * coordinate is read.
 */
using System.Collections.Generic;
using Galdara.S57Objects;

namespace Galdara.S57Objects
{
	public class NodeX : IComparer<S57Node>
	{
		public int Compare(S57Node p1, S57Node p2)
		{
			if(p1.NodeCoord.x < p2.NodeCoord.x)
			{
				return -1;
			}
			else if(p1.NodeCoord.x > p2.NodeCoord.x)
			{
				return 1;
			}
			else
			{
				if(p1.NodeCoord.y < p2.NodeCoord.y)
				{
					return -1;
				}
				else if(p1.NodeCoord.y > p2.NodeCoord.y)
				{
					return 1;
				}
				else
				{
					// Equal x and y give 0 even when z differs.
					return 0;
				}
			}
		}
	}

}
