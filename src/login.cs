/*
 * Runs the startup login window. The constructor checks for a machine-wide licence file and shows
 * one of three stacked panels: the access-request form, the login form, or the success message.
 * Sign-in goes from logIn or bt_login_Click into processLogin, which fills myself from a card
 * scan, the db check or the local database. loadApplication then prepares the shared storage
 * folders and opens the window that matches the user's role. Each path asks Tools.getCommonStorage
 * for the storage location again, treating an empty first element as success and the second
 * element as the folder.
 */
namespace ZensaZa
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    public partial class login : Form
    {
        /// <summary>
        /// Written by every check in processLogin through an out parameter, and read by
        /// loadApplication to choose which window opens next.
        /// </summary>
        private User myself;
        private Db db;
        /// <summary>
        /// Created in the constructor and pointed at the shared database file when storage is
        /// found. processLogin replaces it with a new instance for card logins and closes it after
        /// each check.
        /// </summary>
        private DbLocal dbLocal;

        public login()
        {
            InitializeComponent();
            this.Text = "ZensaZa - Version " + Tools.version;
            // The update check runs on its own thread, so building the form does not wait for it.
            Thread thread = new Thread(checkForUpdate.checkForUpdateProcess);
            thread.Start();
            // The machine-wide zensaZa folder must exist before the licence file inside it is
            // tested or created.
            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\zensaZa"))
            {
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\zensaZa");
            }
            // Created before the licence branch because the card check further down calls
            // dbLocal.userHasCard on this instance.
            dbLocal = new DbLocal();

            //First check if this is the first time that the user launch the application
            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\zensaZa\\licence.lic"))
            {
                // The returned array has an empty first element on success, and the second element
                // then holds the folder path. The other methods treat a non-empty first element as
                // an error message to display.
                string[] storagePath = Tools.getCommonStorage(@"Vous allez devoir choisir un dossier de votre serveur pour stocker les informations. Il faut que ce dossier soit sauvegardé régulièrement");
                string commonStorage = "";
                
                // copy local database file to server if not present in local folder
                if (storagePath[0].Equals(""))
                {
                    commonStorage = storagePath[1];
                    // If the shared folder has no database yet, the file shipped next to the
                    // executable seeds it. If that source is missing, the constructor returns
                    // before any panel is made visible.
                    if (!File.Exists(commonStorage + "\\zensaZaLocalDb.db"))
                    {
                        if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\zensaZaLocalDb.db"))
                        {
                            File.Copy(AppDomain.CurrentDomain.BaseDirectory + "\\zensaZaLocalDb.db", commonStorage + "\\zensaZaLocalDb.db");
                        }
                        else
                        {
                            MessageBox.Show("Le fichier de base de données source n'existe pas:" + AppDomain.CurrentDomain.BaseDirectory + "\\zensaZaLocalDb.db", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    // From here dbLocal works on the shared copy, so workstations that point at
                    // the same folder use one database.
                    dbLocal.setDatabaseFile(commonStorage + "\\zensaZaLocalDb.db");
                }
                
                // copy licence key to network drive
                if (!commonStorage.Equals(""))
                {
                    // The overwrite flag is true, so the server copy of the licence is replaced on
                    // every start that finds storage.
                    File.Copy(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\zensaZa\\licence.lic", commonStorage + "\\licence.lic", true);
                }
                // When the storage lookup failed, commonStorage is still empty. The licence copy
                // above and the card check below are then skipped, and the password mode with a
                // user name field is shown.
                this.pan_login.Location = new System.Drawing.Point(5, 5);
                this.pan_login.Visible = true;

                // check if user has a card
                if (!commonStorage.Equals("") && dbLocal.userHasCard())
                {
                    // if a card is available the login panel asks for a card scan
                    label2.Text = "Scannez votre carte";
                    // RichTextBox alignment applies to the current selection, so the whole text is
                    // selected, right-aligned, then deselected to leave no highlight.
                    label2.SelectAll();
                    label2.SelectionAlignment = HorizontalAlignment.Right;
                    label2.DeselectAll();
                    label3.Visible = false;
                    tb_user.Visible = false;
                    // In card mode the scanned value goes into tb_password. processLogin treats
                    // the hidden, empty user name as a card login.
                    tb_password.Focus();
                }
                else
                {
                    label2.Text = "Mot de passe";
                    label2.SelectAll();
                    label2.SelectionAlignment = HorizontalAlignment.Right;
                    label2.DeselectAll();
                    label3.Visible = true;
                    tb_user.Visible = true;
                }
            }
            else
            {
                //Ask user if the software is already installed in his pharmacy or if it is a new installation
                if (MessageBox.Show("Est-ce que ZensaZa est déjà installé dans votre pharmacie ?", "Nouvelle installation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // On this branch Environment.Exit ends the process with code 0, so the login
                    // form is never shown. Only the next start, once configured, reaches the login
                    // panel.
                    Tools.getCommonStorageAddComputer("Veuillez choisir le dossier de votre serveur");
                    MessageBox.Show("Afin de terminer la configuration de ZensaZa, veuillez redémarrer l'application", "Redémarrage nécessaire", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Environment.Exit(0);
                    return;
                }
                else
                {
                    //case of first time that ZensaZa are launched
                    this.pan_first_login.Location = new System.Drawing.Point(5, 5);
                    // Only the request form is shown. bt_demander_Click writes the licence file,
                    // so the next start takes the login branch instead of asking again.
                    this.pan_first_login.Visible = true;
                }
            }
        }

        /// <summary>
        /// Checks the fields in order: e-mail present, e-mail format, pharmacy name, city, phone.
        /// It stops at the first failure and puts focus on that field. Only when all pass does it
        /// send the request, create the licence file and show the success panel. Each field is
        /// lowercased and trimmed first, so " Centrale " is stored as "centrale".
        /// </summary>
        private void bt_demander_Click(object sender, EventArgs e)
        {
            // clean texts from useless whitespaces
            tb_email.Text = tb_email.Text.ToLower().Trim();
            tb_nom.Text = tb_nom.Text.ToLower().Trim();
            tb_ville.Text = tb_ville.Text.ToLower().Trim();
            tb_num_tel.Text = tb_num_tel.Text.ToLower().Trim();

            // check if user entered all values
            if (tb_email.Text == "")
            {
                MessageBox.Show("Vous devez renseigner une adresse email valide", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                tb_email.Focus();
                return;
            }
            // IsValidEmail only runs on a non-empty value, because the empty case has already
            // returned with its own message.
            if (!Tools.IsValidEmail(tb_email.Text))
            {
                MessageBox.Show("L'adresse e-mail n'a pas un format valide", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                tb_email.Focus();
                return;
            }
            if (tb_nom.Text == "")
            {
                MessageBox.Show("Vous devez renseigner le nom de votre pharmacie", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                tb_nom.Focus();
                return;
            }
            if (tb_ville.Text == "")
            {
                MessageBox.Show("Vous devez renseigner une ville valide", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                tb_ville.Focus();
                return;
            }
            if (tb_num_tel.Text == "")
            {
                MessageBox.Show("Vous devez renseigner un numéro de téléphone mobile valide afin de recevoir votre premier mot de passe.", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                tb_num_tel.Focus();
                return;
            }

            //Sending a notification to the admin
            Tools.sendEmail("Marc Lambert", "access@support.example", "Demande d'accès", "Email: " + tb_email.Text + "\r\nNom de la pharmacie: " + tb_nom.Text + "\r\nTel: " + tb_num_tel.Text + "\r\nAdresse: " + tb_ville.Text);

            //we create the licence file in Common store
            File.Create(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\zensaZa\\licence.lic");

            //And in the user specified storage
            string[] storagePath = Tools.getCommonStorage(@"Vous devez choisir un dossier de votre serveur pour stocker les informations. Il faut que ce dossier soit sauvegardé régulièrement");

            // The shared-folder licence is written only when the storage lookup succeeded. The
            // local licence above is created either way, so the next start still takes the login
            // branch.
            if (storagePath[0].Equals(""))
            {
                File.Create(storagePath[1] + "\\licence.lic");
            }

            // All three panels occupy nearly the same spot, so the request form must be hidden for
            // the success panel to be seen.
            this.pan_first_login.Visible = false;
            //and we show a success message
            this.pan_success.Location = new System.Drawing.Point(5, 5);
            this.pan_success.Visible = true;
        }

        //Click on continue
        private void bt_close_success_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Enter with a non-empty password starts logIn. The box is cleared afterwards whether or
        /// not login succeeded, so the next card scan starts from an empty field.
        /// </summary>
        private void tb_password_KeyUp(object sender, KeyEventArgs e)
        {
            //If "Entrer" is pressed when focus is in "tb_password", we process login
            if (e.KeyCode == Keys.Enter && tb_password.Text != "")
            {
                this.logIn();
                tb_password.Text = "";
            }
        }

        /// <summary>
        /// withMessage set to false suppresses the failure box, which tb_user_KeyUp relies on. On
        /// success, loadApplication blocks on the modal next window, and only after it returns are
        /// dbLocal and this form closed.
        /// </summary>
        private void logIn(bool withMessage = true)
        {
            string[] storagePath = Tools.getCommonStorage(@"Vous allez devoir choisir un dossier de votre serveur pour stocker les informations. Il faut que ce dossier soit sauvegardé régulièrement");

            string commonStorage;
            if (storagePath[0].Equals(""))
            {
                commonStorage = storagePath[1];
            }
            else
            {
                MessageBox.Show(storagePath[0], "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (this.processLogin(commonStorage))
            {
                this.loadApplication();
                if (dbLocal != null)
                {
                    dbLocal.close();
                }
                this.Close();
            }
            else
            {
                if (withMessage)
                {
                    MessageBox.Show("Erreur, l'authentification n'est pas valide", "Erreur d'authentification", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        //prodecess the login with myself the user, db database connection and return if true
        private bool processLogin(string commonStorage)
        {
            // The user name is normalised in place before the checks, so " Admin " becomes "admin"
            // in both the box and the lookups.
            tb_user.Text = tb_user.Text.ToLower().Trim();

            // An empty user name means a card login. The tb_password value is checked as a card
            // code against a new DbLocal bound to the shared database file.
            if (tb_user.Text.Equals("") || tb_password.Text.Equals(""))
            {
                dbLocal = new DbLocal();
                dbLocal.setDatabaseFile(commonStorage + "\\zensaZaLocalDb.db");
                if (dbLocal.checkCard(tb_password.Text, out myself) && myself != null)
                {
                    // For an account flagged to change its password, the login form hides while
                    // changePasswordLocal runs. A false result rejects the whole login.
                    if (myself.passwordMustChange)
                    {
                        this.Visible = false;
                        if (!myself.changePasswordLocal(dbLocal))
                        {
                            dbLocal.close();
                            this.Visible = true;
                            return false;
                        }
                        else
                        {
                            this.Visible = true;
                        }
                    }
                    dbLocal.close();
                    return true;
                }
                dbLocal.close();
            }
            else
            {
                //check if we can login a foreign pharmacy
                db = new Db();
                // With both a name and a password, the db check is tried first. A responsable
                // found there is passed to createResponsableIfNotInLocalDb together with the
                // entered password before success is returned.
                if (db.checkUser(tb_user.Text, tb_password.Text, out myself))
                {
                    if (myself.isResponsable)
                    {
                        dbLocal.createResponsableIfNotInLocalDb(myself, tb_password.Text);
                    }
                    db.close();
                    return true;
                }
                db.close();

                // user is not a foreigner or local, he should be in the local database
                if (dbLocal.checkUser(tb_user.Text, tb_password.Text, out myself) && myself != null)
                {
                    // if true then the user wants to change his password first
                    // the change password window is loaded within the login form
                    if (myself.passwordMustChange)
                    {
                        this.Visible = false;
                        if (!myself.changePasswordLocal(dbLocal))
                        {
                            dbLocal.close();
                            this.Visible = true;
                            return false;
                        }
                        else
                        {
                            this.Visible = true;
                        }                        
                    }
                    // Every path through processLogin closes the DbLocal it used before returning,
                    // whether the result is true or false.
                    dbLocal.close();
                    return true;
                }
                dbLocal.close();
            }
            return false;
        }

        /// <summary>
        /// Uses the same storage lookup and processLogin call as logIn, but always shows the
        /// message when the check fails.
        /// </summary>
        private void bt_login_Click(object sender, EventArgs e)
        {
            string[] storagePath = Tools.getCommonStorage(@"Vous allez devoir choisir un dossier de votre serveur pour stocker les informations. Il faut que ce dossier soit sauvegardé régulièrement");

            string commonStorage;
            if (storagePath[0].Equals(""))
            {
                commonStorage = storagePath[1];
            }
            else
            {
                MessageBox.Show(storagePath[0], "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (this.processLogin(commonStorage))
            {
                this.loadApplication();
                this.Close();
            }
            else
            {
                MessageBox.Show("Erreur, l'authentification n'est pas valide", "Erreur d'authentification", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //Load Main application
        private void loadApplication()
        {
            // The login window is hidden while the next window is open. Storage is looked up again
            // because the path is not kept on the form.
            this.Visible = false;
            string[] storagePath = Tools.getCommonStorage(@"Vous allez devoir choisir un dossier de votre serveur pour stocker les informations. Il faut que ce dossier soit sauvegardé régulièrement");

            string commonStorage;
            if (storagePath[0].Equals(""))
            {
                commonStorage = storagePath[1];
            }
            else
            {
                MessageBox.Show(storagePath[0], "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //create user dir
            if (Directory.Exists(commonStorage))
            {
                // Each folder is created only when missing, so repeated logins change nothing. An
                // existing TakeCare folder is moved to netCare before netCare is checked, so its
                // contents end up there.
                if (!Directory.Exists(commonStorage + "\\Utilisateurs"))
                {
                    Directory.CreateDirectory(commonStorage + "\\Utilisateurs");
                }
                //create document store
                if (!Directory.Exists(commonStorage + "\\Documents"))
                {
                    Directory.CreateDirectory(commonStorage + "\\Documents");
                }
                //create B+ document store
                if (!Directory.Exists(commonStorage + "\\Documents\\B+"))
                {
                    Directory.CreateDirectory(commonStorage + "\\Documents\\B+");
                }
                //create B- document store
                if (!Directory.Exists(commonStorage + "\\Documents\\B-"))
                {
                    Directory.CreateDirectory(commonStorage + "\\Documents\\B-");
                }
                //check if TakeCare directory still exist and rename in netCare if true
                if (Directory.Exists(commonStorage + "\\Documents\\TakeCare"))
                {
                    Directory.Move(commonStorage + "\\Documents\\TakeCare", commonStorage + "\\Documents\\netCare");
                }
                //create netCare document store
                if (!Directory.Exists(commonStorage + "\\Documents\\netCare"))
                {
                    Directory.CreateDirectory(commonStorage + "\\Documents\\netCare");
                }
            }

            // A super user gets ProcessManagement. A responsable chooses between
            // ProcessManagementResponsable and Main. Any other user gets Main. A null myself opens
            // nothing. Each ShowDialog blocks until that window closes.
            if (myself != null && myself.isSuperUser)
            {
                //The superuser
                new ProcessManagement(myself).ShowDialog();
            }
            else
            {
                if (myself != null && myself.isResponsable)
                {
                    //The responsible
                    if (MessageBox.Show("Voulez-vous continuer en mode Responsable ? (gestion des utilisateurs et personnalisation des processus)", "Continuer en mode responsable", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        new ProcessManagementResponsable(myself, commonStorage).ShowDialog();
                    }
                    else
                    {
                        new Main(myself, commonStorage).ShowDialog();
                    }
                }
                else
                {
                    //The user
                    if (myself != null)
                    {
                        new Main(myself, commonStorage).ShowDialog();
                    }
                }
            }
        }

        private void bt_display_password_Click(object sender, EventArgs e)
        {
            // A PasswordChar of '\0' shows the text in clear, so each click toggles between clear
            // text and '*'.
            if (tb_password.PasswordChar == '\0')
            {
                tb_password.PasswordChar = '*';
            }
            else
            {
                tb_password.PasswordChar = '\0';
            }
        }

        /// <summary>
        /// Enter in the user box moves focus to the password when the text contains '@' or is
        /// blank. Any other value starts logIn(false) at once, using whatever tb_password holds,
        /// and a failure shows no message.
        /// </summary>
        private void tb_user_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (tb_user.Text.Contains('@') || tb_user.Text.Trim() == "")
                {
                    tb_password.Focus();
                }
                else
                {
                    if (tb_user.Text.Trim() != "")
                    {
                        this.logIn(false);
                    }
                }
            }
        }

        /// <summary>
        /// label3's visibility serves as the mode flag: visible means password mode. Switching to
        /// card mode clears tb_user so that processLogin takes the card path, and the button icon
        /// changes with the mode.
        /// </summary>
        private void bt_switch_login_mode_Click(object sender, EventArgs e)
        {
            if (label3.Visible)
            {
                // switch to card login mode
                label2.Text = "Scannez votre carte";
                label2.SelectAll();
                label2.SelectionAlignment = HorizontalAlignment.Right;
                label2.DeselectAll();
                label3.Visible = false;
                tb_user.Visible = false;
                tb_user.Text = "";
                bt_switch_login_mode.Image = ZensaZa.Properties.Resources.toggle_line;
                tb_password.Focus();
            }
            else
            {
                // switch to classic login mode
                label2.Text = "Mot de passe";
                label2.SelectAll();
                label2.SelectionAlignment = HorizontalAlignment.Right;
                label2.DeselectAll();
                label3.Visible = true;
                tb_user.Visible = true;
                bt_switch_login_mode.Image = ZensaZa.Properties.Resources.loginMode;
                tb_user.Focus();
            }
        }
    }
}
