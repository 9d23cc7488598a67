/*
 * Tests drive the EcranArbre form through its private fields, read by reflection, after the
 * STUB_WINDOWS environment variable is set to a temporary file listing windows as lines of
 * "name|role|description", indented two spaces per level. The constructor builds a fresh file and
 * form for each test, and Dispose removes both. The tests click the load button and compare the
 * tree under the root node, flattened depth first by Noeuds, with expected "id text" lines. They
 * also check deletion through the context menu and the XML built by GetNodeXml.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace APIs
{
    /// <summary>
    /// Essais de l'écran sur le bureau du stand-in de stubs/, décrit par un fichier écrit ici
    /// </summary>
    public class EcranArbreTests : IDisposable
    {
        private readonly string fichier = Path.GetTempFileName();
        private readonly EcranArbre ecran;

        public EcranArbreTests()
        {
            File.WriteAllText(fichier,
                "Terminal\n" +
                "Calculatrice|frame|Calcul\n" +
                "  Panneau|panel|Touches\n" +
                "    Touche 1|push button|Chiffre\n" +
                "  Résultat|text|\n" +
                "Éditeur|frame|Texte\n");
            Environment.SetEnvironmentVariable("STUB_WINDOWS", fichier);
            ecran = new EcranArbre();
            ecran.Show();
        }

        public void Dispose()
        {
            ecran.Dispose();
            File.Delete(fichier);
        }

        private T Champ<T>(string nom)
        {
            // GetField returns null for an unknown name, so renaming a private field of the form
            // makes GetValue throw here.
            return (T)typeof(EcranArbre).GetField(nom, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ecran);
        }

        private TreeView Arbre
        {
            get { return Champ<TreeView>("Arbre"); }
        }

        private void Charger()
        {
            Champ<Button>("BtCharger").PerformClick();
        }

        /// <summary>
        /// Les noeuds sous la racine, en profondeur d'abord : "id texte"
        /// </summary>
        private string[] Noeuds(TreeNodeCollection noeuds, string retrait = "")
        {
            // Each node gives the indent, its IdComp and its text, followed by its children with
            // two more spaces of indent; Touche 1 at the third level becomes "    3 Touche 1 [push
            // button]". A Tag that is not a NodeInfo makes the cast throw.
            return noeuds.Cast<TreeNode>().SelectMany(n => new[] { retrait + ((NodeInfo)n.Tag).IdComp + " " + n.Text }
                .Concat(Noeuds(n.Nodes, retrait + "  "))).ToArray();
        }

        [Fact]
        public void ChargerAfficheLesFenetresJavaEtContinueLesIdentifiants()
        {
            // The first load numbers the five components from 1 to 5 in depth-first order and
            // appends the role in brackets to each name.
            Charger();
            Assert.Equal("Interface", Arbre.Nodes[0].Text);
            Assert.Equal(new[]
            {
                "1 Calculatrice [frame]",
                "  2 Panneau [panel]",
                "    3 Touche 1 [push button]",
                "  4 Résultat [text]",
                "5 Éditeur [frame]",
            }, Noeuds(Arbre.Nodes[0].Nodes));

            // A second load must leave a single root node and go on numbering from 6 to 10 instead
            // of starting again at 1.
            Charger();
            Assert.Single(Arbre.Nodes);
            Assert.Equal(new[] { "6 Calculatrice [frame]", "  7 Panneau [panel]", "    8 Touche 1 [push button]",
                "  9 Résultat [text]", "10 Éditeur [frame]" }, Noeuds(Arbre.Nodes[0].Nodes));
        }

        [Fact]
        public void SupprimerCeNoeudRetireLeNoeudSelectionneEtSesFils()
        {
            Charger();
            ContextMenuStrip menu = Champ<ContextMenuStrip>("contextMenuStrip1");
            Assert.Same(menu, Arbre.ContextMenuStrip);
            // Mono ne lève ItemClicked que depuis la souris : le clic est levé sur le menu lui-même
            MethodInfo cliquer = typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance);
            // The first menu item is taken to be the delete command.
            Action supprimer = () => cliquer.Invoke(menu, new object[] { new ToolStripItemClickedEventArgs(menu.Items[0]) });

            // This first click comes before the test chooses a node, and all five component nodes
            // must remain afterwards.
            supprimer();
            Assert.Equal(5, Noeuds(Arbre.Nodes[0].Nodes).Length);

            // Deleting Panneau must also remove its child Touche 1, which leaves ids 1, 4 and 5.
            Arbre.SelectedNode = Arbre.Nodes[0].Nodes[0].Nodes[0];
            supprimer();
            Assert.Equal(new[] { "1 Calculatrice [frame]", "  4 Résultat [text]", "5 Éditeur [frame]" },
                Noeuds(Arbre.Nodes[0].Nodes));

            // Un clic droit sur un autre noeud que le noeud sélectionné : c'est le noeud cliqué qui part
            Arbre.SelectedNode = Arbre.Nodes[0].Nodes[0];
            // A right click on Éditeur is raised while Calculatrice stays selected.
            typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Arbre,
                new object[] { new TreeNodeMouseClickEventArgs(Arbre.Nodes[0].Nodes[1], MouseButtons.Right, 1, 0, 0) });
            supprimer();
            Assert.Equal(new[] { "1 Calculatrice [frame]", "  4 Résultat [text]" }, Noeuds(Arbre.Nodes[0].Nodes));
        }

        [Fact]
        public void TerminerEnregistreLArbreEnXml()
        {
            Charger();
            SpecificationXML xml = new SpecificationXML();
            xml.LoadTemplate();
            foreach (TreeNode node in Arbre.Nodes[0].Nodes)
            {
                // Windows use the element name "fenetre" and their descendants "composant". The
                // texte attribute holds the name without the role suffix, and an empty description
                // is kept as an empty attribute.
                xml.Fenetres.AppendChild(ecran.GetNodeXml(xml.Fenetres, node, xml, "fenetre"));
            }

            Assert.Equal(
                "<interface><fenetres>" +
                "<fenetre texte=\"Calculatrice\" type=\"frame\" id=\"1\" description=\"Calcul\">" +
                "<composant texte=\"Panneau\" type=\"panel\" id=\"2\" description=\"Touches\">" +
                "<composant texte=\"Touche 1\" type=\"push button\" id=\"3\" description=\"Chiffre\" /></composant>" +
                "<composant texte=\"Résultat\" type=\"text\" id=\"4\" description=\"\" /></fenetre>" +
                "<fenetre texte=\"Éditeur\" type=\"frame\" id=\"5\" description=\"Texte\" />" +
                "</fenetres></interface>", xml.OuterXml);
        }
    }
}
