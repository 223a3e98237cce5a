/*
 * Exercises the database helper's public methods on the per-subject database, which each test gets
 * as a fresh copy of the medium's repository. Tests seed or edit rows with Host.Execute, call the
 * helper, and check the results through its getters or by reading tables directly with
 * Host.Column. All of them share fixed host paths.
 */
using System;
using System.Data;
using System.IO;
using WindowsFormsApplication1.MyClass;
using Xunit;

namespace AddinInstHSR4.Tests
{
    /// <summary>
    /// ClsDB の公開メソッド（教科DB はインストールメディアの提供データ）
    /// </summary>
    public class ClsDBTests
    {
        private const string TempDB = Host.SysRoot + "/TEMP/Repository.sdf";

        /// <summary>
        /// xUnit builds a new instance for every test, so this resets the host through the sample
        /// script and then overwrites the subject database with the medium copy, giving each test
        /// the same starting rows.
        /// </summary>
        public ClsDBTests()
        {
            Host.Sample();
            File.Copy(Host.Medium + "/SDF/ALL/Repository.sdf", Host.KyokaDB, true);
        }

        [Fact]
        public void SettingsAndKyokaAreReadBack()
        {
            // A missing key reads back as null, and writing the same key twice must leave exactly
            // one settings row holding the later value.
            Assert.Null(ClsDB.GetSettings("Mode"));
            ClsDB.SetSettings("Mode", "1");
            ClsDB.SetSettings("Mode", "2");
            Assert.Equal("2", ClsDB.GetSettings("Mode"));
            Assert.Single(Host.Column(Host.SysRoot + "/Configure.sdf", "SELECT value FROM settings WHERE name = 'Mode'"));

            ClsDB.KyokaSave("英語", "Eigo");
            ClsDB.KyokaSave("", "Kokugo");
            Assert.Equal("英語", ClsDB.GetKyoka());
            Assert.Equal("Eigo", ClsDB.GetKyokaID());
        }

        [Fact]
        public void NamesAndTemplatesGetNextIdRootPathAndDelete()
        {
            // On empty tables the next ID is 1001. Once a row 1001 exists it becomes 1002, and
            // deleting that row brings it back to 1001, so the next ID follows the rows present.
            Assert.Equal("1001", ClsDB.GetNamesID("Sugaku"));
            Assert.Equal("1001", ClsDB.GetTemplatesID("Sugaku"));
            Host.Execute(Host.KyokaDB, "INSERT INTO names VALUES (1001, '標準', '{root}\\names\\standard.docx', 1, NULL, NULL)");
            Host.Execute(Host.KyokaDB, "INSERT INTO Templates VALUES (1001, '標準', '{root}\\templates\\standard.dotx', 1, NULL, NULL)");
            Assert.Equal("1002", ClsDB.GetNamesID("Sugaku"));
            // The {root} placeholder is expected to become the helper's root path, and an ID with
            // no row gives null.
            Assert.Equal(ClsDB.GetSysavelRoot() + "\\names\\standard.docx", ClsDB.GetNamesPath("Sugaku", "1001"));
            Assert.Equal(ClsDB.GetSysavelRoot() + "\\templates\\standard.dotx", ClsDB.GetQTemplatePath("Sugaku", "標準"));
            Assert.Null(ClsDB.GetNamesPath("Sugaku", "1002"));

            ClsDB.DeletTemplates_Names("Sugaku", "1001", "names");
            ClsDB.DeletTemplates_Names("Sugaku", "1001", "Templates");
            Assert.Equal("1001", ClsDB.GetNamesID("Sugaku"));
            Assert.Equal("1001", ClsDB.GetTemplatesID("Sugaku"));
        }

        [Fact]
        public void QuestionsAndPrintsGetNextIdListAndDelete()
        {
            // The copied medium holds questions up to 110002, so the next question ID is 110003.
            // Deleting 110002 drops it back to 110002, while the empty prints table starts at
            // 10001.
            Assert.Equal("110003", ClsDB.GetMondaiID("Sugaku"));
            Assert.Equal("10001", ClsDB.GetPrintID("Sugaku"));
            Host.Execute(Host.KyokaDB, "INSERT INTO prints VALUES (10001, 'プリント1', '10001.docx', '', NULL, NULL)");
            Assert.Equal(0, ClsDB.WritePrintList("Sugaku", "10001", "101001", 1));
            Assert.True(ClsDB.IsQuestionUsedInPrints("Sugaku", "101001"));
            Assert.False(ClsDB.IsQuestionUsedInPrints("Sugaku", "101002"));

            Assert.Equal(0, ClsDB.DeleteQuestion("Sugaku", "110002"));
            Assert.Equal(0, ClsDB.DeletePrint("Sugaku", "10001"));
            Assert.Equal("110002", ClsDB.GetMondaiID("Sugaku"));
            Assert.Equal("10001", ClsDB.GetPrintID("Sugaku"));
        }

        [Fact]
        public void GridRowIsRebuiltFromTempAndReadBack()
        {
            File.Copy(Host.KyokaDB, TempDB, true);
            Host.Execute(TempDB, "UPDATE questions SET title = '二次関数1改', modified = '2025-04-01 09:30:00' WHERE id = 101001");
            Host.Execute(TempDB, "UPDATE property_values SET value = '2' WHERE question_id = 101001");

            Assert.Equal(0, ClsDB.UppdateGridTbl("Sugaku", "101001"));
            DataRow row = ClsDB.GetDataSetGrid("Sugaku", "101001").Rows[0];
            Assert.Equal("二次関数1改", row["title"]);
            // created keeps the medium's value, while title, modified and the property column
            // K1006 take the values edited in the scratch copy.
            Assert.Equal(new DateTime(2024, 4, 1), row["created"]);
            Assert.Equal(new DateTime(2025, 4, 1, 9, 30, 0), row["modified"]);
            Assert.Equal("2", row["K1006"]);
            Assert.True(ClsDB.IsKomokuExistGridtbl("Sugaku", "K1006"));
            Assert.False(ClsDB.IsKomokuExistGridtbl("Sugaku", "K9999"));
            // A second rebuild of the same question must replace its row rather than add one, so
            // the grid still has four rows.
            Assert.Equal(0, ClsDB.UppdateGridTbl("Sugaku", "101001"));
            Assert.Equal(4, Host.Column(Host.KyokaDB, "SELECT id FROM GridTbl").Count);
        }

        [Fact]
        public void SeriesKeySetsInstalled()
        {
            string conn = ClsDB.GetConnectStringKyoka("Sugaku");
            // Flag 0 leaves the series not installed and flag 1 marks it installed. A key with no
            // row reads as not installed.
            ClsDB.SetSeriesKey(conn, "1", 0);
            Assert.False(ClsDB.IsInstalSeries2("Sugaku", "1"));
            ClsDB.SetSeriesKey(conn, "1", 1);
            Assert.True(ClsDB.IsInstalSeries2("Sugaku", "1"));
            Assert.False(ClsDB.IsInstalSeries2("Sugaku", "9"));
        }

        [Fact]
        public void JyufukuDeleteMovesPrintListToTheNewIds()
        {
            Host.Execute(Host.KyokaDB, "INSERT INTO questions (id, title) VALUES (119001, '保健1'); INSERT INTO GridTbl (id, title, K1006) VALUES (119001, '保健1', 'CPAD');"
                + "INSERT INTO property_values VALUES (9001, 119001, 1006, 'CPAD'); INSERT INTO print_list (print_id, question_id, sort) VALUES (10001, 119001, 1);");
            Assert.True(ClsDB.IsBadData("Sugaku", "CPAD", 119000, 119224));
            Assert.False(ClsDB.IsBadData("Sugaku", "CPMg", 119000, 119224));

            // After the call, CPAD no longer counts as bad and the question and its property rows
            // are gone. The single print_list row is expected to point at 149002 instead of
            // 119001.
            ClsDB.SetJyufukuDelete("Sugaku", "CPAD");
            Assert.False(ClsDB.IsBadData("Sugaku", "CPAD", 119000, 119224));
            Assert.Empty(Host.Column(Host.KyokaDB, "SELECT id FROM questions WHERE id = 119001"));
            Assert.Empty(Host.Column(Host.KyokaDB, "SELECT id FROM property_values WHERE question_id = 119001"));
            Assert.Equal(new[] { "149002" }, Host.Column(Host.KyokaDB, "SELECT question_id FROM print_list"));
        }

        [Fact]
        public void CopyCPMg19000TakesOnlyItsIdRangeFromTheMedium()
        {
            string mnt = Host.Try + "/M/MNT/CPMg";
            Directory.CreateDirectory(mnt + "/19000");
            File.WriteAllText(mnt + "/19000/119001-1.docx", "Word 119001-1");
            File.Copy(Host.Medium + "/SDF/ALL/Repository.sdf", mnt + "/Repository.sdf");
            foreach (int id in new[] { 119001, 151001 })
            {
                // property_values rows use the question ID as their own id, so the id filter below
                // fits all three tables.
                Host.Execute(mnt + "/Repository.sdf", "INSERT INTO questions (id, title) VALUES (" + id + ", '保健');"
                    + "INSERT INTO GridTbl (id, title, K1006) VALUES (" + id + ", '保健', 'CPMg');"
                    + "INSERT INTO property_values VALUES (" + id + ", " + id + ", 1006, 'CPMg')");
            }

            // Only 119001 should arrive in each table, and its Word file should land under the
            // questions folder's 19000 subfolder.
            ClsDB.CopyCPMg19000(Host.Data, Host.Try + "/M/", "Sugaku");
            foreach (string sql in new[] { "SELECT id FROM questions", "SELECT question_id FROM property_values", "SELECT id FROM GridTbl" })
            {
                Assert.Equal(new[] { "119001" }, Host.Column(Host.KyokaDB, sql + " WHERE id > 119000"));
            }
            Assert.Equal("Word 119001-1", File.ReadAllText(Host.Questions + "/19000/119001-1.docx"));
        }
    }
}
