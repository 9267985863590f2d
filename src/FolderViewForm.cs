/*
 * Shows the immediate subfolders and files of one directory in a three-column details list, filled
 * once when the form is constructed. The list control is built first and then populated: all
 * folders come before all files, each group in the order the directory listing returns it. Folder
 * rows show a dash as their size, and file rows show their length in bytes. If the directory
 * cannot be read, the error text is shown in a message box and the list stays empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomTaskManagerApp
{
    public class FolderViewForm : Form
    {
        private ListView folderListView;

        public FolderViewForm(string folderPath)
        {
            // The list must exist before loading, because LoadFolderContents adds rows to
            // folderListView and would fail on a null field if the order were swapped.
            InitializeComponents();
            LoadFolderContents(folderPath);
        }

        private void InitializeComponents()
        {
            this.Text = "Folder Contents";
            this.Width = 800;
            this.Height = 600;

            folderListView = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true
            };

            // A width of -2 asks the ListView to size each column to fit its header text.
            folderListView.Columns.Add("Name", -2, HorizontalAlignment.Left);
            folderListView.Columns.Add("Type", -2, HorizontalAlignment.Left);
            folderListView.Columns.Add("Size", -2, HorizontalAlignment.Right);

            Controls.Add(folderListView);
        }

        private void LoadFolderContents(string folderPath)
        {
            folderListView.Items.Clear();
            try
            {
                var dirInfo = new System.IO.DirectoryInfo(folderPath);
                // Both listings are taken before any row is added, so if either one throws, for a
                // missing path or denied access, the catch runs with the list still empty.
                var files = dirInfo.GetFiles();
                var directories = dirInfo.GetDirectories();

                foreach (var dir in directories)
                {
                    var dirItem = new ListViewItem(dir.Name) { SubItems = { "Folder", "-" } };
                    folderListView.Items.Add(dirItem);
                }

                foreach (var file in files)
                {
                    // The size is the raw byte count without units, so a 2 KB file shows as 2048.
                    var fileItem = new ListViewItem(file.Name) { SubItems = { "File", file.Length.ToString() } };
                    folderListView.Items.Add(fileItem);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Ошибка при загрузке содержимого папки: " + ex.Message);
            }
        }
    }
}
