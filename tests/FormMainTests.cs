/*
 * Drives Form_main end to end through xUnit, using its real controls found by name. Each test
 * writes zero-filled files of chosen sizes under its own temporary root, opens the window on the
 * test thread, fills in fields, clicks buttons and pumps messages until the search reports it is
 * done. Results are read back as "path|size" rows from the grid, along with the tree, the labels
 * and the enabled state of the location fields. Protected grid handlers are raised through
 * reflection to imitate mouse actions, and modal message boxes are closed by a timer that reads
 * their caption and text. Parallel runs are turned off for the assembly because tests share
 * Application.OpenForms, the thread's synchronization context and an environment variable.
 */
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
        /// <summary>
        /// Stays null until Ouvrir runs, which is why Dispose uses ?. on it.
        /// </summary>
        private Form_main _fenetre;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own root, and files
        /// never mix between tests.
        /// </summary>
        private readonly string _racine = Path.Combine(Path.GetTempPath(), "zalvatro-" + Guid.NewGuid());

        private void Ouvrir()
        {
            // The search handler awaits Task.Run: its continuation must come back to this thread.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // PerformClick only clicks a button that is visible and enabled, so the window must be
            // shown before any test clicks.
            _fenetre = new Form_main();
            _fenetre.Show();
        }

        public void Dispose()
        {
            _fenetre?.Close();
            // Exists covers tests that never create files, where the root never appears on disk.
            if (Directory.Exists(_racine)) Directory.Delete(_racine, true);
        }

        private T Controle<T>(string nom) where T : Control
        {
            // Find searches nested containers too, and Single throws if the name is missing or
            // used twice, so a renamed control fails the test at once.
            return (T)_fenetre.Controls.Find(nom, true).Single();
        }

        private DataGridView Grille => Controle<DataGridView>("dataGridView_result");

        /// <summary>
        /// Folder sizes for the folder search: Alpha holds 1500 + 300 = 1800 bytes, Alpha/Beta 300,
        /// Gamma 42.
        /// </summary>
        private static readonly (string, int)[] Exemple =
            { ("Alpha/notes.txt", 1500), ("Alpha/Beta/photo.jpg", 300), ("Gamma/NOTES.md", 42), ("top.bin", 7) };

        // Makes the files under the temp root: relative path and size in bytes.
        private void Fichiers(params (string chemin, int taille)[] fichiers)
        {
            foreach (var f in fichiers)
            {
                string chemin = Path.Combine(_racine, f.chemin);
                Directory.CreateDirectory(Path.GetDirectoryName(chemin));
                // A new byte array of n zeros gives a file whose length is exactly n bytes.
                File.WriteAllBytes(chemin, new byte[f.taille]);
            }
        }

        /// <summary>
        /// Polls the condition while DoEvents pumps this thread's queue, so the form's
        /// continuations and timers can run; the test fails after 60 seconds.
        /// </summary>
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
            Controle<RadioButton>("radioButton_location").Checked = true;
            Controle<TextBox>("textBox_location").Text = _racine;
            Controle<TextBox>("textBox_motclé").Text = motCle;
            // Value must lie within the NumericUpDown's Minimum and Maximum, or setting it throws.
            Controle<NumericUpDown>("numericUpDown_octets").Value = octets;
            Controle<RadioButton>(parDossier ? "radioButton_dossier" : "radioButton_fichier").Checked = true;
            Controle<Button>("button_search").PerformClick();
            Attendre(Fini);
        }

        private bool Fini()
        {
            // A search counts as finished only when both hold: the stop button is disabled and the
            // status label reads "Terminé".
            return !Controle<Button>("button_stop").Enabled
                && Controle<Label>("label_encours").Text == "Terminé";
        }

        // Whether the drive list, the location field and "..." are usable.
        private bool[] ChampsDuLieu()
        {
            return new[] { Controle<ComboBox>("comboBox_lecteur").Enabled,
                Controle<TextBox>("textBox_location").Enabled, Controle<Button>("button_parcourir").Enabled };
        }

        private string[] Lignes()
        {
            // Reads each row's first two cells; a null cell joins as empty text.
            return Enumerable.Range(0, Grille.RowCount)
                .Select(i => Grille.Rows[i].Cells[0].Value + "|" + Grille.Rows[i].Cells[1].Value)
                .ToArray();
        }

        private string Chemin(string relatif)
        {
            return Path.Combine(_racine, relatif);
        }

        private int Ligne(string relatif)
        {
            // Matching on the path plus "|" keeps folder "d" from matching the row for "d/f.txt";
            // FindIndex gives -1 when no row matches.
            return Array.FindIndex(Lignes(), l => l.StartsWith(Chemin(relatif) + "|"));
        }

        // Raises one of the grid's protected On... methods, as a mouse action would.
        private void Souris(string methode, EventArgs e)
        {
            // Invoke wraps any exception thrown by the handler in a TargetInvocationException.
            typeof(DataGridView).GetMethod(methode, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Grille, new object[] { e });
        }

        // Closes the modal message box that the action opens, and returns its caption and text.
        private string BoiteFermee(Action action)
        {
            string lu = null;
            // A WinForms timer ticks on this thread, and those ticks keep coming while the modal
            // box runs its own message loop, so the timer can close the box even though action()
            // is still blocked.
            var minuteur = new System.Windows.Forms.Timer { Interval = 50 };
            minuteur.Tick += (s, e) =>
            {
                // Any open form other than the main window is taken as the box; until one appears,
                // the timer keeps ticking.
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
            // Null means the action returned without ever showing a box.
            return lu;
        }

        [Fact]
        public void StartsOnTheFirstReadyFixedDriveForFiles()
        {
            Ouvrir();
            // Builds the expected list the same way: fixed drives that are ready, in the order
            // DriveInfo reports them.
            string[] lecteurs = DriveInfo.GetDrives()
                .Where(d => d.DriveType == DriveType.Fixed && d.IsReady).Select(d => d.Name).ToArray();
            var liste = Controle<ComboBox>("comboBox_lecteur");

            Assert.True(Controle<RadioButton>("radioButton_lecteur").Checked);
            Assert.Equal(lecteurs, liste.Items.Cast<string>());
            Assert.Equal(0, liste.SelectedIndex);
            // Order is drive list, location field, browse button; in drive mode only the list can
            // be used.
            Assert.Equal(new[] { true, false, false }, ChampsDuLieu());
            Assert.True(Controle<RadioButton>("radioButton_fichier").Checked);
            Assert.False(Controle<Button>("button_stop").Enabled);
        }

        [Fact]
        public void LocationChoiceSwapsTheUsableFields()
        {
            Ouvrir();
            Controle<RadioButton>("radioButton_location").Checked = true;
            Assert.Equal(new[] { false, true, true }, ChampsDuLieu());

            Controle<RadioButton>("radioButton_lecteur").Checked = true;
            Assert.Equal(new[] { true, false, false }, ChampsDuLieu());
        }

        [Fact]
        public void FileSearchKeepsFilesByKeywordAndMinimumSize()
        {
            Fichiers(Exemple);
            Ouvrir();

            // Shows that the keyword is trimmed and matched without regard to case, and that the
            // size bound is inclusive: notes.txt at exactly 1500 bytes is kept, while NOTES.md at
            // 42 bytes is dropped.
            Rechercher("  NoTeS ", 1500, false);
            Assert.Equal(new[] { Chemin("Alpha/notes.txt") + "|1500" }, Lignes());
            Assert.Equal("Nombre de résultat : 1", Controle<Label>("label_titleResult").Text);
            // The tree has a single top node, the root path, with folders and files nested beneath
            // it.
            TreeNode haut = Controle<TreeView>("treeView_result").Nodes.Cast<TreeNode>().Single();
            Assert.Equal(_racine, haut.Text);
            Assert.Equal("notes.txt", haut.Nodes.Cast<TreeNode>().Single(n => n.Text == "Alpha").Nodes[0].Text);

            // An empty keyword with zero bytes keeps all four files.
            Rechercher("", 0, false);
            Assert.Equal(4, Grille.RowCount);
            Assert.Equal("Nombre de résultat : 4", Controle<Label>("label_titleResult").Text);
        }

        [Fact]
        public void FolderSearchJudgesEachFolderBelowTheRootOnItsCumulatedSize()
        {
            Fichiers(Exemple);
            Ouvrir();

            // The root's own name holds an "a" and its size passes, yet it is never a row.
            Rechercher("A", 300, true);
            // Alpha (1800) and Beta (300, on the bound) pass; Gamma contains an "a" but holds only
            // 42 bytes. Rows are sorted ordinally because their order is not asserted.
            Assert.Equal(new[] { Chemin("Alpha/Beta") + "|300", Chemin("Alpha") + "|1800" },
                Lignes().OrderBy(l => l, StringComparer.Ordinal));
        }

        [Fact]
        public void DriveSearchStopsOnDemandAndANewSearchThenRuns()
        {
            Fichiers(("a.txt", 1));
            Ouvrir();
            // No location is set, so this searches the first fixed drive; the wait ends at the
            // first row, which may be any file on that drive.
            Controle<Button>("button_search").PerformClick();
            Attendre(() => Grille.RowCount > 0);

            Controle<Button>("button_stop").PerformClick();
            // The count read right after the click must still hold once the search finishes, so no
            // rows are added after stopping.
            int lignes = Grille.RowCount;
            Attendre(Fini);
            Assert.Equal(lignes, Grille.RowCount);
            Assert.True(Controle<Button>("button_search").Enabled);
            Assert.Equal(new[] { true, false, false }, ChampsDuLieu());

            // Only the new file shows up, so the earlier drive rows have been cleared.
            Rechercher("", 0, false);
            Assert.Equal(new[] { Chemin("a.txt") + "|1" }, Lignes());
        }

        [Fact]
        public void AnEmptyOrMissingLocationWarnsAndStartsNothing()
        {
            Ouvrir();
            Controle<RadioButton>("radioButton_location").Checked = true;
            // Both an empty field and the root, which was never created here, give the same
            // warning.
            foreach (string lieu in new[] { "", _racine })
            {
                Controle<TextBox>("textBox_location").Text = lieu;
                string message = BoiteFermee(() => Controle<Button>("button_search").PerformClick());

                Assert.Equal("Recherche: L'emplacement de recherche est introuvable.", message);
                Assert.Equal(0, Grille.RowCount);
                Assert.False(Controle<Button>("button_stop").Enabled);
            }
        }

        [Fact]
        public void HeaderClickSortsAndASecondClickReverses()
        {
            // Column 0 puts "A.txt" before "b.txt" whether compared by case or ordinally; a second
            // click reverses that order; a click on column 1 sorts sizes 1, 2, 3 in ascending
            // order.
            Fichiers(("b.txt", 1), ("A.txt", 3), ("c.txt", 2));
            Ouvrir();
            Rechercher("", 0, false);
            Action<int> clic = colonne => Souris("OnColumnHeaderMouseClick",
                new DataGridViewCellMouseEventArgs(colonne, -1, 0, 0,
                    new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));

            clic(0);
            Assert.Equal(new[] { Chemin("A.txt") + "|3", Chemin("b.txt") + "|1", Chemin("c.txt") + "|2" },
                Lignes());
            clic(0);
            Assert.Equal(new[] { Chemin("c.txt") + "|2", Chemin("b.txt") + "|1", Chemin("A.txt") + "|3" },
                Lignes());
            clic(1);
            Assert.Equal(new[] { Chemin("b.txt") + "|1", Chemin("c.txt") + "|2", Chemin("A.txt") + "|3" },
                Lignes());
        }

        [Fact]
        public void RowClickSelectsItsNodeAndFoldsThePreviousBranch()
        {
            Fichiers(("a/b/c/un.txt", 1), ("a/d/deux.txt", 2));
            Ouvrir();
            Rechercher("", 0, false);
            var arbre = Controle<TreeView>("treeView_result");

            Souris("OnCellClick", new DataGridViewCellEventArgs(0, Ligne("a/b/c/un.txt")));
            // The selected node's Tag holds the full path, and its grandparent is folder b.
            Assert.Equal(Chemin("a/b/c/un.txt"), arbre.SelectedNode.Tag);
            TreeNode b = arbre.SelectedNode.Parent.Parent;
            Assert.True(b.IsExpanded);

            Souris("OnCellClick", new DataGridViewCellEventArgs(1, Ligne("a/d/deux.txt")));
            Assert.Equal(Chemin("a/d/deux.txt"), arbre.SelectedNode.Tag);
            // Moving to another branch collapses b while its parent a stays expanded, because a
            // also contains the new selection.
            Assert.False(b.IsExpanded);
            Assert.True(b.Parent.IsExpanded);
        }

        [Fact]
        public void ContextMenuOpensTheFileOrFolderInExplorerOrSaysItIsGone()
        {
            // A unique log path, set before the window opens; the assertions expect one line per
            // opening, holding the argument it was given.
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
                // Clicks the menu's first item, and returns null when no message box appears.
                return BoiteFermee(() => demande.ContextMenuStrip.Items[0].PerformClick());
            };
            Func<int, string[]> lignesDuJournal = nombre =>
            {
                Attendre(() => File.Exists(journal) && File.ReadAllLines(journal).Length >= nombre);
                return File.ReadAllLines(journal);
            };

            Rechercher("", 0, false);
            Assert.Null(ouvrir("d/f.txt"));
            // A file is opened with "/select," followed by its path.
            Assert.Equal(new[] { "/select," + Chemin("d/f.txt") }, lignesDuJournal(1));
            // The row stays in the grid after the file is deleted, so opening it gives the warning
            // box.
            File.Delete(Chemin("d/parti.txt"));
            Assert.Equal("Explorateur Windows: Cet élément n'existe plus (ou son chemin dépasse 260 "
                + "caractères) :\n" + Chemin("d/parti.txt"), ouvrir("d/parti.txt"));

            // In folder mode the row for "d" opens with its bare path, which is appended as a
            // second line.
            Rechercher("", 0, true);
            Assert.Null(ouvrir("d"));
            Assert.Equal(new[] { "/select," + Chemin("d/f.txt"), Chemin("d") }, lignesDuJournal(2));
            File.Delete(journal);
        }
    }
}
