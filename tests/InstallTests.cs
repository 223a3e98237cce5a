/*
 * Drives the full installer end to end through Host.Run. Each test resets the host with the sample
 * script, optionally damages the medium or the old data, and clicks install. It then checks the
 * copied Word files, database rows, stored paths and the message boxes that were shown.
 */
using System.IO;
using System.Linq;
using WindowsFormsApplication1.MyClass;
using Xunit;

namespace AddinInstHSR4.Tests
{
    public class InstallTests
    {
        [Fact]
        public void FirstInstallCopiesWordFilesAndRows()
        {
            Host.Sample();
            string status = null;
            var messages = Host.Run(form =>
            {
                Host.Install(form);
                // The status text is read inside the action because the form is closed as soon as
                // the action returns.
                status = form.Get<System.Windows.Forms.ToolStripStatusLabel>("toolStripStatusLabel1").Text;
            });
            Assert.Empty(messages);
            Assert.Equal("インストールが完了しました。", status);
            // Files are expected for questions 101001 and 101002 under 1000, and for 110001 and
            // 110002 under 10000.
            foreach (string f in new[] { "1000/101001-1.docx", "1000/101001-2.docx", "1000/101002-1.docx", "10000/110001-1.docx", "10000/110002-1.docx" })
            {
                Assert.True(File.Exists(Host.Questions + "/" + f), f);
            }
            Assert.Equal("Word 101001-2", File.ReadAllText(Host.Questions + "/1000/101001-2.docx").Trim());
            Assert.Equal(new[] { "101001", "101002", "110001", "110002" }, Host.Column(Host.KyokaDB, "SELECT id FROM questions ORDER BY id"));
            Assert.Equal(4, Host.Column(Host.KyokaDB, "SELECT id FROM property_values").Count);
            Assert.Equal(4, Host.Column(Host.KyokaDB, "SELECT id FROM GridTbl").Count);
            // The stored question path is the entered data folder plus a backslash-joined suffix,
            // even on this host.
            Assert.Equal(Host.Try + "/data" + @"\KeirinkanDB\SysavelHSR4\Sugaku\Sugaku_問題", ClsDB.GetPathName("Sugaku", "question"));
        }

        [Fact]
        public void UpdateReplacesOnlyNewerQuestionsThenCopiesNothing()
        {
            Host.Sample();
            Host.Run(Host.Install);
            string newer = Host.Questions + "/10000/110001-1.docx", other = Host.Questions + "/10000/110002-1.docx";
            Host.Execute(Host.Medium + "/SDF/ALL/Repository.sdf", "UPDATE questions SET modified = '2025-04-01 00:00:00' WHERE id = 110001");
            File.WriteAllText(Host.Medium + "/Sugaku_問題/10000/110001-1.docx", "Word 110001-1 改訂");
            File.WriteAllText(other, "手元の変更");

            // The second install takes the newer medium file and keeps the local change to the
            // question that did not get newer.
            Host.Run(Host.Install);
            Assert.Equal("Word 110001-1 改訂", File.ReadAllText(newer));
            Assert.Equal("手元の変更", File.ReadAllText(other));

            // After that install the medium is no longer newer, so a third install leaves the
            // local edit alone and adds no question rows.
            File.WriteAllText(newer, "手元の変更");
            Host.Run(Host.Install);
            Assert.Equal("手元の変更", File.ReadAllText(newer));
            Assert.Equal(4, Host.Column(Host.KyokaDB, "SELECT id FROM questions").Count);
        }

        [Fact]
        public void MigrationFromTheOldVersion()
        {
            Host.Sample("old");
            var messages = Host.Run(Host.Install);
            Assert.Empty(messages);
            // Expects the install to move the user's own question and print 200001 into a per-user
            // database and mark series 1 and 2 and the subject as installed. It also expects the
            // old myprint and myquestion folders to be removed.
            string userDB = Host.SysRoot + "/Sugaku/user01/Repository.sdf";
            Assert.Equal(new[] { "200001" }, Host.Column(userDB, "SELECT id FROM questions"));
            Assert.Equal(new[] { "200001" }, Host.Column(userDB, "SELECT id FROM prints"));
            Assert.Equal(new[] { "101001", "101002", "110001", "110002" }, Host.Column(Host.KyokaDB, "SELECT id FROM questions ORDER BY id"));
            Assert.Equal(new[] { "1", "2" }, Host.Column(Host.KyokaDB, "SELECT keyid FROM series WHERE instal = 1 ORDER BY keyid"));
            Assert.Equal(new[] { "1" }, Host.Column(Host.SysRoot + "/Configure.sdf", "SELECT installed FROM repositories WHERE code = 'Sugaku'"));
            Assert.True(File.Exists(Host.Data + "/names/standard.docx"));
            Assert.True(File.Exists(Host.SysRoot + "/Sugaku/print_directory.xml"));
            Assert.False(Directory.Exists(Host.Data + "/myprint"));
            Assert.False(Directory.Exists(Host.Data + "/myquestion"));
            Assert.False(Directory.Exists(Host.SysRoot + "/Sugaku/myprint"));
            Assert.True(File.Exists(Host.Try + "/myprint/user01/KeirinkanDB/user01/Sugaku/Sugaku_問題/MyData/0000/200001-1.docx"));
            Assert.Equal("Word 101001-1", File.ReadAllText(Host.Questions + "/1000/101001-1.docx").Trim());
        }

        [Fact]
        public void MigrationGoesOnPastFilesItCannotWrite()
        {
            Host.Sample("old");
            // 書き込めないフォルダ（中のサブフォルダは書き込める）: DB/names は CopyDirectoryEX、Sugaku_問題 は CopyDirectory のコピー先
            string old = "/usr/share/KeirinkanHSR4/Sugaku";
            Directory.CreateDirectory(old + "/names/images");
            File.WriteAllText(old + "/names/images/standard.png", "old");
            File.WriteAllText(old + "/Sugaku_問題/目次.docx", "old");
            // Folders made before locking keep their subfolders writable, so the copy can still
            // place files there.
            string[] locked = { Host.Data + "/DB/names", Host.Questions };
            Directory.CreateDirectory(locked[0] + "/images");
            Directory.CreateDirectory(locked[1] + "/MyData");
            foreach (string dir in locked)
            {
                // chattr +i makes the folder immutable, so no new entries can be created directly
                // in it.
                Host.Command("chattr", "+i \"" + dir + "\"");
            }
            try
            {
                Host.Run(Host.Install);
            }
            finally
            {
                // The flag is cleared even on failure, so later tests can still change or remove
                // these folders.
                foreach (string dir in locked)
                {
                    Host.Command("chattr", "-i \"" + dir + "\"");
                }
            }
            Assert.True(File.Exists(locked[0] + "/images/standard.png"));
            Assert.True(File.Exists(locked[1] + "/MyData/0000/200001-1.docx"));
        }

        [Fact]
        public void MediumWithoutATableInstallsTheOthers()
        {
            Host.Sample();
            // Without print_list, one message box is expected while the other tables still
            // install.
            Host.Execute(Host.Medium + "/SDF/ALL/Repository.sdf", "DROP TABLE print_list");
            var messages = Host.Run(Host.Install);
            Assert.Single(messages);
            Assert.Equal(4, Host.Column(Host.KyokaDB, "SELECT id FROM GridTbl").Count);
        }

        [Fact]
        public void MediumWithoutDatabaseInstallsNothing()
        {
            Host.Sample();
            // Without the SDF folder, the install must stop before creating the data folder,
            // adding rows or storing the question path.
            Directory.Delete(Host.Medium + "/SDF", true);
            var messages = Host.Run(Host.Install);
            Assert.Contains("問題DBデータのコピーに失敗しまた。", messages);
            Assert.False(Directory.Exists(Host.Try + "/data"));
            Assert.Empty(Host.Column(Host.KyokaDB, "SELECT id FROM questions"));
            Assert.Null(ClsDB.GetPathName("Sugaku", "question"));
        }
    }
}
