/*
 * Holds an axis-aligned rectangle as four private bounds. The constructor takes them in xmin,
 * ymin, xmax, ymax order and stores them unchecked.
 */
namespace Galdara.Geometries
{
    public class Envelope : IEnvelope
    {

        private double m_xmin;
        private double m_xmax;
        private double m_ymin;
        private double m_ymax;

        #region Constructor
        public Envelope(double xmin, double ymin, double xmax, double ymax)
        {
            m_xmin = xmin;
            m_xmax = xmax;
            m_ymin = ymin;
            m_ymax = ymax;
        } 
        #endregion
    }
}
