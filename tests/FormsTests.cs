/*
 * Tests the app's forms by driving them directly: clicking buttons, invoking private handlers
 * through reflection, and reading the list view rows. Real processes are started with the Unix
 * sleep command, and each test kills them afterwards. MessageOf closes the message boxes a handler
 * shows and returns their text, so the Russian messages can be compared. OutputOf redirects this
 * process's standard output at the file-descriptor level through libc, so the test can read what a
 * launched program prints. These helpers assume a Unix host running Mono.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CustomTaskManagerApp
{
    public class FormsTests
    {
        [Fact]
        public void TaskManagerButtonOpensTaskWindow()
        {
            using (var form = new Form1())
            {
                form.Show();
                Click(form, "btnTaskManager");
                var opened = Application.OpenForms.OfType<TaskManagerForm>().ToList();
                Assert.Single(opened);
                opened.ForEach(f => f.Close());
            }
        }

        [Fact]
        public void TaskListShowsStartedProcessesAndRefreshAddsNewOnes()
        {
            var first = Sleep();
            using (var form = new TaskManagerForm())
            {
                form.Show();
                // Rows hold the process name in the first column and the PID in the second, which
                // is the column Row matches on.
                Assert.Equal("sleep", Row(form, first.Id).Text);
                var second = Sleep();
                // The list is filled once when the form is created, so a process started
                // afterwards has no row until a refresh.
                Assert.Null(Row(form, second.Id));
                // Single also asserts that the form has exactly one button, which is taken to be
                // the refresh button.
                form.Controls.OfType<Button>().Single().PerformClick();
                Assert.NotNull(Row(form, second.Id));
                second.Kill();
            }
            first.Kill();
        }

        [Fact]
        public void PropertiesAndFreezeOnChosenTask()
        {
            var process = Sleep();
            using (var form = new TaskManagerForm())
            {
                var text = MessageOf(() => Call(form, "ShowProperties", Row(form, process.Id)));
                Assert.Equal("Показываем свойства задачи: sleep", text);
                // Freezing needs Windows' ntdll.dll: under Mono the call fails and the catch says so.
                text = MessageOf(() => Call(form, "SuspendTask", Row(form, process.Id)));
                Assert.StartsWith("Не удалось заморозить задачу: ", text);
            }
            process.Kill();
        }

        [Fact]
        public void EndTaskKillsProcessAndDropsItsRow()
        {
            var process = Sleep();
            using (var form = new TaskManagerForm())
            {
                var text = MessageOf(() => Call(form, "KillTask", Row(form, process.Id)));
                Assert.Equal($"Задача sleep (PID: {process.Id}) завершена.", text);
                // Waits up to 5000 ms for the killed process to exit.
                Assert.True(process.WaitForExit(5000));
                Assert.Null(Row(form, process.Id));
                // The same row again: the PID is gone, so the catch reports the failure.
                var again = new ListViewItem(new[] { "sleep", process.Id.ToString() });
                Assert.StartsWith("Не удалось завершить задачу: ", MessageOf(() => Call(form, "KillTask", again)));
            }
        }

        [Fact]
        public void StartupFolderAndRegistryReachTheirPrograms()
        {
            // Walks up four levels from the test binary folder to reach the stubs folder.
            var stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
            // Prepending stubs to PATH, using the Unix ':' separator, makes the programs the
            // buttons start resolve there first.
            Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
            using (var form = new Form1())
            {
                form.Show();
                Assert.Equal("explorer.exe shell:startup", OutputOf(() => Click(form, "btnStartupFolder")));
                Assert.Equal("regedit.exe", OutputOf(() => Click(form, "btnRegistry")));
            }
        }

        [Fact]
        public void FolderViewListsFoldersFirstThenFilesWithSizes()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            File.WriteAllText(Path.Combine(folder.FullName, "a.txt"), "12345");
            folder.CreateSubdirectory("z");
            using (var form = new FolderViewForm(folder.FullName))
            {
                var rows = Rows(form).Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
                // Folders come before files. A folder's size column shows "-", and the file's size
                // is 5 because "12345" is five bytes.
                Assert.Equal(new[] { "z|Folder|-", "a.txt|File|5" }, rows);
            }
            folder.Delete(true);

            FolderViewForm missing = null;
            var text = MessageOf(() => missing = new FolderViewForm(Path.Combine(folder.FullName, "missing")));
            Assert.StartsWith("Ошибка при загрузке содержимого папки: ", text);
            Assert.Empty(Rows(missing));
            missing.Dispose();
        }

        static Process Sleep()
        {
            // Sleeping for 60 seconds keeps the process alive for the whole test. With
            // UseShellExecute set to false, the process is started directly rather than through a
            // shell.
            return Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false });
        }

        static ListViewItem[] Rows(Form form)
        {
            return form.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().ToArray();
        }

        static ListViewItem Row(Form form, int pid)
        {
            // Returns null when no row has this PID, and throws if more than one row does.
            return Rows(form).SingleOrDefault(i => i.SubItems[1].Text == pid.ToString());
        }

        static void Click(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true).Single()).PerformClick();
        }

        static void Call(Form form, string method, ListViewItem item)
        {
            // Invoke wraps any exception the handler throws in a TargetInvocationException. A
            // wrong method name leaves GetMethod returning null.
            form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { item });
        }

        // Runs an action that shows a MessageBox, closes the box from a timer and returns its text
        // (under Mono the box is a modal Form that keeps its text in msgbox_text).
        static string MessageOf(Action show)
        {
            string text = null;
            // A Forms timer ticks through the message loop, which the modal box keeps running, so
            // Tick fires while show() is still blocked.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList copies the open forms first, because Close changes
                    // Application.OpenForms during the loop.
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                        box.Close();
                    }
                };
                timer.Start();
                show();
            }
            return text;
        }

        [DllImport("libc")] static extern int dup(int fd);
        [DllImport("libc")] static extern int dup2(int fd, int fd2);

        // Runs an action with this process's standard output sent to a file, so that what a
        // started program prints can be read back; waits for its first line.
        static string OutputOf(Action action)
        {
            var path = Path.GetTempFileName();
            var saved = dup(1);
            using (var file = File.OpenWrite(path))
            {
                // Descriptor 1 now points at the file, so child processes started by action
                // inherit it as their standard output.
                dup2((int)file.SafeFileHandle.DangerousGetHandle(), 1);
                action();
                // Polls every 100 ms, up to 50 times (about 5 seconds), until the file is no
                // longer empty.
                for (var i = 0; i < 50 && new FileInfo(path).Length == 0; i++)
                {
                    Thread.Sleep(100);
                }
                dup2(saved, 1);
            }
            // Trim drops the trailing newline the program prints.
            var output = File.ReadAllText(path).Trim();
            File.Delete(path);
            return output;
        }
    }
}
