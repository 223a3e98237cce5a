/*
 * Checks rules of ClsDB through its static methods: how a save folder follows from an id, how
 * DeleteTeikyoMyDB splits a repository copy by id range, how settings written by SetSettei read
 * back through GetSettei, and how a path under the system root is stored with a root mark. Each
 * test that touches files calls Host.Sample first and works under Host.Try.
 */
using System.Collections.Generic;
using System.IO;
using WindowsFormsApplication1.MyClass;
using Xunit;

namespace AddinInstHSR4.Tests
{
    public class RuleTests
    {
        [Fact]
        public void SaveFolderByIdLength()
        {
            // The expected values pin the mapping by id length: an eight-character id gives a
            // folder and a subfolder, while a six-character id gives one folder.
            Assert.Equal("2021\\01000", ClsDB.GetSaveFolder("21010001"));
            Assert.Equal("1000", ClsDB.GetSaveFolder("101001"));
            Assert.Equal("10000", ClsDB.GetSaveFolder("110001"));
        }

        [Fact]
        public void DeleteTeikyoMyDBKeepsTheOtherRange()
        {
            Host.Sample("old");
            string myData = Host.Try + "/my.sdf", teikyo = Host.Try + "/teikyo.sdf";
            File.Copy("/usr/share/KeirinkanHSR4/Sugaku/Repository.sdf", myData);
            File.Copy("/usr/share/KeirinkanHSR4/Sugaku/Repository.sdf", teikyo);
            // Mode 0 and mode 1 run on two copies of the same repository, so each copy shows what
            // its mode removes.
            ClsDB.DeleteTeikyoMyDB("Data Source=" + myData, 0);
            ClsDB.DeleteTeikyoMyDB("Data Source=" + teikyo, 1);
            foreach (string table in new[] { "questions", "GridTbl", "prints" })
            {
                // In the mode-0 copy every remaining id must lie in 200000 to 299999, and the
                // mode-1 copy must keep no id of that range.
                Assert.Equal(Host.Column(myData, "SELECT id FROM " + table + " WHERE id BETWEEN 200000 AND 299999"), Host.Column(myData, "SELECT id FROM " + table));
                Assert.Empty(Host.Column(teikyo, "SELECT id FROM " + table + " WHERE id BETWEEN 200000 AND 299999"));
            }
            // Link-table rows follow their parent rows, so only 200001 survives in the mode-0
            // copy.
            Assert.Equal(new[] { "200001" }, Host.Column(myData, "SELECT question_id FROM property_values"));
            Assert.Equal(new[] { "200001" }, Host.Column(myData, "SELECT print_id FROM print_list"));
            // The mode-1 copy still has four questions but no print_list rows.
            Assert.Equal(4, Host.Column(teikyo, "SELECT id FROM questions").Count);
            Assert.Empty(Host.Column(teikyo, "SELECT print_id FROM print_list"));
        }

        [Fact]
        public void SetteiIsReadBackAsWritten()
        {
            Host.Sample();
            Directory.CreateDirectory(Host.Try + "/net/KeirinkanDB/SysavelHSR4");
            ClsDB.DbSettings settings = new ClsDB.DbSettings { UserID = "user03", UserName = "高橋三郎", UserPath = Host.Try + "/myprint/user03", LocalPath = Host.Try, CurrentKyoka = "Sugaku" };
            Dictionary<string, string> users = new Dictionary<string, string> { { "user03", "高橋三郎" } };
            // An empty return string means SetSettei succeeded, and it must create Users.txt in
            // the SysavelHSR4 folder made under the network path just above.
            Assert.Equal("", ClsDB.SetSettei("user03.txt", Host.Try + "/net", settings, users));
            ClsDB.DbSettings read = ClsDB.GetSettei("user03.txt");
            Assert.Equal(new[] { "user03", "高橋三郎", Host.Try + "/myprint/user03", Host.Try, "Sugaku" },
                new[] { read.UserID, read.UserName, read.UserPath, read.LocalPath, read.CurrentKyoka });
            Assert.True(File.Exists(Host.Try + "/net/KeirinkanDB/SysavelHSR4/Users.txt"));
            // A settings file that was never written reads back as null, not as empty settings.
            Assert.Null(ClsDB.GetSettei("nobody.txt"));
        }

        [Fact]
        public void PathUnderTheRootIsKeptAsRootMark()
        {
            Host.Sample();
            string path = ClsDB.GetSysavelRoot() + "\\data\\Sugaku_問題";
            ClsDB.SetPathName("Sugaku", "question", path);
            // The column holds {root} in place of the root prefix, and GetPathName expands it back
            // to the full path.
            Assert.Equal(new[] { "{root}\\data\\Sugaku_問題" }, Host.Column(Host.SysRoot + "/Configure.sdf", "SELECT question_path FROM repositories"));
            Assert.Equal(path, ClsDB.GetPathName("Sugaku", "question"));
        }
    }
}
