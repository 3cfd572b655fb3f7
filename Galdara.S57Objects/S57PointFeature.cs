namespace Galdara.S57Objects
{
    /// <summary>
    /// Klasse für ein S57-Point-Feature (FRID/FOID) mit Record-Layout gemäß IHO S-57, App. B.1, Annex A, Ed. 3.1, Kp. 3.1 bzw. Kp. 4.
    /// </summary>
    public class S57PointFeature : S57Feature
    {
        /// <summary>
        /// Adds no fields and takes the layout of S57Feature unchanged.
        /// </summary>
        public S57PointFeature()
            : base()
        {

        }
    }
}
