/*
 * Lists running processes by name and PID, and lets the user view, suspend or kill one through a
 * right-click menu. The constructor builds the controls and loads a first snapshot. The refresh
 * button and a successful kill reload that snapshot. Each menu action reads the PID back from the
 * row's second column and looks the process up again, so a row may refer to a process that has
 * since exited. Suspension calls the native NtSuspendProcess on the process handle.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CustomTaskManagerApp
{
    public class TaskManagerForm : Form
    {
        private ListView taskListView;
        private Button refreshButton;

        // Приостанавливает все потоки процесса (только Windows)
        [DllImport("ntdll.dll")]
        private static extern int NtSuspendProcess(IntPtr processHandle);

        public TaskManagerForm()
        {
            InitializeComponents();
            LoadTasks();
        }

        private void InitializeComponents()
        {
            Text = "Custom Task Manager";
            Width = 800;
            Height = 600;

            // ListView для отображения задач
            taskListView = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true
            };
            // A width of -2 sizes each column to fit its header text.
            taskListView.Columns.Add("Process Name", -2, HorizontalAlignment.Left);
            taskListView.Columns.Add("PID", -2, HorizontalAlignment.Left);
            taskListView.MouseClick += TaskListView_MouseClick;

            // Кнопка для обновления списка задач
            refreshButton = new Button
            {
                Text = "Обновить",
                Dock = DockStyle.Top
            };
            refreshButton.Click += RefreshButton_Click;

            // Docking is laid out starting with the last control added, so the button takes the
            // top strip and the list fills the space that remains.
            Controls.Add(taskListView);
            Controls.Add(refreshButton);
        }

        private void LoadTasks()
        {
            // Clearing first means a refresh replaces the rows instead of appending a second copy.
            taskListView.Items.Clear();
            // This is a snapshot sorted by name with the default culture-aware comparison.
            // Processes that start afterwards only appear after a refresh. A process that exits
            // before its name is read sorts first, and the loop below skips its row.
            var processes = Process.GetProcesses().OrderBy(p => { try { return p.ProcessName; } catch (Exception) { return ""; } }).ToArray();
            foreach (var process in processes)
            {
                try
                {
                    var item = new ListViewItem(process.ProcessName);
                    item.SubItems.Add(process.Id.ToString());
                    taskListView.Items.Add(item);
                }
                catch (Exception ex)
                {
                    // The failure is only written to the console, and the remaining processes
                    // still load.
                    Console.WriteLine("Не удалось получить процесс: " + ex.Message);
                }
            }
        }

        private void TaskListView_MouseClick(object sender, MouseEventArgs e)
        {
            // The menu appears only for right clicks while a row has focus, and only when the
            // click falls inside that row's bounds.
            if (e.Button == MouseButtons.Right && taskListView.FocusedItem != null)
            {
                if (taskListView.FocusedItem.Bounds.Contains(e.Location))
                {
                    ContextMenuStrip contextMenu = new ContextMenuStrip();
                    // These handlers read FocusedItem when an entry is chosen, not when the menu
                    // opens.
                    contextMenu.Items.Add("Свойства", null, (s, ev) => ShowProperties(taskListView.FocusedItem));
                    contextMenu.Items.Add("Заморозить задачу", null, (s, ev) => SuspendTask(taskListView.FocusedItem));
                    contextMenu.Items.Add("Снять задачу", null, (s, ev) => KillTask(taskListView.FocusedItem));
                    // The menu closes before a clicked entry runs its handler, so it is disposed
                    // later from the message queue.
                    contextMenu.Closed += (s, ev) => BeginInvoke(new Action(contextMenu.Dispose));
                    contextMenu.Show(taskListView, e.Location);
                }
            }
        }

        private void ShowProperties(ListViewItem item)
        {
            MessageBox.Show("Показываем свойства задачи: " + item.Text);
        }

        private void SuspendTask(ListViewItem item)
        {
            // The PID is parsed from the text that LoadTasks wrote with Id.ToString(), so "4321"
            // becomes 4321.
            int pid = int.Parse(item.SubItems[1].Text);
            try
            {
                // If no process with this PID is running, GetProcessById throws, and the catch
                // shows the message instead.
                Process process = Process.GetProcessById(pid);
                // Reading Handle opens the process and can throw when access is refused, and that
                // exception reaches the same catch.
                NtSuspendProcess(process.Handle);
                MessageBox.Show($"Задача {process.ProcessName} (PID: {pid}) заморожена.");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Не удалось заморозить задачу: " + ex.Message);
            }
        }

        private void KillTask(ListViewItem item)
        {
            int pid = int.Parse(item.SubItems[1].Text);
            try
            {
                Process process = Process.GetProcessById(pid);
                // The name is read before Kill because ProcessName can no longer be read once the
                // process has exited.
                string processName = process.ProcessName;
                process.Kill();
                process.WaitForExit(); // Kill only starts the exit
                // Reloading only after the wait means the killed process is no longer in the new
                // snapshot.
                LoadTasks(); // Обновляем список задач после завершения
                MessageBox.Show($"Задача {processName} (PID: {pid}) завершена.");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Не удалось завершить задачу: " + ex.Message);
            }
        }

        private void RefreshButton_Click(object sender, EventArgs e)
        {
            LoadTasks(); // Перезагружаем список задач
        }
    }
}
