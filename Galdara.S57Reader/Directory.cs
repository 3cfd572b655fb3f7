namespace Galdara.S57Reader
{
    /// <summary>
    /// Class Directory
    /// A class with methods to analyze the directory, and build meta objects
    /// </summary>

    public class Directory
    {
        private string m_sDir;
        public Directory()
        {

        }// End constructor Directory

        //-------------------------------
        // Properties Directory
        //-------------------------------
        public string DirectoryString
        {
            // Raw data directory text; CreateDSPMObject checks it for the "!PUNI!" marker to
            // decide the DSPM layout.
            get { return m_sDir; }
            set { m_sDir = value; }
        }// End Properties Directory
    }// End class Directory
}
