/*
 * Declares contracts the geometry classes implement: an area query, an emptiness test, two
 * member-less interfaces, and a multipoint contract joining point-collection and spatial-relation
 * members.
 */
namespace Galdara.Geometries
{
        public interface IArea
    {
        /// <summary>
        /// Sign follows ring orientation in Ring.
        /// </summary>
        double Area();

    }
    public interface IGeometry
    {
        #region isEmpty
        bool IsEmpty();
        #endregion
    }

    public interface IEnvelope
    {
    }

    public interface IProximity
    {
    }

    public interface IMultipoint : IPointCollection, ISpatialRelations
    {
    }
}
