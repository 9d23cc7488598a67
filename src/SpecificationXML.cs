using System.Xml;

namespace APIs
{
    /// <summary>
    /// Document XML du fichier .interface : un élément interface contenant l'élément fenetres
    /// sous lequel sont enregistrées les fenêtres
    /// </summary>
    public class SpecificationXML : XmlDocument
    {
        /// <summary>
        /// Noeud fenetres du modèle
        /// </summary>
        private XmlNode _fenetres;

        public XmlNode Fenetres
        {
            get { return _fenetres; }
        }

        /// <summary>
        /// Charge le squelette du document
        /// </summary>
        public void LoadTemplate()
        {
            LoadXml("<interface><fenetres/></interface>");
            _fenetres = DocumentElement.FirstChild;
        }
    }
}
