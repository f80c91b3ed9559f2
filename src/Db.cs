/*
 * Wraps MySQL access in two connections that are opened on demand, one with read credentials and
 * one with write credentials, all taken from app settings. Login checks and queries that return
 * rows go through connRead, while execute and saveWithImage go through connWrite, and each method
 * reopens its connection when it is null or not Open. Most query methods catch exceptions, report
 * them through Tools.sendEmail and return null, -1, false or a default value instead of throwing.
 * Passwords are stored as base64 of a random 16-byte salt followed by a 20-byte PBKDF2 digest.
 * Callers end with close, which releases both connections.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace ZensaZa
{
    class Db
    {
        #region dbInit
        /// <summary>
        /// These settings are read once for each Db instance when it is constructed, and a missing
        /// key yields null, which concatenates as empty text in the connection strings.
        /// </summary>
        string dbServer = System.Configuration.ConfigurationManager.AppSettings["dbServer"];
        string dbUsernameRead = System.Configuration.ConfigurationManager.AppSettings["dbUsernameRead"];
        string dbPasswordRead = System.Configuration.ConfigurationManager.AppSettings["dbPasswordRead"];
        string dbName = System.Configuration.ConfigurationManager.AppSettings["dbName"];
        string dbUsernameWrite = System.Configuration.ConfigurationManager.AppSettings["dbUsernameWrite"];
        string dbPasswordWrite = System.Configuration.ConfigurationManager.AppSettings["dbPasswordWrite"];
        /// <summary>
        /// Both connections start as null and are only opened by the methods below, so creating a
        /// Db does no network work until it is queried.
        /// </summary>
        MySqlConnection connRead;
        MySqlConnection connWrite;
        #endregion

        #region connect/disconnect
        /// <summary>
        /// Opens connRead with the read account and a 5-second connect timeout; on a MySqlException
        /// the message is shown to the user and connRead stays assigned but not Open, so the
        /// caller's command then throws and lands in that caller's catch.
        /// </summary>
        void connectRead()
        {
            string conString = "server=" + this.dbServer + ";uid=" + this.dbUsernameRead + ";pwd=" + this.dbPasswordRead + ";database=" + this.dbName + ";Connect Timeout=5";
            try
            {
                this.connRead = new MySqlConnection();
                this.connRead.ConnectionString = conString;
                this.connRead.Open();
            }
            catch (MySqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same as connectRead but with the write account, filling connWrite.
        /// </summary>
        void connectWrite()
        {
            string conString = "server=" + this.dbServer + ";uid=" + this.dbUsernameWrite + ";pwd=" + this.dbPasswordWrite + ";database=" + this.dbName + ";Connect Timeout=5";
            try
            {
                this.connWrite = new MySqlConnection();
                this.connWrite.ConnectionString = conString;
                this.connWrite.Open();
            }
            catch (MySqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region login
        /// <summary>
        /// Returns true and fills user for the first row with this email whose stored hash matches
        /// the password; returns false with user left null when no row matches or any exception
        /// occurs.
        /// </summary>
        public bool checkUser(string email, string password, out User user)
        {
            user = null;
            try
            {
                if (this.connRead == null || this.connRead.State != System.Data.ConnectionState.Open)
                {
                    connectRead();
                }
                using (var cmd = new MySqlCommand("SELECT user.id, hash, isSuperUser, passwordMustChange FROM user LEFT JOIN company ON user.company = company.id WHERE user.email = @email;", connRead))
                {
                    // The email is bound as a parameter, not concatenated into the SQL.
                    cmd.Parameters.AddWithValue("@email", email);
                    using (var reader = cmd.ExecuteReader())
                    {
                        // Several rows may share the email, so each is tried in turn and the first
                        // matching hash wins.
                        while (reader.Read())
                        {
                            if (checkPassword(reader["hash"].ToString(), password))
                            {
                                user = new User();
                                user.email = email;
                                // bool.Parse accepts only True or False text, ignoring case; any
                                // other text throws, lands in the catch, and the login fails.
                                user.isSuperUser = bool.Parse(reader["isSuperUser"].ToString());
                                user.passwordMustChange = bool.Parse(reader["passwordMustChange"].ToString());
                                // Every user who is not a super user is marked responsable, while
                                // super users keep the User default for that field.
                                if (!user.isSuperUser)
                                {
                                    user.isResponsable = true;
                                }
                                reader.Close();
                                return true;
                            }
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Tools.sendEmail("Exception zensaZa", "info@medical-support.example", "Erreur ligne 86 Db.cs", ex.Message + ex.StackTrace);
            }
            return false;
        }
        #endregion

        #region close
        /// <summary>
        /// Either connection may still be null if it was never used, hence the checks; a later
        /// query reopens a closed connection, so the instance stays usable.
        /// </summary>
        public void close()
        {
            if (this.connRead != null)
            {
                this.connRead.Close();
            }
            if (this.connWrite != null)
            {
                this.connWrite.Close();
            }
        }
        #endregion

        #region password
        /// <summary>
        /// Draws a fresh 16-byte salt, derives a 20-byte PBKDF2 digest over 100000 iterations and
        /// packs them salt-first, so hashing the same password twice gives different strings.
        /// </summary>
        static string calculatePasswordHash(string password)
        {
            int saltSize = 16, hashLength = 20;
            byte[] salt;
            new RNGCryptoServiceProvider().GetBytes(salt = new byte[saltSize]);

            var hash = new Rfc2898DeriveBytes(password, salt, 100000);
            byte[] hashBytes = hash.GetBytes(hashLength);

            // 16 salt + 20 hash bytes, which base64 turns into 48 characters.
            byte[] fullHash = new byte[saltSize + hashLength];
            // This layout must match checkPassword: bytes 0 to 15 hold the salt and bytes 16 to 35
            // hold the digest.
            Array.Copy(salt, 0, fullHash, 0, saltSize);
            Array.Copy(hashBytes, 0, fullHash, saltSize, hashLength);

            return Convert.ToBase64String(fullHash);
        }

        /// <summary>
        /// Re-derives the digest using the salt from the first 16 stored bytes, with the same
        /// iteration count and length, then returns false at the first byte that differs; text that
        /// is not base64, or decodes to fewer than 36 bytes, throws, and in checkUser that lands in
        /// its catch.
        /// </summary>
        bool checkPassword(string savedPasswordHash, string password)
        {
            byte[] hashBytes = Convert.FromBase64String(savedPasswordHash);

            byte[] salt = new byte[16];
            Array.Copy(hashBytes, 0, salt, 0, 16);

            var pbkdf2 = new Rfc2898DeriveBytes(password, salt, 100000);
            byte[] hash = pbkdf2.GetBytes(20);

            for (int i = 0; i < 20; i++)
                if (hashBytes[i + 16] != hash[i]) return false;
            return true;
        }
        #endregion

        #region read/write
        /// <summary>
        /// Runs the SQL text exactly as given on the read connection and returns an open reader the
        /// caller must dispose; after a reported exception it returns null, which is why
        /// getOnlineColors and getVersion test for null.
        /// </summary>
        public MySqlDataReader select(string sql)
        {
            try
            {
                if (this.connRead == null || this.connRead.State != System.Data.ConnectionState.Open)
                {
                    connectRead();
                }

                using (MySqlCommand cmd = new MySqlCommand(sql, connRead))
                {
                    return cmd.ExecuteReader();
                }
            }
            catch (Exception ex)
            {
                Tools.sendEmail("Exception zensaZa", "info@medical-support.example", "Erreur ligne 155 Db.cs", ex.Message + ex.StackTrace);
                return null;
            }
        }
               
        /// <summary>
        /// Runs a statement on the write connection and returns the command's LastInsertedId, or -1
        /// after an exception that was caught and emailed.
        /// </summary>
        public long execute(string sql)
        {
            try
            {
                if (this.connWrite == null || this.connWrite.State != System.Data.ConnectionState.Open)
                {
                    connectWrite();
                }
                using (MySqlCommand cmd = new MySqlCommand(sql, connWrite))
                {
                    cmd.ExecuteNonQuery();
                    return cmd.LastInsertedId;
                }
            }
            catch (Exception e2)
            {
                Tools.sendEmail("support zensaZa", "info@medical-support.example", "Erreur ligne 161 Db.cs", e2.Message + e2.StackTrace);
            }
            return -1;
        }

        public long saveWithImage(string sql, byte[] image)
        {
            try
            {
                if (this.connWrite == null || this.connWrite.State != System.Data.ConnectionState.Open)
                {
                    connectWrite();
                }
                using (MySqlCommand cmd = new MySqlCommand(sql, connWrite))
                {
                    cmd.Parameters.AddWithValue("@image", image);

                    cmd.ExecuteNonQuery();
                    return cmd.LastInsertedId;
                }
            }
            catch (Exception e2)
            {
                Tools.sendEmail("support zensaZa", "info@medical-support.example", "Erreur ligne 180 Db.cs", e2.Message + e2.StackTrace);
            }
            return -1;
        }

        /// <summary>
        /// Reads each distinct non-empty color, stored as "r,g,b" text, so "255,128,0" becomes
        /// Tools.RGBtoInt(255, 128, 0); a value with fewer than three parts or a non-numeric part
        /// throws, which ends the loop and sends an email, and the colors read before it are still
        /// returned.
        /// </summary>
        public int[] getOnlineColors()
        {
            List<int> colors = new List<int>();
            try
            {
                using (var reader = select("SELECT distinct(color) FROM process WHERE color not like '';"))
                {
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            colors.Add(Tools.RGBtoInt((int.Parse(reader[0].ToString().Split(',')[0])), (int.Parse(reader[0].ToString().Split(',')[1])), (int.Parse(reader[0].ToString().Split(',')[2]))));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tools.sendEmail("Exception zensaZa", "info@medical-support.example", "Erreur ligne 215 Db.cs", ex.Message + ex.StackTrace);
            }
            return colors.ToArray();
        }

        /// <summary>
        /// Returns the newest version by date, with commas turned into dots so that "2,5" becomes
        /// "2.5" for the split on '.' in checkForUpdate; with no row or on any error it silently
        /// returns "99999999.99".
        /// </summary>
        public string getVersion()
        {
            try
            {
                using (var reader = select("SELECT value FROM software_version ORDER BY date DESC LIMIT 1;"))
                {
                    if (reader != null)
                    {
                        if (reader.Read())
                        {
                            return reader[0].ToString().Replace(",", ".");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return "99999999.99";
        }
        #endregion
    }
}
