namespace ZensaZa
{
    partial class addMedicament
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
            this.label1 = new System.Windows.Forms.Label();
            this.tb_nom = new System.Windows.Forms.TextBox();
            this.bt_sauver = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Nom";
            // 
            // tb_nom
            // 
            this.tb_nom.Location = new System.Drawing.Point(49, 8);
            this.tb_nom.Name = "tb_nom";
            this.tb_nom.Size = new System.Drawing.Size(384, 23);
            this.tb_nom.TabIndex = 1;
            this.tb_nom.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tb_nom_KeyUp);
            // 
            // bt_sauver
            // 
            this.bt_sauver.Image = global::ZensaZa.Properties.Resources.save;
            this.bt_sauver.Location = new System.Drawing.Point(14, 46);
            this.bt_sauver.Name = "bt_sauver";
            this.bt_sauver.Size = new System.Drawing.Size(75, 23);
            this.bt_sauver.TabIndex = 2;
            this.bt_sauver.Text = "Sauver";
            this.bt_sauver.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.bt_sauver.UseVisualStyleBackColor = true;
            this.bt_sauver.Click += new System.EventHandler(this.button1_Click);
            // 
            // addMedicament
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(445, 76);
            this.Controls.Add(this.bt_sauver);
            this.Controls.Add(this.tb_nom);
            this.Controls.Add(this.label1);
            this.Name = "addMedicament";
            this.Text = "Nouveau médicament";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tb_nom;
        private System.Windows.Forms.Button bt_sauver;
    }
}
