using MySql.Data.MySqlClient;

namespace ZensaZa.Tests
{
    /// <summary>
    /// The machine as the program sees it: its zensaZa folder in the common application data
    /// (put back as it was on Dispose), a fresh common folder, and the common database.
    /// </summary>
    public sealed class Machine : IDisposable
    {
        public static readonly string AppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "zensaZa");
        public static readonly string Run = Environment.GetEnvironmentVariable("ZENSAZA_RUN") ?? "/var/tmp/zensaza";
        public static readonly string MailFolder = Path.Combine(Run, "mail");
        private readonly string backup;
        public readonly string Common;

        public Machine(bool installed = true)
        {
            backup = Path.Combine(Path.GetTempPath(), "zensaza-backup-" + Guid.NewGuid().ToString("N"));
            if (Directory.Exists(AppData)) CopyFolder(AppData, backup);
            if (Directory.Exists(AppData)) Directory.Delete(AppData, true);
            Common = Path.Combine(Path.GetTempPath(), "zensaza-common-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Common);
            if (installed)
            {
                // Installed as the program installs itself: the first launch's access request
                // gives the licence and the folder choice writes config.txt.
                Ui.Run(() =>
                {
                    login form = new login();
                    Ui.Field<Control>(form, "tb_email").Text = "test@pharmacie.example";
                    Ui.Field<Control>(form, "tb_nom").Text = "Pharmacie des tests";
                    Ui.Field<Control>(form, "tb_ville").Text = "Genève";
                    Ui.Field<Control>(form, "tb_num_tel").Text = "0790000000";
                    Ui.Call(form, "bt_demander_Click", null, EventArgs.Empty);
                    form.Dispose();
                }, DialogResult.No, DialogResult.OK, Common);
                // The request leaves both licence files open until the program ends: close them.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>The program's local database in the common folder, opened as login opens it.</summary>
        public DbLocal Local()
        {
            string file = Path.Combine(Common, "zensaZaLocalDb.db");
            if (!File.Exists(file)) File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "zensaZaLocalDb.db"), file);
            DbLocal db = new DbLocal();
            db.setDatabaseFile(Common + "\\zensaZaLocalDb.db");
            return db;
        }

        /// <summary>Adds a user to the local database; returns its id.</summary>
        public string AddLocalUser(string email, string password, bool validateur = false, bool responsable = false, string card = null, bool actif = true, bool mustChange = false)
        {
            DbLocal db = Local();
            User user = new User { email = email, name = "Nom" + email.Split('@')[0], firstname = "Prénom", isActif = actif, isValidateur = validateur, isResponsable = responsable };
            string id = user.saveLocal(db).ToString();
            db.update(new[] { "hash", "passwordMustChange" }, new[] { DbLocal.calculateHash(id, password), mustChange ? "1" : "0" }, id);
            if (card != null) db.update(new[] { "card" }, new[] { Tools.CreateMD5(Tools.salt + id + card) }, id);
            db.close();
            return id;
        }

        /// <summary>Runs SQL on the common database as its administrator.</summary>
        public static void Sql(string sql, params (string, object)[] values)
        {
            Scalar(sql, values);
        }

        /// <summary>Runs SQL on the common database as its administrator; returns the first value it reads.</summary>
        public static object Scalar(string sql, params (string, object)[] values)
        {
            using (var con = new MySqlConnection("server=" + Path.Combine(Run, "mariadb.sock") + ";protocol=unix;uid=root;database=" + System.Configuration.ConfigurationManager.AppSettings["dbName"]))
            {
                con.Open();
                var cmd = new MySqlCommand(sql, con);
                foreach (var (name, value) in values) cmd.Parameters.AddWithValue(name, value);
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>The mails that arrive at the SMTP stand-in while a piece of the program runs.</summary>
        public static List<MimeKit.MimeMessage> MailsDuring(Action action)
        {
            var before = new HashSet<string>(Directory.Exists(MailFolder) ? Directory.GetFiles(MailFolder, "*.eml") : new string[0]);
            action();
            return Directory.GetFiles(MailFolder, "*.eml").Where(f => !before.Contains(f)).OrderBy(f => f)
                .Select(f => MimeKit.MimeMessage.Load(f)).ToList();
        }

        public void Dispose()
        {
            if (Directory.Exists(AppData)) Directory.Delete(AppData, true);
            if (Directory.Exists(backup))
            {
                CopyFolder(backup, AppData);
                Directory.Delete(backup, true);
            }
            if (Directory.Exists(Common)) Directory.Delete(Common, true);
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        }
    }
}
