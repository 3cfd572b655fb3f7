using System.Linq;


namespace Galdara.Geometries
{
    /// <summary>
    /// Contract for a segment between FromPoint and ToPoint. Length, slope and middle point are all
    /// derived from these two ends, so they change when either end is set or Reverse swaps them.
    /// Tag holds arbitrary caller data with no type fixed here.
    /// </summary>
    public interface ILine    
    {
        // calculates the length
        /// <summary>
        /// Length of the line
        /// </summary>
        double Length();

        // get calc the slop
        /// <summary>
        /// get the value of slop of the line
        /// </summary>
        double GetSlope();


        // accepts the start point of the line
        /// <summary>
        /// accepts the start point of the line
        /// </summary>
        IPoint FromPoint { get; set; }

        // accepts the end point of the line
        /// <summary>
        /// accepts the end point of the line
        /// </summary>
        IPoint ToPoint { get; set; }

        /// <summary>
        /// The geometry's unique record id
        /// </summary>
        uint ID { get; set; }

        /// <summary>
        /// A generic property for a Line to record additional data, such as keep the string, list
        /// array, dictionary etc.
        /// </summary>
        object Tag { get; set; }



        /// <summary>
        /// finds the middle point between from_point and to_point
        /// </summary>
        IPoint MiddlePoint();

        /// <summary>
        /// Conveniant method to reverse the from and to point
        /// </summary>
        void Reverse();

        // convenient way to string
        /// <summary>
        /// A Conveniant method to print the line info
        /// </summary>
        string ToString();

    }//end of line

}
