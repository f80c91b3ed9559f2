/*
 * Fetches the server's version and compares it with Tools.version, major part first and then
 * minor, each parsed as a number, so a local 2.3 is older than a server 2.10 because 3 < 10. When
 * the server is newer, it shows NewVersionAvailable modally and then exits the process.
 */
using System;

namespace ZensaZa
{
    class checkForUpdate
    {
        public static void checkForUpdateProcess()
        {
            Db db = new Db();
            string serverVersion = db.getVersion();
            db.close();

            double x1 = double.Parse(Tools.version.Split('.')[0]);
            double x2 = double.Parse(Tools.version.Split('.')[1]);
            double y1 = double.Parse(serverVersion.Split('.')[0]);
            double y2 = double.Parse(serverVersion.Split('.')[1]);

            if ((x1 < y1) || ((x1 == y1) && (x2 < y2)))
            {
                NewVersionAvailable newVersionAvailable = new NewVersionAvailable();
                newVersionAvailable.ShowDialog();
                Environment.Exit(0);
            }
        }
    }
}
