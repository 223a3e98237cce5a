/*
 * Drives the FormInstall window through Host.Run, which runs a callback against the open form and
 * returns the messages it showed, while form.Get reads controls and private fields by name. The
 * tests cover the user list, the Word add-in check, drive choice, Word version choice, user
 * switching, renaming of the default MyPrint folder, folder browsing and the font help button.
 * Each test sees only the messages its own actions raise, checked against the exact expected text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using WindowsFormsApplication1;
using WindowsFormsApplication1.MyClass;
using Xunit;

namespace AddinInstHSR4.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from fresh sample data.
        /// </summary>
        public WindowTests()
        {
            Host.Sample();
        }

        [Fact]
        public void StartListsUsersAndFillsTheFirst()
        {
            string[] users = null;
            string name = null, myPrint = null, kyoka = null;
            Host.Run(form =>
            {
                ComboBox userID = form.Get<ComboBox>("comboBoxUserID");
                // Items 0 and 1 are the listed users, and Text is the user selected at start,
                // expected to be the first.
                users = new[] { (string)userID.Items[0], (string)userID.Items[1], userID.Text };
                name = form.Get<TextBox>("textBoxUserName").Text;
                myPrint = form.Get<TextBox>("textBoxMyPrint").Text;
                kyoka = form.Get<string>("KyokaID");
            });
            Assert.Equal(new[] { "user01", "user02", "user01" }, users);
            Assert.Equal("山田太郎", name);
            Assert.Equal(Host.Try + "/myprint/user01", myPrint);
            Assert.Equal("Sugaku", kyoka);
        }

        [Fact]
        public void WithoutTheAddinTheWindowClosesItself()
        {
            // With this registry key deleted the form is expected to close by itself, so Host.Run
            // gets no callback and only the message is checked.
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Office\Word\Addins\SysavelHSPrjR4");
            var messages = Host.Run(null);
            Assert.Contains(messages, m => m.Contains("Wordアドインがインストールされていません"));
        }

        [Fact]
        public void DriveIsTakenOnlyWithInstallData()
        {
            string without = null, with = null;
            var messages = Host.Run(form =>
            {
                ComboBox drive = form.Get<ComboBox>("comboBoxDrive");
                // A folder without install data leaves RootPath empty and raises one message,
                // while the E folder of the sample sets RootPath to its SysavelDB_Install path.
                drive.Text = Host.Try + "/Z";
                without = form.Get<string>("RootPath");
                drive.Text = Host.Try + "/E";
                with = form.Get<string>("RootPath");
            });
            Assert.Equal("", without);
            Assert.Equal(Host.Try + "/E:\\SysavelDB_Install\\", with);
            Assert.True(Directory.Exists(with));
            // Only the message for Z is expected, so choosing E must not raise one.
            Assert.Equal(new[] { "このドライブには啓林館データがありません。\n別のドライブを指定してください！" }, messages);
        }

        [Fact]
        public void WordVersionSetsVersionAndBits()
        {
            string[] values = null;
            Host.Run(form =>
            {
                // Index 5 is expected to select version 2019, install name Word2019 and 64 bits
                // together.
                form.Get<ComboBox>("comboBoxWordVer").SelectedIndex = 5;
                values = new[] { form.Get<string>("WordVer"), form.Get<string>("InstWordVer"), form.Get<string>("strOfficeBit") };
            });
            Assert.Equal(new[] { "2019", "Word2019", "64" }, values);
        }

        [Fact]
        public void UserSwitchFillsNameAndMyPrint()
        {
            string name = null, myPrint = null;
            Host.Run(form =>
            {
                // Index 1 selects user02, whose name and MyPrint folder replace those of user01.
                form.Get<ComboBox>("comboBoxUserID").SelectedIndex = 1;
                name = form.Get<TextBox>("textBoxUserName").Text;
                myPrint = form.Get<TextBox>("textBoxMyPrint").Text;
            });
            Assert.Equal("佐藤花子", name);
            Assert.Equal(Host.Try + "/myprint/user02", myPrint);
        }

        [Fact]
        public void NameLeaveMovesOnlyTheDefaultFolder()
        {
            string defRoot = ClsDB.GetSysavelRoot() + "\\SysavelHSR4\\" + "デフォルト";
            string moved = null, kept = null;
            Host.Run(form =>
            {
                TextBox userName = form.Get<TextBox>("textBoxUserName");
                TextBox myPrint = form.Get<TextBox>("textBoxMyPrint");
                // OnLeave is protected on Control, so it is invoked through reflection to raise
                // Leave without moving focus.
                MethodInfo onLeave = typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance);
                userName.Text = "鈴木一郎";
                // Only a MyPrint folder still named by the default under the root is renamed to
                // the new user name; the second call shows that any other folder is left
                // unchanged.
                myPrint.Text = defRoot;
                onLeave.Invoke(userName, new object[] { EventArgs.Empty });
                moved = myPrint.Text;
                myPrint.Text = "/tmp/other";
                onLeave.Invoke(userName, new object[] { EventArgs.Empty });
                kept = myPrint.Text;
            });
            Assert.Equal(Host.Try + "\\SysavelHSR4\\鈴木一郎", moved);
            Assert.Equal("/tmp/other", kept);
        }

        [Fact]
        public void BrowseTakesTheChosenFolderButMyPrintRefusesAnotherMyPrint()
        {
            string chosen = Host.Try + "/chosen", other = Host.Try + "/other";
            Directory.CreateDirectory(chosen);
            // This folder already has a マイプリント subfolder, so choosing it for MyPrint is refused
            // and the field keeps the first choice.
            Directory.CreateDirectory(other + "/マイプリント");
            string[] fields = null;
            string refused = null;
            var messages = Host.Run(form =>
            {
                Browse(form, "buttonData", chosen);
                Browse(form, "buttonGazou", chosen);
                // button2 is the MyPrint browse button, since its result lands in textBoxMyPrint.
                Browse(form, "button2", chosen);
                fields = new[] { form.Get<TextBox>("textBoxData").Text, form.Get<TextBox>("textBoxGazou").Text, form.Get<TextBox>("textBoxMyPrint").Text };
                Browse(form, "button2", other);
                refused = form.Get<TextBox>("textBoxMyPrint").Text;
            });
            Assert.Equal(new[] { chosen, chosen, chosen }, fields);
            Assert.Equal(chosen, refused);
            Assert.Equal(new[] { "既に別の教科の「マイプリント」フォルダが存在します。\n別のフォルダを指定してください！" }, messages);
        }

        /// <summary>
        /// ボタンで開いたフォルダの参照ダイアログで folder を選んで OK を押す
        /// </summary>
        private static void Browse(FormInstall form, string button, string folder)
        {
            // PerformClick blocks while the modal dialog runs, so a timer on the same UI thread
            // polls every 100 ms for the dialog, sets the chosen path and closes it with OK.
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm");
                if (dialog != null)
                {
                    // Stopping first keeps later ticks from answering a second time.
                    answer.Stop();
                    form.Get<FolderBrowserDialog>("folderBrowserDialog1").SelectedPath = folder;
                    dialog.DialogResult = DialogResult.OK;
                }
            };
            answer.Start();
            form.Get<Button>(button).PerformClick();
            // Reached only after the dialog has closed and the click has returned.
            answer.Dispose();
        }

        [Fact]
        public void FontHelpHandsFontInstallChmToTheHelpViewer()
        {
            string viewer = Host.Try + "/viewer.sh", record = Host.Try + "/viewer.txt";
            // The script writes its first argument to a temporary file and then moves it, so the
            // record appears only when complete.
            File.WriteAllText(viewer, "#!/bin/sh\necho \"$1\" > " + record + ".tmp && mv " + record + ".tmp " + record + "\n");
            Process.Start("chmod", "+x " + viewer).WaitForExit();
            // The form is expected to pass the help file to the program named here; the variable
            // is cleared in finally so later tests are unaffected.
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
            try
            {
                Host.Run(form => form.Get<Button>("buttonFontInst").PerformClick());
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", null);
            }
            // The viewer runs as a separate process, so the record is polled up to 50 times at 100
            // ms, about five seconds.
            for (int i = 0; i < 50 && !File.Exists(record); i++)
            {
                Thread.Sleep(100);
            }
            string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            // The expected argument is FontInstall.chm in the setup folder under Program Files.
            Assert.Equal(programFiles + "//株式会社 新興出版社啓林館/SysavelDBSetupHS/FontInstall.chm", File.ReadAllText(record).Trim());
        }
    }
}
