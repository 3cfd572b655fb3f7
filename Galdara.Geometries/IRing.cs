using System.Collections.Generic;


namespace Galdara.Geometries
{
    /// <summary>
    /// Contract for a ring, which ToPointArray must output as closed.
    /// </summary>
    public interface IRing : IPointCollection, IArea
    {
        /// <summary>
        /// Outputs the Ring points as an array of IPoints. This method should perform
        /// whatever operations are necessary to close out the ring.
        /// </summary>
        IPoint[] ToPointArray();


        /// <summary>
        /// Derives the centre point from the ring's vertices.
        /// </summary>
        IPoint Centroid();


        /// <summary>
        /// Splits the ring into lines between consecutive vertices.
        /// </summary>
        List<ILine> ToSegments();

        void Reverse();

    }//end of IRing
}
