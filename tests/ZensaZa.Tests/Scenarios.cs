using System.Diagnostics;

namespace ZensaZa.Tests
{
    /// <summary>
    /// Jobs that end the program (Environment.Exit) run in a process of their own: a test starts
    /// this assembly with the job's name, and reads the windows it saw from its output.
    /// </summary>
    public static class Scenarios
    {
        [STAThread]
        public static int Main(string[] args)
        {
            Console.OutputEncoding = new System.Text.UTF8Encoding(false);
            Ui.Echo = true;
            ApplicationConfiguration.Initialize();
            switch (args[0])
            {
                case "first-launch-yes":
                    Ui.Run(() => new login(), DialogResult.Yes, DialogResult.OK, args[1], DialogResult.OK);
                    break;
                case "update-check":
                    Tools.version = args[1];
                    Ui.Run(() => checkForUpdate.checkForUpdateProcess(), DialogResult.OK);
                    break;
            }
            Console.WriteLine("still running");
            return 3;
        }

        /// <summary>Runs a job in its own process; returns its exit code and what it printed.</summary>
        public static (int exit, string output) Start(params string[] args)
        {
            var start = new ProcessStartInfo("mono", "\"" + typeof(Scenarios).Assembly.Location + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
            };
            using (var process = System.Diagnostics.Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output);
            }
        }
    }
}
