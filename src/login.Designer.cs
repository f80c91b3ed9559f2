namespace ZensaZa
{
    partial class login
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(login));
            this.pan_first_login = new System.Windows.Forms.Panel();
            this.tb_num_tel = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tb_ville = new System.Windows.Forms.TextBox();
            this.tb_nom = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tb_email = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.bt_demander = new System.Windows.Forms.Button();
            this.pan_login = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.RichTextBox();
            this.bt_switch_login_mode = new System.Windows.Forms.Button();
            this.bt_display_password = new System.Windows.Forms.Button();
            this.bt_login = new System.Windows.Forms.Button();
            this.tb_user = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tb_password = new System.Windows.Forms.MaskedTextBox();
            this.pan_success = new System.Windows.Forms.Panel();
            this.bt_close_success = new System.Windows.Forms.Button();
            this.tb_succes_new_credential = new System.Windows.Forms.RichTextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pan_first_login.SuspendLayout();
            this.pan_login.SuspendLayout();
            this.pan_success.SuspendLayout();
            this.SuspendLayout();
            // 
            // pan_first_login
            // 
            this.pan_first_login.Controls.Add(this.tb_num_tel);
            this.pan_first_login.Controls.Add(this.label6);
            this.pan_first_login.Controls.Add(this.tb_ville);
            this.pan_first_login.Controls.Add(this.tb_nom);
            this.pan_first_login.Controls.Add(this.label5);
            this.pan_first_login.Controls.Add(this.label4);
            this.pan_first_login.Controls.Add(this.tb_email);
            this.pan_first_login.Controls.Add(this.label1);
            this.pan_first_login.Controls.Add(this.bt_demander);
            this.pan_first_login.Location = new System.Drawing.Point(5, 5);
            this.pan_first_login.Name = "pan_first_login";
            this.pan_first_login.Size = new System.Drawing.Size(779, 150);
            this.pan_first_login.TabIndex = 0;
            this.pan_first_login.Visible = false;
            // 
            // tb_num_tel
            // 
            this.tb_num_tel.Location = new System.Drawing.Point(180, 37);
            this.tb_num_tel.Name = "tb_num_tel";
            this.tb_num_tel.Size = new System.Drawing.Size(541, 23);
            this.tb_num_tel.TabIndex = 2;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(18, 39);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(80, 15);
            this.label6.TabIndex = 6;
            this.label6.Text = "N° tel. mobile";
            // 
            // tb_ville
            // 
            this.tb_ville.Location = new System.Drawing.Point(180, 97);
            this.tb_ville.Name = "tb_ville";
            this.tb_ville.Size = new System.Drawing.Size(541, 23);
            this.tb_ville.TabIndex = 4;
            // 
            // tb_nom
            // 
            this.tb_nom.Location = new System.Drawing.Point(180, 67);
            this.tb_nom.Name = "tb_nom";
            this.tb_nom.Size = new System.Drawing.Size(541, 23);
            this.tb_nom.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(19, 99);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(67, 15);
            this.label5.TabIndex = 4;
            this.label5.Text = "NPA et ville";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(19, 69);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(121, 15);
            this.label4.TabIndex = 3;
            this.label4.Text = "Nom de la pharmacie";
            // 
            // tb_email
            // 
            this.tb_email.Location = new System.Drawing.Point(180, 7);
            this.tb_email.Name = "tb_email";
            this.tb_email.Size = new System.Drawing.Size(541, 23);
            this.tb_email.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "E-mail du responsable";
            // 
            // bt_demander
            // 
            this.bt_demander.Image = global::ZensaZa.Properties.Resources.access;
            this.bt_demander.Location = new System.Drawing.Point(18, 125);
            this.bt_demander.Name = "bt_demander";
            this.bt_demander.Size = new System.Drawing.Size(163, 23);
            this.bt_demander.TabIndex = 5;
            this.bt_demander.Text = "Demander un accès";
            this.bt_demander.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.bt_demander.UseVisualStyleBackColor = true;
            this.bt_demander.Click += new System.EventHandler(this.bt_demander_Click);
            // 
            // pan_login
            // 
            this.pan_login.Controls.Add(this.label2);
            this.pan_login.Controls.Add(this.bt_switch_login_mode);
            this.pan_login.Controls.Add(this.bt_display_password);
            this.pan_login.Controls.Add(this.bt_login);
            this.pan_login.Controls.Add(this.tb_user);
            this.pan_login.Controls.Add(this.label3);
            this.pan_login.Controls.Add(this.tb_password);
            this.pan_login.Location = new System.Drawing.Point(2, 5);
            this.pan_login.Name = "pan_login";
            this.pan_login.Size = new System.Drawing.Size(779, 135);
            this.pan_login.TabIndex = 1;
            this.pan_login.Visible = false;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.Control;
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.label2.Location = new System.Drawing.Point(11, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(206, 24);
            this.label2.TabIndex = 8;
            this.label2.Text = "Scannez votre carte";
            this.label2.WordWrap = false;
            // 
            // bt_switch_login_mode
            // 
            this.bt_switch_login_mode.Image = global::ZensaZa.Properties.Resources.toggle_line;
            this.bt_switch_login_mode.Location = new System.Drawing.Point(743, 97);
            this.bt_switch_login_mode.Name = "bt_switch_login_mode";
            this.bt_switch_login_mode.Size = new System.Drawing.Size(25, 25);
            this.bt_switch_login_mode.TabIndex = 7;
            this.toolTip1.SetToolTip(this.bt_switch_login_mode, "Changer le mode d\'authentification");
            this.bt_switch_login_mode.UseVisualStyleBackColor = true;
            this.bt_switch_login_mode.Click += new System.EventHandler(this.bt_switch_login_mode_Click);
            // 
            // bt_display_password
            // 
            this.bt_display_password.Image = global::ZensaZa.Properties.Resources.eye_18;
            this.bt_display_password.Location = new System.Drawing.Point(743, 58);
            this.bt_display_password.Name = "bt_display_password";
            this.bt_display_password.Size = new System.Drawing.Size(25, 25);
            this.bt_display_password.TabIndex = 6;
            this.bt_display_password.UseVisualStyleBackColor = true;
            this.bt_display_password.Click += new System.EventHandler(this.bt_display_password_Click);
            // 
            // bt_login
            // 
            this.bt_login.Image = global::ZensaZa.Properties.Resources.login;
            this.bt_login.Location = new System.Drawing.Point(18, 99);
            this.bt_login.Name = "bt_login";
            this.bt_login.Size = new System.Drawing.Size(211, 23);
            this.bt_login.TabIndex = 5;
            this.bt_login.Text = "Se connecter";
            this.bt_login.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.bt_login.UseVisualStyleBackColor = true;
            this.bt_login.Click += new System.EventHandler(this.bt_login_Click);
            // 
            // tb_user
            // 
            this.tb_user.Location = new System.Drawing.Point(223, 8);
            this.tb_user.Name = "tb_user";
            this.tb_user.Size = new System.Drawing.Size(545, 23);
            this.tb_user.TabIndex = 3;
            this.tb_user.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tb_user_KeyUp);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(151, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 15);
            this.label3.TabIndex = 3;
            this.label3.Text = "Utilisateur";
            // 
            // tb_password
            // 
            this.tb_password.Location = new System.Drawing.Point(223, 59);
            this.tb_password.Name = "tb_password";
            this.tb_password.PasswordChar = '*';
            this.tb_password.Size = new System.Drawing.Size(522, 23);
            this.tb_password.TabIndex = 4;
            this.tb_password.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tb_password_KeyUp);
            // 
            // pan_success
            // 
            this.pan_success.Controls.Add(this.bt_close_success);
            this.pan_success.Controls.Add(this.tb_succes_new_credential);
            this.pan_success.Location = new System.Drawing.Point(2, 2);
            this.pan_success.Name = "pan_success";
            this.pan_success.Size = new System.Drawing.Size(779, 135);
            this.pan_success.TabIndex = 2;
            this.pan_success.Visible = false;
            // 
            // bt_close_success
            // 
            this.bt_close_success.Location = new System.Drawing.Point(18, 99);
            this.bt_close_success.Name = "bt_close_success";
            this.bt_close_success.Size = new System.Drawing.Size(211, 23);
            this.bt_close_success.TabIndex = 6;
            this.bt_close_success.Text = "Fermer";
            this.bt_close_success.UseVisualStyleBackColor = true;
            this.bt_close_success.Click += new System.EventHandler(this.bt_close_success_Click);
            // 
            // tb_succes_new_credential
            // 
            this.tb_succes_new_credential.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_succes_new_credential.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.tb_succes_new_credential.ForeColor = System.Drawing.Color.Green;
            this.tb_succes_new_credential.Location = new System.Drawing.Point(11, 15);
            this.tb_succes_new_credential.Name = "tb_succes_new_credential";
            this.tb_succes_new_credential.ReadOnly = true;
            this.tb_succes_new_credential.Size = new System.Drawing.Size(765, 62);
            this.tb_succes_new_credential.TabIndex = 0;
            this.tb_succes_new_credential.Text = "Votre demande nous est bien parvenue. Nous allons la traiter ces prochains jours " +
    "et nous vous enverrons vos codes d\'accès par e-mail.";
            // 
            // login
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(800, 158);
            this.Controls.Add(this.pan_login);
            this.Controls.Add(this.pan_success);
            this.Controls.Add(this.pan_first_login);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "login";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ZensaZa";
            this.pan_first_login.ResumeLayout(false);
            this.pan_first_login.PerformLayout();
            this.pan_login.ResumeLayout(false);
            this.pan_login.PerformLayout();
            this.pan_success.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pan_first_login;
        private System.Windows.Forms.TextBox tb_email;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button bt_demander;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel pan_login;
        private System.Windows.Forms.Button bt_login;
        private System.Windows.Forms.TextBox tb_user;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.MaskedTextBox tb_password;
        private System.Windows.Forms.TextBox tb_ville;
        private System.Windows.Forms.TextBox tb_nom;
        private System.Windows.Forms.Panel pan_success;
        private System.Windows.Forms.RichTextBox tb_succes_new_credential;
        private System.Windows.Forms.Button bt_close_success;
        private System.Windows.Forms.TextBox tb_num_tel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button bt_display_password;
        private System.Windows.Forms.Button bt_switch_login_mode;
        private System.Windows.Forms.RichTextBox label2;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
