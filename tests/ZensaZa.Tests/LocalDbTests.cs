/*
 * Drives sign-in and user management against the local database, with a fresh Machine for each
 * test. It covers the common-folder choice at a first sign-in, sign-in by e-mail and password or
 * by card, the forced password change, the upgrade of an older database file, and a responsable's
 * user grid. Forms are created and their handlers called directly, and the answers for each run
 * follow its action in the order the program asks. Titles of the windows opened are compared in
 * that same order, and Column reads stored values back afterwards.
 */
namespace ZensaZa.Tests
{
    public class LocalDbTests
    {
        /// <summary>
        /// Window titles as the tests expect them, with message boxes prefixed by MessageBox: .
        /// </summary>
        private const string Refused = "MessageBox: Erreur, l'authentification n'est pas valide";
        private const string Choice = "MessageBox: Voulez-vous continuer en mode Responsable ? (gestion des utilisateurs et personnalisation des processus)";
        /// <summary>
        /// Answer that closes the window it is given straight away.
        /// </summary>
        private static readonly Action<Form> Close = f => f.Close();

        /// <summary>Signs in on a new login form with an e-mail and a password, as bt_login does.</summary>
        private static void SignIn(string email, string password)
        {
            login form = new login();
            Ui.Field<TextBox>(form, "tb_user").Text = email;
            Ui.Field<MaskedTextBox>(form, "tb_password").Text = password;
            Ui.Call(form, "bt_login_Click", null, EventArgs.Empty);
        }

        /// <summary>Scans a card on a login form: the scan is typed into tb_password and ends with Enter.</summary>
        private static void Scan(login form, string card)
        {
            Ui.Field<MaskedTextBox>(form, "tb_password").Text = card;
            // The Enter key on key-up is what submits the scan; a card needs no e-mail.
            Ui.Call(form, "tb_password_KeyUp", null, new KeyEventArgs(Keys.Enter));
        }

        /// <summary>Ticks a check box as the space key does: the cell is made current and edited, then the name cell is made current.</summary>
        private static void Tick(DataGridView grid, int row, string column)
        {
            // The grid takes the focus and the check box cell becomes current, so the space key
            // toggles it as it does for any check box cell. Moving to col_name afterwards ends the
            // edit, so the new value is validated.
            grid.Focus();
            grid.CurrentCell = grid.Rows[row].Cells[column];
            Ui.Call(grid, "OnKeyDown", new KeyEventArgs(Keys.Space));
            Ui.Call(grid, "OnKeyUp", new KeyEventArgs(Keys.Space));
            grid.CurrentCell = grid.Rows[row].Cells["col_name"];
        }

        private static string Column(Machine machine, string column, string id)
        {
            // Opens its own local connection and closes it again, returning null when no user has
            // this id.
            DbLocal db = machine.Local();
            var reader = db.select("SELECT " + column + " FROM user WHERE id = " + id);
            string value = reader.Read() ? reader[0].ToString() : null;
            reader.Close();
            db.close();
            return value;
        }

        [Fact]
        public void CommonFolderIsChosenAtTheFirstSignInThenChangedFromTheSystemTab()
        {
            using (var machine = new Machine())
            {
                // Deleting the config file makes the next sign-in act as a first one, which asks
                // for the common folder.
                string config = Path.Combine(Machine.AppData, "config.txt");
                string other = Path.Combine(machine.Common, "autre");
                Directory.CreateDirectory(other);
                File.Delete(config);
                // Answer for the Responsable window: presses its button that changes the common
                // folder.
                Action<Form> system = f => Ui.Call(f, "bt_system_common_folder_Click", null, EventArgs.Empty);
                // Answers in order: OK to the notice, the common folder path for the folder
                // dialog, Yes to the Responsable question, the system action, OK to its prompt,
                // the other folder path, and OK to the restart notice.
                var ui = Ui.Run(() =>
                {
                    login form = new login();
                    machine.AddLocalUser("rita@pharma.ch", "pw", responsable: true);
                    Ui.Field<TextBox>(form, "tb_user").Text = "rita@pharma.ch";
                    Ui.Field<MaskedTextBox>(form, "tb_password").Text = "pw";
                    Ui.Call(form, "bt_login_Click", null, EventArgs.Empty);
                }, DialogResult.OK, machine.Common, DialogResult.Yes, system, DialogResult.OK, other, DialogResult.OK);

                Assert.Equal(new[] { "MessageBox: Vous allez devoir choisir un dossier de votre serveur pour stocker les informations. Il faut que ce dossier soit sauvegardé régulièrement",
                    "DialogForm", Choice, "ProcessManagementResponsable", "MessageBox: Veuillez choisir le chemin du dossier commun",
                    "DialogForm", "MessageBox: Veuillez redémarrer ZensaZa afin de prendre en compte ce changement de paramètre" }, ui.Windows);
                Assert.Empty(ui.Unanswered);
                // The first choice of folder places licence.lic there.
                Assert.True(File.Exists(Path.Combine(machine.Common, "licence.lic")));
                // After the change, the config holds a single line naming the new folder.
                Assert.Equal(new[] { "commonStorage=" + other }, File.ReadAllLines(config));

                // Once the chosen folder is gone, the next sign-in stops at a message instead of
                // opening a window.
                Directory.Delete(other);
                ui = Ui.Run(() => SignIn("rita@pharma.ch", "pw"), DialogResult.OK);
                Assert.Equal(new[] { "MessageBox: Le dossier commun n'existe pas" }, ui.Windows);
            }
        }

        [Fact]
        public void LocalUserSignsInByEmailAndPassword()
        {
            using (var machine = new Machine())
            {
                // An ordinary user, a responsable and an inactive user, all with the same
                // password.
                machine.AddLocalUser("ana@pharma.ch", "pw");
                machine.AddLocalUser("rita@pharma.ch", "pw", responsable: true);
                machine.AddLocalUser("ivan@pharma.ch", "pw", actif: false);
                var ui = Ui.Run(() =>
                {
                    SignIn("ana@pharma.ch", "pw");
                    SignIn("rita@pharma.ch", "pw");
                    SignIn("ivan@pharma.ch", "pw");
                    SignIn("ana@pharma.ch", "faux");
                }, Close, DialogResult.No, Close, DialogResult.OK, DialogResult.OK);

                // Traced: the ordinary user opens Main, which is closed. The responsable is asked
                // the question, answers No and opens Main, also closed. The inactive user and the
                // wrong password are both refused, each message acknowledged with OK.
                Assert.Equal(new[] { "Main", Choice, "Main", Refused, Refused }, ui.Windows);
            }
        }

        [Fact]
        public void CardSignInIsTheStartLayoutOnceAUserHasACard()
        {
            using (var machine = new Machine())
            {
                // Once a local user has a card, the login form opens in card mode.
                machine.AddLocalUser("carla@pharma.ch", "pw", card: "0042");
                var layouts = new List<string>();
                var ui = Ui.Run(() =>
                {
                    login form = new login();
                    form.Show();
                    // Records the prompt text and whether the e-mail box is visible, before and
                    // after each switch.
                    Action layout = () => layouts.Add(Ui.Field<RichTextBox>(form, "label2").Text + "/" + Ui.Field<TextBox>(form, "tb_user").Visible);
                    layout();
                    Ui.Call(form, "bt_switch_login_mode_Click", null, EventArgs.Empty);
                    layout();
                    Ui.Call(form, "bt_switch_login_mode_Click", null, EventArgs.Empty);
                    layout();
                    // An unknown card is refused; the known card opens Main and disposes the login
                    // form.
                    Scan(form, "9999");
                    Scan(form, "0042");
                    Assert.True(form.IsDisposed);
                }, DialogResult.OK, Close);

                Assert.Equal(new[] { "Scannez votre carte/False", "Mot de passe/True", "Scannez votre carte/False" }, layouts);
                Assert.Equal(new[] { Refused, "Main" }, ui.Windows);
            }
        }

        [Fact]
        public void ForcedPasswordChangeRefusesEmptyAndMismatchedPasswords()
        {
            using (var machine = new Machine())
            {
                // mustChange forces the ChangePassword window at the first sign-in with the
                // temporary password.
                string id = machine.AddLocalUser("paul@pharma.ch", "temp", mustChange: true);
                var masks = new List<string>();
                Action<Form> change = f =>
                {
                    var pw1 = Ui.Field<MaskedTextBox>(f, "tb_pw1");
                    var pw2 = Ui.Field<MaskedTextBox>(f, "tb_pw2");
                    // Continue is refused first with both boxes empty, then with two different
                    // passwords.
                    Ui.Click(f, "bt_continue");
                    pw1.Text = "neuf";
                    pw2.Text = "autre";
                    Ui.Click(f, "bt_continue");
                    // A PasswordChar of '\0' shows the text: each display button reveals only its
                    // own box, and pressing it again masks that box.
                    Ui.Click(f, "bt_display_password1");
                    masks.Add(pw1.PasswordChar + "" + pw2.PasswordChar);
                    Ui.Click(f, "bt_display_password1");
                    Ui.Click(f, "bt_display_password2");
                    masks.Add(pw1.PasswordChar + "" + pw2.PasswordChar);
                    // Both boxes now match, so Continue stores the new password and Main opens.
                    pw2.Text = "neuf";
                    Ui.Click(f, "bt_continue");
                };
                var ui = Ui.Run(() =>
                {
                    SignIn("paul@pharma.ch", "temp");
                    // The temporary password no longer works, while the new one opens Main.
                    SignIn("paul@pharma.ch", "temp");
                    SignIn("paul@pharma.ch", "neuf");
                }, change, DialogResult.OK, DialogResult.OK, Close, DialogResult.OK, Close);

                Assert.Equal(new[] { "ChangePassword", "MessageBox: Erreur, le mot de passe ne peut pas être vide.",
                    "MessageBox: Erreur, les mots de passe ne correspondent pas.", "Main", Refused, "Main" }, ui.Windows);
                Assert.Equal(new[] { "\0*", "*\0" }, masks);
                // The flag is cleared once the change is stored.
                Assert.Equal("0", Column(machine, "passwordMustChange", id));
            }
        }

        [Fact]
        public void AnOlderLocalDatabaseGainsItsLaterColumnsAndItsUsersSignInWhateverTheCaseOfTheirEmail()
        {
            using (var machine = new Machine())
            {
                string file = Path.Combine(machine.Common, "zensaZaLocalDb.db");
                // Starts from the database file shipped with the tests, then replaces its user and
                // step tables with older ones that lack the later columns.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "zensaZaLocalDb.db"), file);
                using (var con = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + file))
                {
                    con.Open();
                    var cmd = con.CreateCommand();
                    cmd.CommandText = "DROP TABLE user; DROP TABLE step; CREATE TABLE user (id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, firstname TEXT, email TEXT, hash TEXT, card TEXT, actif INTEGER, validateur INTEGER);" +
                        "CREATE TABLE step (id INTEGER PRIMARY KEY AUTOINCREMENT, process INTEGER, question TEXT, action TEXT, position INTEGER, disabled INTEGER);" +
                        "INSERT INTO user (name, firstname, email, hash, actif, validateur) VALUES ('Nom', 'Olga', 'olga@pharma.ch', @Hash, 1, 0);";
                    // The hash takes 1 as its first argument, the same id the Column reads below
                    // use for this user.
                    cmd.Parameters.AddWithValue("@Hash", DbLocal.calculateHash("1", "pw"));
                    cmd.ExecuteNonQuery();
                }
                // The address, typed in other case and with surrounding spaces, still matches the
                // stored lower-case one.
                var ui = Ui.Run(() => SignIn("  OLGA@Pharma.ch ", "pw"), Close);

                Assert.Equal(new[] { "Main" }, ui.Windows);
                // The missing columns are added when the file is opened, and each reads 0 for the
                // old user.
                Assert.Equal("0", Column(machine, "responsable", "1"));
                Assert.Equal("0", Column(machine, "passwordMustChange", "1"));
            }
        }

        [Fact]
        public void ResponsableManagesTheUsersAndTheirCards()
        {
            using (var machine = new Machine())
            {
                // The returned id goes into the User the form is built with.
                string rita = machine.AddLocalUser("rita@pharma.ch", "pw", responsable: true);
                machine.AddLocalUser("ana@pharma.ch", "pw");
                string id = null;
                int loaded = 0;
                Action<Form> scan = f => Ui.Field<MaskedTextBox>(f, "tb_valeur").Text = "7777";
                Action<Form> scanOther = f => Ui.Field<MaskedTextBox>(f, "tb_valeur").Text = "8888";
                var ui = Ui.Run(() =>
                {
                    var form = new ProcessManagementResponsable(new User { id = rita, email = "rita@pharma.ch", isResponsable = true, isLocal = true }, machine.Common);
                    form.Show();
                    // Tab 1 holds lst_users.
                    Ui.Field<TabControl>(form, "tabs_responsable").SelectedIndex = 1;
                    var grid = Ui.Field<DataGridView>(form, "lst_users");
                    loaded = grid.Rows.Count;
                    // Leaving a cell is simulated by calling the CellValidated handler for column
                    // 0 of a row.
                    Action<int> validated = row => Ui.Call(form, "lst_users_CellValidated", grid, new DataGridViewCellEventArgs(0, row));
                    int jean = grid.Rows.Add("Dupont", "Jean", "jean@pharma.ch");
                    // Validating a new row creates the user and writes its id into col_id, which
                    // the test keeps for the final checks.
                    validated(jean);
                    id = (string)grid.Rows[jean].Cells["col_id"].Value;
                    // A second validation updates the same user instead of adding another.
                    grid.Rows[jean].Cells["col_firstname"].Value = "Jeanne";
                    validated(jean);
                    Tick(grid, jean, "col_actif");
                    // Ticks col_validateur on the existing user's row, found by e-mail rather than
                    // by index.
                    Tick(grid, grid.Rows.Cast<DataGridViewRow>().First(r => "ana@pharma.ch".Equals(r.Cells["col_email"].Value)).Index, "col_validateur");
                    // A row repeating an existing e-mail is refused on validation, its message
                    // acknowledged with OK, and it stays unsaved.
                    int unsaved = grid.Rows.Add("Autre", "Ana", "ana@pharma.ch", true, false, false);
                    validated(unsaved);
                    // A row with no e-mail is still saved as a user: it later receives the card
                    // 8888 and signs in with it.
                    int sans = grid.Rows.Add("Sans", "Courriel", null, true);
                    validated(sans);
                    // A row that is no user's yet (refused above, or the blank new row) gets neither a password nor a card.
                    grid.ClearSelection();
                    grid.Rows[unsaved].Selected = true;
                    Ui.Call(form, "bt_carte_acces_existante_Click", null, EventArgs.Empty);
                    Ui.Call(form, "bt_mot_de_passe_Click", null, EventArgs.Empty);
                    Ui.Call(form, "bt_carte_Click", null, EventArgs.Empty);
                    grid.ClearSelection();
                    grid.Rows[grid.NewRowIndex].Selected = true;
                    Ui.Call(form, "bt_carte_acces_existante_Click", null, EventArgs.Empty);
                    grid.ClearSelection();
                    grid.Rows[jean].Selected = true;
                    // Saved rows open ScanCarte: the new user receives the card 7777 and the row
                    // without e-mail receives 8888.
                    Ui.Call(form, "bt_carte_acces_existante_Click", null, EventArgs.Empty);
                    grid.ClearSelection();
                    grid.Rows[sans].Selected = true;
                    Ui.Call(form, "bt_carte_acces_existante_Click", null, EventArgs.Empty);
                    form.Close();
                    // Each card then signs in on its own login form and opens Main, the first user
                    // being active through the tick on col_actif.
                    Scan(new login(), "7777");
                    Scan(new login(), "8888");
                }, DialogResult.OK, DialogResult.OK, DialogResult.OK, scan, scanOther, Close, Close);

                Assert.Equal(3, loaded);
                Assert.Equal(new[] { "MessageBox: Erreur cette email existe déjà", "MessageBox: Vous devez sélectionner la ligne d'un utilisateur",
                    "MessageBox: Vous devez sélectionner la ligne d'un utilisateur", "ScanCarte", "ScanCarte", "Main", "Main" }, ui.Windows);
                // The edited first name and the original e-mail are both kept in the one row.
                Assert.Equal("Jeanne", Column(machine, "firstname", id));
                Assert.Equal("jean@pharma.ch", Column(machine, "email", id));
                DbLocal local = machine.Local();
                // The ticked user now passes the validateur check with its password.
                Assert.True(local.checkValidateur("ana@pharma.ch", "pw", out User validateur));
                local.close();
            }
        }
    }
}
