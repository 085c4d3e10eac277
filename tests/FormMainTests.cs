using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalvaTro.Tests
{
    // Each test drives the real window as Program creates it, through its controls' public API.
    public class FormMainTests : IDisposable
    {
        private Form_main _fenetre;
        private readonly string _racine = Path.Combine(Path.GetTempPath(), "zalvatro-" + Guid.NewGuid());

        private void Ouvrir()
        {
            // The search handler awaits Task.Run: its continuation must come back to this thread.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            _fenetre = new Form_main();
            _fenetre.Show();
        }

        public void Dispose()
        {
            _fenetre?.Close();
            if (Directory.Exists(_racine)) Directory.Delete(_racine, true);
        }

        private T C<T>(string nom) where T : Control
        {
            return (T)_fenetre.Controls.Find(nom, true).Single();
        }

        private DataGridView Grille => C<DataGridView>("dataGridView_result");

        private static readonly (string, int)[] Exemple =
            { ("Alpha/notes.txt", 1500), ("Alpha/Beta/photo.jpg", 300), ("Gamma/NOTES.md", 42), ("top.bin", 7) };

        // Makes the files under the temp root: relative path and size in bytes.
        private void Fichiers(params (string chemin, int taille)[] fichiers)
        {
            foreach (var f in fichiers)
            {
                string chemin = Path.Combine(_racine, f.chemin);
                Directory.CreateDirectory(Path.GetDirectoryName(chemin));
                File.WriteAllBytes(chemin, new byte[f.taille]);
            }
        }

        private void Attendre(Func<bool> condition)
        {
            var montre = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(montre.Elapsed < TimeSpan.FromSeconds(60), "délai dépassé");
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        private void Rechercher(string motCle, decimal octets, bool parDossier)
        {
            C<RadioButton>("radioButton_location").Checked = true;
            C<TextBox>("textBox_location").Text = _racine;
            C<TextBox>("textBox_motclé").Text = motCle;
            C<NumericUpDown>("numericUpDown_octets").Value = octets;
            C<RadioButton>(parDossier ? "radioButton_dossier" : "radioButton_fichier").Checked = true;
            C<Button>("button_search").PerformClick();
            Attendre(Fini);
        }

        private bool Fini()
        {
            return !C<Button>("button_stop").Enabled && C<Label>("label_encours").Text == "Terminé";
        }

        // Whether the drive list, the location field and "..." are usable.
        private bool[] ChampsDuLieu()
        {
            return new[] { C<ComboBox>("comboBox_lecteur").Enabled, C<TextBox>("textBox_location").Enabled,
                C<Button>("button_parcourir").Enabled };
        }

        private string[] Lignes()
        {
            return Enumerable.Range(0, Grille.RowCount)
                .Select(i => Grille.Rows[i].Cells[0].Value + "|" + Grille.Rows[i].Cells[1].Value)
                .ToArray();
        }

        private string P(string relatif)
        {
            return Path.Combine(_racine, relatif);
        }

        private int Ligne(string relatif)
        {
            return Array.FindIndex(Lignes(), l => l.StartsWith(P(relatif) + "|"));
        }

        // Raises one of the grid's protected On... methods, as a mouse action would.
        private void Souris(string methode, EventArgs e)
        {
            typeof(DataGridView).GetMethod(methode, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Grille, new object[] { e });
        }

        // Closes the modal message box that the action opens, and returns its caption and text.
        private string BoiteFermee(Action action)
        {
            string lu = null;
            var minuteur = new System.Windows.Forms.Timer { Interval = 50 };
            minuteur.Tick += (s, e) =>
            {
                Form boite = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != _fenetre);
                if (boite == null) return;
                minuteur.Stop();
                // Mono's message box paints its text from this field of its own.
                lu = boite.Text + ": " + boite.GetType()
                    .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(boite);
                boite.Close();
            };
            minuteur.Start();
            action();
            minuteur.Dispose();
            return lu;
        }

        [Fact]
        public void J1_StartsOnTheFirstReadyFixedDriveForFiles()
        {
            Ouvrir();
            string[] lecteurs = DriveInfo.GetDrives()
                .Where(d => d.DriveType == DriveType.Fixed && d.IsReady).Select(d => d.Name).ToArray();
            var liste = C<ComboBox>("comboBox_lecteur");

            Assert.True(C<RadioButton>("radioButton_lecteur").Checked);
            Assert.Equal(lecteurs, liste.Items.Cast<string>());
            Assert.Equal(0, liste.SelectedIndex);
            Assert.Equal(new[] { true, false, false }, ChampsDuLieu());
            Assert.True(C<RadioButton>("radioButton_fichier").Checked);
            Assert.False(C<Button>("button_stop").Enabled);
        }

        [Fact]
        public void J2_LocationChoiceSwapsTheUsableFields()
        {
            Ouvrir();
            C<RadioButton>("radioButton_location").Checked = true;
            Assert.Equal(new[] { false, true, true }, ChampsDuLieu());

            C<RadioButton>("radioButton_lecteur").Checked = true;
            Assert.Equal(new[] { true, false, false }, ChampsDuLieu());
        }

        [Fact]
        public void J3_FileSearchKeepsFilesByKeywordAndMinimumSize()
        {
            Fichiers(Exemple);
            Ouvrir();

            Rechercher("  NoTeS ", 1500, false);
            Assert.Equal(new[] { P("Alpha/notes.txt") + "|1500" }, Lignes());
            Assert.Equal("Nombre de résultat : 1", C<Label>("label_titleResult").Text);
            TreeNode haut = C<TreeView>("treeView_result").Nodes.Cast<TreeNode>().Single();
            Assert.Equal(_racine, haut.Text);
            Assert.Equal("notes.txt", haut.Nodes.Cast<TreeNode>().Single(n => n.Text == "Alpha").Nodes[0].Text);

            Rechercher("", 0, false);
            Assert.Equal(4, Grille.RowCount);
            Assert.Equal("Nombre de résultat : 4", C<Label>("label_titleResult").Text);
        }

        [Fact]
        public void J4_FolderSearchJudgesEachFolderBelowTheRootOnItsCumulatedSize()
        {
            Fichiers(Exemple);
            Ouvrir();

            // The root's own name holds an "a" and its size passes, yet it is never a row.
            Rechercher("A", 300, true);
            Assert.Equal(new[] { P("Alpha/Beta") + "|300", P("Alpha") + "|1800" },
                Lignes().OrderBy(l => l, StringComparer.Ordinal));
        }

        [Fact]
        public void J5_J6_DriveSearchStopsOnDemandAndANewSearchThenRuns()
        {
            Fichiers(("a.txt", 1));
            Ouvrir();
            C<Button>("button_search").PerformClick();
            Attendre(() => Grille.RowCount > 0);

            C<Button>("button_stop").PerformClick();
            int lignes = Grille.RowCount;
            Attendre(Fini);
            Assert.Equal(lignes, Grille.RowCount);
            Assert.True(C<Button>("button_search").Enabled);
            Assert.Equal(new[] { true, false, false }, ChampsDuLieu());

            Rechercher("", 0, false);
            Assert.Equal(new[] { P("a.txt") + "|1" }, Lignes());
        }

        [Fact]
        public void J7_AnEmptyOrMissingLocationWarnsAndStartsNothing()
        {
            Ouvrir();
            C<RadioButton>("radioButton_location").Checked = true;
            foreach (string lieu in new[] { "", _racine })
            {
                C<TextBox>("textBox_location").Text = lieu;
                string message = BoiteFermee(() => C<Button>("button_search").PerformClick());

                Assert.Equal("Recherche: L'emplacement de recherche est introuvable.", message);
                Assert.Equal(0, Grille.RowCount);
                Assert.False(C<Button>("button_stop").Enabled);
            }
        }

        [Fact]
        public void J8_HeaderClickSortsAndASecondClickReverses()
        {
            Fichiers(("b.txt", 1), ("A.txt", 3), ("c.txt", 2));
            Ouvrir();
            Rechercher("", 0, false);
            Action<int> clic = colonne => Souris("OnColumnHeaderMouseClick",
                new DataGridViewCellMouseEventArgs(colonne, -1, 0, 0,
                    new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));

            clic(0);
            Assert.Equal(new[] { P("A.txt") + "|3", P("b.txt") + "|1", P("c.txt") + "|2" }, Lignes());
            clic(0);
            Assert.Equal(new[] { P("c.txt") + "|2", P("b.txt") + "|1", P("A.txt") + "|3" }, Lignes());
            clic(1);
            Assert.Equal(new[] { P("b.txt") + "|1", P("c.txt") + "|2", P("A.txt") + "|3" }, Lignes());
        }

        [Fact]
        public void J9_RowClickSelectsItsNodeAndFoldsThePreviousBranch()
        {
            Fichiers(("a/b/c/un.txt", 1), ("a/d/deux.txt", 2));
            Ouvrir();
            Rechercher("", 0, false);
            var arbre = C<TreeView>("treeView_result");

            Souris("OnCellClick", new DataGridViewCellEventArgs(0, Ligne("a/b/c/un.txt")));
            Assert.Equal(P("a/b/c/un.txt"), arbre.SelectedNode.Tag);
            TreeNode b = arbre.SelectedNode.Parent.Parent;
            Assert.True(b.IsExpanded);

            Souris("OnCellClick", new DataGridViewCellEventArgs(1, Ligne("a/d/deux.txt")));
            Assert.Equal(P("a/d/deux.txt"), arbre.SelectedNode.Tag);
            Assert.False(b.IsExpanded);
            Assert.True(b.Parent.IsExpanded);
        }

        [Fact]
        public void ContextMenuOpensTheFileOrFolderInExplorerOrSaysItIsGone()
        {
            string journal = Path.Combine(Path.GetTempPath(), "explorer-" + Guid.NewGuid() + ".log");
            Environment.SetEnvironmentVariable("EXPLORER_LOG", journal);
            Fichiers(("d/f.txt", 5), ("d/parti.txt", 6));
            Ouvrir();
            Func<string, string> ouvrir = relatif =>
            {
                // A right click moves CurrentCell to the row, then Windows' grid asks for its menu.
                Grille.CurrentCell = Grille[0, Ligne(relatif)];
                var demande = new DataGridViewRowContextMenuStripNeededEventArgs(Ligne(relatif));
                Souris("OnRowContextMenuStripNeeded", demande);
                return BoiteFermee(() => demande.ContextMenuStrip.Items[0].PerformClick());
            };
            Func<int, string[]> lignesDuJournal = nombre =>
            {
                Attendre(() => File.Exists(journal) && File.ReadAllLines(journal).Length >= nombre);
                return File.ReadAllLines(journal);
            };

            Rechercher("", 0, false);
            Assert.Null(ouvrir("d/f.txt"));
            Assert.Equal(new[] { "/select," + P("d/f.txt") }, lignesDuJournal(1));
            File.Delete(P("d/parti.txt"));
            Assert.Equal("Explorateur Windows: Cet élément n'existe plus (ou son chemin dépasse 260 "
                + "caractères) :\n" + P("d/parti.txt"), ouvrir("d/parti.txt"));

            Rechercher("", 0, true);
            Assert.Null(ouvrir("d"));
            Assert.Equal(new[] { "/select," + P("d/f.txt"), P("d") }, lignesDuJournal(2));
            File.Delete(journal);
        }
    }
}
