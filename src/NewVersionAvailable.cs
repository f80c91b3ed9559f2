/*
 * Builds a fixed-size dialog, centred on the screen, that shows a French message asking the user
 * to install an update, with one OK button.
 */
namespace ZensaZa
{
    /// <summary>
    /// Tells the user that a newer version of ZensaZa is available, then closes.
    /// </summary>
    public class NewVersionAvailable : Form
    {
        public NewVersionAvailable()
        {
            Text = "Nouvelle version";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 110);
            Label message = new Label { Text = "Une nouvelle version de ZensaZa est disponible. Veuillez installer la mise à jour.", Location = new Point(12, 12), Size = new Size(396, 45) };
            // Giving the button DialogResult.OK makes it close the form when the form is shown
            // modally, and AcceptButton below lets Enter press it.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(320, 70), Size = new Size(88, 28) };
            Controls.Add(message);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
