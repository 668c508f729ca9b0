// Stands in for the Windows shell's "browse for folder" dialog (SHBrowseForFolder) in its "browse for
// computer" mode (BIF_BROWSEFORCOMPUTER), which lists the computers of the network. There is no network
// neighbourhood to list here, so the computer's name is typed in; SelectedPath is that name.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PoINT.RegSvc.Admin
{
    internal class BrowseForFolderDialog
    {
        private string _title;
        private bool _selectComputer;
        private string _selectedPath;

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public bool SelectComputer
        {
            get { return _selectComputer; }
            set { _selectComputer = value; }
        }

        public string SelectedPath
        {
            get { return _selectedPath; }
        }

        /// <summary>
        /// Shows the dialog in front of the window with the given handle. OK gives the trimmed
        /// name in SelectedPath.
        /// </summary>
        public DialogResult ShowDialog(IntPtr owner)
        {
            using (Form form = new Form())
            {
                Label label = new Label();
                label.Location = new Point(12, 12);
                label.Size = new Size(300, 20);
                label.Text = _selectComputer ? "Computer name:" : "Folder:";

                TextBox textBox = new TextBox();
                textBox.Location = new Point(12, 34);
                textBox.Size = new Size(300, 20);

                Button buttonOK = new Button();
                buttonOK.DialogResult = DialogResult.OK;
                buttonOK.Location = new Point(156, 66);
                buttonOK.Text = "OK";

                Button buttonCancel = new Button();
                buttonCancel.DialogResult = DialogResult.Cancel;
                buttonCancel.Location = new Point(237, 66);
                buttonCancel.Text = "Cancel";

                form.Text = _title;
                form.ClientSize = new Size(324, 101);
                form.Controls.AddRange(new Control[] { label, textBox, buttonOK, buttonCancel });
                form.AcceptButton = buttonOK;
                form.CancelButton = buttonCancel;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MaximizeBox = false;
                form.MinimizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterParent;

                DialogResult result = form.ShowDialog(Control.FromHandle(owner));
                _selectedPath = (result == DialogResult.OK) ? textBox.Text.Trim() : null;
                return result;
            }
        }
    }
}
