namespace Galdara.Geometries
{
    /// <summary>
    /// Contract for the two basic spatial tests, containment and intersection. Both take an
    /// IGeometry, so any geometry can be compared, not just points or polygons.
    /// </summary>
    public interface ISpatialRelations
    {

        /// <summary>
        /// Returns true if this geometry within the given geometry
        /// </summary>
        /// <param name="geometry"></param>
        bool Within(IGeometry geometry);

        /// <summary>
        /// Returns true if this geometry intersects the given geometry
        /// </summary>
        /// <param name="geometry"></param>
        bool Intersects(IGeometry geometry);

    }//end of ISpatialRelations
}
