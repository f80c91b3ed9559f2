/*
 * Window for a responsible user with three tabs: an empty process tab, a user grid and a system
 * tab. The user grid is loaded from the local SQLite database in the common storage folder the
 * first time its tab is shown. Each validated cell is written back at once through User.saveLocal.
 * The row buttons act on a single selected row that already has an id: they email a new temporary
 * password, email a newly generated access card, or link a card scanned on the spot. In each case
 * only a salted hash is stored. Closing the form commits any pending edit before the database
 * connection is closed.
 */
using PdfSharp;

namespace ZensaZa
{
    public partial class ProcessManagementResponsable : Form
    {


        /// <summary>
        /// User who opened this window, as handed over by the caller.
        /// </summary>
        private User myself;
        /// <summary>
        /// Connection to the local database. It is bound to a file in the constructor and closed in
        /// FormClosing, so every handler in between uses the same instance.
        /// </summary>
        DbLocal dbLocal = new();
        /// <summary>
        /// Common storage folder. It holds the database file and, for a short time, the generated
        /// card PDFs.
        /// </summary>
        private string commonStorage;

        public ProcessManagementResponsable(User myself, string commonStorage)
        {
            this.myself = myself;
            this.commonStorage = commonStorage;
            // The path is built by plain concatenation, so a folder C:\Data gives
            // C:\Data\zensaZaLocalDb.db.
            dbLocal.setDatabaseFile(commonStorage + "\\zensaZaLocalDb.db");
            InitializeComponent();
            // This has to follow InitializeComponent, which is what creates the label.
            lab_dossier_commun.Text = this.commonStorage;

        }

        /// <summary>
        /// Saves the whole row after any one of its cells validates, so editing a single cell
        /// rewrites the user from all seven columns. Text cells turn null into an empty string.
        /// </summary>
        private void lst_users_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            User user = new User();
            user.name = lst_users.Rows[e.RowIndex].Cells["col_name"].Value == null ? "" : lst_users.Rows[e.RowIndex].Cells["col_name"].Value.ToString();
            user.firstname = lst_users.Rows[e.RowIndex].Cells["col_firstname"].Value == null ? "" : lst_users.Rows[e.RowIndex].Cells["col_firstname"].Value.ToString();
            user.email = lst_users.Rows[e.RowIndex].Cells["col_email"].Value == null ? "" : lst_users.Rows[e.RowIndex].Cells["col_email"].Value.ToString();
            // EditedFormattedValue is read so that a tick not yet committed still counts. A
            // checkbox's formatted value is a bool, whose ToString gives True or False for
            // bool.Parse.
            user.isActif = lst_users.Rows[e.RowIndex].Cells["col_actif"].EditedFormattedValue != null && bool.Parse(lst_users.Rows[e.RowIndex].Cells["col_actif"].EditedFormattedValue.ToString());
            user.isValidateur = lst_users.Rows[e.RowIndex].Cells["col_validateur"].EditedFormattedValue != null && bool.Parse(lst_users.Rows[e.RowIndex].Cells["col_validateur"].EditedFormattedValue.ToString());
            user.isResponsable = lst_users.Rows[e.RowIndex].Cells["col_responsable"].EditedFormattedValue != null && bool.Parse(lst_users.Rows[e.RowIndex].Cells["col_responsable"].EditedFormattedValue.ToString());
            user.id = lst_users.Rows[e.RowIndex].Cells["col_id"].Value == null ? "" : lst_users.Rows[e.RowIndex].Cells["col_id"].Value.ToString();

            // Skips rows whose text fields are all empty, such as the blank new row at the bottom
            // of the grid, so ticking a box alone on that row saves nothing.
            if ((user.id + user.email + user.firstname + user.name) != "")
            {
                // The result is read as a status code: -2 means the email is already in use, -1
                // means some other failure, and any other value is the row's id.
                long res = user.saveLocal(this.dbLocal);
                if (res == -2)
                {
                    MessageBox.Show("Erreur cette email existe déjà", "Erreur double identité", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else if (res == -1)
                {
                    MessageBox.Show("Erreur inconnue lors de la sauvegarde de l'utilisateur, veuillez redémarrer l'application", "Erreur inconnue", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    // Only a new row gets its id written back. Filling col_id makes later saves
                    // and the row buttons treat the row as an existing user.
                    if (user.id == null || user.id.Equals(""))
                    {
                        lst_users.Rows[e.RowIndex].Cells["col_id"].Value = res.ToString();
                    }
                }
            }
        }


        /// <summary>
        /// Moving focus away and calling EndEdit force the cell being edited to validate. Its
        /// CellValidated save therefore runs while dbLocal is still open.
        /// </summary>
        private void ProcessManagementResponsable_FormClosing(object sender, FormClosingEventArgs e)
        {
            bt_mot_de_passe.Focus();
            this.lst_users.EndEdit();
            this.dbLocal.close();
        }

        private void tabs_responsable_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (this.tabs_responsable.SelectedIndex)
            {
                case 0:
                    break;

                case 1:
                    // The grid always shows its empty new row, so a count of 1 means the users
                    // were never loaded. Coming back to this tab later keeps the rows as they are
                    // instead of reloading them.
                    if (this.lst_users.Rows.Count == 1) this.chargerUtilisateurs();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Clears the grid and refills it in name, then first-name order. The order of values in
        /// Rows.Add must match the designer's column order, with the id last in the hidden col_id.
        /// The card column is queried but never shown.
        /// </summary>
        private void chargerUtilisateurs()
        {
            this.lst_users.Rows.Clear();
            string rq = "SELECT id, name, firstname, email, card, actif, validateur, responsable FROM user ORDER BY name, firstname;";

            Microsoft.Data.Sqlite.SqliteDataReader reader = this.dbLocal.select(rq);
            if (reader.HasRows)
            {                
                while (reader.Read())
                {
                    this.lst_users.Rows.Add(reader["name"].ToString(), reader["firstname"].ToString(), reader["email"].ToString(), Tools.sqliteBool(reader["actif"].ToString()), Tools.sqliteBool(reader["validateur"].ToString()), Tools.sqliteBool(reader["responsable"].ToString()), reader["id"].ToString());
                }
            }
            // The reader is closed on both the empty path and the filled path.
            reader.Close();
        }

        /// <summary>
        /// Needs exactly one selected row with an id and a valid email. It draws an 8-character
        /// password, stores only its salted hash, and emails the raw password.
        /// </summary>
        private void bt_mot_de_passe_Click(object sender, EventArgs e)
        {
            if (this.lst_users.SelectedRows.Count == 1 && this.lst_users.SelectedRows[0].Cells["col_id"].Value != null)
            {
                if(lst_users.SelectedRows[0].Cells["col_email"].Value == null || !Tools.IsValidEmail(this.lst_users.SelectedRows[0].Cells["col_email"].Value.ToString()))
                {
                    MessageBox.Show("ZensaZa ne peut pas envoyer le nouveau mot de passe par email car cet utilisateur n'a pas d'email valide.", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                string userId = this.lst_users.SelectedRows[0].Cells["col_id"].Value.ToString();
                string passwordRaw = Tools.GetRandomPassword(8);
                // Salting with the user id gives different hashes to users who share a password.
                // Any check of this password has to rebuild the string as salt, then id, then
                // password.
                string passwordHash = Tools.CreateMD5(Tools.salt + userId + passwordRaw);
                User user = new User();
                user.id = userId;
                user.hash = passwordHash;
                user.resetPassword(dbLocal);
                Tools.sendEmail("", this.lst_users.SelectedRows[0].Cells["col_email"].Value.ToString(), "ZensaZa", "Bonjour, voici votre nouveau mot de passe temporaire: " + passwordRaw);
                MessageBox.Show("ZensaZa a envoyé un nouveau mot de passe temporaire par email.", "Mot de passe envoyé", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else MessageBox.Show("Vous devez sélectionner la ligne d'un utilisateur", "Sélection manquante", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        /// <summary>
        /// Creates an access card. A random 8-character code is drawn and its salted hash is
        /// stored. The raw code is printed as a Code 3 of 9 barcode on a card-sized PDF, which is
        /// emailed and then deleted.
        /// </summary>
        private void bt_carte_Click(object sender, EventArgs e)
        {
            if (this.lst_users.SelectedRows.Count == 1 && this.lst_users.SelectedRows[0].Cells["col_id"].Value != null)
            {
                if (lst_users.SelectedRows[0].Cells["col_email"].Value == null || !Tools.IsValidEmail(this.lst_users.SelectedRows[0].Cells["col_email"].Value.ToString()))
                {
                    MessageBox.Show("ZensaZa ne peut pas envoyer la carte par email car cet utilisateur n'a pas d'email valide.", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                string userId = this.lst_users.SelectedRows[0].Cells["col_id"].Value.ToString();
                User user = new User();
                user.id = userId;
                user.name = lst_users.SelectedRows[0].Cells["col_name"].Value == null ? "" : lst_users.SelectedRows[0].Cells["col_name"].Value.ToString();
                user.firstname = lst_users.SelectedRows[0].Cells["col_firstname"].Value == null ? "" : lst_users.SelectedRows[0].Cells["col_firstname"].Value.ToString();
                user.email = lst_users.SelectedRows[0].Cells["col_email"].Value.ToString();
                string cardRaw = Tools.GetRandomCard(8);
                user.card = Tools.CreateMD5(Tools.salt + userId + cardRaw);
                // Uniqueness is checked on the hash. On a clash one new code is drawn, and if that
                // one clashes too, nothing is saved or sent.
                if(!dbLocal.isCardUnique(user.card))
                {
                    cardRaw = Tools.GetRandomCard(8);
                    user.card = Tools.CreateMD5(Tools.salt + userId + cardRaw);
                }
                if (!dbLocal.isCardUnique(user.card))
                {
                    MessageBox.Show("Impossible de générer une nouvelle carte, veuillez essayer plus tard", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //PDF Generation
                const double width = 85d;
                // Sizes are in millimetres, matching the XGraphics unit used below. A frame of 85
                // by 54 is about the size of a bank card.
                const double height = 54d;
                const string fontName = "Verdana";
                const double fontSizeMedium = 10f;
                const double fontSizeSmall = 6f;
                PdfSharp.Pdf.PdfDocument document = new PdfSharp.Pdf.PdfDocument();
                document.Info.Title = "ZensaZa, Created with PDFsharp";

                PdfSharp.Pdf.PdfPage page = document.AddPage();
                // Get an XGraphics object for drawing
                PdfSharp.Drawing.XGraphics gfx = PdfSharp.Drawing.XGraphics.FromPdfPage(page, PdfSharp.Drawing.XGraphicsUnit.Millimeter);

                // Create fonts
                PdfSharp.Drawing.XFont fontMedium = new PdfSharp.Drawing.XFont(fontName, fontSizeMedium, PdfSharp.Drawing.XFontStyleEx.BoldItalic);
                PdfSharp.Drawing.XFont fontSmall = new PdfSharp.Drawing.XFont(fontName, fontSizeSmall, PdfSharp.Drawing.XFontStyleEx.Regular);

                // Draw the text
                gfx.DrawString("ZensaZa", fontMedium, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(15, 10, width - 10, height/3), PdfSharp.Drawing.XStringFormats.Center);
                // Both text lines are centred in boxes 75 mm wide and 18 mm high (height / 3). The
                // boxes start 10 mm and 25 mm from the top of the page.
                gfx.DrawString(user.firstname + " " +  user.name, fontSmall, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(15, 25, width - 10, height / 3), PdfSharp.Drawing.XStringFormats.Center);


                // The barcode carries the raw code, not its hash. Scanning the printed card
                // therefore yields the value that bt_carte_acces_existante_Click hashes again.
                PdfSharp.Drawing.BarCodes.BarCode barcode = new PdfSharp.Drawing.BarCodes.Code3of9Standard(cardRaw, new PdfSharp.Drawing.XSize(width-10, 15));
                gfx.DrawBarCode(barcode, new PdfSharp.Drawing.XPoint(15, 45));


                PdfSharp.Drawing.XPen pen = new PdfSharp.Drawing.XPen(PdfSharp.Drawing.XColor.FromArgb(47, 204, 113), 2);
                // The frame runs from x 10 to 95, so the text boxes, which run from 15 to 90, sit
                // 5 mm inside it on each side.
                gfx.DrawRectangle(pen, 10, 10, width, height);


                // Save the document...
                string pdfFile = commonStorage+"\\" + user.firstname + user.name + "Card.pdf";
                // The PDF is written into the common folder, attached to the email, and deleted
                // once sendEmail returns.
                document.Save(pdfFile);
                document.Close();
                // The new card hash is stored only after the PDF has been saved.
                user.resetCard(dbLocal);
                Tools.sendEmail("", user.email, "ZensaZa", "Bonjour, voici votre nouvelle carte d'accès ZensaZa.", new string[] { pdfFile });
                File.Delete(pdfFile);
                MessageBox.Show("ZensaZa a envoyé la carte par email.", "Carte envoyée", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else MessageBox.Show("Vous devez sélectionner la ligne d'un utilisateur", "Sélection manquante", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        /// <summary>
        /// Links a card that already exists by scanning it. The raw code is hashed with the salt
        /// and this user's id, just as for a generated card, so the same card gives a different
        /// hash for each user. Nothing is emailed, so no email check is made.
        /// </summary>
        private void bt_carte_acces_existante_Click(object sender, EventArgs e)
        {
            if (this.lst_users.SelectedRows.Count == 1 && this.lst_users.SelectedRows[0].Cells["col_id"].Value != null)
            {
                string userId = this.lst_users.SelectedRows[0].Cells["col_id"].Value.ToString();
                User user = new User();
                user.id = userId;
                user.name = lst_users.SelectedRows[0].Cells["col_name"].Value == null ? "" : lst_users.SelectedRows[0].Cells["col_name"].Value.ToString();
                user.firstname = lst_users.SelectedRows[0].Cells["col_firstname"].Value == null ? "" : lst_users.SelectedRows[0].Cells["col_firstname"].Value.ToString();
                user.email = lst_users.SelectedRows[0].Cells["col_email"].Value == null ? "" : lst_users.SelectedRows[0].Cells["col_email"].Value.ToString();
                ScanCarte scanCarte = new ScanCarte();
                scanCarte.ShowDialog();
                // A form shown with ShowDialog is hidden, not disposed, when it closes, so its
                // text box still holds the scanned value here.
                string cardRaw = scanCarte.getCarte();
                // An empty scan, for example when the dialog is closed with no input, leaves the
                // stored card unchanged.
                if (!cardRaw.Equals(""))
                {                
                    user.card = Tools.CreateMD5(Tools.salt + userId + cardRaw);
                    user.resetCard(dbLocal);
                }
            }
        }

        /// <summary>
        /// The constructor has already fixed the database file and commonStorage, so the new path
        /// takes effect only after a restart. That is why the form closes right away.
        /// </summary>
        private void bt_system_common_folder_Click(object sender, EventArgs e)
        {
            Tools.changeCommonStoragePath();
            MessageBox.Show("Veuillez redémarrer ZensaZa afin de prendre en compte ce changement de paramètre", "Redémarrage nécessaire", MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.Close();
        }
    }
}
