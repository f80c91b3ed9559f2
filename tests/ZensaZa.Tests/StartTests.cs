/*
 * Runs the first-launch-yes scenario with the per-user folder gone, then checks both message
 * boxes, a config naming the common folder, and a local licence.
 */
namespace ZensaZa.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstLaunchOnAnotherComputerJoinsTheCommonFolderAndAsksForARestart()
        {
            using (var machine = new Machine())
            {
                // Another computer: the common folder holds the pharmacy's licence, this one has none.
                Directory.Delete(Machine.AppData, true);
                var (exit, output) = Scenarios.Start("first-launch-yes", machine.Common);

                Assert.Equal(0, exit);
                Assert.Contains("MessageBox: Est-ce que ZensaZa est déjà installé dans votre pharmacie ?", output);
                Assert.Contains("MessageBox: Afin de terminer la configuration de ZensaZa, veuillez redémarrer l'application", output);
                // Exact match: the config holds this one line and nothing else.
                Assert.Equal(new[] { "commonStorage=" + machine.Common }, File.ReadAllLines(Path.Combine(Machine.AppData, "config.txt")));
                Assert.True(File.Exists(Path.Combine(Machine.AppData, "licence.lic")));
            }
        }
    }
}
