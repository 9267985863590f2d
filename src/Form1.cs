/*
 * Click handlers for the main window: one opens a task manager window, and the other two start
 * Explorer on the startup folder and the registry editor as separate processes.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace CustomTaskManagerApp
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        private void BtnTaskManager_Click(object sender, EventArgs e)
        {
            // Здесь код для открытия Task Manager
            TaskManagerForm taskManagerForm = new TaskManagerForm();
            // Show is modeless, so each click opens another independent task manager window.
            taskManagerForm.Show();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
        }

        private void BtnStartupFolder_Click(object sender, EventArgs e)
        {
            Process.Start("explorer.exe", "shell:startup");
        }

        private void BtnRegistry_Click(object sender, EventArgs e)
        {
            Process.Start("regedit.exe");
        }
    }
}
