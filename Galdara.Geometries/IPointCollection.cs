using System.Collections.Generic;


namespace Galdara.Geometries
{
    /// <summary>
    /// Contract for an ordered, editable list of points with extent queries and duplicate removal.
    /// </summary>
    public interface IPointCollection
    {

        /// <summary>
        /// return the number of elements
        /// </summary>
        int Count();

        /// <summary>
        /// Returns the members as a list, so list order follows insert and append order.
        /// </summary>
        List<IPoint> ToPointCollection();

        /// <summary>
        /// add a List of points
        /// </summary>
        /// <param name="points"></param>
        void AddPoints(List<IPoint> points);

        /// <summary>
        /// Add point at specified index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="points"></param>
        void InsertPoint(int index,  IPoint points);

        /// <summary>
        /// Add single point at the end
        /// </summary>
        /// <param name="points"></param>
        void AppendPoint(IPoint points);

        /// <summary>
        /// remove the given point
        /// </summary>
        /// <param name="point"></param>
        void RemovePoint(IPoint point);

        /// <summary>
        /// remove a point at the given index 
        /// </summary>
        /// <param name="index"></param>
        void RemovePointAt(int index);


        /// <summary>
        /// check whether selected point is in this collection
        /// </summary>
        /// <param name="point"></param>
        bool ContainsPoint(IPoint point);


        /// <summary>
        /// Findout the extend
        /// </summary>
        double MinX();
        /// <summary>
        /// MinX, MaxX, MinY and MaxY together give the bounding extent of the collection. An empty
        /// collection has no extent to report.
        /// </summary>
        double MaxX();
        double MinY();
        double MaxY();


        /// <summary>
        /// Removes repeated points. How two points count as equal is left to the implementation,
        /// just as it is for ContainsPoint and RemovePoint.
        /// </summary>
        void RemoveDuplicates();
    }//end of IPointCollection
}
