using System;
using System.Windows.Forms;

namespace ZensaZa
{
    public partial class ChangePassword : Form
    {
        public ChangePassword()
        {
            InitializeComponent();
        }

        private void bt_continue_Click(object sender, EventArgs e)
        {
            // Only tb_pw1 is checked here. An empty tb_pw2 then fails the match below.
            if(tb_pw1.Text.Equals(""))
            {
                MessageBox.Show("Erreur, le mot de passe ne peut pas être vide.", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (tb_pw1.Text.Equals(tb_pw2.Text))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show("Erreur, les mots de passe ne correspondent pas.", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void tb_pw1_KeyUp(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Enter)
            {
                // On passe au textbox suivant
                tb_pw2.Focus();
            }
        }

        private void tb_pw2_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // On est sur le dernier textbox du formulaire au lieu de passer au suivant
                // on lance le process de validation du formulaire
                bt_continue_Click(sender, e);
            }
        }

        private void ChangePassword_Activated(object sender, EventArgs e)
        {
            // Activated runs whenever the window regains focus, so the cursor goes back to the
            // first field each time.
            tb_pw1.Focus();
        }

        public String getNewPassword()
        {
            // This equals tb_pw1 only when the dialog closed with OK.
            return tb_pw2.Text;
        }

        /// <summary>
        /// Permet d'afficher % de cacher le contenu des champs de mot de passe
        /// </summary>
        /// <param name="sender"> Le bouton cliqué, son nom désigne le champ concerné </param>
        private void displayPassword_Click(object sender, EventArgs e)
        {
            MaskedTextBox field;
            // The field is chosen by the button name, so renaming bt_display_password1 would make
            // both buttons toggle tb_pw2.
            if (((Button)sender).Name.Equals("bt_display_password1"))
            {
                field = tb_pw1;
            }
            else
            {
                field = tb_pw2;
            }
            // '\0' means no mask, so the text shows. The designer starts both fields masked with
            // '*'.
            if(field.PasswordChar == '\0')
            {
                field.PasswordChar = '*';
            }
            else
            {
                field.PasswordChar = '\0';
            }
        }
    }
}
