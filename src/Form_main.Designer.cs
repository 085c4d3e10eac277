using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZalvaTro
{
    partial class Form_main
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.button_stop = new System.Windows.Forms.Button();
            this.button_search = new System.Windows.Forms.Button();
            this.groupBox_search = new System.Windows.Forms.GroupBox();
            this.label_rechercheMotclé = new System.Windows.Forms.Label();
            this.groupBox_taille = new System.Windows.Forms.GroupBox();
            this.radioButton_dossier = new System.Windows.Forms.RadioButton();
            this.radioButton_fichier = new System.Windows.Forms.RadioButton();
            this.textBox_motclé = new System.Windows.Forms.TextBox();
            this.button_parcourir = new System.Windows.Forms.Button();
            this.textBox_location = new System.Windows.Forms.TextBox();
            this.comboBox_lecteur = new System.Windows.Forms.ComboBox();
            this.radioButton_location = new System.Windows.Forms.RadioButton();
            this.radioButton_lecteur = new System.Windows.Forms.RadioButton();
            this.treeView_result = new System.Windows.Forms.TreeView();
            this.dataGridView_result = new System.Windows.Forms.DataGridView();
            this.locate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sizeLocate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label_titleResult = new System.Windows.Forms.Label();
            this.label_encours = new System.Windows.Forms.Label();
            this.label_apartir = new System.Windows.Forms.Label();
            this.numericUpDown_octets = new System.Windows.Forms.NumericUpDown();
            this.groupBox_search.SuspendLayout();
            this.groupBox_taille.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_result)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_octets)).BeginInit();
            this.SuspendLayout();
            // 
            // button_stop
            // 
            this.button_stop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_stop.BackColor = System.Drawing.Color.Red;
            this.button_stop.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.button_stop.Location = new System.Drawing.Point(2, 611);
            this.button_stop.Name = "button_stop";
            this.button_stop.Size = new System.Drawing.Size(75, 23);
            this.button_stop.TabIndex = 0;
            this.button_stop.Text = " Arrêter";
            this.button_stop.UseVisualStyleBackColor = false;
            this.button_stop.Click += new System.EventHandler(this.button_stop_Click);
            // 
            // button_search
            // 
            this.button_search.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_search.BackColor = System.Drawing.Color.SeaGreen;
            this.button_search.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.button_search.Location = new System.Drawing.Point(665, 611);
            this.button_search.Name = "button_search";
            this.button_search.Size = new System.Drawing.Size(133, 23);
            this.button_search.TabIndex = 1;
            this.button_search.Text = " Lancer la rechercher";
            this.button_search.UseVisualStyleBackColor = false;
            this.button_search.Click += new System.EventHandler(this.button_search_Click);
            // 
            // groupBox_search
            // 
            this.groupBox_search.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_search.Controls.Add(this.numericUpDown_octets);
            this.groupBox_search.Controls.Add(this.label_apartir);
            this.groupBox_search.Controls.Add(this.label_rechercheMotclé);
            this.groupBox_search.Controls.Add(this.groupBox_taille);
            this.groupBox_search.Controls.Add(this.textBox_motclé);
            this.groupBox_search.Controls.Add(this.button_parcourir);
            this.groupBox_search.Controls.Add(this.textBox_location);
            this.groupBox_search.Controls.Add(this.comboBox_lecteur);
            this.groupBox_search.Controls.Add(this.radioButton_location);
            this.groupBox_search.Controls.Add(this.radioButton_lecteur);
            this.groupBox_search.Location = new System.Drawing.Point(2, 3);
            this.groupBox_search.Name = "groupBox_search";
            this.groupBox_search.Size = new System.Drawing.Size(796, 109);
            this.groupBox_search.TabIndex = 2;
            this.groupBox_search.TabStop = false;
            this.groupBox_search.Text = "Recherche";
            // 
            // label_rechercheMotclé
            // 
            this.label_rechercheMotclé.AutoSize = true;
            this.label_rechercheMotclé.Location = new System.Drawing.Point(20, 76);
            this.label_rechercheMotclé.Name = "label_rechercheMotclé";
            this.label_rechercheMotclé.Size = new System.Drawing.Size(124, 13);
            this.label_rechercheMotclé.TabIndex = 8;
            this.label_rechercheMotclé.Text = "Recherche par mot-clé : ";
            // 
            // groupBox_taille
            // 
            this.groupBox_taille.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_taille.Controls.Add(this.radioButton_dossier);
            this.groupBox_taille.Controls.Add(this.radioButton_fichier);
            this.groupBox_taille.Location = new System.Drawing.Point(647, 54);
            this.groupBox_taille.Name = "groupBox_taille";
            this.groupBox_taille.Size = new System.Drawing.Size(140, 46);
            this.groupBox_taille.TabIndex = 11;
            this.groupBox_taille.TabStop = false;
            this.groupBox_taille.Text = "Taille par : ";
            // 
            // radioButton_dossier
            // 
            this.radioButton_dossier.AutoSize = true;
            this.radioButton_dossier.Location = new System.Drawing.Point(14, 18);
            this.radioButton_dossier.Name = "radioButton_dossier";
            this.radioButton_dossier.Size = new System.Drawing.Size(60, 17);
            this.radioButton_dossier.TabIndex = 11;
            this.radioButton_dossier.TabStop = true;
            this.radioButton_dossier.Text = "Dossier";
            this.radioButton_dossier.UseVisualStyleBackColor = true;
            // 
            // radioButton_fichier
            // 
            this.radioButton_fichier.AutoSize = true;
            this.radioButton_fichier.Location = new System.Drawing.Point(76, 19);
            this.radioButton_fichier.Name = "radioButton_fichier";
            this.radioButton_fichier.Size = new System.Drawing.Size(56, 17);
            this.radioButton_fichier.TabIndex = 10;
            this.radioButton_fichier.TabStop = true;
            this.radioButton_fichier.Text = "Fichier";
            this.radioButton_fichier.UseVisualStyleBackColor = true;
            // 
            // textBox_motclé
            // 
            this.textBox_motclé.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_motclé.Location = new System.Drawing.Point(150, 72);
            this.textBox_motclé.Name = "textBox_motclé";
            this.textBox_motclé.Size = new System.Drawing.Size(255, 20);
            this.textBox_motclé.TabIndex = 3;
            // 
            // button_parcourir
            // 
            this.button_parcourir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_parcourir.BackColor = System.Drawing.Color.RoyalBlue;
            this.button_parcourir.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.button_parcourir.Location = new System.Drawing.Point(742, 26);
            this.button_parcourir.Name = "button_parcourir";
            this.button_parcourir.Size = new System.Drawing.Size(48, 23);
            this.button_parcourir.TabIndex = 7;
            this.button_parcourir.Text = "...";
            this.button_parcourir.UseVisualStyleBackColor = false;
            this.button_parcourir.Click += new System.EventHandler(this.button_parcourir_searchlocation);
            // 
            // textBox_location
            // 
            this.textBox_location.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_location.Location = new System.Drawing.Point(386, 28);
            this.textBox_location.Name = "textBox_location";
            this.textBox_location.Size = new System.Drawing.Size(350, 20);
            this.textBox_location.TabIndex = 6;
            // 
            // comboBox_lecteur
            // 
            this.comboBox_lecteur.Enabled = false;
            this.comboBox_lecteur.FormattingEnabled = true;
            this.comboBox_lecteur.Location = new System.Drawing.Point(90, 28);
            this.comboBox_lecteur.Name = "comboBox_lecteur";
            this.comboBox_lecteur.Size = new System.Drawing.Size(185, 21);
            this.comboBox_lecteur.TabIndex = 5;
            // 
            // radioButton_location
            // 
            this.radioButton_location.AutoSize = true;
            this.radioButton_location.Location = new System.Drawing.Point(291, 29);
            this.radioButton_location.Name = "radioButton_location";
            this.radioButton_location.Size = new System.Drawing.Size(89, 17);
            this.radioButton_location.TabIndex = 4;
            this.radioButton_location.TabStop = true;
            this.radioButton_location.Text = "Emplacement";
            this.radioButton_location.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.radioButton_location.UseVisualStyleBackColor = true;
            // 
            // radioButton_lecteur
            // 
            this.radioButton_lecteur.AutoSize = true;
            this.radioButton_lecteur.Location = new System.Drawing.Point(23, 29);
            this.radioButton_lecteur.Name = "radioButton_lecteur";
            this.radioButton_lecteur.Size = new System.Drawing.Size(61, 17);
            this.radioButton_lecteur.TabIndex = 3;
            this.radioButton_lecteur.TabStop = true;
            this.radioButton_lecteur.Text = "Lecteur";
            this.radioButton_lecteur.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.radioButton_lecteur.UseVisualStyleBackColor = true;
            this.radioButton_lecteur.CheckedChanged += new System.EventHandler(this.radioButton_lecteur_checkedchanged);
            // 
            // treeView_result
            // 
            this.treeView_result.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.treeView_result.Location = new System.Drawing.Point(2, 118);
            this.treeView_result.Name = "treeView_result";
            this.treeView_result.Size = new System.Drawing.Size(403, 487);
            this.treeView_result.TabIndex = 3;
            // 
            // dataGridView_result
            // 
            this.dataGridView_result.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView_result.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_result.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.locate,
            this.sizeLocate});
            this.dataGridView_result.Location = new System.Drawing.Point(411, 134);
            this.dataGridView_result.Name = "dataGridView_result";
            this.dataGridView_result.RowHeadersWidth = 51;
            this.dataGridView_result.Size = new System.Drawing.Size(387, 471);
            this.dataGridView_result.TabIndex = 4;
            // 
            // locate
            // 
            this.locate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.locate.HeaderText = "Chemin";
            this.locate.MinimumWidth = 6;
            this.locate.Name = "locate";
            this.locate.ReadOnly = true;
            // 
            // sizeLocate
            // 
            this.sizeLocate.HeaderText = "Espace (octets)";
            this.sizeLocate.MinimumWidth = 6;
            this.sizeLocate.Name = "sizeLocate";
            this.sizeLocate.ReadOnly = true;
            this.sizeLocate.Width = 125;
            // 
            // label_titleResult
            // 
            this.label_titleResult.AutoSize = true;
            this.label_titleResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_titleResult.Location = new System.Drawing.Point(411, 118);
            this.label_titleResult.Name = "label_titleResult";
            this.label_titleResult.Size = new System.Drawing.Size(126, 13);
            this.label_titleResult.TabIndex = 6;
            this.label_titleResult.Text = "Nombre de résultat : ";
            // 
            // label_encours
            // 
            this.label_encours.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label_encours.AutoSize = true;
            this.label_encours.Location = new System.Drawing.Point(111, 616);
            this.label_encours.Name = "label_encours";
            this.label_encours.Size = new System.Drawing.Size(0, 13);
            this.label_encours.TabIndex = 7;
            // 
            // label_apartir
            // 
            this.label_apartir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label_apartir.AutoSize = true;
            this.label_apartir.Location = new System.Drawing.Point(411, 76);
            this.label_apartir.Name = "label_apartir";
            this.label_apartir.Size = new System.Drawing.Size(104, 13);
            this.label_apartir.TabIndex = 13;
            this.label_apartir.Text = "A partir de x octets : ";
            // 
            // numericUpDown_octets
            // 
            this.numericUpDown_octets.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDown_octets.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.numericUpDown_octets.Increment = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numericUpDown_octets.InterceptArrowKeys = false;
            this.numericUpDown_octets.Location = new System.Drawing.Point(521, 73);
            this.numericUpDown_octets.Maximum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            0});
            this.numericUpDown_octets.Name = "numericUpDown_octets";
            this.numericUpDown_octets.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown_octets.TabIndex = 14;
            // 
            // Form_main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 636);
            this.Controls.Add(this.label_encours);
            this.Controls.Add(this.label_titleResult);
            this.Controls.Add(this.dataGridView_result);
            this.Controls.Add(this.treeView_result);
            this.Controls.Add(this.groupBox_search);
            this.Controls.Add(this.button_search);
            this.Controls.Add(this.button_stop);
            this.Name = "Form_main";
            this.Text = "ELVATIA - Rechercher dossiers et fichiers";
            this.groupBox_search.ResumeLayout(false);
            this.groupBox_search.PerformLayout();
            this.groupBox_taille.ResumeLayout(false);
            this.groupBox_taille.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_result)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_octets)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Button button_stop;
        private Button button_search;
        private GroupBox groupBox_search;
        private RadioButton radioButton_lecteur;
        private RadioButton radioButton_location;
        private ComboBox comboBox_lecteur;
        private TextBox textBox_location;
        private Button button_parcourir;
        private TextBox textBox_motclé;
        private TreeView treeView_result;
        private DataGridView dataGridView_result;
        private DataGridViewTextBoxColumn locate;
        private DataGridViewTextBoxColumn sizeLocate;
        private Label label_titleResult;
        private Label label_encours;
        private GroupBox groupBox_taille;
        private RadioButton radioButton_fichier;
        private RadioButton radioButton_dossier;
        private Label label_rechercheMotclé;
        private Label label_apartir;
        private NumericUpDown numericUpDown_octets;

        #endregion
    }
}
