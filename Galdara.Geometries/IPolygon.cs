using System.Collections.Generic;


namespace Galdara.Geometries
{
    /// <summary>
    /// Contract for a polygon built from rings. It exposes its rings and the points where its edges
    /// meet another polygon.
    /// </summary>
    public interface IPolygon
    {
        /// <summary>
        /// Adds a ring to RingCollection. Which ring counts as the outer one is decided by
        /// GetOuterRing.
        /// </summary>
        void AddRing(IRing ring);

        List<IRing> RingCollection { get; }

        IRing GetOuterRing();


        /// <summary>
        /// find out if this polygon touches or intersects with other polygon
        /// </summary>
        /// <param name="otherPolygon"></param>
        List<IPoint> GetIntersectionPoints(IPolygon otherPolygon);


        /// <summary>
        /// find out if this polygon touches or intersects with other polygon
        /// </summary>
        /// <param name="otherPolygon"></param>
        /// <param name="bExcludeTouch"></param>
        List<IPoint> GetIntersectionPoints(IPolygon otherPolygon, bool bExcludeTouch);

    } //end of IPolygon
}
