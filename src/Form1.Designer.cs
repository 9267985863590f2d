using System.Drawing;
using System.Windows.Forms;

namespace CustomTaskManagerApp
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            btnTaskManager = new Button();
            btnStartupFolder = new Button();
            btnRegistry = new Button();
            SuspendLayout();
            // 
            // btnTaskManager
            // 
            btnTaskManager.Dock = DockStyle.Left;
            btnTaskManager.Location = new Point(0, 0);
            btnTaskManager.Name = "btnTaskManager";
            btnTaskManager.Size = new Size(200, 71);
            btnTaskManager.TabIndex = 0;
            btnTaskManager.Text = "Task Manager";
            btnTaskManager.UseVisualStyleBackColor = true;
            btnTaskManager.Click += BtnTaskManager_Click;
            // 
            // btnStartupFolder
            // 
            btnStartupFolder.Dock = DockStyle.Left;
            btnStartupFolder.Location = new Point(200, 0);
            btnStartupFolder.Name = "btnStartupFolder";
            btnStartupFolder.Size = new Size(200, 71);
            btnStartupFolder.TabIndex = 1;
            btnStartupFolder.Text = "Startup Folder";
            btnStartupFolder.UseVisualStyleBackColor = true;
            btnStartupFolder.Click += BtnStartupFolder_Click;
            // 
            // btnRegistry
            // 
            btnRegistry.Dock = DockStyle.Left;
            btnRegistry.Location = new Point(400, 0);
            btnRegistry.Name = "btnRegistry";
            btnRegistry.Size = new Size(200, 71);
            btnRegistry.TabIndex = 2;
            btnRegistry.Text = "Registry";
            btnRegistry.UseVisualStyleBackColor = true;
            btnRegistry.Click += BtnRegistry_Click;
            // 
            // Form1
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(600, 71);
            Controls.Add(btnRegistry);
            Controls.Add(btnStartupFolder);
            Controls.Add(btnTaskManager);
            Name = "Form1";
            Text = "RIPER GRAFIK EDITION by sampledev";
            Load += Form1_Load;
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnTaskManager;
        private System.Windows.Forms.Button btnStartupFolder;
        private System.Windows.Forms.Button btnRegistry;
    }
}
