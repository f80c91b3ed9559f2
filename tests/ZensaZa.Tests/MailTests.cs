/*
 * Drives the login and responsable forms through their own private handlers and checks the mails
 * they send, what they store and how the user can sign in afterwards. Each test builds a throwaway
 * Machine, runs form code inside Ui.Run with queued dialog answers, and wraps that in
 * Machine.MailsDuring to capture outgoing messages. The mailed password or card is then read back,
 * from the text body or by decoding the PDF's bars in ReadBarCode, and compared with what sits in
 * the local SQLite database through LocalUser. A second Ui.Run then signs in with that secret to
 * show it works.
 */
using System.Text.RegularExpressions;

namespace ZensaZa.Tests
{
    public class MailTests
    {
        /// <summary>
        /// Writes the four access-request text boxes by field name, so each test sets all of them
        /// on every call and no value is left over from an earlier attempt.
        /// </summary>
        private static void FillAccessRequest(login form, string email, string nom, string ville, string tel)
        {
            Ui.Field<TextBox>(form, "tb_email").Text = email;
            Ui.Field<TextBox>(form, "tb_nom").Text = nom;
            Ui.Field<TextBox>(form, "tb_ville").Text = ville;
            Ui.Field<TextBox>(form, "tb_num_tel").Text = tel;
        }

        [Fact]
        public void FirstLaunchAccessRequestMailsTheVendorAndCreatesBothLicenceFiles()
        {
            using (var machine = new Machine(installed: false))
            {
                // firstLogin starts true, so the later False assertion proves the panel was really
                // read and found hidden.
                bool success = false, firstLogin = true;
                Ui ui = null;
                // Ui.Run's result is captured through the closure because MailsDuring returns only
                // the mails; the queued answers are consumed in order by the dialogs the form
                // opens.
                var mails = Machine.MailsDuring(() => ui = Ui.Run(() =>
                {
                    var form = new login();
                    form.Show();
                    // Padded and mixed-case input checks that the sent mail gets trimmed,
                    // lower-cased values while the phone number is kept as typed.
                    FillAccessRequest(form, " Pharma@Example.CH ", "Pharmacie du Lac", " Genève ", "079 123 45 67");
                    Ui.Call(form, "bt_demander_Click", null, EventArgs.Empty);
                    success = Ui.Field<Panel>(form, "pan_success").Visible;
                    firstLogin = Ui.Field<Panel>(form, "pan_first_login").Visible;
                    form.Close();
                }, DialogResult.No, DialogResult.OK, machine.Common));

                Assert.Equal("Est-ce que ZensaZa est déjà installé dans votre pharmacie ?", ui.Messages[0]);
                // An empty Unanswered list shows that every queued answer, the common folder
                // included, was asked for.
                Assert.Empty(ui.Unanswered);
                var mail = Assert.Single(mails);
                Assert.Equal("access@support.example", mail.To.Mailboxes.Single().Address);
                Assert.Equal("Demande d'accès", mail.Subject);
                // Carriage returns and trailing whitespace are dropped so the comparison holds
                // whatever line endings the mail body uses.
                Assert.Equal("Email: pharma@example.ch\nNom de la pharmacie: pharmacie du lac\nTel: 079 123 45 67\nAdresse: genève", mail.TextBody.Replace("\r", "").TrimEnd());
                Assert.True(File.Exists(Path.Combine(Machine.AppData, "licence.lic")));
                Assert.True(File.Exists(Path.Combine(machine.Common, "licence.lic")));
                // The local config must hold exactly one line, pointing at the common folder that
                // was answered to the dialog.
                Assert.Equal(new[] { "commonStorage=" + machine.Common }, File.ReadAllLines(Path.Combine(Machine.AppData, "config.txt")));
                Assert.True(success);
                Assert.False(firstLogin);
            }
        }

        [Fact]
        public void AccessRequestWithAMissingOrMalformedFieldShowsItsMessageAndSendsNothing()
        {
            using (var machine = new Machine(installed: false))
            {
                Ui ui = null;
                // Six answers: No to the installation question, then one OK for each of the five
                // validation messages.
                var mails = Machine.MailsDuring(() => ui = Ui.Run(() =>
                {
                    var form = new login();
                    // Each row breaks exactly one field in turn (email blank, email without a
                    // domain suffix, blank name, empty town, blank phone), so each click must stop
                    // at its own message.
                    foreach (var fields in new[] {
                        new[] { "  ", "Pharmacie", "Sion", "079" },
                        new[] { "pharma@example", "Pharmacie", "Sion", "079" },
                        new[] { "pharma@example.ch", " ", "Sion", "079" },
                        new[] { "pharma@example.ch", "Pharmacie", "", "079" },
                        new[] { "pharma@example.ch", "Pharmacie", "Sion", " " } })
                    {
                        FillAccessRequest(form, fields[0], fields[1], fields[2], fields[3]);
                        Ui.Call(form, "bt_demander_Click", null, EventArgs.Empty);
                    }
                    // The form is never shown, so Dispose rather than Close releases it.
                    form.Dispose();
                }, DialogResult.No, DialogResult.OK, DialogResult.OK, DialogResult.OK, DialogResult.OK, DialogResult.OK));

                Assert.Equal(new[] {
                    "Est-ce que ZensaZa est déjà installé dans votre pharmacie ?",
                    "Vous devez renseigner une adresse email valide",
                    "L'adresse e-mail n'a pas un format valide",
                    "Vous devez renseigner le nom de votre pharmacie",
                    "Vous devez renseigner une ville valide",
                    "Vous devez renseigner un numéro de téléphone mobile valide afin de recevoir votre premier mot de passe." }, ui.Messages);
                // No row passed validation, so no mail was sent and no licence file was written.
                Assert.Empty(mails);
                Assert.False(File.Exists(Path.Combine(Machine.AppData, "licence.lic")));
            }
        }

        /// <summary>Opens the responsable's users tab and selects the row of the given e-mail.</summary>
        private static ProcessManagementResponsable UsersTab(Machine machine, string email)
        {
            // Index 1 of the responsable's tab control is taken as the users tab; the row is
            // selected after switching so the grid is populated.
            var form = new ProcessManagementResponsable(new User { email = "resp@pharma.example", isResponsable = true }, machine.Common);
            form.Show();
            Ui.Field<TabControl>(form, "tabs_responsable").SelectedIndex = 1;
            SelectUser(form, email);
            return form;
        }

        private static void SelectUser(ProcessManagementResponsable form, string email)
        {
            // Selection is cleared first so only the wanted row is selected; Single throws if the
            // e-mail is missing from the grid or appears twice.
            var grid = Ui.Field<DataGridView>(form, "lst_users");
            grid.ClearSelection();
            grid.Rows.Cast<DataGridViewRow>().Single(r => email.Equals(r.Cells["col_email"].Value)).Selected = true;
        }

        [Fact]
        public void NewPasswordIsMailedStoredAsAHashToChangeAndSignsTheUserIn()
        {
            using (var machine = new Machine())
            {
                string id = machine.AddLocalUser("anne@pharma.example", "ancien");
                // A user whose name is not an e-mail checks that the handler refuses to mail a
                // password and sends nothing.
                machine.AddLocalUser("sans-adresse", "x");
                Ui ui = null;
                var mails = Machine.MailsDuring(() => ui = Ui.Run(() =>
                {
                    var form = UsersTab(machine, "sans-adresse");
                    // The first click targets the user without an address and must only show a
                    // message; the second, after reselecting, mails the password.
                    Ui.Call(form, "bt_mot_de_passe_Click", null, EventArgs.Empty);
                    SelectUser(form, "anne@pharma.example");
                    Ui.Call(form, "bt_mot_de_passe_Click", null, EventArgs.Empty);
                    form.Close();
                }, DialogResult.OK, DialogResult.OK));

                Assert.Equal(new[] {
                    "ZensaZa ne peut pas envoyer le nouveau mot de passe par email car cet utilisateur n'a pas d'email valide.",
                    "ZensaZa a envoyé un nouveau mot de passe temporaire par email." }, ui.Messages);
                var mail = Assert.Single(mails);
                Assert.Equal("anne@pharma.example", mail.To.Mailboxes.Single().Address);
                // The temporary password is taken as the eight non-space characters after the
                // label in the mail body; an empty match would mean the format changed.
                string password = Regex.Match(mail.TextBody, "temporaire: (\\S{8})").Groups[1].Value;
                Assert.NotEqual("", password);
                // The database keeps only the hash of id and password, and passwordMustChange set
                // to 1 forces a change at the next login.
                Assert.Equal(new[] { DbLocal.calculateHash(id, password), "1" }, LocalUser(machine, id, "hash", "passwordMustChange"));

                bool signedIn = false;
                // The Action<Form> answer handles the window opened during login, filling both
                // new-password boxes identically and confirming.
                ui = Ui.Run(() =>
                {
                    var form = new login();
                    Ui.Field<TextBox>(form, "tb_user").Text = "anne@pharma.example";
                    Ui.Field<MaskedTextBox>(form, "tb_password").Text = password;
                    signedIn = (bool)Ui.Call(form, "processLogin", machine.Common);
                    form.Dispose();
                }, (Action<Form>)(cp =>
                {
                    Ui.Field<MaskedTextBox>(cp, "tb_pw1").Text = "nouveau";
                    Ui.Field<MaskedTextBox>(cp, "tb_pw2").Text = "nouveau";
                    Ui.Call(cp, "bt_continue_Click", null, EventArgs.Empty);
                }));

                Assert.True(signedIn);
                // Windows records the forms opened during the run, so exactly the password-change
                // window must have appeared.
                Assert.Equal(new[] { "ChangePassword" }, ui.Windows);
                // After the change the hash is of the new password and the flag is back to 0.
                Assert.Equal(new[] { DbLocal.calculateHash(id, "nouveau"), "0" }, LocalUser(machine, id, "hash", "passwordMustChange"));
            }
        }

        [Fact]
        public void NewCardIsMailedAsAPdfStoredAsAHashAndSignsTheUserInCardMode()
        {
            // Application configuration is initialised before any form draws, since the card PDF
            // is rendered here.
            ApplicationConfiguration.Initialize();
            using (var machine = new Machine())
            {
                string id = machine.AddLocalUser("bruno@pharma.example", "x");
                Ui ui = null;
                var mails = Machine.MailsDuring(() => ui = Ui.Run(() =>
                {
                    var form = UsersTab(machine, "bruno@pharma.example");
                    Ui.Call(form, "bt_carte_Click", null, EventArgs.Empty);
                    form.Close();
                }, DialogResult.OK));

                Assert.Equal(new[] { "ZensaZa a envoyé la carte par email." }, ui.Messages);
                var mail = Assert.Single(mails);
                Assert.Equal("bruno@pharma.example", mail.To.Mailboxes.Single().Address);
                var pdf = (MimeKit.MimePart)Assert.Single(mail.Attachments);
                Assert.Equal("PrénomNombrunoCard.pdf", pdf.FileName);
                // The card PDF is attached to the mail only; none may be left in the common
                // folder.
                Assert.Empty(Directory.GetFiles(machine.Common, "*.pdf"));
                string file = Path.Combine(machine.Common, "card.pdf");
                // The attachment is decoded to a file so the external pdftotext tool and PdfSharp
                // can read it.
                using (var stream = File.Create(file)) pdf.Content.DecodeTo(stream);
                var pdftotext = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", file + " -")
                    { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = System.Text.Encoding.UTF8 });
                // Output is read to its end before WaitForExit so the child cannot block on a full
                // output pipe.
                Assert.Contains("Prénom Nombruno", pdftotext.StandardOutput.ReadToEnd());
                pdftotext.WaitForExit();
                string code = ReadBarCode(file);
                // The code read back must be framed by start and stop asterisks with eight
                // characters from the allowed set between them.
                Assert.Matches("^\\*[1-9A-NP-Z]{8}\\*$", code);
                code = code.Trim('*');
                // The card column holds the MD5 of salt, user id and the bare code, never the code
                // itself.
                Assert.Equal(new[] { Tools.CreateMD5(Tools.salt + id + code) }, LocalUser(machine, id, "card"));

                bool signedIn = false;
                string label = null;
                User myself = null;
                ui = Ui.Run(() =>
                {
                    var form = new login();
                    // With no user name entered the login form shows the card prompt, and the code
                    // typed as password alone must identify the user.
                    label = Ui.Field<RichTextBox>(form, "label2").Text;
                    Ui.Field<MaskedTextBox>(form, "tb_password").Text = code;
                    signedIn = (bool)Ui.Call(form, "processLogin", machine.Common);
                    myself = Ui.Field<User>(form, "myself");
                    form.Dispose();
                });
                Assert.Equal("Scannez votre carte", label);
                Assert.True(signedIn);
                Assert.Equal("bruno@pharma.example", myself.email);
                // Card sign-in opens no extra window, unlike the temporary-password path.
                Assert.Empty(ui.Windows);
            }
        }

        /// <summary>
        /// Each entry is one character followed by its nine bar-and-space widths, w for wide and n
        /// for narrow, with entries separated by spaces.
        /// </summary>
        private const string Code39 = "1wnnwnnnnw 2nnwwnnnnw 3wnwwnnnnn 4nnnwwnnnw 5wnnwwnnnn 6nnwwwnnnn 7nnnwnnwnw 8wnnwnnwnn 9nnwwnnwnn "
            + "Awnnnnwnnw Bnnwnnwnnw Cwnwnnwnnn Dnnnnwwnnw Ewnnnwwnnn Fnnwnwwnnn Gnnnnnwwnw Hwnnnnwwnn Innwnnwwnn Jnnnnwwwnn "
            + "Kwnnnnnnww Lnnwnnnnww Mwnwnnnnwn Nnnnnwnnww Pnnwnwnnwn Qnnnnnnwww Rwnnnnnwwn Snnwnnnwwn Tnnnnwnwwn Uwwnnnnnnw "
            + "Vnwwnnnnnw Wwwwnnnnnn Xnwnnwnnnw Ywwnnwnnnn Znwwnwnnnn *nwnnwnwnn";

        /// <summary>Reads the Code 3 of 9 bars (filled rectangles 15 high) of a PDF page back into their text.</summary>
        private static string ReadBarCode(string pdf)
        {
            // Only the first page is read, in import mode, and its content streams are merged and
            // unfiltered so the drawing operators appear as plain text.
            var page = PdfSharp.Pdf.IO.PdfReader.Open(pdf, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import).Pages[0];
            string content = System.Text.Encoding.ASCII.GetString(page.Contents.CreateSingleContent().Stream.UnfilteredValue);
            // Each match is a rectangle operator of height 15: group 1 is its x position and group
            // 2 its width; the y value is ignored.
            var bars = Regex.Matches(content, @"([\d.]+) [\d.]+ ([\d.]+) 15 re").Cast<Match>()
                .Select(m => new[] { double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), double.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture) }).ToList();
            // The wide/narrow threshold is halfway between the narrowest and widest bar, e.g.
            // widths 1 and 3 give 2; the same threshold is applied to gaps.
            double wide = (bars.Min(b => b[1]) + bars.Max(b => b[1])) / 2;
            string text = "";
            // Five bars make one character; a trailing group of fewer than five bars is ignored.
            for (int c = 0; c + 5 <= bars.Count; c += 5)
            {
                string pattern = "";
                for (int j = c; j < c + 5; j++)
                {
                    pattern += bars[j][1] > wide ? "w" : "n";
                    // The gap after each of the first four bars is next x minus this x minus this
                    // width; the gap after the fifth bar separates characters and is skipped.
                    if (j < c + 4) pattern += bars[j + 1][0] - bars[j][0] - bars[j][1] > wide ? "w" : "n";
                }
                // Patterns are matched in the table and the character just before the match is
                // taken; an unknown pattern yields a question mark.
                int at = Code39.IndexOf(pattern);
                text += at > 0 ? Code39[at - 1] : '?';
            }
            return text;
        }

        [Fact]
        public void AFailingStatementMailsItsErrorReportAndTheJobGoesOn()
        {
            using (var machine = new Machine())
            {
                // The local account exists with a working password, so the login can fall back to
                // it after the common check fails.
                machine.AddLocalUser("mail-err@test.example", "Local-1");
                try
                {
                    // A common account whose stored hash is not base64: checking it throws inside Db.checkUser.
                    Machine.Sql("INSERT INTO user (email, hash) VALUES ('mail-err@test.example', 'pas du base64')");
                    bool signedIn = false;
                    User myself = null;
                    var mails = Machine.MailsDuring(() => Ui.Run(() =>
                    {
                        var form = new login();
                        Ui.Field<TextBox>(form, "tb_user").Text = "mail-err@test.example";
                        Ui.Field<MaskedTextBox>(form, "tb_password").Text = "Local-1";
                        // The exception inside the common user check must be caught and reported
                        // rather than stop processLogin.
                        signedIn = (bool)Ui.Call(form, "processLogin", machine.Common);
                        myself = Ui.Field<User>(form, "myself");
                        form.Dispose();
                    }));

                    // Exactly one error report is mailed, naming the failing source in its subject
                    // and the failing method in its body.
                    var mail = Assert.Single(mails);
                    Assert.Equal("info@medical-support.example", mail.To.Mailboxes.Single().Address);
                    Assert.Equal("Erreur ligne 86 Db.cs", mail.Subject);
                    Assert.Contains("checkPassword", mail.TextBody);
                    Assert.True(signedIn);
                    // The user is still signed in, and as the local account.
                    Assert.True(myself.isLocal);
                }
                finally
                {
                    // The common row is removed even when an assertion fails, since the shared
                    // database outlives the Machine.
                    Machine.Sql("DELETE FROM user WHERE email = 'mail-err@test.example'");
                }
            }
        }

        /// <summary>
        /// Returns the given columns of one local user as strings, in the order asked; the column
        /// names are joined into the query text and only the id is a parameter.
        /// </summary>
        private static string[] LocalUser(Machine machine, string id, params string[] columns)
        {
            using (var con = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(machine.Common, "zensaZaLocalDb.db")))
            {
                con.Open();
                var cmd = new Microsoft.Data.Sqlite.SqliteCommand("SELECT " + string.Join(", ", columns) + " FROM user WHERE id = @Id", con);
                cmd.Parameters.AddWithValue("Id", id);
                using (var reader = cmd.ExecuteReader())
                {
                    // The row must exist; a missing user fails here rather than with an empty
                    // array.
                    Assert.True(reader.Read());
                    return columns.Select(c => reader[c].ToString()).ToArray();
                }
            }
        }
    }
}
