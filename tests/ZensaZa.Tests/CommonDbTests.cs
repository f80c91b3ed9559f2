/*
 * Exercises the program against the common database: the update check run as a separate scenario,
 * sign-in with accounts held there, and product editing in ProcessManagement. Each test seeds rows
 * with Machine.Sql, builds the forms, sets their fields and calls their handlers inside Ui.Run,
 * then reads the outcome back through Stored or the local database. A finally block removes the
 * rows each test adds, found by id, by the cdb- address prefix or by the 'Cdb ' product prefix, so
 * one run does not see another's data. Dialogs that the program leaves open are gathered in
 * dialogs and disposed before their owner closes.
 */
using System.Security.Cryptography;

namespace ZensaZa.Tests
{
    /// <summary>The common database: update check, sign-in with a common account, catalogue editing.</summary>
    public class CommonDbTests
    {
        [Fact]
        public void UpdateCheckEndsTheProgramOnlyWhenTheServerHasANewerVersion()
        {
            // Remembers the highest existing id so that the finally block removes only the
            // versions this test adds, whatever the table held before.
            long last = Convert.ToInt64(Machine.Scalar("SELECT MAX(id) FROM software_version"));
            try
            {
                // With only the table's own rows, the check for 1.21 is expected to exit with 3
                // and never show NewVersionAvailable; a newer version exits with 0 instead.
                var (exit, output) = Scenarios.Start("update-check", "1.21");
                Assert.Equal(3, exit);
                Assert.DoesNotContain("NewVersionAvailable", output);

                // The server's 1.22 is newer than the local 1.21.
                Machine.Sql("INSERT INTO software_version (value, date) VALUES ('1.22', '2099-01-01')");
                AssertNewVersionEndsTheProgram("1.21");

                // 1.10 must count as newer than 1.9, so the versions are expected to be compared
                // part by part as whole numbers (10 > 9). Read as single decimals, 1.10 would be
                // the smaller one.
                Machine.Sql("INSERT INTO software_version (value, date) VALUES ('1.10', '2099-02-01')");
                AssertNewVersionEndsTheProgram("1.9");
            }
            finally
            {
                Machine.Sql("DELETE FROM software_version WHERE id > @id", ("@id", last));
            }
        }

        [Fact]
        public void UpdateCheckReadsACommaAsADotAndAnUnreadableVersionAsNewer()
        {
            // Saves a full copy of the table because this test empties it; the finally block
            // refills the table from the copy and drops the copy.
            Machine.Sql("CREATE TABLE software_version_saved AS SELECT * FROM software_version");
            try
            {
                // 1,22 is expected to read as 1.22 and so beat 1.21.
                Machine.Sql("INSERT INTO software_version (value, date) VALUES ('1,22', '2099-01-01')");
                AssertNewVersionEndsTheProgram("1.21");

                // With no version row at all there is nothing to compare, and the check still ends
                // the program as it does for a newer version.
                Machine.Sql("DELETE FROM software_version");
                AssertNewVersionEndsTheProgram("1.21");
            }
            finally
            {
                Machine.Sql("DELETE FROM software_version; INSERT INTO software_version SELECT * FROM software_version_saved; DROP TABLE software_version_saved");
            }
        }

        /// <summary>The update check, run with this local version, shows NewVersionAvailable and ends the program.</summary>
        static void AssertNewVersionEndsTheProgram(string localVersion)
        {
            var (exit, output) = Scenarios.Start("update-check", localVersion);
            Assert.Equal(0, exit);
            Assert.Contains("NewVersionAvailable", output);
        }

        /// <summary>
        /// Lays out a 16-byte random salt followed by 20 bytes of PBKDF2 (Rfc2898DeriveBytes,
        /// 100000 iterations) over the password. That makes 36 bytes, which Base64 turns into 48
        /// characters; the accounts below are stored in this form and sign in with it.
        /// </summary>
        static string Hash(string password)
        {
            byte[] salt = new byte[16];
            new Random().NextBytes(salt);
            byte[] full = new byte[36];
            Array.Copy(salt, full, 16);
            Array.Copy(new Rfc2898DeriveBytes(password, salt, 100000).GetBytes(20), 0, full, 16, 20);
            return Convert.ToBase64String(full);
        }

        static Ui SignIn(string email, string password, params object[] answers)
        {
            return Ui.Run(() =>
            {
                var form = new login();
                Ui.Field<Control>(form, "tb_user").Text = email;
                Ui.Field<Control>(form, "tb_password").Text = password;
                Ui.Call(form, "bt_login_Click", null, EventArgs.Empty);
                // The dialogs gathered by the Close answer are disposed inside the run, right
                // after the click, so none is carried into the next sign-in.
                DisposeDialogs();
            }, answers);
        }

        /// <summary>Closes the window that login opened (Ui records its type); SignIn disposes it.</summary>
        static readonly Action<Form> Close = f => dialogs.Add(f);

        [Fact]
        public void CommonAccountsSignInAsSuperuserOrAsResponsable()
        {
            using (var machine = new Machine())
            {
                try
                {
                    // Both accounts share the cdb- prefix that the finally block deletes by, and
                    // each stores its own hash of its own password.
                    Machine.Sql("INSERT INTO user (email, hash, isSuperUser) VALUES ('cdb-super@test.example', @h, TRUE), ('cdb-resp@test.example', @h2, FALSE)",
                        ("@h", Hash("Super-1")), ("@h2", Hash("Resp-1")));

                    // A superuser goes straight to ProcessManagement and is never asked the
                    // Responsable question.
                    var ui = SignIn("cdb-super@test.example", "Super-1", Close);
                    Assert.Equal(new[] { "ProcessManagement" }, ui.Windows);

                    // The responsable address, typed in another letter case and with a trailing
                    // space, still signs in, so the address is expected to be trimmed and matched
                    // without regard to case; Yes opens the Responsable window.
                    ui = SignIn("CDB-resp@test.example ", "Resp-1", DialogResult.Yes, Close);
                    Assert.Equal(new[] { "MessageBox: Voulez-vous continuer en mode Responsable ? (gestion des utilisateurs et personnalisation des processus)", "ProcessManagementResponsable" }, ui.Windows);
                    // Signing in copies the common account into the local database, where it
                    // checks with the same password and keeps isResponsable.
                    DbLocal local = machine.Local();
                    Assert.True(local.checkUser("cdb-resp@test.example", "Resp-1", out User copied));
                    Assert.True(copied.isResponsable);
                    local.close();

                    // Answering No to the same question opens Main as the second window.
                    ui = SignIn("cdb-resp@test.example", "Resp-1", DialogResult.No, Close);
                    Assert.Equal("Main", ui.Windows[1]);

                    ui = SignIn("cdb-super@test.example", "wrong", DialogResult.OK);
                    Assert.Equal(new[] { "Erreur, l'authentification n'est pas valide" }, ui.Messages);

                    // Another address, with an underscore where the account has a hyphen, is not that account.
                    ui = SignIn("cdb_resp@test.example", "Resp-1", DialogResult.OK);
                    // In a SQL LIKE pattern an underscore matches any one character, so this
                    // refusal shows that the address is compared exactly.
                    Assert.Equal(new[] { "Erreur, l'authentification n'est pas valide" }, ui.Messages);
                }
                finally
                {
                    // Removes both accounts even when an assertion failed; the hyphen in the
                    // pattern matches only itself.
                    Machine.Sql("DELETE FROM user WHERE email LIKE 'cdb-%@test.example'");
                }
            }
        }
    
        static void Product(string name)
        {
            // LAST_INSERT_ID() returns the id of the latest insert, so the process links to the
            // new product and the step, inserted after the process, links to that process; the
            // statements must stay in this order. The colour 12,34,56 is the one the colour dialog
            // is later expected to offer.
            Machine.Sql("INSERT INTO medicament (nom, age_min, category) VALUES (@n, 12, 'B-'); INSERT INTO process (medicament, color, name) VALUES (LAST_INSERT_ID(), '12,34,56', 'Base'); " +
                "INSERT INTO step (process, question, action, female) VALUES (LAST_INSERT_ID(), 'Enceinte ?', 'Non', TRUE)", ("@n", name));
        }

        static void DeleteProducts()
        {
            // Deletes steps, then blocs, then products, children before parents, for every product
            // whose name starts with 'Cdb ', which includes the copies the tests make.
            Machine.Sql("DELETE s FROM step s JOIN process p ON s.process = p.id JOIN medicament m ON p.medicament = m.id WHERE m.nom LIKE 'Cdb %'; " +
                "DELETE p FROM process p JOIN medicament m ON p.medicament = m.id WHERE m.nom LIKE 'Cdb %'; DELETE FROM medicament WHERE nom LIKE 'Cdb %'");
        }

        /// <summary>The active blocs of a product, then its steps, as the common database holds them.</summary>
        static string Stored(string name)
        {
            // Only blocs and steps that are not disabled are joined; a product with none of them
            // still gives one row, because both joins are LEFT.
            const string from = " FROM medicament m LEFT JOIN process p ON p.medicament = m.id AND p.disabled = 0 LEFT JOIN step s ON s.process = p.id AND s.disabled = 0 WHERE m.nom = @n";
            // With no GROUP BY, the aggregates fold all joined rows into one. MAX picks the
            // product's single values, DISTINCT drops a bloc repeated once per step, and IF turns
            // step-less rows into NULL, which GROUP_CONCAT skips. For Product("Cdb Base") the
            // result is 12 / B- / 0 / 0 / 0|Base|12,34,56|0 / 0|Enceinte ?|Non|1|0.
            return Machine.Scalar("SELECT CONCAT_WS(' / ', MAX(m.age_min), MAX(m.category), MAX(m.disabled), COALESCE(MAX(LENGTH(m.image)), 0), " +
                "GROUP_CONCAT(DISTINCT CONCAT_WS('|', p.position, p.name, p.color, p.is_additionnal_informations) ORDER BY p.position SEPARATOR ';'), " +
                "GROUP_CONCAT(IF(s.id IS NULL, NULL, CONCAT_WS('|', p.position, s.question, s.action, s.female, s.male)) ORDER BY p.position, s.position SEPARATOR ';'))" + from, ("@n", name)).ToString();
        }

        /// <summary>The dialogs that the program opens and leaves undisposed, disposed while their owner is
        /// open: at the end of the run Mono's finalizer fails on a dialog whose owner went first.</summary>
        static readonly List<Form> dialogs = new List<Form>();

        static void DisposeDialogs()
        {
            // Clearing the list after disposing keeps a later call from disposing the same forms
            // again.
            dialogs.ForEach(d => d.Dispose());
            dialogs.Clear();
        }

        static void Done(ProcessManagement pm)
        {
            // Dialogs go first, so their owner is still open when each one is disposed.
            DisposeDialogs();
            pm.Close();
        }

        static void Name(Form addMedicament, string name)
        {
            // The form is recorded for disposal before the click, so it is disposed with the other
            // dialogs even when the click leaves it open.
            dialogs.Add(addMedicament);
            Ui.Field<TextBox>(addMedicament, "tb_nom").Text = name;
            Ui.Call(addMedicament, "button1_Click", null, EventArgs.Empty);
        }

        static void AddStep(ProcessManagement pm, string question, string no, bool female, bool male)
        {
            // Fills the step editor of the current bloc, then validates it; when bt_edit was
            // pressed first, the tests expect the picked step to be replaced instead of a new one
            // being added.
            Ui.Field<TextBox>(pm, "tb_question").Text = question;
            Ui.Field<TextBox>(pm, "tb_non").Text = no;
            Ui.Field<CheckBox>(pm, "chk_only_female").Checked = female;
            Ui.Field<CheckBox>(pm, "chk_only_male").Checked = male;
            Press(pm, "bt_valider_step");
        }

        static void Rename(ProcessManagement pm, string bloc)
        {
            TextBox box = Ui.Field<TextBox>(pm, "tb_nom_bloc");
            // The box takes the focus before its text changes, so the next Press, which focuses a
            // button, makes it lose the focus the way a user's edit would.
            box.Focus();
            box.Text = bloc;
        }

        /// <summary>Clicks a button as the mouse does: it takes the focus (the bloc name box leaves), then clicks.</summary>
        static void Press(Form form, string button)
        {
            Ui.Field<Button>(form, button).Focus();
            Ui.Click(form, button);
        }

        /// <summary>Clicks a step's question cell, or its row header (column -1), which selects the whole row.</summary>
        static void Pick(ProcessManagement pm, int row, int column = 0)
        {
            DataGridView grid = Ui.Field<DataGridView>(pm, "lst_steps");
            // Clears the earlier selection so that only the picked cell or row ends up selected.
            grid.ClearSelection();
            if (column < 0) grid.Rows[row].Selected = true;
            else grid.CurrentCell = grid[column, row];
            // Setting CurrentCell or Selected does not raise CellClick, so the handler is called
            // directly with the same column and row.
            Ui.Call(pm, "lst_steps_CellClick", grid, new DataGridViewCellEventArgs(column, row));
        }

        [Fact]
        public void SuperuserCreatesAndEditsAProductAndSavesIt()
        {
            ProcessManagement pm = null;
            // Set inside the colour dialog answer and checked after the run.
            bool offered = false;
            try
            {
                // An existing product whose colour the colour dialog must offer and whose name the
                // new product may not take.
                Product("Cdb Base");
                var ui = Ui.Run(() =>
                {
                    pm = new ProcessManagement(new User { isSuperUser = true });
                    pm.Show();
                    Press(pm, "bt_add_medicament");
                    Ui.Field<NumericUpDown>(pm, "tb_age_min").Value = 16;
                    Ui.Field<ComboBox>(pm, "cb_categorie").SelectedIndex = 2;
                    Rename(pm, "Bloc A");
                    Press(pm, "bt_add_bloc");
                    Rename(pm, "Bloc B");
                    // Colours the current bloc, Bloc B, with 200,100,50.
                    Press(pm, "bt_color");
                    // Moves Bloc B before Bloc A, so B gets position 0 and A position 1.
                    Press(pm, "bt_bloc_left");
                    AddStep(pm, "Q1", "N1", true, false);
                    AddStep(pm, "Q2", "N2", true, false);
                    AddStep(pm, "Q3", "", false, false);
                    // Q1 is picked and edited, so the next AddStep replaces it with Q1 bis, male
                    // only.
                    Pick(pm, 0);
                    Press(pm, "bt_edit");
                    AddStep(pm, "Q1 bis", "N1", false, true);
                    Pick(pm, 0);
                    // Q1 bis moves below Q2.
                    Press(pm, "bt_down");
                    // Selects row 2, which is Q3, by its row header; the deletion asks for a
                    // confirmation, answered Yes.
                    Pick(pm, 2, -1);
                    Press(pm, "bt_delete_steps");
                    // A new bloc with no name is added and then deleted at once, hence the empty
                    // brackets in the confirmation message.
                    Press(pm, "bt_add_bloc");
                    Press(pm, "bt_delete_box");
                    Press(pm, "bt_enregistrer");
                    Done(pm);
                },
                (Action<Form>)(f => { Name(f, " "); Name(f, "CDB BASE"); Name(f, "Cdb Nouveau"); }), DialogResult.OK, DialogResult.OK,
                (Action<Form>)(f =>
                {
                    // The colour dialog is recorded for disposal; this answer reads the custom
                    // colours that colorDialog1 offers and sets the colour the bloc receives.
                    dialogs.Add(f);
                    ColorDialog dialog = Ui.Field<ColorDialog>(pm, "colorDialog1");
                    // The colour of Cdb Base, converted with Tools.RGBtoInt, is expected among the
                    // custom colours.
                    offered = dialog.CustomColors.Contains(Tools.RGBtoInt(12, 34, 56));
                    dialog.Color = Color.FromArgb(200, 100, 50);
                    f.DialogResult = DialogResult.OK;
                }),
                DialogResult.Yes, DialogResult.Yes, DialogResult.OK);

                // The first two messages refuse a single space as a name and a name that differs
                // from Cdb Base only in case; the third name tried is accepted.
                Assert.Equal(new[] { "Vous devez donner un nom au produit", "Ce nom de produit existe déjà, vous devez en entrer un qui soit unique",
                    "Voulez-vous supprimer la question: \"Q3\" ?", "Voulez-vous vraiment supprimer ce bloc ()", "Sauvegarde effectuée" }, ui.Messages);
                Assert.Empty(ui.Unanswered);
                Assert.True(offered);
                // Traced: age 16, combo index 2 stored as B+, image length 0. The blocs are Bloc B
                // at 0, Bloc A at 1, and the two fixed blocs a new product gets at 2 and 3. The
                // steps are Q2 then Q1 bis in bloc 0, and the default step of the end bloc at 2.
                Assert.Equal("16 / B+ / 0 / 0 / 0|Bloc B|200,100,50|0;1|Bloc A||0;2|Indications de fin||0;3|Informations complémentaires||1 / " +
                    "0|Q2|N2|1|0;0|Q1 bis|N1|0|1;2|Délivrer le médicament avec la posologie usuelle||0|0", Stored("Cdb Nouveau"));
            }
            finally
            {
                DeleteProducts();
            }
        }

        [Fact]
        public void UnsavedChangesAreDroppedThenTheProductIsCopiedAndDeleted()
        {
            // Read inside the run, before bt_delete disables the copy.
            string copy = null;
            try
            {
                Product("Cdb Base");
                var ui = Ui.Run(() =>
                {
                    var pm = new ProcessManagement(new User { isSuperUser = true });
                    pm.Show();
                    ComboBox products = Ui.Field<ComboBox>(pm, "cb_medicament");
                    products.SelectedIndex = products.Items.IndexOf("Cdb Base");
                    // This change is never saved, because the save question that bt_copy raises is
                    // answered No.
                    Ui.Field<NumericUpDown>(pm, "tb_age_min").Value = 30;
                    Press(pm, "bt_copy");
                    // With the clipboard empty, double-clicking the picture only reports that an
                    // image must be copied first.
                    Clipboard.Clear();
                    Ui.Call(pm, "pic_produit_DoubleClick", null, EventArgs.Empty);
                    copy = Stored("Cdb Copie");
                    // Confirmed with Yes; the product row stays in the table with its disabled
                    // flag set to 1, as the StartsWith check below shows.
                    Press(pm, "bt_delete");
                    Done(pm);
                }, DialogResult.No, (Action<Form>)(f => Name(f, "Cdb Copie")), DialogResult.OK, DialogResult.Yes);

                Assert.Equal(new[] { "Voulez-vous sauver vos modifications ?", "Vous devez tout d'abord copier une image", "Voulez-vous supprimer ce médicament pour tous les utilisateurs du logiciel" }, ui.Messages);
                Assert.Equal("12 / B- / 0 / 0 / 0|Base|12,34,56|0 / 0|Enceinte ?|Non|1|0", copy);
                Assert.StartsWith("12 / B- / 1 / ", Stored("Cdb Copie"));
                // Cdb Base keeps age 12, so the refused save dropped the 30.
                Assert.Equal("12 / B- / 0 / 0 / 0|Base|12,34,56|0 / 0|Enceinte ?|Non|1|0", Stored("Cdb Base"));
            }
            finally
            {
                DeleteProducts();
            }
        }

        [Fact]
        public void MovingAStepIsOfferedForSavingOnClosing()
        {
            try
            {
                Product("Cdb Ordre");
                // Adds a second step at position 1 to the product's only bloc, so picking row 0
                // and moving it down swaps the two steps.
                Machine.Sql("INSERT INTO step (process, question, action, position) SELECT p.id, 'Allergie ?', 'Non', 1 FROM process p JOIN medicament m ON p.medicament = m.id WHERE m.nom = 'Cdb Ordre'");
                Action move = () =>
                {
                    var pm = new ProcessManagement(new User { isSuperUser = true });
                    pm.Show();
                    ComboBox products = Ui.Field<ComboBox>(pm, "cb_medicament");
                    products.SelectedIndex = products.Items.IndexOf("Cdb Ordre");
                    Pick(pm, 0);
                    Press(pm, "bt_down");
                    Done(pm);
                };
                // A save that the database refuses part way (here at the steps) leaves the product as it was.
                string before = Stored("Cdb Ordre");
                // The trigger refuses every step insert, so a save that writes steps fails part
                // way. It is dropped in finally so that the next run and the other tests can save
                // steps again.
                Machine.Sql("CREATE TRIGGER cdb_refuse BEFORE INSERT ON step FOR EACH ROW SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Refusé'");
                try { Ui.Run(move, DialogResult.Yes); }
                finally { Machine.Sql("DROP TRIGGER cdb_refuse"); }
                Assert.Equal(before, Stored("Cdb Ordre"));

                // Without the trigger, the same move confirmed on closing is saved, and Allergie ?
                // now comes first.
                var ui = Ui.Run(move, DialogResult.Yes);
                Assert.Equal(new[] { "Vous n'avez pas sauvé vos dernières modifications.\nVoulez-vous les sauver ?" }, ui.Messages);
                Assert.EndsWith(" / 0|Allergie ?|Non|0|0;0|Enceinte ?|Non|1|0", Stored("Cdb Ordre"));
            }
            finally
            {
                DeleteProducts();
            }
        }

        [Fact]
        public void FixedBlocsCannotBeRenamedMovedOrDeletedAndClosingOffersToSave()
        {
            // Both flags are set inside the run and asserted after it.
            bool locked = false, lockedOnceAlone = false;
            try
            {
                var ui = Ui.Run(() =>
                {
                    var pm = new ProcessManagement(new User { isSuperUser = true });
                    pm.Show();
                    Press(pm, "bt_add_medicament");
                    // The new product's question bloc has no step yet: moving a step does nothing.
                    Press(pm, "bt_up");
                    Press(pm, "bt_down");
                    TabControl tabs = Ui.Field<TabControl>(pm, "tabs");
                    // Tab 1 is the end bloc: its name box is read-only and its move and delete
                    // buttons are hidden.
                    tabs.SelectedIndex = 1;
                    locked = Ui.Field<TextBox>(pm, "tb_nom_bloc").ReadOnly && !new[] { "bt_bloc_left", "bt_bloc_right", "bt_delete_box" }.Any(b => Ui.Field<Button>(pm, b).Visible);
                    // Pressing the hidden delete button raises no confirmation, as the message
                    // list shows.
                    Press(pm, "bt_delete_box");
                    AddStep(pm, "Conseiller un suivi", "", false, false);
                    // An edit left pending is dropped when its step is deleted or another bloc is chosen: the next text is a new step.
                    Pick(pm, 1);
                    Press(pm, "bt_edit");
                    // Row 0 is the end bloc's default step; deleting it, confirmed Yes, drops the
                    // edit left pending on row 1.
                    Pick(pm, 0, -1);
                    Press(pm, "bt_delete_steps");
                    AddStep(pm, "Allergies connues", "", false, false);
                    Pick(pm, 0);
                    Press(pm, "bt_edit");
                    // Switching to tab 2 drops the pending edit, so Pas d'alcool becomes a new
                    // step of the other fixed bloc.
                    tabs.SelectedIndex = 2;
                    AddStep(pm, "Pas d'alcool", "", false, false);
                    // Once the only question bloc is deleted, the end bloc that is then chosen stays locked.
                    tabs.SelectedIndex = 0;
                    // Deleting the question bloc, confirmed Yes, shifts the two fixed blocs to
                    // positions 0 and 1, as the stored string shows.
                    Press(pm, "bt_delete_box");
                    lockedOnceAlone = !Ui.Field<Button>(pm, "bt_delete_box").Visible;
                    // The hidden button again asks nothing; closing then offers to save, and the
                    // answer is Yes.
                    Press(pm, "bt_delete_box");
                    Done(pm);
                }, (Action<Form>)(f => Name(f, "Cdb Fixe")), DialogResult.Yes, DialogResult.Yes, DialogResult.Yes);

                Assert.True(locked);
                Assert.True(lockedOnceAlone);
                Assert.Equal(new[] { "Voulez-vous supprimer la question: \"Délivrer le médicament avec la posologie usuelle\" ?", "Voulez-vous vraiment supprimer ce bloc ()",
                    "Vous n'avez pas sauvé vos dernières modifications.\nVoulez-vous les sauver ?" }, ui.Messages);
                Assert.EndsWith("0|Indications de fin||0;1|Informations complémentaires||1 / 0|Conseiller un suivi||0|0;0|Allergies connues||0|0;1|Pas d'alcool||0|0", Stored("Cdb Fixe"));
            }
            finally
            {
                DeleteProducts();
            }
        }
    }
}
