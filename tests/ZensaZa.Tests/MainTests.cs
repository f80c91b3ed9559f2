/*
 * Opens Main, the checklist window, the way login does and works it through its own handlers
 * against products written straight into the shared common database. Each test adds uniquely
 * tagged products with AddProduct, opens Main one or more times through Open, and removes the
 * products in a finally block so other runs never see them. Opening Main copies common products
 * into the machine's local SQLite database, which LocalRows queries to check synchronisation.
 * Helpers such as Pick, Oui, Finish and Validate stand in for the user's clicks on the patient,
 * question and validator controls, and Ui.Run collects the message texts and consumes the queued
 * answers.
 */
using Microsoft.Data.Sqlite;
using System.Text.RegularExpressions;

namespace ZensaZa.Tests
{
    /// <summary>Main, the checklist: opened as login opens it, worked through its own handlers.</summary>
    public class MainTests
    {
        /// <summary>
        /// A random six-character suffix, with a leading space, makes product names unique to this
        /// run in the shared database and lets tests pick out their own products with EndsWith.
        /// </summary>
        static readonly string Tag = " " + Guid.NewGuid().ToString("N").Substring(0, 6);
        // Male patient: the female question is skipped, the male one is asked.
        static readonly string[][] Steps = {
            new[] { "Contrôle", "Question commune|Action commune|", "Question femme|Action femme|F", "Question homme|Action homme|M" },
            new[] { "Indications de fin", "Conseil de fin|-|" } };

        /// <summary>
        /// Runs before each test, since xUnit builds a new instance per test.
        /// </summary>
        public MainTests() { ApplicationConfiguration.Initialize(); }

        [Fact]
        public void OpeningCopiesCommonProductsThenReplacesChangedOnesAndDisablesDeletedOnes()
        {
            using (var machine = new Machine())
            {
                // Filler is created first because Main needs a signed-in user.
                User user = Filler(machine);
                string id = AddProduct("Sync" + Tag, "B+", 12, Png(4, 3), Steps);
                try
                {
                    // A synchronisation that another computer began less than an hour ago is left to it; an older one had stopped.
                    string marker = Path.Combine(machine.Common, "updateRunning.txt");
                    File.WriteAllText(marker, "");
                    // A fresh marker file means another synchronisation is running, so this
                    // opening must copy nothing.
                    Open(machine, user, main => { });
                    Assert.Empty(LocalRows(machine, "SELECT id FROM medicament WHERE source_id = @s", id));
                    // Backdating the marker by two hours makes it stale, so the next opening
                    // synchronises.
                    File.SetLastWriteTime(marker, DateTime.Now.AddHours(-2));
                    Open(machine, user, main => { });
                    List<string> rows = LocalRows(machine, "SELECT m.category, m.age_min, p.name, s.question, s.female, s.male FROM medicament m JOIN process p ON p.medicament = m.id JOIN step s ON s.process = p.id WHERE m.source_id = @s AND m.disabled IS NOT TRUE ORDER BY p.position, s.position", id);
                    // Each row is category, minimum age, process, question and the female and male
                    // flags, showing the sex markers of Steps survived the copy in order.
                    Assert.Equal(new[] { "B+|12|Contrôle|Question commune|0|0", "B+|12|Contrôle|Question femme|1|0", "B+|12|Contrôle|Question homme|0|1", "B+|12|Indications de fin|Conseil de fin|0|0" }, rows);
                    string local = LocalRows(machine, "SELECT id FROM medicament WHERE source_id = @s", id).Single();
                    // The product image is copied under Images, named by the local id rather than
                    // the common one.
                    Assert.Equal(4, Image.FromFile(Path.Combine(machine.Common, "Images", local + ".png")).Width);

                    // Changing a question alone is not enough: last_update is bumped so the next
                    // opening sees the product as changed.
                    Machine.Sql("UPDATE step JOIN process ON step.process = process.id SET question = 'Question changée' WHERE medicament = @m AND question = 'Question commune'; UPDATE medicament SET last_update = '2026-01-02 10:00:00' WHERE id = @m", ("@m", id));
                    Open(machine, user, main => { });
                    Assert.Equal("Question changée", LocalRows(machine, "SELECT s.question FROM medicament m JOIN process p ON p.medicament = m.id JOIN step s ON s.process = p.id WHERE m.source_id = @s AND m.disabled IS NOT TRUE", id).First());
                    // A changed product gets a new local row while the old one is disabled, so
                    // ordered by id the flags read 1 then 0.
                    Assert.Equal(new[] { "1", "0" }, LocalRows(machine, "SELECT disabled FROM medicament WHERE source_id = @s ORDER BY id", id));

                    // Deleting in the common database disables every local copy instead of
                    // removing rows.
                    new Medicament(id, "Sync" + Tag).delete();
                    Open(machine, user, main => { });
                    Assert.Equal(new[] { "1", "1" }, LocalRows(machine, "SELECT disabled FROM medicament WHERE source_id = @s ORDER BY id", id));
                }
                finally { RemoveProduct(id); }
            }
        }

        [Fact]
        public void EachCategoryListsOnlyItsProductsAndTheBlankOneListsAll()
        {
            using (var machine = new Machine())
            {
                User user = Filler(machine);
                string[] categories = { "B-", "B+", "netCare" };
                string[] ids = categories.Select(c => AddProduct("Cat " + c + Tag, c, 0, null, Steps)).ToArray();
                try
                {
                    Open(machine, user, main =>
                    {
                        var cb = Ui.Field<ComboBox>(main, "cb_categories");
                        // Index 0, the blank category, lists all products, so all three tagged
                        // ones appear.
                        Assert.Equal(3, Products(main).Count(m => m.Nom.EndsWith(Tag)));
                        // Indexes 1 to 3 of the category box must follow the categories array
                        // order, and each lists only products of that category.
                        for (int i = 1; i <= 3; i++)
                        {
                            cb.SelectedIndex = i;
                            Assert.All(Products(main), m => Assert.Equal(categories[i - 1], m.category));
                            Assert.Contains("Cat " + categories[i - 1] + Tag, Products(main).Select(m => m.Nom));
                        }
                    });
                }
                finally { foreach (string id in ids) RemoveProduct(id); }
            }
        }

        [Fact]
        public void ChecklistAsksForThePatientThenTheAgeAndSkipsTheOtherSex()
        {
            using (var machine = new Machine())
            {
                User user = Filler(machine);
                string id = AddProduct("Âge" + Tag, "B-", 16, null, Steps);
                string other = AddProduct("Autre" + Tag, "B-", 0, null, Steps);
                try
                {
                    var ui = Open(machine, user, main =>
                    {
                        Pick(main, "Âge" + Tag);
                        // Answering the first question before the patient is entered raises the
                        // first queued message, answered OK.
                        Oui(main, 0);
                        Assert.False(Ui.Field<TextBox>(main, "tb_nom_client").ReadOnly);
                        Ui.Field<TextBox>(main, "tb_nom_client").Text = "Muster";
                        Ui.Field<TextBox>(main, "tb_prenom_client").Text = "Hans";
                        Ui.Field<RadioButton>(main, "rad_male").Checked = true;
                        var naissance = Ui.Field<MaskedTextBox>(main, "tb_naissance_client");
                        // Fifteen years is under the product's minimum of sixteen, so the age is
                        // refused and its Oui button hidden.
                        naissance.Text = DateTime.Today.AddYears(-15).ToString("dd.MM.yyyy");
                        Assert.Equal("L'âge du patient ne convient pas", Ui.Field<RichTextBox>(main, "tb_erreur").Text);
                        Assert.False(Find(main, "bt_oui_age").Visible);
                        naissance.Text = DateTime.Today.AddYears(-16).ToString("dd.MM.yyyy");
                        // An accepted birth date locks the field and the age label shows the
                        // result.
                        Assert.True(naissance.ReadOnly);
                        Assert.EndsWith("(oui: 16 ans)", Find(main, "lab_age").Text);

                        List<string> oui = Ui.Field<List<string>>(main, "ouiLstBouttons");
                        // The Non handler finds its button by sender, so the name of the matching
                        // Oui button is turned into the Non one; refusing shows the step's action
                        // text.
                        Ui.Call(main, "btClickNon", Find(main, oui[1].Replace("oui", "non")), EventArgs.Empty);
                        Assert.Equal("Action commune", Ui.Field<RichTextBox>(main, "tb_erreur").Text);
                        Oui(main, 1);
                        Assert.True(Find(main, oui[2]).Visible);
                        // For a male patient the female question stays visible but disabled, and
                        // the male one is active.
                        Assert.False(Find(main, oui[2]).Enabled);
                        Assert.True(Find(main, oui[3]).Visible && Find(main, oui[3]).Enabled);
                        Oui(main, 3);
                        // After the last question the comment box, end button and validator e-mail
                        // appear, with the comment box as wide as the end button.
                        Assert.True(Ui.Field<RichTextBox>(main, "comments").Visible && Find(main, "fin").Visible && Ui.Field<TextBox>(main, "tb_validateur_email").Visible);
                        Assert.Equal(Find(main, "fin").Width, Ui.Field<RichTextBox>(main, "comments").Width);
                        // Answering an earlier question again hides the end section but keeps
                        // later questions visible.
                        Oui(main, 1);
                        Assert.False(Ui.Field<RichTextBox>(main, "comments").Visible || Ui.Field<TextBox>(main, "tb_validateur_email").Visible);
                        Assert.True(Find(main, oui[3]).Visible);
                        // Another product, refused so as to keep the checklist: the chosen product stays the checklist's.
                        Pick(main, "Autre" + Tag);
                        Assert.Equal("Âge" + Tag, ((Medicament)Ui.Field<ComboBox>(main, "cb_produits").SelectedItem).Nom);
                    }, DialogResult.OK, DialogResult.No);
                    Assert.Equal(new[] { "Vous devez entrer le nom, prénom, le genre et la date de naissance du client avant de pouvoir continuer",
                        "Vous allez perdre les données, voulez-vous tout de même changer de produit ?" }, ui.Messages);
                }
                finally { RemoveProduct(id); RemoveProduct(other); }
            }
        }

        [Fact]
        public void ValidatorByPasswordOrCardAloneFreezesTheAnswersOthersAreRefused()
        {
            using (var machine = new Machine())
            {
                User user = Filler(machine);
                machine.AddLocalUser("validateur@test.ch", "mdp-valid", validateur: true, card: "9876");
                string id = AddProduct("Valid" + Tag, "B-", 0, null, Steps);
                try
                {
                    var ui = Open(machine, user, main =>
                    {
                        Finish(main, "Valid" + Tag);
                        // An empty indication is refused with a message before the validator is
                        // checked.
                        Validate(main, "validateur@test.ch", "mdp-valid", "");
                        // The filler's own credentials are not accepted as a validator, so
                        // printing stays hidden.
                        Validate(main, "remplisseur@test.ch", "mdp-rempli", "Douleurs");
                        Assert.False(Ui.Field<Button>(main, "bt_print").Visible);
                        Validate(main, "validateur@test.ch", "mdp-valid", "Douleurs");
                        Assert.True(Ui.Field<Button>(main, "bt_print").Visible);
                        // Once validated, the answers and comments are frozen.
                        Assert.True(Ui.Field<RichTextBox>(main, "comments").ReadOnly);
                        Assert.False(Find(main, "gb_auto_1").Enabled);
                        Assert.Equal("Nomvalidateur", Ui.Field<User>(main, "validateur").name);
                    }, DialogResult.OK, DialogResult.OK);
                    Assert.Equal(new[] { "Il n'est pas possible de continuer sans préciser l'indication", "Le validateur n'est pas reconnu" }, ui.Messages);
                    Open(machine, user, main =>
                    {
                        Finish(main, "Valid" + Tag);
                        // A card code alone, with no e-mail, also identifies the validator.
                        Validate(main, "", "9876", "Douleurs");
                        Assert.True(Ui.Field<Button>(main, "bt_print").Visible);
                    });
                }
                finally { RemoveProduct(id); }
            }
        }

        [Fact]
        public void SavingWritesAPdfAReportAndOpensIt()
        {
            using (var machine = new Machine())
            {
                User user = Filler(machine);
                machine.AddLocalUser("validateur@test.ch", "mdp-valid", validateur: true, card: "9876");
                string id = AddProduct("Rapport" + Tag, "netCare", 0, null, Steps);
                // A fake xdg-open script, placed first on PATH, records the path it is given
                // instead of opening the PDF.
                string bin = Path.Combine(machine.Common, "bin"), record = Path.Combine(machine.Common, "opened.txt");
                Directory.CreateDirectory(bin);
                File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\nprintf %s \"$1\" > '" + record + "'\n");
                // The script needs the execute bit or starting it would fail.
                System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
                string path = Environment.GetEnvironmentVariable("PATH");
                Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
                try
                {
                    Open(machine, user, main =>
                    {
                        Finish(main, "Rapport" + Tag);
                        Validate(main, "", "9876", "Douleurs au dos\ndepuis hier\nsurtout la nuit");
                        Ui.Call(main, "bt_print_Click", null, EventArgs.Empty);
                    });
                    // The report is filed in a folder named after the product's category.
                    string pdf = Directory.GetFiles(Path.Combine(machine.Common, "Documents", "netCare")).Single();
                    Assert.EndsWith("_Rapport" + Tag + "_Muster_Hans_A.pdf", pdf);
                    // Opening runs in another process, so the record file is awaited for up to ten
                    // seconds.
                    for (int i = 0; i < 100 && !File.Exists(record); i++) Thread.Sleep(100);
                    Assert.Equal(pdf, File.ReadAllText(record));
                    string text = Run("pdftotext", "\"" + pdf + "\" -");
                    // The report names the product and patient, the asked questions, the
                    // indication and both filler and validator.
                    foreach (string part in new[] { "Rapport de processus Rapport" + Tag, "Muster Hans", "Question commune", "Question homme", "Douleurs au dos", "Questionnaire rempli par : Prénom Nomremplisseur", "Questionnaire validé par : Prénom Nomvalidateur" })
                        Assert.Contains(part, text);
                    // The female question was skipped for this male patient, so it must not
                    // appear.
                    Assert.DoesNotContain("Question femme", text);
                    // What follows the indication starts below its last line.
                    var words = Regex.Matches(Run("pdftotext", "-bbox \"" + pdf + "\" -"), "yMin=\"([\\d.]+)\" xMax=\"[\\d.]+\" yMax=\"([\\d.]+)\">([^<]*)<").Cast<Match>().ToList();
                    Func<Match, int, double> at = (word, edge) => double.Parse(word.Groups[edge].Value, System.Globalization.CultureInfo.InvariantCulture);
                    // The top of the line after the indication must lie at or below the lowest
                    // bottom of the indication's three lines.
                    Assert.True(at(words.First(m => m.Groups[3].Value == "rempli"), 1) >= words.Where(m => new[] { "dos", "hier", "nuit" }.Contains(m.Groups[3].Value)).Max(m => at(m, 2)));
                    // The XMP metadata must declare PDF/A part 3.
                    Assert.Matches("pdfaid:part[^0-9]*3", Run("pdfinfo", "-meta \"" + pdf + "\""));
                }
                finally
                {
                    // PATH is restored and the product removed even if an assertion fails.
                    Environment.SetEnvironmentVariable("PATH", path);
                    RemoveProduct(id);
                }
            }
        }

        [Fact]
        public void TheProductPictureIsShown()
        {
            using (var machine = new Machine())
            {
                User user = Filler(machine);
                string id = AddProduct("Image" + Tag, "B-", 0, Png(7, 5), Steps);
                try
                {
                    Open(machine, user, main =>
                    {
                        Pick(main, "Image" + Tag);
                        var pic = Ui.Field<PictureBox>(main, "pic_produit");
                        Assert.True(pic.Visible);
                        // The picture box must show the stored image at its own size, 7 by 5.
                        Assert.Equal(new Size(7, 5), pic.Image.Size);
                    });
                }
                finally { RemoveProduct(id); }
            }
        }

        /// <summary>
        /// Creates the filler as a local user and signs in through checkUser to get the User object
        /// Main expects.
        /// </summary>
        static User Filler(Machine machine)
        {
            machine.AddLocalUser("remplisseur@test.ch", "mdp-rempli");
            machine.Local().checkUser("remplisseur@test.ch", "mdp-rempli", out User user);
            return user;
        }

        static Ui Open(Machine machine, User user, Action<Main> work, params object[] answers)
        {
            return Ui.Run(() =>
            {
                Main main = new Main(user, machine.Common);
                main.Show();
                // Main is closed in finally so Ui.Run can return even when an assertion inside
                // work throws.
                try { work(main); }
                finally { main.Close(); }
            }, answers);
        }

        static List<Medicament> Products(Main main) => Ui.Field<ComboBox>(main, "cb_produits").Items.Cast<Medicament>().ToList();

        /// <summary>
        /// A product not found gives FindIndex -1, which leaves the box with no selection.
        /// </summary>
        static void Pick(Main main, string name) => Ui.Field<ComboBox>(main, "cb_produits").SelectedIndex = Products(main).FindIndex(m => m.Nom == name);

        /// <summary>
        /// Searches all nested controls; Single fails unless exactly one has that name.
        /// </summary>
        static Control Find(Main main, string name) => main.Controls.Find(name, true).Single();

        /// <summary>
        /// The Oui handler is called with the button itself as sender, looked up by its name in the
        /// list Main keeps.
        /// </summary>
        static void Oui(Main main, int index) => Ui.Call(main, "btClickOui", Find(main, Ui.Field<List<string>>(main, "ouiLstBouttons")[index]), EventArgs.Empty);

        /// <summary>Fills in a male adult patient and answers Oui to every question asked.</summary>
        static void Finish(Main main, string product)
        {
            Pick(main, product);
            Ui.Field<TextBox>(main, "tb_nom_client").Text = "Muster";
            Ui.Field<TextBox>(main, "tb_prenom_client").Text = "Hans";
            Ui.Field<MaskedTextBox>(main, "tb_naissance_client").Text = "01.02.1980";
            Ui.Field<RadioButton>(main, "rad_male").Checked = true;
            List<string> oui = Ui.Field<List<string>>(main, "ouiLstBouttons");
            // Visibility is checked again on every pass because each answer reveals the next
            // question; disabled ones, such as the other sex's, are skipped.
            for (int i = 0; i < oui.Count; i++)
                if (Find(main, oui[i]).Visible && Find(main, oui[i]).Enabled) Oui(main, i);
        }

        static void Validate(Main main, string email, string secret, string indication)
        {
            Ui.Field<RichTextBox>(main, "comments").Text = indication;
            Ui.Field<TextBox>(main, "tb_validateur_email").Text = email;
            var carte = Ui.Field<MaskedTextBox>(main, "tb_validateur_carte");
            carte.Text = secret;
            // An Enter key-up on the card box is what triggers validation.
            Ui.Call(main, "tb_validateur_carte_KeyUp", carte, new KeyEventArgs(Keys.Enter));
        }

        /// <summary>
        /// Encodes a blank bitmap of the given size as PNG bytes for the product image column.
        /// </summary>
        static byte[] Png(int width, int height)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>Adds a product to the common database: each process is its name then steps "question|action|F, M or empty".</summary>
        static string AddProduct(string name, string category, int age, byte[] image, params string[][] processes)
        {
            // The fixed last_update gives the sync test a value it can later move forward;
            // LAST_INSERT_ID runs in the same batch so it returns this product's id.
            string id = Machine.Scalar("INSERT INTO medicament (nom, age_min, image, category, last_update) VALUES (@n, @a, @i, @c, '2026-01-01 10:00:00'); SELECT LAST_INSERT_ID();", ("@n", name), ("@a", age), ("@i", image), ("@c", category)).ToString();
            for (int p = 0; p < processes.Length; p++)
            {
                // Processes are positioned from 0 in the order given; every process gets the same
                // colour.
                string pid = Machine.Scalar("INSERT INTO process (medicament, position, name, color) VALUES (@m, @p, @n, '220,235,255'); SELECT LAST_INSERT_ID();", ("@m", id), ("@p", p), ("@n", processes[p][0])).ToString();
                for (int s = 1; s < processes[p].Length; s++)
                {
                    string[] step = processes[p][s].Split('|');
                    // Steps are positioned from 1; F or M sets the female or male flag, anything
                    // else leaves both false.
                    Machine.Sql("INSERT INTO step (process, question, action, position, female, male) VALUES (@p, @q, @a, @s, @f, @m)", ("@p", pid), ("@q", step[0]), ("@a", step[1]), ("@s", s), ("@f", step[2] == "F"), ("@m", step[2] == "M"));
                }
            }
            return id;
        }

        static void RemoveProduct(string id)
        {
            // Steps, then processes, then the product are deleted so no child row is left pointing
            // at a missing parent.
            Machine.Sql("DELETE step FROM step JOIN process ON step.process = process.id WHERE process.medicament = @m; DELETE FROM process WHERE medicament = @m; DELETE FROM medicament WHERE id = @m", ("@m", id));
        }

        static List<string> LocalRows(Machine machine, string sql, string source)
        {
            // Pooling is off so disposing the connection really closes the database file rather
            // than keeping it open in a pool.
            using (var con = new SqliteConnection("Data Source=" + Path.Combine(machine.Common, "zensaZaLocalDb.db") + ";Pooling=False"))
            {
                con.Open();
                var cmd = new SqliteCommand(sql, con);
                cmd.Parameters.AddWithValue("@s", source);
                var rows = new List<string>();
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read()) rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => reader[i].ToString())));
                return rows;
            }
        }

        static string Run(string program, string arguments)
        {
            var start = new System.Diagnostics.ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = System.Text.Encoding.UTF8 };
            using (var process = System.Diagnostics.Process.Start(start))
            {
                // Output is read to its end before WaitForExit so a large output cannot fill the
                // pipe and block the child.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
