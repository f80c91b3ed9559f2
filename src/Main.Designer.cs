namespace ZensaZa
{
    partial class Main
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.cb_categories = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cb_produits = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tb_nom_client = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tb_prenom_client = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tb_naissance_client = new System.Windows.Forms.MaskedTextBox();
            this.lab_nom_produit = new System.Windows.Forms.Label();
            this.pan_process = new System.Windows.Forms.Panel();
            this.rad_male = new System.Windows.Forms.RadioButton();
            this.rad_female = new System.Windows.Forms.RadioButton();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.pic_produit = new System.Windows.Forms.PictureBox();
            this.bt_print = new System.Windows.Forms.Button();
            this.pan_steps = new System.Windows.Forms.SplitContainer();
            this.tb_validateur_carte = new System.Windows.Forms.MaskedTextBox();
            this.lab_validateur_mdp = new System.Windows.Forms.Label();
            this.lab_validateur_nom = new System.Windows.Forms.Label();
            this.tb_validateur_email = new System.Windows.Forms.TextBox();
            this.tb_erreur = new System.Windows.Forms.RichTextBox();
            this.pan_process.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_produit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pan_steps)).BeginInit();
            this.pan_steps.Panel1.SuspendLayout();
            this.pan_steps.Panel2.SuspendLayout();
            this.pan_steps.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label2.Location = new System.Drawing.Point(13, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 20);
            this.label2.TabIndex = 1;
            this.label2.Text = "Catégorie";
            // 
            // cb_categories
            // 
            this.cb_categories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_categories.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cb_categories.FormattingEnabled = true;
            this.cb_categories.Items.AddRange(new object[] {
            "",
            "B-",
            "B+",
            "netCare"});
            this.cb_categories.Location = new System.Drawing.Point(93, 11);
            this.cb_categories.Name = "cb_categories";
            this.cb_categories.Size = new System.Drawing.Size(121, 28);
            this.cb_categories.TabIndex = 1;
            this.cb_categories.SelectedIndexChanged += new System.EventHandler(this.cb_categories_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label3.Location = new System.Drawing.Point(265, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 20);
            this.label3.TabIndex = 3;
            this.label3.Text = "Produit";
            // 
            // cb_produits
            // 
            this.cb_produits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_produits.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cb_produits.FormattingEnabled = true;
            this.cb_produits.Location = new System.Drawing.Point(328, 11);
            this.cb_produits.Name = "cb_produits";
            this.cb_produits.Size = new System.Drawing.Size(370, 28);
            this.cb_produits.TabIndex = 2;
            this.cb_produits.SelectedIndexChanged += new System.EventHandler(this.cb_produits_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label5.Location = new System.Drawing.Point(3, 41);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(121, 20);
            this.label5.TabIndex = 6;
            this.label5.Text = "Prénom du client";
            // 
            // tb_nom_client
            // 
            this.tb_nom_client.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.tb_nom_client.Location = new System.Drawing.Point(122, 4);
            this.tb_nom_client.Name = "tb_nom_client";
            this.tb_nom_client.Size = new System.Drawing.Size(308, 27);
            this.tb_nom_client.TabIndex = 3;
            this.tb_nom_client.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tb_nom_client_KeyUp);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label4.Location = new System.Drawing.Point(3, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(103, 20);
            this.label4.TabIndex = 5;
            this.label4.Text = "Nom du client";
            // 
            // tb_prenom_client
            // 
            this.tb_prenom_client.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.tb_prenom_client.Location = new System.Drawing.Point(122, 38);
            this.tb_prenom_client.Name = "tb_prenom_client";
            this.tb_prenom_client.Size = new System.Drawing.Size(187, 27);
            this.tb_prenom_client.TabIndex = 4;
            this.tb_prenom_client.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tb_prenom_client_KeyUp);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label6.Location = new System.Drawing.Point(348, 38);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(75, 20);
            this.label6.TabIndex = 9;
            this.label6.Text = "Naissance";
            // 
            // tb_naissance_client
            // 
            this.tb_naissance_client.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.tb_naissance_client.Location = new System.Drawing.Point(429, 37);
            this.tb_naissance_client.Mask = "00.00.0000";
            this.tb_naissance_client.Name = "tb_naissance_client";
            this.tb_naissance_client.Size = new System.Drawing.Size(92, 27);
            this.tb_naissance_client.TabIndex = 5;
            this.tb_naissance_client.ValidatingType = typeof(System.DateTime);
            this.tb_naissance_client.TextChanged += new System.EventHandler(this.tb_naissance_client_TextChanged);
            this.tb_naissance_client.Enter += new System.EventHandler(this.tb_naissance_client_Enter);
            // 
            // lab_nom_produit
            // 
            this.lab_nom_produit.AutoSize = true;
            this.lab_nom_produit.Font = new System.Drawing.Font("Segoe UI", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lab_nom_produit.Location = new System.Drawing.Point(7, 67);
            this.lab_nom_produit.Name = "lab_nom_produit";
            this.lab_nom_produit.Size = new System.Drawing.Size(145, 37);
            this.lab_nom_produit.TabIndex = 11;
            this.lab_nom_produit.Text = "Troplexile";
            // 
            // pan_process
            // 
            this.pan_process.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pan_process.AutoScroll = true;
            this.pan_process.Controls.Add(this.rad_male);
            this.pan_process.Controls.Add(this.rad_female);
            this.pan_process.Controls.Add(this.richTextBox1);
            this.pan_process.Controls.Add(this.pic_produit);
            this.pan_process.Controls.Add(this.bt_print);
            this.pan_process.Controls.Add(this.pan_steps);
            this.pan_process.Controls.Add(this.lab_nom_produit);
            this.pan_process.Controls.Add(this.tb_naissance_client);
            this.pan_process.Controls.Add(this.label6);
            this.pan_process.Controls.Add(this.tb_prenom_client);
            this.pan_process.Controls.Add(this.label4);
            this.pan_process.Controls.Add(this.tb_nom_client);
            this.pan_process.Controls.Add(this.label5);
            this.pan_process.Location = new System.Drawing.Point(2, 57);
            this.pan_process.Name = "pan_process";
            this.pan_process.Size = new System.Drawing.Size(779, 502);
            this.pan_process.TabIndex = 8;
            this.pan_process.Visible = false;
            // 
            // rad_male
            // 
            this.rad_male.AutoSize = true;
            this.rad_male.Location = new System.Drawing.Point(540, 9);
            this.rad_male.Name = "rad_male";
            this.rad_male.Size = new System.Drawing.Size(69, 19);
            this.rad_male.TabIndex = 15;
            this.rad_male.TabStop = true;
            this.rad_male.Text = "Homme";
            this.rad_male.UseVisualStyleBackColor = true;
            // 
            // rad_female
            // 
            this.rad_female.AutoSize = true;
            this.rad_female.Location = new System.Drawing.Point(447, 9);
            this.rad_female.Name = "rad_female";
            this.rad_female.Size = new System.Drawing.Size(65, 19);
            this.rad_female.TabIndex = 14;
            this.rad_female.TabStop = true;
            this.rad_female.Text = "Femme";
            this.rad_female.UseVisualStyleBackColor = true;
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(285, 455);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(485, 34);
            this.richTextBox1.TabIndex = 9;
            this.richTextBox1.Text = "";
            this.richTextBox1.Visible = false;
            // 
            // pic_produit
            // 
            this.pic_produit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pic_produit.Image = global::ZensaZa.Properties.Resources.medicine_bottle_fill;
            this.pic_produit.InitialImage = global::ZensaZa.Properties.Resources.medicine_bottle_fill;
            this.pic_produit.Location = new System.Drawing.Point(668, 4);
            this.pic_produit.Name = "pic_produit";
            this.pic_produit.Size = new System.Drawing.Size(103, 97);
            this.pic_produit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic_produit.TabIndex = 9;
            this.pic_produit.TabStop = false;
            this.pic_produit.Visible = false;
            // 
            // bt_print
            // 
            this.bt_print.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bt_print.Image = global::ZensaZa.Properties.Resources.print;
            this.bt_print.Location = new System.Drawing.Point(4, 472);
            this.bt_print.Name = "bt_print";
            this.bt_print.Size = new System.Drawing.Size(102, 26);
            this.bt_print.TabIndex = 13;
            this.bt_print.Text = "Sauver";
            this.bt_print.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.bt_print.UseVisualStyleBackColor = true;
            this.bt_print.Visible = false;
            this.bt_print.Click += new System.EventHandler(this.bt_print_Click);
            // 
            // pan_steps
            // 
            this.pan_steps.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pan_steps.IsSplitterFixed = true;
            this.pan_steps.Location = new System.Drawing.Point(7, 107);
            this.pan_steps.Name = "pan_steps";
            // 
            // pan_steps.Panel1
            // 
            this.pan_steps.Panel1.Controls.Add(this.tb_validateur_carte);
            this.pan_steps.Panel1.Controls.Add(this.lab_validateur_mdp);
            this.pan_steps.Panel1.Controls.Add(this.lab_validateur_nom);
            this.pan_steps.Panel1.Controls.Add(this.tb_validateur_email);
            this.pan_steps.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            // 
            // pan_steps.Panel2
            // 
            this.pan_steps.Panel2.AutoScroll = true;
            this.pan_steps.Panel2.Controls.Add(this.tb_erreur);
            this.pan_steps.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.pan_steps.Size = new System.Drawing.Size(764, 345);
            this.pan_steps.SplitterDistance = 382;
            this.pan_steps.TabIndex = 12;
            // 
            // tb_validateur_carte
            // 
            this.tb_validateur_carte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tb_validateur_carte.Location = new System.Drawing.Point(146, 312);
            this.tb_validateur_carte.Name = "tb_validateur_carte";
            this.tb_validateur_carte.PasswordChar = '*';
            this.tb_validateur_carte.Size = new System.Drawing.Size(233, 23);
            this.tb_validateur_carte.TabIndex = 4;
            this.tb_validateur_carte.Visible = false;
            this.tb_validateur_carte.Enter += new System.EventHandler(this.tb_validateur_carte_Enter);
            this.tb_validateur_carte.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tb_validateur_carte_KeyUp);
            // 
            // lab_validateur_mdp
            // 
            this.lab_validateur_mdp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lab_validateur_mdp.AutoSize = true;
            this.lab_validateur_mdp.Location = new System.Drawing.Point(15, 315);
            this.lab_validateur_mdp.Name = "lab_validateur_mdp";
            this.lab_validateur_mdp.Size = new System.Drawing.Size(125, 15);
            this.lab_validateur_mdp.TabIndex = 3;
            this.lab_validateur_mdp.Text = "Carte ou mot de passe";
            this.lab_validateur_mdp.Visible = false;
            // 
            // lab_validateur_nom
            // 
            this.lab_validateur_nom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lab_validateur_nom.AutoSize = true;
            this.lab_validateur_nom.Location = new System.Drawing.Point(15, 286);
            this.lab_validateur_nom.Name = "lab_validateur_nom";
            this.lab_validateur_nom.Size = new System.Drawing.Size(91, 15);
            this.lab_validateur_nom.TabIndex = 1;
            this.lab_validateur_nom.Text = "Email validateur";
            this.lab_validateur_nom.Visible = false;
            // 
            // tb_validateur_email
            // 
            this.tb_validateur_email.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tb_validateur_email.Location = new System.Drawing.Point(112, 283);
            this.tb_validateur_email.Name = "tb_validateur_email";
            this.tb_validateur_email.Size = new System.Drawing.Size(267, 23);
            this.tb_validateur_email.TabIndex = 0;
            this.tb_validateur_email.Visible = false;
            this.tb_validateur_email.Enter += new System.EventHandler(this.tb_validateur_email_Enter);
            // 
            // tb_erreur
            // 
            this.tb_erreur.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_erreur.BackColor = System.Drawing.Color.Yellow;
            this.tb_erreur.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_erreur.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.tb_erreur.ForeColor = System.Drawing.Color.Red;
            this.tb_erreur.Location = new System.Drawing.Point(5, 161);
            this.tb_erreur.Name = "tb_erreur";
            this.tb_erreur.ReadOnly = true;
            this.tb_erreur.Size = new System.Drawing.Size(366, 79);
            this.tb_erreur.TabIndex = 10;
            this.tb_erreur.Text = "";
            this.tb_erreur.Visible = false;
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.pan_process);
            this.Controls.Add(this.cb_produits);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cb_categories);
            this.Controls.Add(this.label2);
            this.Name = "Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ZensaZa";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.pan_process.ResumeLayout(false);
            this.pan_process.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_produit)).EndInit();
            this.pan_steps.Panel1.ResumeLayout(false);
            this.pan_steps.Panel1.PerformLayout();
            this.pan_steps.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pan_steps)).EndInit();
            this.pan_steps.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cb_categories;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cb_produits;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tb_nom_client;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tb_prenom_client;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.MaskedTextBox tb_naissance_client;
        private System.Windows.Forms.Label lab_nom_produit;
        private System.Windows.Forms.Panel pan_process;
        private System.Windows.Forms.SplitContainer pan_steps;
        private System.Windows.Forms.PictureBox pic_produit;
        private System.Windows.Forms.Button bt_print;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.RichTextBox tb_erreur;
        private System.Windows.Forms.TextBox tb_validateur_email;
        private System.Windows.Forms.Label lab_validateur_nom;
        private System.Windows.Forms.Label lab_validateur_mdp;
        private System.Windows.Forms.MaskedTextBox tb_validateur_carte;
        private System.Windows.Forms.RadioButton rad_male;
        private System.Windows.Forms.RadioButton rad_female;
    }
}
