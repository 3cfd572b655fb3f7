/*
 * Defines a line string as a point collection that can report whether it is closed.
 */
namespace Galdara.Geometries
{
    public interface ILineString : IPointCollection
    {
        bool IsClosed();
    }
}
