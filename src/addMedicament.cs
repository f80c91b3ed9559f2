/*
 * Asks for a medicine name and accepts it only if it is valid: the Save button and the Enter key
 * both run valider, which trims the name, rejects an empty one and rejects any name already in the
 * medicament table regardless of case. Nothing is written to the database here; getNom hands the
 * trimmed name to the caller.
 */
using MySql.Data.MySqlClient;
using System;
using System.Windows.Forms;

namespace ZensaZa
{
    public partial class addMedicament : Form
    {
        public addMedicament()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            valider();
        }

        public String getNom()
        {
            return tb_nom.Text;
        }

        private void valider()
        {
            // The trimmed text is written back into the box, so getNom returns exactly what was
            // checked; "  abc " becomes "abc".
            tb_nom.Text = tb_nom.Text.Trim();
            // Si le nom est vide on affiche un message
            if (tb_nom.Text.Equals(""))
            {
                MessageBox.Show("Vous devez donner un nom au produit", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Db db = new Db();
            // On vérifie si ce nom se trouve déjà dans la base
            MySqlDataReader dataReader = db.select("SELECT nom FROM medicament WHERE LOWER(nom) = '" + MySqlHelper.EscapeString(tb_nom.Text.ToLower()) + "'");
            // Both sides are lowercased, so any row read means the same name already exists with
            // different capitals.
            if (dataReader.Read())
            {
                // Le nom existe déjà
                dataReader.Close();
                db.close();
                MessageBox.Show("Ce nom de produit existe déjà, vous devez en entrer un qui soit unique", "Doublon", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            dataReader.Close();
            db.close();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void tb_nom_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                valider();
            }
        }
    }
}
