using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace APIs
{
    /// <summary>
    /// Ecran modélisant la fenêtre Editeur d'assistance permettant de lancer le 
    /// mécanisme d'extraction de l'arborescence des composants de type Java et de sauvegarder
    /// celle-ci dans un fichier de type .interface sous format XML
    /// </summary>
    public class EcranArbre : Form
    {
        /// <summary>
        /// composant fonctionnel d'affichage sous forme d'arbre
        /// </summary>
        private System.Windows.Forms.TreeView Arbre;

        /// <summary>
        /// Variable permettant de stocker le répertoire proposé pour la sauvegarde
        /// du fichier de description
        /// </summary>
        public static string chemin;

        /// <summary>
        /// organisation des composants de l'écran 
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem supprimerCeNoeudToolStripMenuItem;
        private Button BtCharger;
        private Button BtTerminer;
        private ToolTip toolTip1;

        /// <summary>
        /// Variable permettant de reperer les identifiants des composants scannées par 
        /// le système
        /// </summary>
        private int id = 0;

        /// <summary>
        /// constructeur permettant d'initialier les variables du projet
        /// </summary>
        public EcranArbre()
        {
            // Must run first: the designer call creates Arbre and contextMenuStrip1, which are
            // used on the following lines.
            InitializeComponent(); // attention call de la fonction pour initialiser les variables

            // Access Bridge is started before any scan, because the bridge calls in EnumW would
            // not find Java windows otherwise.
            AccessBridgeWrapper.Windows_run(); 

            // Single root node; scanned windows are added under it through Arbre.TopNode and saved
            // from Arbre.Nodes[0].
            Arbre.Nodes.Add("Interface");

            Arbre.ContextMenuStrip = contextMenuStrip1;
        }

        /// <summary>
        /// pour lire la liste de toutes les fenetres windows ouvertes.
        /// On filtre ensuite avec la fonction isJavaWindow ce ne sont que les fenêtres Java qui sont retenues
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool EnumW(IntPtr handle, IntPtr param)
        {
            // EnumWindows calls this once for every top-level window; only Java windows are added
            // to the tree.
            if (AccessBridgeWrapper.isJavaWindow(handle))
            {
                int vmID = 0;
                IntPtr ac = IntPtr.Zero;
                AccessBridgeWrapper.getAccessibleContextFromHWND(
                handle,
                ref vmID,
                ref ac);
                AddWindowTree(vmID, ac, Arbre.TopNode);
            }

            // Returning true keeps the enumeration going, so every Java window is scanned and not
            // just the first one.
            return true;
        }

        /// <summary>
        /// Ajoute un node pour chaque element Java dans l'arborescence
        /// </summary>
        /// <param name="vmID"></param>
        /// <param name="ac"></param>
        /// <param name="parent"></param>
        public void AddWindowTree(int vmID, IntPtr ac, TreeNode parent)
        {
            // récupère l'arborescence des composants
            AccessibleContextInfo aci = AccessBridgeWrapper.GetAccessibleContextInfo(vmID, ac);

            // Create a new TreeViewItem
            TreeNode item = new TreeNode();
            // The label combines name and role, for example "OK [push button]".
            item.Text = aci.name + " [" + aci.role + "]";
            // Save required state
            NodeInfo infos = new NodeInfo();
            infos.AccessibleC = aci;
                    
            // Ids are counted in the order of a depth-first walk, starting at 1. The counter is
            // never reset, so a new scan keeps counting from the last id.
            id++;
            infos.IdComp = id.ToString();
            item.Tag = infos;
   
            // And add it to the tree
            parent.Nodes.Add(item);

            // For each child,
            for (int i = 0; i < aci.childrenCount; i++)
            {
                // Get the child,
                IntPtr child = AccessBridgeWrapper.getAccessibleChildFromContext(vmID, ac, i);

                // And do the same for it.
                AddWindowTree(vmID, child, item);
            }
        }


        /// <summary>
        /// suite des appels récursifs pour mettre en place l'arborescence XML
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="node"></param>
        /// <param name="xml"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public XmlNode GetNodeXml(XmlNode parent, TreeNode node, XmlDocument xml, string name)
        {
            // Every node under the root must have a NodeInfo in its Tag; the plain "Interface"
            // root does not, so it must never be passed here.
            AccessibleContextInfo aci = ((NodeInfo)node.Tag).AccessibleC;
            XmlNode Noeud = CreateNodeWindow(xml, ((NodeInfo)node.Tag), aci.role, name, aci.description);

            foreach (TreeNode child in node.Nodes)
            {

               // Children are always written as "composant" elements, and only the top call
               // chooses the element name.
               Noeud.AppendChild(GetNodeXml(Noeud, child, xml, "composant"));

            }
            return Noeud;
        }

        /// <summary>
        /// Methode qui permet de créer les noeuds sous format XML avec en attributs 
        /// les propriétés de ces noeuds (texte, type, identifiant, description)
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="ninfo"></param>
        /// <param name="role"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public XmlNode CreateNodeWindow(XmlDocument xml, NodeInfo ninfo, string role, string name, string description)
        {
            XmlNode node = xml.CreateNode(XmlNodeType.Element, name, null);
            XmlAttribute Attribut = xml.CreateAttribute("texte");
            // The texte attribute comes from the stored context, while type and description come
            // from the parameters.
            Attribut.Value = ninfo.AccessibleC.name;
            node.Attributes.Append(Attribut);
            Attribut = xml.CreateAttribute("type");
            Attribut.Value = role;
            node.Attributes.Append(Attribut);
            Attribut = xml.CreateAttribute("id");
            Attribut.Value = ninfo.IdComp;
            node.Attributes.Append(Attribut);
            Attribut = xml.CreateAttribute("description");
            Attribut.Value = description;
            node.Attributes.Append(Attribut);

            return node;
        }

        private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The menu has a single item, so any click removes the selected node and its whole
            // subtree.
            if (Arbre.SelectedNode == null)
                return;

            Arbre.SelectedNode.Remove();
        }

        private void Arbre_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Un clic droit sélectionne le noeud cliqué, pour que le menu contextuel supprime
            // celui-ci et non le noeud sélectionné auparavant.
            if (e.Button == MouseButtons.Right)
                Arbre.SelectedNode = e.Node;
        }

        private void BtCharger_Click(object sender, EventArgs e)
        {
            
            // A new scan first rebuilds an empty root so that repeated loads do not add duplicate
            // windows.
            Arbre.Nodes.Clear();
            Arbre.Nodes.Add("Interface");

        
            // The delegate is kept in a local that stays live during the synchronous EnumWindows
            // call.
            Win32API.EnumThreadWindowsCallback callBackPtr = new Win32API.EnumThreadWindowsCallback(EnumW);
            Win32API.EnumWindows(callBackPtr, IntPtr.Zero);
        }

        private void BtTerminer_Click(object sender, EventArgs e)
        {
            // Choix d'un nom pour sauvegarder la description réalisée

            SaveFileDialog NomFichierCompte = new SaveFileDialog();
            NomFichierCompte.FileName = "MaDescription";
            NomFichierCompte.DefaultExt = "interface";
            // chemin is null when no argument was given, and the dialog then uses its default
            // folder.
            NomFichierCompte.InitialDirectory = chemin;

            if (NomFichierCompte.ShowDialog() == DialogResult.OK)
            {

                SpecificationXML xml = new SpecificationXML();
                xml.LoadTemplate();

                // boucle d'enregistrement des noeuds catégories
                foreach (TreeNode node in Arbre.Nodes[0].Nodes)
                {
                    xml.Fenetres.AppendChild(GetNodeXml(xml.Fenetres, node, xml, "fenetre"));
                }
                    
                xml.Save(NomFichierCompte.FileName);
                Console.WriteLine(NomFichierCompte.FileName);

            }

            // The application quits even if the user cancels the dialog, so nothing is saved in
            // that case.
            Application.Exit();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Arbre = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.supprimerCeNoeudToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BtCharger = new System.Windows.Forms.Button();
            this.BtTerminer = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Arbre
            // 
            this.Arbre.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Arbre.Location = new System.Drawing.Point(0, 52);
            this.Arbre.Margin = new System.Windows.Forms.Padding(4, 4, 4, 0);
            this.Arbre.Name = "Arbre";
            this.Arbre.Size = new System.Drawing.Size(806, 640);
            this.Arbre.TabIndex = 0;
            this.Arbre.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.Arbre_NodeMouseClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.supprimerCeNoeudToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(213, 28);
            this.contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip1_ItemClicked);
            // 
            // supprimerCeNoeudToolStripMenuItem
            // 
            this.supprimerCeNoeudToolStripMenuItem.Name = "supprimerCeNoeudToolStripMenuItem";
            this.supprimerCeNoeudToolStripMenuItem.Size = new System.Drawing.Size(212, 24);
            this.supprimerCeNoeudToolStripMenuItem.Text = "Supprimer ce noeud";
            // 
            // BtCharger
            // 
            this.BtCharger.Location = new System.Drawing.Point(242, 12);
            this.BtCharger.Name = "BtCharger";
            this.BtCharger.Size = new System.Drawing.Size(120, 33);
            this.BtCharger.TabIndex = 2;
            this.BtCharger.Text = "Charger";
            this.toolTip1.SetToolTip(this.BtCharger, "Charger l\'arborescence des composants des applications ouvertes");
            this.BtCharger.UseVisualStyleBackColor = true;
            this.BtCharger.Click += new System.EventHandler(this.BtCharger_Click);
            // 
            // BtTerminer
            // 
            this.BtTerminer.Location = new System.Drawing.Point(377, 12);
            this.BtTerminer.Name = "BtTerminer";
            this.BtTerminer.Size = new System.Drawing.Size(120, 33);
            this.BtTerminer.TabIndex = 3;
            this.BtTerminer.Text = "Terminer";
            this.toolTip1.SetToolTip(this.BtTerminer, "Sauver le fichier de description puis poursuivre la définition de l\'assistance");
            this.BtTerminer.UseVisualStyleBackColor = true;
            this.BtTerminer.Click += new System.EventHandler(this.BtTerminer_Click);
            // 
            // EcranArbre
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(807, 705);
            this.Controls.Add(this.BtTerminer);
            this.Controls.Add(this.Arbre);
            this.Controls.Add(this.BtCharger);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "EcranArbre";
            this.Text = "Editeur d\'assistance - extraction de l\'arborescence des composants";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
