namespace ZensaZa
{
    partial class ProcessManagementResponsable
    {
        /// <summary>
        ///  Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Nettoyage des ressources utilisées.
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
        ///  Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        ///  le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessManagementResponsable));
            this.tabs_responsable = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.bt_carte_acces_existante = new System.Windows.Forms.Button();
            this.bt_mot_de_passe = new System.Windows.Forms.Button();
            this.bt_carte = new System.Windows.Forms.Button();
            this.lst_users = new System.Windows.Forms.DataGridView();
            this.col_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_firstname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_email = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_actif = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.col_validateur = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.col_responsable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.col_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.bt_system_common_folder = new System.Windows.Forms.Button();
            this.lab_dossier_commun = new System.Windows.Forms.Label();
            this.tabs_responsable.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lst_users)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabs_responsable
            // 
            this.tabs_responsable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabs_responsable.Controls.Add(this.tabPage1);
            this.tabs_responsable.Controls.Add(this.tabPage2);
            this.tabs_responsable.Controls.Add(this.tabPage3);
            this.tabs_responsable.Location = new System.Drawing.Point(2, 2);
            this.tabs_responsable.Name = "tabs_responsable";
            this.tabs_responsable.SelectedIndex = 0;
            this.tabs_responsable.Size = new System.Drawing.Size(948, 597);
            this.tabs_responsable.TabIndex = 0;
            this.tabs_responsable.SelectedIndexChanged += new System.EventHandler(this.tabs_responsable_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(940, 569);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Gestion des processus";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.bt_carte_acces_existante);
            this.tabPage2.Controls.Add(this.bt_mot_de_passe);
            this.tabPage2.Controls.Add(this.bt_carte);
            this.tabPage2.Controls.Add(this.lst_users);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(940, 569);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Gestion des utilisateurs de la pharmacie";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // bt_carte_acces_existante
            // 
            this.bt_carte_acces_existante.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bt_carte_acces_existante.Image = global::ZensaZa.Properties.Resources.card;
            this.bt_carte_acces_existante.Location = new System.Drawing.Point(674, 540);
            this.bt_carte_acces_existante.Name = "bt_carte_acces_existante";
            this.bt_carte_acces_existante.Size = new System.Drawing.Size(248, 23);
            this.bt_carte_acces_existante.TabIndex = 3;
            this.bt_carte_acces_existante.Text = "Attribuer une carte d\'accès existante";
            this.bt_carte_acces_existante.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.bt_carte_acces_existante.UseVisualStyleBackColor = true;
            this.bt_carte_acces_existante.Click += new System.EventHandler(this.bt_carte_acces_existante_Click);
            // 
            // bt_mot_de_passe
            // 
            this.bt_mot_de_passe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bt_mot_de_passe.Image = global::ZensaZa.Properties.Resources._lock;
            this.bt_mot_de_passe.Location = new System.Drawing.Point(221, 539);
            this.bt_mot_de_passe.Name = "bt_mot_de_passe";
            this.bt_mot_de_passe.Size = new System.Drawing.Size(232, 23);
            this.bt_mot_de_passe.TabIndex = 2;
            this.bt_mot_de_passe.Text = "Envoyer un mot de passe temporaire";
            this.bt_mot_de_passe.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.bt_mot_de_passe.UseVisualStyleBackColor = true;
            this.bt_mot_de_passe.Click += new System.EventHandler(this.bt_mot_de_passe_Click);
            // 
            // bt_carte
            // 
            this.bt_carte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bt_carte.Image = global::ZensaZa.Properties.Resources.card;
            this.bt_carte.Location = new System.Drawing.Point(6, 539);
            this.bt_carte.Name = "bt_carte";
            this.bt_carte.Size = new System.Drawing.Size(194, 23);
            this.bt_carte.TabIndex = 1;
            this.bt_carte.Text = "Envoyer la carte d\'accès";
            this.bt_carte.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.bt_carte.UseVisualStyleBackColor = true;
            this.bt_carte.Click += new System.EventHandler(this.bt_carte_Click);
            // 
            // lst_users
            // 
            this.lst_users.AllowUserToDeleteRows = false;
            this.lst_users.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lst_users.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.lst_users.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_name,
            this.col_firstname,
            this.col_email,
            this.col_actif,
            this.col_validateur,
            this.col_responsable,
            this.col_id});
            // Set after the columns: under Mono, sizing while they are added reads cells the new row lacks yet.
            this.lst_users.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.lst_users.Location = new System.Drawing.Point(6, 6);
            this.lst_users.Name = "lst_users";
            this.lst_users.RowTemplate.Height = 25;
            this.lst_users.Size = new System.Drawing.Size(916, 527);
            this.lst_users.TabIndex = 0;
            this.lst_users.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.lst_users_CellValidated);
            // 
            // col_name
            // 
            this.col_name.HeaderText = "Nom";
            this.col_name.Name = "col_name";
            this.col_name.Width = 59;
            // 
            // col_firstname
            // 
            this.col_firstname.HeaderText = "Prénom";
            this.col_firstname.Name = "col_firstname";
            this.col_firstname.Width = 74;
            // 
            // col_email
            // 
            this.col_email.HeaderText = "Email";
            this.col_email.Name = "col_email";
            this.col_email.Width = 61;
            // 
            // col_actif
            // 
            this.col_actif.HeaderText = "Actif";
            this.col_actif.Name = "col_actif";
            this.col_actif.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.col_actif.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.col_actif.Width = 57;
            // 
            // col_validateur
            // 
            this.col_validateur.HeaderText = "Validateur";
            this.col_validateur.Name = "col_validateur";
            this.col_validateur.Width = 65;
            // 
            // col_responsable
            // 
            this.col_responsable.HeaderText = "Responsable";
            this.col_responsable.Name = "col_responsable";
            this.col_responsable.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.col_responsable.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.col_responsable.Width = 98;
            // 
            // col_id
            // 
            this.col_id.HeaderText = "id";
            this.col_id.Name = "col_id";
            this.col_id.ReadOnly = true;
            this.col_id.Visible = false;
            this.col_id.Width = 42;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.lab_dossier_commun);
            this.tabPage3.Controls.Add(this.bt_system_common_folder);
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(940, 569);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Système";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // bt_system_common_folder
            // 
            this.bt_system_common_folder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bt_system_common_folder.Image = ((System.Drawing.Image)(resources.GetObject("bt_system_common_folder.Image")));
            this.bt_system_common_folder.Location = new System.Drawing.Point(15, 24);
            this.bt_system_common_folder.Name = "bt_system_common_folder";
            this.bt_system_common_folder.Size = new System.Drawing.Size(232, 23);
            this.bt_system_common_folder.TabIndex = 3;
            this.bt_system_common_folder.Text = "Changer le dossier commun ...";
            this.bt_system_common_folder.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.bt_system_common_folder.UseVisualStyleBackColor = true;
            this.bt_system_common_folder.Click += new System.EventHandler(this.bt_system_common_folder_Click);
            // 
            // lab_dossier_commun
            // 
            this.lab_dossier_commun.AutoSize = true;
            this.lab_dossier_commun.Location = new System.Drawing.Point(252, 27);
            this.lab_dossier_commun.Name = "lab_dossier_commun";
            this.lab_dossier_commun.Size = new System.Drawing.Size(38, 15);
            this.lab_dossier_commun.TabIndex = 4;
            this.lab_dossier_commun.Text = "label1";
            // 
            // ProcessManagementResponsable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(952, 600);
            this.Controls.Add(this.tabs_responsable);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ProcessManagementResponsable";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ProcessManagementResponsable";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProcessManagementResponsable_FormClosing);
            this.tabs_responsable.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lst_users)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabs_responsable;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.DataGridView lst_users;
        private System.Windows.Forms.Button bt_mot_de_passe;
        private System.Windows.Forms.Button bt_carte;
        private System.Windows.Forms.Button bt_carte_acces_existante;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_firstname;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_email;
        private System.Windows.Forms.DataGridViewCheckBoxColumn col_actif;
        private System.Windows.Forms.DataGridViewCheckBoxColumn col_validateur;
        private System.Windows.Forms.DataGridViewCheckBoxColumn col_responsable;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_id;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button bt_system_common_folder;
        private System.Windows.Forms.Label lab_dossier_commun;
    }
}
