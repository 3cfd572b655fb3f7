/*
 * Orders coordinate values by x, then by y, the same order NodeX uses for nodes, so sorted points
 * and sorted nodes line up; z takes no part.
 */
using System.Collections.Generic;
using Galdara.S57Objects;

namespace Galdara.S57Objects
{
    public class PointCoordinateComparerX : IComparer<PointCoordinates>
    {
        public int Compare(PointCoordinates p1, PointCoordinates p2)
        {
            if (p1.x < p2.x)
            {
                return -1;
            }
            else if (p1.x > p2.x)
            {
                return 1;
            }
            else
            {
                // Reached when neither x is less nor greater, which includes a NaN x; e.g. (2,5)
                // against (2,3) returns 1.
                if (p1.y < p2.y)
                {
                    return -1;
                }
                else if (p1.y > p2.y)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
