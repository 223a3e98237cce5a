using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using WindowsFormsApplication1;
using WindowsFormsApplication1.MyClass;
using Xunit;

namespace AddinInstHSR4.Tests
{
    public class WindowTests
    {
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
                drive.Text = Host.Try + "/Z";
                without = form.Get<string>("RootPath");
                drive.Text = Host.Try + "/E";
                with = form.Get<string>("RootPath");
            });
            Assert.Equal("", without);
            Assert.Equal(Host.Try + "/E:\\SysavelDB_Install\\", with);
            Assert.True(Directory.Exists(with));
            Assert.Equal(new[] { "このドライブには啓林館データがありません。\n別のドライブを指定してください！" }, messages);
        }

        [Fact]
        public void WordVersionSetsVersionAndBits()
        {
            string[] values = null;
            Host.Run(form =>
            {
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
                MethodInfo onLeave = typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance);
                userName.Text = "鈴木一郎";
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
    }
}
