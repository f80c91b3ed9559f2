namespace ZensaZa
{
    partial class ChangePassword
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePassword));
            this.bt_continue = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tb_pw1 = new System.Windows.Forms.MaskedTextBox();
            this.tb_pw2 = new System.Windows.Forms.MaskedTextBox();
            this.bt_display_password1 = new System.Windows.Forms.Button();
            this.bt_display_password2 = new System.Windows.Forms.Button();
            this.lab_titre = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // bt_continue
            // 
            this.bt_continue.Image = global::ZensaZa.Properties.Resources.login;
            this.bt_continue.Location = new System.Drawing.Point(173, 110);
            this.bt_continue.Name = "bt_continue";
            this.bt_continue.Size = new System.Drawing.Size(91, 23);
            this.bt_continue.TabIndex = 3;
            this.bt_continue.Text = "Continuer";
            this.bt_continue.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.bt_continue.UseVisualStyleBackColor = true;
            this.bt_continue.Click += new System.EventHandler(this.bt_continue_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "Nouveau mot de passe";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 81);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(147, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Confirmez le mot de passe";
            // 
            // tb_pw1
            // 
            this.tb_pw1.Location = new System.Drawing.Point(173, 47);
            this.tb_pw1.Name = "tb_pw1";
            this.tb_pw1.PasswordChar = '*';
            this.tb_pw1.Size = new System.Drawing.Size(254, 23);
            this.tb_pw1.TabIndex = 1;
            this.tb_pw1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tb_pw1_KeyUp);
            // 
            // tb_pw2
            // 
            this.tb_pw2.Location = new System.Drawing.Point(173, 78);
            this.tb_pw2.Name = "tb_pw2";
            this.tb_pw2.PasswordChar = '*';
            this.tb_pw2.Size = new System.Drawing.Size(254, 23);
            this.tb_pw2.TabIndex = 2;
            this.tb_pw2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tb_pw2_KeyUp);
            // 
            // bt_display_password1
            // 
            this.bt_display_password1.Image = global::ZensaZa.Properties.Resources.eye_18;
            this.bt_display_password1.Location = new System.Drawing.Point(425, 46);
            this.bt_display_password1.Name = "bt_display_password1";
            this.bt_display_password1.Size = new System.Drawing.Size(25, 25);
            this.bt_display_password1.TabIndex = 4;
            this.bt_display_password1.UseVisualStyleBackColor = true;
            this.bt_display_password1.Click += new System.EventHandler(this.displayPassword_Click);
            // 
            // bt_display_password2
            // 
            this.bt_display_password2.Image = global::ZensaZa.Properties.Resources.eye_18;
            this.bt_display_password2.Location = new System.Drawing.Point(425, 76);
            this.bt_display_password2.Name = "bt_display_password2";
            this.bt_display_password2.Size = new System.Drawing.Size(25, 25);
            this.bt_display_password2.TabIndex = 5;
            this.bt_display_password2.UseVisualStyleBackColor = true;
            this.bt_display_password2.Click += new System.EventHandler(this.displayPassword_Click);
            // 
            // lab_titre
            // 
            this.lab_titre.AutoSize = true;
            this.lab_titre.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lab_titre.Location = new System.Drawing.Point(15, 9);
            this.lab_titre.Name = "lab_titre";
            this.lab_titre.Size = new System.Drawing.Size(209, 15);
            this.lab_titre.TabIndex = 6;
            this.lab_titre.Text = "Votre mot de passe doit être changé";
            // 
            // ChangePassword
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(482, 144);
            this.Controls.Add(this.lab_titre);
            this.Controls.Add(this.bt_display_password2);
            this.Controls.Add(this.bt_display_password1);
            this.Controls.Add(this.tb_pw2);
            this.Controls.Add(this.tb_pw1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bt_continue);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ChangePassword";
            this.Text = "Changement du mot de passe";
            this.Activated += new System.EventHandler(this.ChangePassword_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button bt_continue;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.MaskedTextBox tb_pw1;
        private System.Windows.Forms.MaskedTextBox tb_pw2;
        private System.Windows.Forms.Button bt_display_password1;
        private System.Windows.Forms.Button bt_display_password2;
        private System.Windows.Forms.Label lab_titre;
    }
}
