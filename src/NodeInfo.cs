namespace APIs
{
    /// <summary>
    /// Classe permettant de regrouper les variables nécessaires à la save d'un node dans Arbre
    /// </summary>
    public class NodeInfo
    {
        /// <summary>
        /// Holds the accessibility snapshot taken at scan time; the XML export reads name, role and
        /// description from it.
        /// </summary>
        private AccessibleContextInfo _accessibleC;

        public AccessibleContextInfo AccessibleC
        {
            get { return _accessibleC; }
            set { _accessibleC = value; }
        }

        /// <summary>
        /// Variable contenant l'identifiant d'un node
        /// </summary>
        private string _IdComp;

        /// <summary>
        /// The sequential id as a string, written to the id attribute of the XML.
        /// </summary>
        public string IdComp
        {
            get { return _IdComp; }
            set { _IdComp = value; }
        }

    }
}
