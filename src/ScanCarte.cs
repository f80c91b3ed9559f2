/*
 * Small dialog that puts focus in a masked box whenever it is activated, so a scanner types there.
 * Valider closes it, and the caller then reads getCarte.
 */
using System;
using System.Windows.Forms;

namespace ZensaZa {
    public partial class ScanCarte : Form {
        public ScanCarte() {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e) {
            this.Close();
        }

        public string getCarte() {
            return this.tb_valeur.Text;

        }

        private void ScanCarte_Activated(object sender, EventArgs e) {
            this.tb_valeur.Focus();
        }
    }
}
