/*
 * Static helpers used across the application: checks for integers, dates and email addresses,
 * conversion to and from SQLite-style "1"/"0" booleans, colour and image conversion, random
 * password and card codes, MD5 hashing and age calculation. Outgoing mail goes through MailKit,
 * with the host and password read from the application configuration. The common-storage methods
 * share one config file under the machine-wide application data folder. On first run they ask the
 * user for a shared folder and write it as a single commonStorage= line. They then read that line
 * back and return a two-element array of error message and path.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Numerics;
using System.Security.Cryptography.X509Certificates;
using MimeKit;
using MailKit.Net.Smtp;
using MailKit;

using System.Text.RegularExpressions;
using System.Globalization;

namespace ZensaZa
{
    public class Tools
    {
        public static string version = "1.21";

        /// <summary>
        /// True only when the whole text parses as an Int32 in the current culture: "42" and "-7"
        /// pass, while "4.2", "", null and values outside the int range fail.
        /// </summary>
        public static bool isInt(string value)
        {
            int result;
            if (int.TryParse(value, out result))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Works in two passes. First the part after the first @ is converted to its ASCII IDN
        /// form, and an invalid domain or a 200 ms regex timeout gives false. The converted address
        /// must then have no spaces, exactly one @, and a domain with a dot that has text on both
        /// sides.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;

            try
            {
                // Normalize the domain
                email = Regex.Replace(email, @"(@)(.+)$", DomainMapper, RegexOptions.None, TimeSpan.FromMilliseconds(200));

                // Examines the domain part of the email and normalizes it.
                string DomainMapper(Match match)
                {
                    // Use IdnMapping class to convert Unicode domain names.
                    var idn = new IdnMapping();

                    // Pull out and process domain name (throws ArgumentException on invalid)
                    string domainName = idn.GetAscii(match.Groups[2].Value);

                    return match.Groups[1].Value + domainName;
                }
            }
            catch (RegexMatchTimeoutException e)
            {
                return false;
            }
            catch (ArgumentException e)
            {
                return false;
            }

            try
            {
                return Regex.IsMatch(email,
                    @"^[^@\s]+@[^@\s]+\.[^@\s]+$",
                    RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }



        /// <summary>
        /// Builds a plain-text message from the fixed sender, attaches each given path and sends it
        /// over SMTP. Adding an attachment reads the file, so a missing file throws before any
        /// connection is made. Nothing is caught here: connection, login and send failures reach
        /// the caller.
        /// </summary>
        public static void sendEmail(string toName,string toEmail, string subject, string content, params string[] attachmentPath)
        {
            MimeMessage message = new MimeMessage();
            message.From.Add(new MailboxAddress("ZensaZa", "info@clinic-mail.example"));
            message.To.Add(new MailboxAddress(toName, toEmail));
            message.Subject = subject;
            BodyBuilder bodyBuilder = new BodyBuilder();
            bodyBuilder.TextBody = content;
            for (int i = 0; i < attachmentPath.Length; i++)
            {
                // The attachment takes the file's name, so the path gets this system's separator: the callers build it with backslashes.
                bodyBuilder.Attachments.Add(attachmentPath[i].Replace('\\', Path.DirectorySeparatorChar));
            }
            message.Body = bodyBuilder.ToMessageBody();

            using (var emailClient = new SmtpClient())
            {
                // Uses port 587 with STARTTLS; the host and the login password come from the
                // smtpHost and smtpPassword app settings, so both must be configured.
                emailClient.Connect(System.Configuration.ConfigurationManager.AppSettings["smtpHost"], 587, MailKit.Security.SecureSocketOptions.StartTls);
                emailClient.Authenticate("info@clinic-mail.example", System.Configuration.ConfigurationManager.AppSettings["smtpPassword"]);
                emailClient.Send(message);
                // Passing true sends QUIT, so the server closes the session before the client is
                // disposed.
                emailClient.Disconnect(true);
            }
        }

        /// <summary>
        /// Formats the channels as decimal "R,G,B" and drops alpha: (255,128,0) gives "255,128,0".
        /// </summary>
        public static string RGBConverter(Color c)
        {
            return c.R.ToString() + "," + c.G.ToString() + "," + c.B.ToString();
        }

        /// <summary>
        /// The bytes must be a complete encoded image; otherwise the Bitmap constructor throws, and
        /// a null blob throws on the Write.
        /// </summary>
        public static Bitmap ByteToImage(byte[] blob)
        {
            MemoryStream mStream = new MemoryStream();

            mStream.Write(blob, 0, blob.Length);
            // GDI+ reads a bitmap's stream for as long as the bitmap lives: a copy is returned, so
            // the stream can go.
            Bitmap bm;
            using (Bitmap streamed = new Bitmap(mStream, false)) bm = new Bitmap(streamed);

            mStream.Dispose();
            return bm;
        }

        /// <summary>
        /// Packs red into the low byte, green into the next byte and blue into the third, which is
        /// the Win32 COLORREF order: (255,0,0) gives 255 and (0,0,255) gives 16711680. Inputs are
        /// not masked, so each must be 0 to 255 or it spills into the next channel.
        /// </summary>
        public static int RGBtoInt(int r, int g, int b)
        {
            return r | (g << 8) | (b << 16);
        }

        /// <summary>
        /// Only the exact text "1" is true; "0", "true" and "" are false, and null throws.
        /// </summary>
        public static bool sqliteBool(string value)
        {
            return value.Equals("1");
        }

        /// <summary>
        /// Accepts "true" in any casing, which covers the "True" that bool.ToString() produces;
        /// every other text maps to "0".
        /// </summary>
        public static string toSqliteBool(string value)
        {
            if (value.ToLower().Equals("true"))
            {
                return "1";
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// Each character is drawn uniformly by the cryptographic generator from 57 symbols that
        /// leave out 0, 1, l, o and O; a length of 0 or less returns an empty string.
        /// </summary>
        public static string GetRandomPassword(int length)
        {
            const string chars = "23456789abcdefghijkmnpqrstuvwxyzABCDEFGHIJKLMNPQRSTUVWXYZ";
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                int index = RandomNumberGenerator.GetInt32(chars.Length);
                sb.Append(chars[index]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Uses the same scheme as the password generator, over 34 upper-case letters and digits
        /// that leave out 0 and O.
        /// </summary>
        public static string GetRandomCard(int length)
        {
            const string chars = "123456789ABCDEFGHIJKLMNPQRSTUVWXYZ";
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                int index = RandomNumberGenerator.GetInt32(chars.Length);
                sb.Append(chars[index]);
            }

            return sb.ToString();
        }

        public static string salt = "SALT_PLACEHOLDER";

        /// <summary>
        /// Hashes the UTF-8 bytes of the input and returns the 16-byte digest as 32 upper-case hex
        /// characters.
        /// </summary>
        public static string CreateMD5(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] inputBytes = Encoding.UTF8.GetBytes(input);
                byte[] hashBytes = md5.ComputeHash(inputBytes);

                return Convert.ToHexString(hashBytes);
            }
        }

        /// <summary>
        /// Returns { error, path }; on success the first entry is empty and the second holds the
        /// folder. Without a config file the user sees the message and a folder picker. Cancelling
        /// writes no file, so the config-missing error comes back.
        /// </summary>
        public static string[] getCommonStorage(string message)
        {
            string[] result = new string[2] { "", "" };
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\zensaZa\\config.txt";
            if (!File.Exists(path))
            {
                MessageBox.Show(message, "Dossier commun", MessageBoxButtons.OK, MessageBoxIcon.Information);
                FolderBrowserDialog fd = new FolderBrowserDialog();
                // When the default drive is present, its ZensaZa folder is created if needed and
                // preselected in the picker.
                if (Directory.Exists("P:\\"))
                {
                    if (!Directory.Exists("P:\\ZensaZa"))
                    {
                        Directory.CreateDirectory("P:\\ZensaZa");
                    }
                    fd.SelectedPath = "P:\\ZensaZa";
                }
                

                if (fd.ShowDialog() == DialogResult.OK)
                {
                    // Replaces the whole file with one line; the zensaZa folder under the common
                    // application data must already exist, or this write throws.
                    File.WriteAllLines(path, new string[] { "commonStorage=" + fd.SelectedPath});

                }
            }

            if (File.Exists(path))
            {

                string[] lines = File.ReadAllLines(path);
                foreach (string line in lines)
                {
                    if (line.StartsWith("commonStorage="))
                    {
                        // Splitting with a count of 2 keeps any '=' that is inside the path. A
                        // stored folder that no longer exists returns the error at once, and with
                        // no commonStorage line at all both entries stay empty.
                        if (Directory.Exists(line.Split(new[] { '=' }, 2)[1]))
                        {
                            result[1] = line.Split(new[] { '=' }, 2)[1];
                        }
                        else
                        {
                            result[0] = "Le dossier commun n'existe pas";
                            return result;
                        }
                    }
                }

                return result;
            }
            else
            {
                result[0] = "Le fichier de configuration n'existe pas";
                return result;
            }

        }





        /// <summary>
        /// Lets the user point an existing config at another shared folder. The file is replaced by
        /// a single line, so any other lines are lost; cancelling leaves it unchanged.
        /// </summary>
        public static void changeCommonStoragePath()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\zensaZa\\config.txt";
            if (File.Exists(path))
            {
                MessageBox.Show("Veuillez choisir le chemin du dossier commun", "Dossier commun", MessageBoxButtons.OK, MessageBoxIcon.Information);
                FolderBrowserDialog fd = new FolderBrowserDialog();
                if (Directory.Exists("P:\\"))
                {
                    if (!Directory.Exists("P:\\ZensaZa"))
                    {
                        Directory.CreateDirectory("P:\\ZensaZa");
                    }
                    fd.SelectedPath = "P:\\ZensaZa";
                }


                if (fd.ShowDialog() == DialogResult.OK)
                {
                    File.WriteAllLines(path, new string[] { "commonStorage=" + fd.SelectedPath });

                }
            }
            else
            {
                MessageBox.Show("Le fichier de configuration n'existe pas", "Fichier de configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Keeps the same contract as getCommonStorage, but on first run it also finds a licence
        /// file and copies it into the local zensaZa folder.
        /// </summary>
        public static string[] getCommonStorageAddComputer(string message)
        {
            string[] result = new string[2] { "", "" };
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\zensaZa\\config.txt";
            if (!File.Exists(path))
            {
                MessageBox.Show(message, "Dossier commun", MessageBoxButtons.OK, MessageBoxIcon.Information);
                FolderBrowserDialog fd = new FolderBrowserDialog();
                if (Directory.Exists("P:\\"))
                {
                    if (!Directory.Exists("P:\\ZensaZa"))
                    {
                        Directory.CreateDirectory("P:\\ZensaZa");
                    }
                    fd.SelectedPath = "P:\\ZensaZa";
                }


                if (fd.ShowDialog() == DialogResult.OK)
                {
                    string folder = fd.SelectedPath;
                    // Looks for licence.lic in the chosen folder, then in its zensaZa subfolder;
                    // if neither has it, the chosen folder is stored. Example: picking Share when
                    // only Share\zensaZa\licence.lic exists stores Share\zensaZa.
                    if (!File.Exists(folder + "\\licence.lic"))
                    {
                        folder = folder + "\\zensaZa";
                    }
                    if (!File.Exists(folder + "\\licence.lic"))
                    {
                        folder = fd.SelectedPath;
                    }

                    File.WriteAllLines(path, new string[] { "commonStorage=" + folder });
                    if (File.Exists(folder + "\\licence.lic"))
                    {
                        // File.Copy does not overwrite, so an existing local licence makes this
                        // call throw.
                        File.Copy(folder + "\\licence.lic", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\zensaZa\\licence.lic");
                    }

                }
            }

            if (File.Exists(path))
            {

                string[] lines = File.ReadAllLines(path);
                foreach (string line in lines)
                {
                    if (line.StartsWith("commonStorage="))
                    {
                        if (Directory.Exists(line.Split(new[] { '=' }, 2)[1]))
                        {
                            result[1] = line.Split(new[] { '=' }, 2)[1];
                        }
                        else
                        {
                            result[0] = "Le dossier commun n'existe pas";
                            return result;
                        }
                    }
                }

                return result;
            }
            else
            {
                result[0] = "Le fichier de configuration n'existe pas";
                return result;
            }

        }

        /// <summary>
        /// Parses with the current culture, so the same text can pass on one machine and fail on
        /// another; null and empty text give false.
        /// </summary>
        public static bool isDate(string text)
        {
            DateTime result;
            if(DateTime.TryParse(text, out result))
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Subtracts the birth year from this year, then takes one off when this year's birthday
        /// has not come yet. That is found by moving today back by the computed number of years.
        /// Example: born in June and checked in March 24 calendar years later, 24 becomes 23.
        /// </summary>
        public static int age(DateTime birthdate)
        {
            // Save today's date.
            var today = DateTime.Today;

            // Calculate the age.
            var age = today.Year - birthdate.Year;

            // Birthday not yet reached this year
            if (birthdate.Date > today.AddYears(-age))
            {
                age--;
            }
            return age;
        }

    }
}
