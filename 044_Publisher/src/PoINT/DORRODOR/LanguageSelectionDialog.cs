/*
 * Shows a fixed dialog of four hard-coded language names; SelectedLanguage casts between the list
 * index and SupportedLanguages, and OK or Cancel close it through their DialogResult.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PoINT.DORRODOR
{
    /// <summary>
    /// Lets the user pick one of the SupportedLanguages, each shown in its own language. The
    /// caller stores the choice; it applies from the next start.
    /// </summary>
    internal class LanguageSelectionDialog : Form
    {
        private Label labelLanguage;
        private ListBox listBoxLanguages;
        private Button buttonOK;
        private Button buttonCancel;

        public LanguageSelectionDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list holds the languages in the order of SupportedLanguages, so the index is the
        /// value.
        /// </summary>
        public SupportedLanguages SelectedLanguage
        {
            // With no selection SelectedIndex is -1, and that number is returned cast to
            // SupportedLanguages.
            get { return (SupportedLanguages)listBoxLanguages.SelectedIndex; }
            // ListBox throws ArgumentOutOfRangeException for any number outside -1 to 3.
            set { listBoxLanguages.SelectedIndex = (int)value; }
        }

        private void InitializeComponent()
        {
            this.labelLanguage = new Label();
            this.listBoxLanguages = new ListBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelLanguage
            // 
            this.labelLanguage.Location = new Point(12, 12);
            this.labelLanguage.Name = "labelLanguage";
            this.labelLanguage.Size = new Size(250, 18);
            this.labelLanguage.Text = "Language (applies from the next start):";
            // 
            // listBoxLanguages
            // 
            this.listBoxLanguages.Items.AddRange(new object[] { "English", "Deutsch", "Français", "日本語" });
            this.listBoxLanguages.Location = new Point(12, 34);
            this.listBoxLanguages.Name = "listBoxLanguages";
            this.listBoxLanguages.Size = new Size(250, 70);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(106, 116);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 25);
            this.buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(187, 116);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.Text = "Cancel";
            // 
            // LanguageSelectionDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(274, 153);
            this.Controls.Add(this.labelLanguage);
            this.Controls.Add(this.listBoxLanguages);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LanguageSelectionDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Language";
            this.ResumeLayout(false);
        }
    }
}
