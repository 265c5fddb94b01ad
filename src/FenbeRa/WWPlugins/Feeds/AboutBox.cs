/*
 * Builds a fixed-size dialog that shows the plug-in assembly's name and version above an OK
 * button.
 */
using System.Reflection;
using System.Windows.Forms;

namespace FenbeRa.WWPlugins.Feeds
{
    /// <summary>
    /// Names the plug-in and its version.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            AssemblyName assemblyName = GetType().Assembly.GetName();

            Text = Properties.Resources.TextAbout;
            Width = 320;
            Height = 140;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;

            Label label = new Label();
            label.Text = assemblyName.Name + "\r\nVersion " + assemblyName.Version;
            label.Dock = DockStyle.Fill;
            label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.Dock = DockStyle.Bottom;
            // When the box is shown with ShowDialog, clicking OK sets the form's result and closes
            // it, and AcceptButton lets Enter do the same.
            okButton.DialogResult = DialogResult.OK;

            Controls.Add(label);
            Controls.Add(okButton);
            AcceptButton = okButton;
        }
    }
}
