using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ZalvaTro
{
    public partial class Form_main : Form
    {
        // --- Etat du parcours ---
        private CancellationTokenSource _cts;
        private volatile bool _enCours;
        private volatile bool _rechercheTerminee;
        private bool _arretDemande;              // pour ne pas afficher le reste une fois arrete
        private const int BudgetMs = 40;         // temps max par coup de minuteur

        // Racine du parcours, pour reconstituer les chemins.
        private string _racine = "";

        // Le parcours ajoute les resultats dans un tampon partage ; la minuteur le lit.
        private readonly object _verrou = new object();
        /// <summary>
        /// This list is replaced, never cleared in place, and always under _verrou. The pool thread
        /// writes it and the timer takes it.
        /// </summary>
        private List<Resultat> _tampon = new List<Resultat>();
        /// <summary>
        /// Written by the pool thread and read by the timer on the UI thread. Only the latest
        /// folder matters, so there is no lock.
        /// </summary>
        private volatile string _cheminEnCours = "";

        // Toutes les lignes de la datagrid (mode virtuel), dans l'ordre d'affichage et de tri.
        private readonly List<Resultat> _resultats = new List<Resultat>();
        /// <summary>
        /// Touched only on the UI thread, hence no lock.
        /// </summary>
        private readonly Queue<Resultat> _aAfficher = new Queue<Resultat>();
        private readonly System.Windows.Forms.Timer _minuteur = new System.Windows.Forms.Timer();

        private static readonly char[] Separateurs =
            new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
        private int _colonneTri = -1;
        private bool _triCroissant = true;
        private readonly ContextMenuStrip _menuResultat = new ContextMenuStrip();

        // Les resultats affiches en arborescence, d'apres leur chemin complet.
        private readonly Dictionary<string, TreeNode> _noeuds
            = new Dictionary<string, TreeNode>(StringComparer.OrdinalIgnoreCase);

        // Branche developpee en dernier, repliee au clic suivant.
        private TreeNode _dernierNoeudClique;

        public Form_main()
        {
            InitializeComponent();
            Initialise();
        }

        // Clic sur "Lancer la recherche" : lit les criteres, puis confie le travail
        // au thread de pool via Task.Run.
        private async void button_search_Click(object sender, EventArgs e)
        {
            // Le point de depart.
            // Un lecteur entier (C:\) ou un seul de ses dossiers.
            string racine = radioButton_lecteur.Checked
                ? comboBox_lecteur.SelectedItem?.ToString() ?? comboBox_lecteur.Text
                : textBox_location.Text;

            if (string.IsNullOrWhiteSpace(racine) || !Directory.Exists(racine))
            {
                MessageBox.Show("L'emplacement de recherche est introuvable.", "Recherche",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Quoi mesurer.
            bool modeDossier = radioButton_dossier.Checked;

            // Par mot-cle (facultatif : vide = tout).
            string motCle = textBox_motclé.Text.Trim();

            // Et a partir de combien d'octets (0 = pas de filtre).
            long tailleMin = Math.Max(0, (long)numericUpDown_octets.Value);

            // Lancer la recherche.
            _racine = Path.GetFullPath(racine);

            // Repart d'un ecran vide, y compris les resultats de la recherche precedente
            // encore en attente.
            treeView_result.Nodes.Clear();
            // This reference would point into the cleared tree. The first click of the new search
            // must collapse nothing.
            _dernierNoeudClique = null;
            // The row count drops to zero before the list empties, so the grid never has rows
            // beyond the list.
            dataGridView_result.RowCount = 0;
            _resultats.Clear();
            _aAfficher.Clear();
            _noeuds.Clear();
            lock (_verrou) _tampon = new List<Resultat>();
            _cheminEnCours = "";
            label_titleResult.Text = "Nombre de résultat : 0";

            _cts = new CancellationTokenSource();
            var token = _cts.Token;

            _enCours = true;
            _rechercheTerminee = false;
            _arretDemande = false;

            // Disables everything but the protected controls, button_search included, so no second
            // search can start while one runs.
            ActiverChamps(false);
            button_stop.Enabled = true;
            // The timer starts before the await so the label shows the current folder from the
            // first tick.
            _minuteur.Start();

            try
            {
                // Le parcours tourne sur un thread de pool, pas dans la boucle de
                // message : la fenetre reste reactive. Il s'arrete a l'annulation
                // grace aux ThrowIfCancellationRequested du parcours.
                await Task.Run(() => Rechercher(_racine, modeDossier, motCle, tailleMin, token),
                    token);
            }
            catch (OperationCanceledException)
            {
                // arret voulu, sans message
            }
            catch (Exception ex)
            {
                // I/O and access errors are already swallowed per folder, so only other failures
                // reach here.
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Both flags are set together on the UI thread after the await, so the timer sees
                // the end only once the pool thread has returned. It then drains the queue and
                // calls Terminer.
                _enCours = false;
                _rechercheTerminee = true;
                // The stop button and Escape treat a null source as "no search running".
                _cts.Dispose();
                _cts = null;

                if (_arretDemande)
                {
                    // Rien d'autre ne doit s'afficher une fois arrete.
                    _aAfficher.Clear();
                    // Between Cancel and its next ThrowIfCancellationRequested, the pool thread
                    // can still add results. Clearing again here, after the await, drops anything
                    // it added after the stop.
                    lock (_verrou) _tampon = new List<Resultat>();
                    _arretDemande = false;

                    // Le parcours est bien termine : une nouvelle recherche peut etre lancee.
                    button_search.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Checking radioButton_lecteur raises CheckedChanged, which fills the drive list and greys
        /// the folder field. The designer leaves it unchecked, so the event does fire.
        /// </summary>
        private void Initialise()
        {
            // Depart sur le lecteur entier, choix le plus courant.
            radioButton_lecteur.Checked = true;

            // Periode de la minuteur : assez courte pour un affichage fluide,
            // assez longue pour que le cout du Tick, dix fois par seconde,
            // reste negligeable.
            _minuteur.Interval = 100;
            _minuteur.Tick += minuteur_Tick;

            // Les deux colonnes du tableau, si le concepteur ne les a pas declarees.
            if (dataGridView_result.Columns.Count == 0)
            {
                dataGridView_result.Columns.Add("col_chemin", "Chemin");
                dataGridView_result.Columns.Add("col_taille", "Espace (octets)");
            }
            dataGridView_result.AllowUserToAddRows = false;
            dataGridView_result.ReadOnly = true;

            // Mode virtuel : la grille lit les resultats a la demande, sans recreer
            // de ligne a chaque ajout.
            dataGridView_result.VirtualMode = true;
            dataGridView_result.CellValueNeeded += dataGridView_result_CellValueNeeded;

            // En VirtualMode le tri automatique n'est pas possible. Les en-tetes restent
            // cliquables : c'est le code qui trie la liste des resultats, puis
            // reaffiche la grille entiere.
            foreach (DataGridViewColumn colonne in dataGridView_result.Columns)
                colonne.SortMode = DataGridViewColumnSortMode.Programmatic;
            dataGridView_result.ColumnHeaderMouseClick += dataGridView_result_ColumnHeaderMouseClick;
            dataGridView_result.CellClick += dataGridView_result_CellClick;

            // L'element choisi reste en surbrillance une fois l'arbre hors focus.
            treeView_result.HideSelection = false;

            // Clic droit sur une ligne : proposer d'ouvrir le dossier dans l'Explorateur.
            var menuOuvrir = new ToolStripMenuItem("Ouvrir le dossier dans l'Explorateur Windows");
            menuOuvrir.Click += menuOuvrirDossier_Click;
            _menuResultat.Items.Add(menuOuvrir);
            dataGridView_result.CellMouseDown += dataGridView_result_CellMouseDown;
            dataGridView_result.RowContextMenuStripNeeded += dataGridView_result_RowContextMenuStripNeeded;

            // Les octets en chiffres groupes par milliers, sans decimale.
            if (dataGridView_result.Columns.Count > 1)
            {
                // Column 1 holds the size. N0 groups digits with the current culture's separator,
                // e.g. 1234567 shows as 1,234,567 under English settings.
                dataGridView_result.Columns[1].DefaultCellStyle.Format = "N0";
                dataGridView_result.Columns[1].DefaultCellStyle.Alignment =
                    DataGridViewContentAlignment.MiddleRight;
            }

            // Le bouton d'arret reste grise tant qu'aucun parcours n'a ete lance.
            button_stop.Enabled = false;

            // Recherche par fichier par defaut.
            radioButton_fichier.Checked = true;

            // Octets entiers : la zone ne prend ni virgule ni decimale.
            numericUpDown_octets.DecimalPlaces = 0;
            numericUpDown_octets.Minimum = 0;
            // This matches the long the search handler casts the value to, so the cast cannot
            // overflow.
            numericUpDown_octets.Maximum = long.MaxValue;

            // Les fleches du champ sont masquees : la valeur se saisit au clavier.
            numericUpDown_octets.Controls[0].Visible = false;
        }

        private void Search_Location()
        {
            if (radioButton_lecteur.Checked)
            {
                Update_comboBox_Lecteur();
            }

            MajEtatEmplacement();
        }

        // Grise le champ inoperant, il n'y a plus qu'a le remplir.
        private void MajEtatEmplacement()
        {
            comboBox_lecteur.Enabled = radioButton_lecteur.Checked;
            textBox_location.Enabled = !radioButton_lecteur.Checked;
            button_parcourir.Enabled = !radioButton_lecteur.Checked;
        }

        private void Update_comboBox_Lecteur()
        {
            comboBox_lecteur.Items.Clear();

            foreach (var drive in DriveInfo.GetDrives())
            {
                // Les disques fixes prets seulement.
                if (drive.DriveType == DriveType.Fixed && drive.IsReady)
                {
                    comboBox_lecteur.Items.Add(drive.Name);
                }
            }

            if (comboBox_lecteur.Items.Count > 0)
            {
                comboBox_lecteur.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Raised on both check and uncheck, so the fields follow either way.
        /// </summary>
        private void radioButton_lecteur_checkedchanged(object sender, EventArgs e)
        {
            Search_Location();
        }

        private void button_parcourir_searchlocation(object sender, EventArgs e)
        {
            using (var dossier = new FolderBrowserDialog())
            {
                dossier.Description = "Sélectionner un dossier";

                if (dossier.ShowDialog() == DialogResult.OK)
                {
                    textBox_location.Text = dossier.SelectedPath;
                }
            }
        }

        // Arret a la demande : le CancellationToken fait lever une OperationCanceledException
        // a la prochaine lecture. Tout s'arrete net, sans message d'erreur.
        private void button_stop_Click(object sender, EventArgs e)
        {
            if (_cts == null) return;

            _arretDemande = true;
            _cts.Cancel();

            // This only empties what was already pending. Results still arriving are kept out by
            // the _arretDemande test in the timer and by the second clearing once the await
            // returns.
            _aAfficher.Clear();
            lock (_verrou) _tampon = new List<Resultat>();

            // ActiverChamps(true) also re-enables button_search, since it is not protected. That
            // is why it is disabled again just below. Only the finally block of the search handler
            // turns it back on, once the pool thread has really stopped.
            ActiverChamps(true);
            // ActiverChamps(true) enables both location fields, so this greys the one not in use
            // again.
            MajEtatEmplacement();
            button_stop.Enabled = false;

            // Pas de nouvelle recherche tant que le parcours en cours n'a pas fini de s'arreter.
            button_search.Enabled = false;
        }

        // Touche Echap = arreter la recherche en cours.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The _arretDemande test keeps a second Escape from stopping again while the pool
            // thread winds down.
            if (keyData == Keys.Escape && _cts != null && !_arretDemande)
            {
                button_stop_Click(this, EventArgs.Empty);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        // A la fermeture, arrete la minuteur et la recherche en cours.
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            _minuteur.Stop();
            // Cancel only asks the search to stop; the form does not wait for the pool thread.
            _cts?.Cancel();
            base.OnFormClosing(e);
        }

        /// <summary>
        /// These controls stay usable during a search: the result views to browse, the stop button,
        /// and the two labels the timer writes.
        /// </summary>
        private bool EstProtege(Control controle)
        {
            return controle == treeView_result
                || controle == dataGridView_result
                || controle == button_stop
                || controle == label_encours
                || controle == label_titleResult;
        }

        private bool ContientProtege(Control controle)
        {
            if (EstProtege(controle)) return true;  // lui-meme

            foreach (Control enfant in controle.Controls)
            {
                if (ContientProtege(enfant)) return true;  // lui ou un de ses enfants
            }
            return false;
        }

        private void ActiverChamps(bool actif)
        {
            ActiverControles(this.Controls, actif);
        }

        private void ActiverControles(Control.ControlCollection controles, bool actif)
        {
            foreach (Control c in controles)
            {
                if (EstProtege(c))  // ne jamais toucher
                    continue;

                // Disabling a container disables all its children, so a container holding a
                // protected control is never disabled itself. Instead the walk goes into it and
                // disables its other children one by one. groupBox_search holds no protected
                // control, so it is disabled whole.
                if (c.HasChildren && ContientProtege(c))  // chercher en profondeur
                    ActiverControles(c.Controls, actif);
                else
                    c.Enabled = actif;  // en dehors : normal
            }
        }

        // --- Parcours (thread de pool) ---
        // Par dossier (tailles cumulees) ou par fichier, a partir de la racine choisie.
        private void Rechercher(string racine, bool modeDossier, string motCle, long tailleMin,
            CancellationToken token)
        {
            var dossier = new DirectoryInfo(racine);

            if (modeDossier)
            {
                // Tous les sous-dossiers sont parcourus pour cumuler les tailles ;
                // seuls ceux correspondant aux criteres sont retenus.
                ParcourirDossiers(dossier, motCle, tailleMin, true, token);
            }
            else
            {
                ParcourirFichiers(dossier, motCle, tailleMin, token);
            }
        }

        // Renvoie la taille totale du dossier, sous-dossiers compris.
        private long ParcourirDossiers(DirectoryInfo dossier, string motCle, long tailleMin,
            bool estRacine, CancellationToken token)
        {
            // Checked at every folder and every file, so a stop is noticed at the next one
            // reached.
            token.ThrowIfCancellationRequested();
            SignalerEnCours(dossier.FullName);

            long taille = 0;

            // When an enumeration fails part way, the sizes counted so far are kept and the folder
            // is still judged on them. The remaining subfolders of that folder are skipped.
            try
            {
                // Les fichiers directs comptent dans leur dossier, puis dans les parents.
                foreach (FileInfo f in dossier.EnumerateFiles())
                {
                    token.ThrowIfCancellationRequested();
                    taille += f.Length;
                }

                // Chaque sous-dossier est parcouru avant de juger le dossier courant,
                // et sa taille s'ajoute a celle de son parent.
                foreach (DirectoryInfo sousdossier in dossier.EnumerateDirectories())
                {
                    // Reparse points such as junctions and symbolic links are not followed, so a
                    // link back to an ancestor cannot loop and linked data is not counted twice.
                    if ((sousdossier.Attributes & FileAttributes.ReparsePoint) != 0)
                        continue;

                    // Cancellation is not caught at any level, so it climbs out of every call. I/O
                    // and access errors stay inside the call that met them, and the parent still
                    // adds the partial size that call returns.
                    taille += ParcourirDossiers(sousdossier, motCle, tailleMin, false, token);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // dossier ou fichier inaccessible : on l'ignore
            }

            // Un dossier reste retenu s'il correspond au mot-cle facultatif,
            // ET si sa taille atteint le seuil saisi.
            if (!estRacine && Correspond(dossier.Name, motCle) && taille >= tailleMin)
                AjouterResultat(dossier.FullName, taille);

            // The size is returned even when the folder is not retained, so its parent still
            // includes it. The root itself is never a result, only what lies below it.
            return taille;
        }

        private void ParcourirFichiers(DirectoryInfo dossier, string motCle, long tailleMin,
            CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            SignalerEnCours(dossier.FullName);

            try
            {
                foreach (FileInfo f in dossier.EnumerateFiles())
                {
                    token.ThrowIfCancellationRequested();
                    // Un fichier reste retenu s'il correspond au mot-cle facultatif,
                    // ET si sa taille atteint le seuil saisi.
                    if (Correspond(f.Name, motCle) && f.Length >= tailleMin)
                        AjouterResultat(f.FullName, f.Length);
                }

                foreach (DirectoryInfo sousdossier in dossier.EnumerateDirectories())
                {
                    if ((sousdossier.Attributes & FileAttributes.ReparsePoint) != 0)  // sauter les points de montage
                        continue;

                    ParcourirFichiers(sousdossier, motCle, tailleMin, token);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // dossier ou fichier inaccessible : on l'ignore
            }
        }

        // Le mot-cle est optionnel : vide = on retient tout.
        // Sinon le nom doit le contenir, casse ignoree.
        private static bool Correspond(string nom, string motCle)
        {
            // The keyword was trimmed beforehand, so a blank or spaces-only entry matches every
            // name.
            return string.IsNullOrEmpty(motCle)
                || nom.IndexOf(motCle, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void SignalerEnCours(string chemin)
        {
            _cheminEnCours = chemin;
        }

        private void AjouterResultat(string chemin, long taille)
        {
            lock (_verrou)
            {
                _tampon.Add(new Resultat(chemin, taille));
            }
        }

        /// <summary>
        /// The list is swapped under the lock rather than copied. The pool thread never adds to the
        /// list being read, and the lock is held only for the swap.
        /// </summary>
        private List<Resultat> PrendreTampon()
        {
            lock (_verrou)
            {
                var pris = _tampon;
                _tampon = new List<Resultat>();
                return pris;
            }
        }

        // --- Affichage (thread UI), dans la limite du budget ---
        // Tant qu'un parcours tourne, le libelle affiche le dossier en cours. Une fois le
        // parcours termine, les resultats restants sont affiches puis la recherche se termine.
        private void minuteur_Tick(object sender, EventArgs e)
        {
            if (_enCours)
            {
                label_encours.Text = _arretDemande ? "Arrêt en cours..." : _cheminEnCours;
            }
            else if (_rechercheTerminee && _aAfficher.Count > 0)
            {
                // Le parcours a deja tout livre, mais la minuteur a encore des resultats a afficher.
                label_encours.Text = "Affichage des résultats...";
            }

            // Le tampon est alimente par un thread de parcours, il faut le lire en prenant le verrou
            List<Resultat> nouveaux = PrendreTampon();

            // Une fois arrete, plus un seul resultat ne doit s'afficher, meme s'il est encore
            // dans le tampon.
            if (!_arretDemande)
            {
                foreach (var r in nouveaux)
                {
                    _aAfficher.Enqueue(r);
                }
            }

            if (_aAfficher.Count > 0)
            {
                // Le temps est compte, pas le nombre de resultats : la file ne grossit pas
                // indefiniment quand les ajouts vont plus vite que l'affichage.
                // Les resultats gardent leur ordre de decouverte, le tri rearrange tout a la fin.
                var mesure = Stopwatch.StartNew();

                // Un seul redessin de l'arbre pour tout le lot.
                treeView_result.BeginUpdate();
                // The test runs before each item, so each tick shows at least one result. 40 ms of
                // the 100 ms interval leaves the rest for input and painting.
                while (_aAfficher.Count > 0 && mesure.ElapsedMilliseconds < BudgetMs)
                {
                    var r = _aAfficher.Dequeue();
                    // Builds the node and its missing parents before the row is added, so a click
                    // on the row finds the node in _noeuds.
                    ObtenirNoeud(r.Chemin);
                    _resultats.Add(r);
                }
                treeView_result.EndUpdate();

                // The row count is set once per tick, not per result. The grid then asks for the
                // new rows on demand.
                dataGridView_result.RowCount = _resultats.Count;
                label_titleResult.Text = "Nombre de résultat : " + dataGridView_result.RowCount;
            }
            else if (_rechercheTerminee)
            {
                // Parcours fini et file videe : la recherche est terminee.
                Terminer();
            }
        }

        private void Terminer()
        {
            // The timer is stopped first so no later tick calls Terminer a second time. The next
            // search restarts it.
            _minuteur.Stop();

            // Le tri n'est applique qu'une fois, a la fin, et non a chaque resultat.
            AppliquerTri();

            // Le premier noeud de l'arbre est developpe.
            if (treeView_result.Nodes.Count > 0)
                treeView_result.Nodes[0].Expand();

            label_titleResult.Text = "Nombre de résultat : " + dataGridView_result.RowCount;
            label_encours.Text = "Terminé";

            ActiverChamps(true);
            MajEtatEmplacement();
            button_stop.Enabled = false;
        }

        // Mode virtuel : la grille demande ligne par ligne ce qu'il y a a montrer.
        private void dataGridView_result_CellValueNeeded(object sender,
            DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _resultats.Count) return;

            Resultat resultat = _resultats[e.RowIndex];

            if (e.ColumnIndex == 0)
                e.Value = resultat.Chemin;
            else if (e.ColumnIndex == 1)
                e.Value = resultat.Taille;
        }

        // Clic sur une ligne : l'element est selectionne et rendu visible dans l'arbre.
        // La branche du clic precedent est repliee.
        private void dataGridView_result_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _resultats.Count) return;

            // Uses the same normalised key as ObtenirNoeud. A row without a node is ignored.
            if (!_noeuds.TryGetValue(Normaliser(_resultats[e.RowIndex].Chemin),
                out TreeNode noeud)) return;

            // Curseur d'attente le temps de deplier l'arbre.
            Cursor curseurInitial = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Un seul redessin pour le pliage comme pour le depliage.
            treeView_result.BeginUpdate();
            try
            {
                ReplierBranchePrecedente(noeud);
                treeView_result.SelectedNode = noeud;
                noeud.EnsureVisible();
                _dernierNoeudClique = noeud;
            }
            finally
            {
                treeView_result.EndUpdate();
                Cursor.Current = curseurInitial;
            }
        }

        // Replie la branche du clic precedent, hors de ce qu'elle partage avec le nouveau noeud.
        private void ReplierBranchePrecedente(TreeNode nouveau)
        {
            if (_dernierNoeudClique == null) return;

            var commun = new HashSet<TreeNode>();
            for (TreeNode n = nouveau; n != null; n = n.Parent) commun.Add(n);

            TreeNode branche = null;
            // Walks up from the previous node until it reaches an ancestor shared with the new
            // one, keeping the highest unshared node. Example: previous C:\a\b\c, new C:\a\d. Here
            // c and b are not shared but a is, so b is collapsed and a stays open.
            for (TreeNode n = _dernierNoeudClique; n != null && !commun.Contains(n); n = n.Parent)
                branche = n;

            branche?.Collapse();
        }

        // Clic droit : selectionner la ligne visee, pour que l'action sache laquelle.
        private void dataGridView_result_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0
                && e.RowIndex < _resultats.Count && e.ColumnIndex >= 0)
            {
                // The context menu acts on CurrentCell, so a right click must first move it to the
                // row under the mouse.
                dataGridView_result.CurrentCell = dataGridView_result[e.ColumnIndex, e.RowIndex];
            }
        }

        // Le menu n'apparait que sur une vraie ligne, pas dans le vide en dessous.
        private void dataGridView_result_RowContextMenuStripNeeded(object sender,
            DataGridViewRowContextMenuStripNeededEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < _resultats.Count)
                e.ContextMenuStrip = _menuResultat;
        }

        // Ouvre le dossier dans l'Explorateur Windows. Toujours le dossier : pour un
        // fichier, l'Explorateur le surligne dans son dossier, au lieu de le lancer.
        private void menuOuvrirDossier_Click(object sender, EventArgs e)
        {
            DataGridViewCell cellule = dataGridView_result.CurrentCell;
            if (cellule == null || cellule.RowIndex < 0
                || cellule.RowIndex >= _resultats.Count) return;

            string chemin = _resultats[cellule.RowIndex].Chemin;

            try
            {
                // With /select, the parent folder opens with the file highlighted. The quotes keep
                // a path with spaces as one argument.
                if (File.Exists(chemin))
                    Process.Start("explorer.exe", "/select,\"" + chemin + "\"");
                else if (Directory.Exists(chemin))
                    Process.Start("explorer.exe", "\"" + chemin + "\"");
                else
                    MessageBox.Show("Cet élément n'existe plus (ou son chemin dépasse 260 "
                        + "caractères) :\n" + chemin, "Explorateur Windows",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Clic sur un en-tete : trie sur cette colonne ; un nouveau clic inverse le sens.
        private void dataGridView_result_ColumnHeaderMouseClick(object sender,
            DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == _colonneTri)
                _triCroissant = !_triCroissant;
            else
            {
                _colonneTri = e.ColumnIndex;
                _triCroissant = true;
            }

            AppliquerTri();
        }

        // Trie les resultats : Chemin (Ordinal, insensible a la casse) ou Taille (octets).
        // Appelee au clic sur un en-tete et au "Terminer".
        private void AppliquerTri()
        {
            if (_colonneTri < 0 || _colonneTri > 1
                || _colonneTri >= dataGridView_result.Columns.Count)
                return;

            int sens = _triCroissant ? 1 : -1;
            // List.Sort is not stable, so equal paths or sizes may change order from one sort to
            // the next.
            if (_colonneTri == 0)
                _resultats.Sort((a, b) => sens * string.Compare(a.Chemin, b.Chemin, StringComparison.OrdinalIgnoreCase));
            else
                _resultats.Sort((a, b) => sens * a.Taille.CompareTo(b.Taille));

            foreach (DataGridViewColumn colonne in dataGridView_result.Columns)
                colonne.HeaderCell.SortGlyphDirection = SortOrder.None;
            dataGridView_result.Columns[_colonneTri].HeaderCell.SortGlyphDirection =
                _triCroissant ? SortOrder.Ascending : SortOrder.Descending;
            // Repainting makes the grid read every visible cell again through CellValueNeeded, now
            // in sorted order.
            dataGridView_result.Invalidate();
        }

        // Retrouve le noeud d'un chemin, en bâtissant ses dossiers parents au passage :
        // pendant le parcours, un resultat est souvent au fond d'une branche jamais retenue.
        private TreeNode ObtenirNoeud(string chemin)
        {
            // Example with root C:\Users and result C:\Users\a\b.txt. C:\Users\a is missing, so
            // the call recurses to C:\Users, which matches the root and becomes a top node
            // labelled with the full root path. Then a is added under it, and b.txt under a. Later
            // results reuse these nodes through _noeuds.
            string cle = Normaliser(chemin);

            if (_noeuds.TryGetValue(cle, out TreeNode existant))
                return existant;

            // For a drive root, _racine C:\ normalises to C:, which is also what DossierParent
            // returns for C:\x. So everything on the drive hangs under the one root node.
            bool estRacine = cle.Equals(Normaliser(_racine), StringComparison.OrdinalIgnoreCase);
            string parent = DossierParent(chemin);

            // A path with no parent that is not the root becomes its own top node, labelled with
            // its full path.
            TreeNode noeud = estRacine || parent == null
                ? treeView_result.Nodes.Add(estRacine ? _racine : chemin)
                : ObtenirNoeud(parent).Nodes.Add(NomElement(chemin));

            noeud.Tag = chemin;
            _noeuds[cle] = noeud;
            return noeud;
        }

        // "C:\Users\" et "C:\Users" designent le meme dossier.
        private static string Normaliser(string chemin)
        {
            // Example: C:\Users\ becomes C:\Users, and C:\ becomes C:. Every _noeuds key goes
            // through this, so every lookup must too.
            return chemin.TrimEnd(Separateurs);
        }

        // Null pour "C:" ou pour une racine seule.
        private static string DossierParent(string chemin)
        {
            string norme = Normaliser(chemin);
            int coupure = norme.LastIndexOfAny(Separateurs);

            // A value of 0 or less means no separator, or only a leading one. Example: C: gives
            // null, C:\Users gives C:.
            if (coupure <= 0) return null;
            return norme.Substring(0, coupure);
        }

        private static string NomElement(string chemin)
        {
            string norme = Normaliser(chemin);
            int coupure = norme.LastIndexOfAny(Separateurs);

            // Example: C:\Users\a gives a. A path with no separator is returned whole.
            return coupure < 0 ? norme : norme.Substring(coupure + 1);
        }

        // Chemin + taille d'un dossier ou d'un fichier retenu.
        private class Resultat
        {
            public string Chemin;
            public long Taille;

            public Resultat(string chemin, long taille)
            {
                Chemin = chemin;
                Taille = taille;
            }
        }
    }
}
