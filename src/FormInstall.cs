/*
 * Migrates a user's data from an older installation into new SQL Server Compact databases and
 * folders, and holds helpers that unpack question archives. On load the form checks the Word
 * add-in, reads user IDs from Users.txt and lists the drives. OldMydataCopy then picks the current
 * subject from the installable list and calls OldMydataKyoka. That method reads questions,
 * properties, grids, prints and print lists from the old Repository.sdf and merges them into a
 * per-user database and a subject-wide database through the AddInstall*2 methods. Those methods
 * load the target table into memory, append the rows that pass a duplicate check, and write back
 * with a data adapter. Word files, names, templates and print_directory.xml are copied alongside,
 * and progress and error state are kept in shared fields such as FileCount, Folder_cnt, KyokaList
 * and bolInstErr_F.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using WindowsFormsApplication1.MyClass;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Linq;


namespace WindowsFormsApplication1
{
    public partial class FormInstall : Form
    {
        /// <summary>
        /// Subject code from ClsDB.GetKyokaID, set in Load; OldMydataCopy migrates only the subject
        /// whose code matches it, ignoring case.
        /// </summary>
        private string KyokaID = "";                  //教科コード
        private string SysRoot = "";                  //Configure.sdf、TEMP、教科DBの場所
        private string RootPath = "";                 //インストールデータ（<ドライブ>:\SysavelDB_Install\）
        private string CdPath = "";
        private string WordVer = "";
        private string InstWordVer = "";
        private string strOfficeBit = "";
        private bool IsSetting = false;
        /// <summary>
        /// User ID to user name, filled from Users.txt; when an ID repeats, the first line wins.
        /// </summary>
        private Dictionary<string, string> UsersDic = new Dictionary<string, string>();
        private ClsDB.DbSettings SetEnv = new ClsDB.DbSettings();
        /// <summary>
        /// Reset to zero before each CopyDirectoryEX call in OldMydataKyoka, so each count covers
        /// one folder copy.
        /// </summary>
        private int FileCount = 0;
        private int AllFileCount = 0;
        private string strMess = "";
        /// <summary>
        /// Folder_cnt is reset to zero and All_Folder_cnt is set to the recursive subfolder count
        /// of the old question folder, both just before OldTkWordCopy runs.
        /// </summary>
        private int Folder_cnt = 0;
        private int All_Folder_cnt = 0;
        /// <summary>
        /// Set to true when ZipDataFile fails; nothing in this file resets it.
        /// </summary>
        private bool bolInstErr_F = false;
        /// <summary>
        /// Set to true when Load finds no Word add-in, and Load then stops before users and drives
        /// are filled in.
        /// </summary>
        private bool IsAboat = false;
        /// <summary>
        /// Capitalized codes of migrated subjects, as returned by FirstCapital; a code is added
        /// only if it is not already present.
        /// </summary>
        private List<string> KyokaList = new List<string>();
        private Dictionary<string, string> WordFolders = new Dictionary<string, string>();

        /// <summary>
        /// comboBoxUserIDで選択したユーザー
        /// </summary>
        private string User_ID
        {
            // Reads the combo's text rather than a list item, so a typed value is used as is; it
            // becomes a folder name in every per-user path built in OldMydataKyoka.
            get { return comboBoxUserID.Text; }
        }

        public FormInstall()
        {
            InitializeComponent();
        }

        private void FormInstall_Load(object sender, EventArgs e)
        {
            // All later paths hang off this folder, which holds Users.txt and one subfolder per
            // subject code.
            SysRoot = ClsDB.GetSysavelRoot() + "\\KeirinkanHSR4";

            // A result of "000" from GetAddinReg aborts the load; the combos stay empty and
            // IsAboat marks the form as aborted.
            if (GetAddinReg() == "000")
            {
                MessageBox.Show("Wordアドインがインストールされていません。\n先にWordアドインをインストールしてください！");
                IsAboat = true;
                return;
            }

            KyokaID = ClsDB.GetKyokaID();

            //ユーザー一覧（ID|名前）
            string usersFile = SysRoot + "\\Users.txt";
            if (File.Exists(usersFile))
            {
                // Lines are decoded as Shift_JIS and split on '|'; a line with no '|' is skipped,
                // and fields after the second are ignored, so "u01|Name|x" gives ID "u01" and name
                // "Name".
                foreach (string line in File.ReadAllLines(usersFile, System.Text.Encoding.GetEncoding("shift_jis")))
                {
                    string[] aUser = line.Split('|');
                    if (aUser.Length > 1 && !UsersDic.ContainsKey(aUser[0]))
                    {
                        UsersDic.Add(aUser[0], aUser[1]);
                        comboBoxUserID.Items.Add(aUser[0]);
                    }
                }
            }

            //ドライブ
            foreach (string drive in Environment.GetLogicalDrives())
            {
                // GetLogicalDrives gives entries such as "C:\"; trimming the backslash lists them
                // as "C:".
                comboBoxDrive.Items.Add(drive.TrimEnd('\\'));
            }
            string strDrive = ClsDB.GetDrive();
            // When ClsDB.GetDrive returns null, the drive combo keeps its empty text.
            if (strDrive != null)
            {
                comboBoxDrive.Text = strDrive;
            }

            // The flag is raised before the first user is selected, so the selection is made with
            // IsSetting already true.
            IsSetting = true;
            if (comboBoxUserID.Items.Count > 0)
            {
                comboBoxUserID.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 問題データ解凍（Zipファイルと同名のフォルダにすべて解凍）
        /// </summary>
        /// <param name="zipPath"></param>
        private void ZipDataFileAll(string zipPath)
        {
            // Passing null as the ID makes ZipDataFile's filter accept every entry.
            ZipDataFile(zipPath, null);
        }

        /// <summary>
        /// 問題データ解凍（問題IDのファイルのみ、strID が null ならすべて）
        /// </summary>
        /// <param name="zipPath"></param>
        /// <param name="strID"></param>
        private void ZipDataFile(string zipPath, string strID)
        {
            // The output folder is the archive path with its last four characters removed, e.g.
            // D:\q\math.zip gives D:\q\math. This runs before the try block, so a path shorter
            // than four characters throws to the caller.
            string newPath = zipPath.Substring(0, zipPath.Length - ".zip".Length);
            try
            {
                // Entry names in the archive are decoded as Shift_JIS.
                using (ZipFile zip = new ZipFile(zipPath, System.Text.Encoding.GetEncoding("shift_jis")))
                {
                    zip.Password = "<ZIP_PASSWORD>";
                    // Each entry's extraction progress is reported through zip_ExtractProgress3.
                    zip.ExtractProgress += new EventHandler<ExtractProgressEventArgs>(zip_ExtractProgress3);
                    // With an ID, only entries whose name starts with the ID plus "-" are kept,
                    // e.g. ID "123" matches "123-a.docx" but not "1234-a.docx". The list is
                    // materialized before any extraction starts.
                    foreach (ZipEntry entry in zip.Entries.Where(x => strID == null || x.FileName.StartsWith(strID + "-")).ToList())
                    {
                        // Existing files in the output folder are replaced without a prompt.
                        entry.Extract(newPath, ExtractExistingFileAction.OverwriteSilently);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                LogWrite("提供問題データの解凍に失敗しました。");
                bolInstErr_F = true;
            }
        }

        /// <summary>
        /// 旧教科用マイデータのコピー
        /// </summary>
        /// <returns></returns>
        private int OldMydataCopy()
        {
            // Holds the result of the last subject processed. It stays 0 when no subject has an
            // old Repository.sdf that matches KyokaID.
            int ret = 0;

            DataTable dsKyoka = ClsDB.GetDataSetInstallKyoka();
            int kyokaRowCount = dsKyoka.Rows.Count;
            for (int i = 0; i < kyokaRowCount; i++)
            {
                string code = dsKyoka.Rows[i]["code"].ToString();
                string title = dsKyoka.Rows[i]["title"].ToString();
                string kyokaPath = SysRoot + "\\" + code;
                // Path of the same subject under the old installation root; its Repository.sdf
                // decides whether there is anything to migrate.
                string kyokaPath2 = ClsDB.GetSysavelRootOld() + "\\KeirinkanHSR4\\" + code;
                string kConn = kyokaPath2 + @"\Repository.sdf";

                if (File.Exists(kConn))
                {
                    // Only the current subject is migrated; other installable subjects that have
                    // old data are passed over.
                    if (code.ToUpper() == KyokaID.ToUpper())
                    {
                        // The folder and its subfolder layout from MakeKyokaFolder are created
                        // only when the subject folder does not yet exist.
                        if (!Directory.Exists(kyokaPath))
                        {
                            Directory.CreateDirectory(kyokaPath);

                            //folder作成
                            MakeKyokaFolder(code);
                        }

                        labelMess.Text = title + "の旧データを取り込み中です！";
                        // The form is refreshed so the label shows before the long synchronous
                        // copy begins.
                        this.Refresh();

                        //教科別にデータコピー
                        ret = OldMydataKyoka(code);

                        // A nonzero result, which is -1 when the old question folder is missing,
                        // skips marking the subject as installed and skips the series update.
                        if (ret == 0)
                        {
                            //Kyokaをquestionsテーブルにセット
                            ClsDB.SetKyokaInstalled(code);
                            if (KyokaList.Contains(FirstCapital(code)) == false)
                            {
                                KyokaList.Add(FirstCapital(code));
                            }

                            //教科ごとにシリーズ設定
                            string inConn = "Data Source=" + kyokaPath2 + @"\Repository.sdf" + ";Password=;Persist Security Info=False";
                            // Series rows are read from the old subject database, which has an
                            // empty password, and handed to UpdateSeries for this subject.
                            DataTable dtbl1 = ClsDB.GetSeriesTableAll(inConn);
                            UpdateSeries(code, dtbl1);
                        }
                    }
                }
            }

            // Clears the progress text once the loop is done, whether or not any subject was
            // migrated.
            labelMess.Text = "";
            this.Refresh();

            return ret;
        }

        /// <summary>
        /// 教科別のマイデータのコピー
        /// </summary>
        /// <param name="kyokaid"></param>
        /// <returns></returns>
        private int OldMydataKyoka(string kyokaid)
        {
            // The result stays 0 unless the early return below gives -1.
            int ret = 0;
            string oldMyQuerstionPath = "";
            string oldMyPrintPath = "";
            string oldMyMyPrintPath = "";

            string newMyQPath = "";
            string newMyPPath = "";
            string newMyMyPPath = "";
            string newTekyoDataPath = "";

            string user_id = User_ID;
            string kyokaPath = SysRoot + "\\" + kyokaid + "\\" + user_id;
            string kyokaPath2 = SysRoot + "\\" + kyokaid;

            //---------------------------------------
            //old data 
            //---------------------------------------
            oldMyQuerstionPath = ClsDB.GetPathNameOld(kyokaid, "question");
            oldMyPrintPath = ClsDB.GetPathNameOld(kyokaid, "print");
            oldMyMyPrintPath = ClsDB.GetPathNameOld(kyokaid, "my_print");
   
            newMyQPath = textBoxMyPrint.Text + @"\KeirinkanDB\" + user_id + "\\" + kyokaid + "\\" + kyokaid + "_問題";
            newMyPPath = textBoxMyPrint.Text + @"\KeirinkanDB\" + user_id + "\\" + kyokaid + "\\" + kyokaid + "_プリント";
            newMyMyPPath = textBoxMyPrint.Text + @"\KeirinkanDB\" + user_id + "\\" + kyokaid + "\\" + kyokaid + "_マイプリント";
            // Provided-question Word files go under the Data text box path. The same value is
            // assigned again before use further down.
            newTekyoDataPath = textBoxData.Text + @"\KeirinkanDB\SysavelHSR4\" + kyokaid + "\\" + kyokaid + "_問題";
            
            // A missing old question folder stops the method before any database or file copy.
            if (!Directory.Exists(oldMyQuerstionPath))
            {
                return (-1);
            }
            //old database
            string oldConn = ClsDB.GetConnectStringKyokaOld(kyokaid);
            // Each old-data getter is called here with 1, and those tables go to the per-user
            // database. Further down the same getters are called with 0, and those tables go to
            // the subject database.
            DataTable pdtbl1 = ClsDB.GetMondaiMydata(oldConn, 1);
            if (pdtbl1 != null)
            {
                string newConn = "Data Source=" + kyokaPath + @"\Repository.sdf" + ";Password=;Persist Security Info=False";
                // Questions whose id already exists in the per-user database are skipped.
                AddInstallMondai2(newConn, pdtbl1, 0);

                //MyWord
                OldMyWordCopy(oldMyQuerstionPath, newMyQPath);
            }

            //プロパティ
            DataTable pdtbl2 = ClsDB.GetPropertyMydata(oldConn, 1);
            if (pdtbl2 != null)
            {
                // The status text is set and repainted before the copy, because the UI thread is
                // blocked while it runs.
                toolStripStatusLabel1.Text = "プロパティデータのコピー中です！";
                statusStrip1.Refresh();
                string newConn = "Data Source=" + kyokaPath + @"\Repository.sdf" + ";Password=;Persist Security Info=False";
                AddInstallPropaty2(newConn, pdtbl2, 0);
            }

            //グリッド
            DataTable pdtbl3 = ClsDB.GetGridTableMydata(oldConn, 1);
            if (pdtbl3 != null)
            {
                toolStripStatusLabel1.Text = "グリッドデータのコピー中です！";
                statusStrip1.Refresh();
                string newConn = "Data Source=" + kyokaPath + @"\Repository.sdf" + ";Password=;Persist Security Info=False";
                AddInstallGrid2(newConn, pdtbl3, 0);
            }

            //プリント
            DataTable pdtbl4 = ClsDB.GetPrintsMydata(oldConn, 1);
            if (pdtbl4 != null)
            {
                string newConn = "Data Source=" + kyokaPath + @"\Repository.sdf" + ";Password=;Persist Security Info=False";
                // Print rows are merged by id, and then both the print Word files and the マイプリント
                // folder are copied.
                AddInstallPrint2(newConn, pdtbl4, 0);

                //旧print
                OldMyWordCopy(oldMyPrintPath, newMyPPath);
                //旧MyPrint
                OldPrintWordCopy(oldMyMyPrintPath, newMyMyPPath);
            }

            //プリントリスト
            DataTable pdtbl5 = ClsDB.GetPrintListMydata(oldConn, 1);
            if (pdtbl5 != null)
            {
                string newConn = "Data Source=" + kyokaPath + @"\Repository.sdf" + ";Password=;Persist Security Info=False";
                // Print-list rows are skipped only when the same print_id and question_id pair
                // already exists.
                AddInstallPrintList2(newConn, pdtbl5, 0);
            }


            //-------------------------------------
            //ネーム、テンプレート
            //list1/names,list2/templates
            //-------------------------------------
            ArrayList list1 = new ArrayList();
            string newFPath = kyokaPath2 + @"\names";
            string oldPath = ClsDB.GetSysavelRootOld() + "\\KeirinkanHSR4\\" + kyokaid + @"\names";
            list1.Clear();
            FileCount = 0;
            CopyDirectoryEX(oldPath, newFPath, true, list1);

            newFPath = kyokaPath2 + @"\templates";
            oldPath = ClsDB.GetSysavelRootOld() + "\\KeirinkanHSR4\\" + kyokaid + @"\templates";
            list1.Clear();
            FileCount = 0;
            CopyDirectoryEX(oldPath, newFPath, true, list1);

            //-------------------------------------
            //print_directory.xml copy
            //-------------------------------------
            newFPath = kyokaPath2 + @"\print_directory.xml";
            oldPath = ClsDB.GetSysavelRootOld() + "\\KeirinkanHSR4\\" + kyokaid + @"\print_directory.xml";
            if (File.Exists(oldPath))
            {
                System.IO.File.Copy(oldPath, newFPath, true);
            }



            //-------------------------------------
            //その他テーブル名、プリントレイアウト
            //list3/Templates,list4/names
            //-------------------------------------
            oldConn = ClsDB.GetConnectStringKyokaOld(kyokaid);
            // Points at the subject-wide database in kyokaPath2, not the per-user one.
            string newConn1 = "Data Source=" + kyokaPath2 + @"\Repository.sdf" + ";Password=;Persist Security Info=False";

            DataTable pdtbl7 = ClsDB.GetMondaiMydata(oldConn, 0);
            newTekyoDataPath = textBoxData.Text + @"\KeirinkanDB\SysavelHSR4\" + kyokaid + "\\" + kyokaid + "_問題";
            string oldPath1 = ClsDB.GetSysavelRootOld() + "\\KeirinkanHSR4\\" + kyokaid;

            // Template rows are merged first (sw 1), then name rows (sw 2), each assigning fresh
            // ids after the current maximum.
            CopyTemplateName(kyokaid, oldPath1, oldConn, newConn1, 1); //templates
            CopyTemplateName(kyokaid, oldPath1, oldConn, newConn1, 2); //names

            // The count covers every subfolder at any depth; the folder is known to exist because
            // of the check above.
            All_Folder_cnt = Directory.GetDirectories(oldMyQuerstionPath, "*", SearchOption.AllDirectories).Count();
            strMess = "旧提供問題フォルダ";

            if (pdtbl7 != null)
            {
                AddInstallMondai2(newConn1, pdtbl7, 0);

                //旧提供問題Word
                Folder_cnt = 0;
                // Copies the whole old question folder tree into the provided-question folder.
                OldTkWordCopy(oldMyQuerstionPath, newTekyoDataPath);
            }


            //プロパティ
            DataTable pdtbl8 = ClsDB.GetPropertyMydata(oldConn, 0);
            // Property rows are appended without any duplicate check, so running the migration
            // twice adds them twice.
            if (pdtbl8 != null)
            {
                toolStripStatusLabel1.Text = "プロパティデータのコピー中です！";
                statusStrip1.Refresh();
                AddInstallPropaty2(newConn1, pdtbl8, 0);
            }

            //グリッド
            DataTable pdtbl9 = ClsDB.GetGridTableMydata(oldConn, 0);
            if (pdtbl9 != null)
            {
                toolStripStatusLabel1.Text = "グリッドデータのコピー中です！";
                statusStrip1.Refresh();
                AddInstallGrid2(newConn1, pdtbl9, 0);
            }

            // Reaching here always returns 0, because ret is never changed after its initial
            // value.
            return ret;
        }

        /// <summary>
        /// 旧教科別でテンプレートとネームの追加コピー
        /// </summary>
        /// <param name="strKyokaId"></param>
        /// <param name="copyPath"></param>
        /// <param name="inConn"></param>
        /// <param name="outConn"></param>
        /// <param name="sw"></param>
        private void CopyTemplateName(string strKyokaId, string copyPath, string inConn, string outConn, int sw)
        {
            //inconn 旧DB，outconn新db
            DataTable dtbl1;
            DataTable dtbl2;
            string qId = "";
            string qTitle = "";
            string qPath = "";
            string tqId = "";
            string tqTitle = "";
            string tqPath = "";
            string tqSort = "";
            int qSort = 0;
            int qMaxId = 0;
            int sw1 = 0;

            // Any sw other than 1 is treated as names.
            if (sw == 1)
            {
                //templates
                dtbl1 = ClsDB.GetTemplatesdata(inConn);
                dtbl2 = ClsDB.GetTemplatesdata(outConn);
            }
            else
            {
                dtbl1 = ClsDB.GetNamesdata(inConn);
                dtbl2 = ClsDB.GetNamesdata(outConn);
            }

            // dtbl2 is read once, so rows inserted during this call are not compared against later
            // old rows.
            int inrowCnt = dtbl1.Rows.Count;
            int outrowCnt = dtbl2.Rows.Count;

            // Finds the largest numeric id and sort in the target table; values that do not parse
            // are ignored. Both start at 0, so for an empty table the first inserted row gets id 1
            // and sort 1.
            for (int j = 0; j < outrowCnt; j++)
            {
                tqId = dtbl2.Rows[j]["id"].ToString();
                tqSort = dtbl2.Rows[j]["sort"].ToString();
                int sortValue = 0;
                int idValue = 0;
                if (Int32.TryParse(tqId, out idValue) && idValue > qMaxId)
                {
                    qMaxId = idValue;
                }
                if (Int32.TryParse(tqSort, out sortValue) && sortValue > qSort)
                {
                    qSort = sortValue;
                }
            }

            // Each old row is compared with every target row whose id text is equal. Equal id,
            // title and path means nothing is inserted. Equal id and title with a different path
            // inserts the row with "-2" added to the title. Equal id with a different title
            // inserts the row unchanged. No equal id inserts the row as well.
            for (int i = 0; i < inrowCnt; i++)
            {
                qId = dtbl1.Rows[i]["id"].ToString();
                qTitle = dtbl1.Rows[i]["title"].ToString();
                qPath = dtbl1.Rows[i]["path"].ToString();

                sw1 = 0;

                for (int j = 0; j < outrowCnt; j++)
                {
                    tqId = dtbl2.Rows[j]["id"].ToString();
                    tqTitle = dtbl2.Rows[j]["title"].ToString();
                    tqPath = dtbl2.Rows[j]["path"].ToString();

                    if (qId == tqId)
                    {
                        sw1 = 1;

                        if (qTitle == tqTitle)
                        {
                            if (qPath != tqPath)
                            {
                                // Example: with a target max id of 5 and max sort of 7, old row id
                                // 3 "A" at path p1 against target id 3 "A" at p2 is inserted as id
                                // 6, title "A-2", sort 8.
                                qTitle = qTitle + "-2";
                                qMaxId++;
                                qSort++;

                                TemplateNameADD(outConn, qMaxId, qTitle, qPath, qSort, sw);
                            }
                        }
                        else
                        {
                            //タイトルが違う
                            qMaxId++;
                            qSort++;

                            TemplateNameADD(outConn, qMaxId, qTitle, qPath, qSort, sw);
                        }
                    }
                }

                // sw1 remains 0 only when no target row had the same id text; ids are compared as
                // strings, so "3" and "03" count as different.
                if (sw1 == 0)
                {
                    qMaxId++;
                    qSort++;

                    TemplateNameADD(outConn, qMaxId, qTitle, qPath, qSort, sw);
                }
            }
        }

        /// <summary>
        /// テンプレートとネームの追加
        /// </summary>
        /// <param name="strConn"></param>
        /// <param name="maxid"></param>
        /// <param name="strTitle"></param>
        /// <param name="strPath"></param>
        /// <param name="sort"></param>
        /// <param name="sw"></param>
        private void TemplateNameADD(string strConn, int maxid, string strTitle, string strPath, int sort, int sw)
        {
            string tbl = "";

            // Only the table name is concatenated into the SQL; every value goes in as a
            // parameter.
            if (sw == 1)
            {
                tbl = "Templates";
            }
            else
            {
                tbl = "names";
            }

            using (SqlCeConnection conn = new SqlCeConnection(strConn))
            {
                try
                {
                    conn.Open();
                    string sql = "INSERT INTO " + tbl + " (id, title, path, sort, created, modified) ";
                    sql += "VALUES (@QID, @TITLE, @PATH, @SORT, @CREATED, @MODIFIED)";
                    SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                    List<SqlCeParameter> param = new List<SqlCeParameter>();

                    param.Add(new SqlCeParameter("@QID", maxid));
                    param.Add(new SqlCeParameter("@TITLE", strTitle));
                    param.Add(new SqlCeParameter("@PATH", strPath));
                    param.Add(new SqlCeParameter("@SORT", sort));
                    // Created and modified each take DateTime.Now at the moment the parameter is
                    // built.
                    param.Add(new SqlCeParameter("@CREATED", DateTime.Now));
                    param.Add(new SqlCeParameter("@MODIFIED", DateTime.Now));

                    //パラメータをコマンドに追加する
                    foreach (SqlCeParameter p in param)
                        cmd.Parameters.Add(p);

                    //このクエリを実行する
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
                catch (SqlCeException e)
                {
                    MessageBox.Show(e.Message);
                }
                finally
                {
                    if (conn != null)
                    {
                        conn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// プリントリスト
        /// </summary>
        /// <param name="strConnTk"></param>
        /// <param name="strConnMy"></param>
        /// <param name="dtbl1"></param>
        /// <param name="sw"></param>
        private static void AddInstallPrintList(string strConnTk, string strConnMy, DataTable dtbl1, int sw)
        {
            // Loads the whole target print_list table into a DataSet, appends every source row
            // with no duplicate check, and writes all of it in one adapter Update.
            DataSet myDataSet = new DataSet("Update");
            SqlCeDataAdapter myDa;
            DataTable dt = null;
            int rowCnt = 0;
            int addRowCnt = 0;

            SqlCeConnection conn = new SqlCeConnection(strConnMy);

            try
            {
                conn.Open();

                string sqlstr;
                sqlstr = "SELECT * FROM print_list";

                myDa = new SqlCeDataAdapter(sqlstr, conn);
                SqlCeCommandBuilder builder = new SqlCeCommandBuilder(myDa);
                myDa.Fill(myDataSet, "Text");
                dt = myDataSet.Tables["Text"];

                rowCnt = dtbl1.Rows.Count;
                for (int i = 0; i < rowCnt; i++)
                {
                    // 1行追加生成
                    DataRow myRow;
                    myRow = dt.NewRow();

                    //重複なし printid
                    string mdd1 = dtbl1.Rows[i]["print_id"].ToString();
                    // The value read is written back as its own string form, so the row keeps its
                    // original print_id.
                    dtbl1.Rows[i]["print_id"] = mdd1;

                    //重複あり tkid
                    string mdd2 = dtbl1.Rows[i]["question_id"].ToString();
                    // The existence check runs for every row, but all three branches below write
                    // back the string form of the value read, so question_id reaches the target
                    // unchanged.
                    bool balreadyExistTk = ClsDB.IsExistTeikyodata(strConnTk, mdd2);

                    if (balreadyExistTk == true)
                    {
                        dtbl1.Rows[i]["question_id"] = mdd2;
                    }
                    else if (mdd2.Substring(0, 1) == "2")
                    {
                        //マイプリント
                        dtbl1.Rows[i]["question_id"] = mdd2;
                    }
                    else
                    {
                        //旧教科問題
                        dtbl1.Rows[i]["question_id"] = mdd2;
                    }

                    // ItemArray copies by position, so the source columns must be in the same
                    // order and of compatible types as the print_list columns.
                    myRow.ItemArray = dtbl1.Rows[i].ItemArray;

                    // DataTableにレコード追加
                    dt.Rows.Add(myRow);
                    addRowCnt++;
                }

                //テーブルと項目が異なる場合のエラーを回避する
                try
                {
                    SqlCeCommandBuilder builder2 = new SqlCeCommandBuilder(myDa);
                    // The command builder generates the INSERT for the added rows. Any failure is
                    // shown inside this block, so the outer handler and finally still run
                    // normally.
                    myDa.Update(myDataSet, "Text");
                    dt.AcceptChanges();
                }
                catch (Exception se)
                {
                    MessageBox.Show(se.Message);
                }

            }
            catch (SqlCeException se)
            {
                // メッセージが出る
                MessageBox.Show(se.Message);
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }


        /// <summary>
        /// MyDataコピー
        /// </summary>
        /// <param name="oldPath"></param>
        /// <param name="newPath"></param>
        private void OldMyWordCopy(string oldPath, string newPath)
        {
            // Only the MyData\0000 subfolder is copied, and only its top-level files.
            string oldfullpath = oldPath + @"\MyData\0000";
            string newfullpath = newPath + @"\MyData\0000";

            // The destination is created even when the source folder turns out to be missing.
            if (!Directory.Exists(newfullpath))
            {
                System.IO.Directory.CreateDirectory(newfullpath);
            }

            if (!Directory.Exists(oldfullpath))
            {
                return;
            }

            foreach (string fileFullpath in Directory.GetFiles(oldfullpath, "*.*"))
            {
                string fileName = System.IO.Path.GetFileName(fileFullpath);
                string pfullpath = oldfullpath + "\\" + fileName;
                string nfullpath = newfullpath + "\\" + fileName;
                try
                {
                    // Existing destination files are not overwritten. Each file that fails,
                    // including one that already exists, is skipped silently and the loop goes on.
                    System.IO.File.Copy(pfullpath, nfullpath, false);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// 提供問題
        /// </summary>
        /// <param name="oldPath"></param>
        /// <param name="newPath"></param>
        private void OldTkWordCopy(string oldPath, string newPath)
        {
            // A missing source does nothing; the destination folder is created only when there is
            // something to copy.
            if (!Directory.Exists(oldPath))
            {
                return;
            }

            if (!Directory.Exists(newPath))
            {
                System.IO.Directory.CreateDirectory(newPath);
            }

            try
            {
                // Trailing backslashes are added to both paths before calling CopyDirectory, with
                // false as its third argument. Any exception is shown rather than rethrown.
                CopyDirectory(oldPath + "\\", newPath + "\\", false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// プリント
        /// </summary>
        /// <param name="oldPath"></param>
        /// <param name="newPath"></param>
        /// <param name="monID"></param>
        private void OldPrintWordCopy(string oldPath, string newPath, string monID)
        {
            string oldfullpath = "";
            string newfullpath = "";

            // Builds the subfolder from the ID. An ID of 7 or more characters gives "20" plus its
            // first two characters plus characters 2 to 6, e.g. "2401234" gives "202401234". A
            // shorter ID starting with "2" gives MyData\0000.
            if (monID.Length > 6)
            {
                oldfullpath = "20" + monID.Substring(0, 2) + monID.Substring(2, 5);
                newfullpath = oldfullpath;
            }
            else
            {
                if (monID.Substring(0, 1) == "2")
                {
                    newfullpath = @"MyData\0000";
                    oldfullpath = @"MyData\0000";
                }
                else
                {
                    // For other short IDs, a "0" in the second character keeps just the third,
                    // e.g. "105123" gives "5000"; otherwise characters 1 and 2 are used, e.g.
                    // "112345" gives "12000". These IDs need at least three characters.
                    if (monID.Substring(1, 1) == "0")
                    {
                        oldfullpath = monID.Substring(2, 1) + "000";
                    }
                    else
                    {
                        oldfullpath = monID.Substring(1, 2) + "000";
                    }

                    newfullpath = oldfullpath;
                }
            }

            oldfullpath = oldPath + @"\" + oldfullpath;
            newfullpath = newPath + @"\" + newfullpath;

            if (!Directory.Exists(newfullpath))
            {
                System.IO.Directory.CreateDirectory(newfullpath);
            }


            // Only files whose names start with the ID are copied. The source folder is never
            // checked, so GetFiles throws when it is absent.
            foreach (string fileFullpath in Directory.GetFiles(oldfullpath, monID + "*.*"))
            {
                string fileName = System.IO.Path.GetFileName(fileFullpath);
                string pfullpath = oldfullpath + "\\" + fileName;
                string nfullpath = newfullpath + "\\" + fileName;
                try
                {
                    System.IO.File.Copy(pfullpath, nfullpath, false);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// マイプリントコピー
        /// </summary>
        /// <param name="oldPath"></param>
        /// <param name="newPath"></param>
        private void OldPrintWordCopy(string oldPath, string newPath)
        {
            string oldfullpath = oldPath + @"\マイプリント";
            string newfullpath = newPath + @"\マイプリント";

            // Copies the whole マイプリント subfolder, passing true as the third argument where
            // OldTkWordCopy passes false.
            CopyDirectory(oldfullpath, newfullpath, true);
        }

        /// <summary>
        /// 問題設定
        /// </summary>
        /// <param name="strConnMy"></param>
        /// <param name="dtbl1"></param>
        /// <param name="sw"></param>
        private void AddInstallMondai2(string strConnMy, DataTable dtbl1, int sw)
        {
            DataSet myDataSet = new DataSet("Update");
            SqlCeDataAdapter myDa;
            DataTable dt = null;
            int rowCnt = 0;
            int addRowCnt = 0;

            // Connection to the target database. The whole questions table is loaded, and new rows
            // are appended only when their id is not already present.
            SqlCeConnection conn = new SqlCeConnection(strConnMy);

            try
            {
                conn.Open();

                string sqlstr;
                sqlstr = "SELECT * FROM questions";

                myDa = new SqlCeDataAdapter(sqlstr, conn);
                SqlCeCommandBuilder builder = new SqlCeCommandBuilder(myDa);
                myDa.Fill(myDataSet, "Text");
                dt = myDataSet.Tables["Text"];

                rowCnt = dtbl1.Rows.Count;
                for (int i = 0; i < rowCnt; i++)
                {
                    // 1行追加生成
                    DataRow myRow;
                    myRow = dt.NewRow();
                    // ItemArray is matched by column position, so the source must have the same
                    // column order as questions.
                    myRow.ItemArray = dtbl1.Rows[i].ItemArray;
                    string mdd2 = dtbl1.Rows[i]["id"].ToString();

                    //重複なし ある場合は無視
                    string strFind;
                    // The id is placed into the filter without quotes, so it is compared as a
                    // number. It must not be empty or non-numeric, or Select throws an evaluation
                    // error that neither handler catches.
                    strFind = string.Format("id = {0}", mdd2);
                    DataRow[] drs = dt.Select(strFind);
                    // Select also sees rows added earlier in this loop. Example: source ids 10,
                    // 10, 11 with 11 already in the target add only the first 10.
                    if (drs.Length == 0)
                    {
                        dt.Rows.Add(myRow);
                        addRowCnt++;
                    }
                }
                //テーブルと項目が異なる場合のエラーを回避する
                try
                {
                    SqlCeCommandBuilder builder2 = new SqlCeCommandBuilder(myDa);
                    // The command builder generates the INSERTs for the appended rows. A failure
                    // here is shown, and the rows are not written.
                    myDa.Update(myDataSet, "Text");
                    dt.AcceptChanges();
                }
                catch (Exception se)
                {
                    MessageBox.Show(se.Message);
                }

            }
            catch (SqlCeException se)
            {
                // メッセージが出る
                MessageBox.Show(se.Message);
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// プロパティ追加
        /// </summary>
        /// <param name="strConnMy"></param>
        /// <param name="dtbl1"></param>
        /// <param name="sw"></param>
        private void AddInstallPropaty2(string strConnMy, DataTable dtbl1, int sw)
        {
            DataSet myDataSet = new DataSet("Update");
            SqlCeDataAdapter myDa;
            DataTable dt = null;
            int rowCnt = 0;
            int addRowCnt = 0;

            SqlCeConnection conn = new SqlCeConnection(strConnMy);

            try
            {
                conn.Open();

                string sqlstr;
                sqlstr = "SELECT * FROM property_values";

                myDa = new SqlCeDataAdapter(sqlstr, conn);
                SqlCeCommandBuilder builder = new SqlCeCommandBuilder(myDa);
                myDa.Fill(myDataSet, "Text");
                dt = myDataSet.Tables["Text"];

                rowCnt = dtbl1.Rows.Count;
                // Every source row is appended with no duplicate check, and ProgressBar is called
                // once per row.
                for (int i = 0; i < rowCnt; i++)
                {
                    // 1行追加生成
                    DataRow myRow;
                    myRow = dt.NewRow();
                    myRow.ItemArray = dtbl1.Rows[i].ItemArray;
                    string strQid = dtbl1.Rows[i]["question_id"].ToString();
                    string strTypeid = dtbl1.Rows[i]["type_id"].ToString();

                    // DataTableにレコード追加
                    dt.Rows.Add(myRow);
                    addRowCnt++;

                    ProgressBar();
                }

                //テーブルと項目が異なる場合のエラーを回避する
                try
                {
                    toolStripStatusLabel1.Text = "データベース更新中です，暫くお待ちください！";
                    statusStrip1.Refresh();
                    SqlCeCommandBuilder builder2 = new SqlCeCommandBuilder(myDa);
                    // Update failures are written to the log instead of shown, so this step can
                    // fail without any message.
                    myDa.Update(myDataSet, "Text");
                    toolStripStatusLabel1.Text = "データベース更新中です，しばらくお待ちください！";
                    statusStrip1.Refresh();
                    dt.AcceptChanges();
                }
                catch (Exception se)
                {
                    LogWrite(se.Message);
                }

            }
            catch (SqlCeException se)
            {
                // メッセージが出る
                MessageBox.Show(se.Message);
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// グリッド
        /// </summary>
        /// <param name="strConnMy"></param>
        /// <param name="dtbl1"></param>
        /// <param name="sw"></param>
        private void AddInstallGrid2(string strConnMy, DataTable dtbl1, int sw)
        {
            DataSet myDataSet = new DataSet("Update");
            SqlCeDataAdapter myDa;
            DataTable dt = null;
            int rowCnt = 0;
            int addRowCnt = 0;

            SqlCeConnection conn = new SqlCeConnection(strConnMy);

            try
            {
                conn.Open();

                string sqlstr;
                sqlstr = "SELECT * FROM GridTbl";

                myDa = new SqlCeDataAdapter(sqlstr, conn);
                SqlCeCommandBuilder builder = new SqlCeCommandBuilder(myDa);
                myDa.Fill(myDataSet, "Text");
                dt = myDataSet.Tables["Text"];

                rowCnt = dtbl1.Rows.Count;
                // Same merge as AddInstallMondai2 but for GridTbl, with ProgressBar called for
                // every source row, including rows skipped as duplicates.
                for (int i = 0; i < rowCnt; i++)
                {
                    // 1行追加生成
                    DataRow myRow;
                    myRow = dt.NewRow();
                    myRow.ItemArray = dtbl1.Rows[i].ItemArray;
                    string mdd2 = dtbl1.Rows[i]["id"].ToString();

                    //重複なし ある場合は無視
                    string strFind;
                    strFind = string.Format("id = {0}", mdd2);
                    DataRow[] drs = dt.Select(strFind);
                    if (drs.Length == 0)
                    {
                        // DataTableにレコード追加
                        dt.Rows.Add(myRow);
                        addRowCnt++;
                    }
                    ProgressBar();
                }

                //テーブルと項目が異なる場合のエラーを回避する
                try
                {
                    toolStripStatusLabel1.Text = "データベース更新中です，暫くお待ちください！";
                    statusStrip1.Refresh();
                    SqlCeCommandBuilder builder2 = new SqlCeCommandBuilder(myDa);
                    myDa.Update(myDataSet, "Text");
                    dt.AcceptChanges();
                }
                catch (SqlCeException se)
                {
                    // メッセージが出る
                    MessageBox.Show(se.Message);
                }

            }
            catch (SqlCeException se)
            {
                // メッセージが出る
                MessageBox.Show(se.Message);
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// プリント
        /// </summary>
        /// <param name="strConnMy"></param>
        /// <param name="dtbl1"></param>
        /// <param name="sw"></param>
        private void AddInstallPrint2(string strConnMy, DataTable dtbl1, int sw)
        {
            DataSet myDataSet = new DataSet("Update");
            SqlCeDataAdapter myDa;
            DataTable dt = null;
            int rowCnt = 0;
            int addRowCnt = 0;

            SqlCeConnection conn = new SqlCeConnection(strConnMy);

            try
            {
                conn.Open();

                string sqlstr;
                sqlstr = "SELECT * FROM prints";

                myDa = new SqlCeDataAdapter(sqlstr, conn);
                SqlCeCommandBuilder builder = new SqlCeCommandBuilder(myDa);
                myDa.Fill(myDataSet, "Text");
                dt = myDataSet.Tables["Text"];

                rowCnt = dtbl1.Rows.Count;
                for (int i = 0; i < rowCnt; i++)
                {
                    // 1行追加生成
                    DataRow myRow;
                    myRow = dt.NewRow();
                    myRow.ItemArray = dtbl1.Rows[i].ItemArray;
                    string mdd2 = dtbl1.Rows[i]["id"].ToString();

                    //重複なし ある場合は無視
                    string strFind;
                    // Rows whose id already exists in prints, or was added earlier in this loop,
                    // are dropped.
                    strFind = string.Format("id = {0}", mdd2);
                    DataRow[] drs = dt.Select(strFind);
                    if (drs.Length == 0)
                    {
                        // DataTableにレコード追加
                        dt.Rows.Add(myRow);
                        addRowCnt++;
                    }
                }

                //テーブルと項目が異なる場合のエラーを回避する
                try
                {
                    SqlCeCommandBuilder builder2 = new SqlCeCommandBuilder(myDa);
                    myDa.Update(myDataSet, "Text");
                    dt.AcceptChanges();
                }
                catch (Exception se)
                {
                    MessageBox.Show(se.Message);
                }

            }
            catch (SqlCeException se)
            {
                // メッセージが出る
                MessageBox.Show(se.Message);
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// プリントリスト
        /// </summary>
        /// <param name="strConnMy"></param>
        /// <param name="dtbl1"></param>
        /// <param name="sw"></param>
        private void AddInstallPrintList2(string strConnMy, DataTable dtbl1, int sw)
        {
            DataSet myDataSet = new DataSet("Update");
            SqlCeDataAdapter myDa;
            DataTable dt = null;
            int rowCnt = 0;
            int addRowCnt = 0;

            SqlCeConnection conn = new SqlCeConnection(strConnMy);

            try
            {
                conn.Open();

                string sqlstr;
                sqlstr = "SELECT * FROM print_list";

                myDa = new SqlCeDataAdapter(sqlstr, conn);
                SqlCeCommandBuilder builder = new SqlCeCommandBuilder(myDa);
                myDa.Fill(myDataSet, "Text");
                dt = myDataSet.Tables["Text"];

                rowCnt = dtbl1.Rows.Count;
                for (int i = 0; i < rowCnt; i++)
                {
                    // 1行追加生成
                    DataRow myRow;
                    myRow = dt.NewRow();
                    //重複あり print.idとquestion.id
                    string strQid = dtbl1.Rows[i]["question_id"].ToString();
                    string strPrintId = dtbl1.Rows[i]["print_id"].ToString();

                    myRow.ItemArray = dtbl1.Rows[i].ItemArray;

                    //重複なし 
                    string strFind;
                    // A row is added only when no row has both the same print_id and the same
                    // question_id. Example: (5,100) already present means (5,100) is skipped but
                    // (5,101) is added. Both IDs go in unquoted and are compared as numbers.
                    strFind = string.Format("print_id = {0} AND question_id = {1}", strPrintId, strQid);
                    DataRow[] drs = dt.Select(strFind);
                    if (drs.Length == 0)
                    {
                        // DataTableにレコード追加
                        dt.Rows.Add(myRow);
                        addRowCnt++;
                    }
                }
                //テーブルと項目が異なる場合のエラーを回避する
                try
                {
                    SqlCeCommandBuilder builder2 = new SqlCeCommandBuilder(myDa);
                    myDa.Update(myDataSet, "Text");
                    dt.AcceptChanges();
                }
                catch (Exception se)
                {
                    MessageBox.Show(se.Message);
                }

            }
            catch (SqlCeException se)
            {
                // メッセージが出る
                MessageBox.Show(se.Message);
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// 問題
        /// </summary>
        /// <param name="strConn"></param>
        /// <param name="strConnMy"></param>
        /// <param name="mondaiID"></param>
        private void AddInstallPrintMondai(string strConn, string strConnMy, string mondaiID)
        {
            DataSet ds = new DataSet("question");
            SqlCeDataAdapter da;
            DataTable dt = null;

            SqlCeConnection conn = new SqlCeConnection(strConn);
            try
            {
                conn.Open();

                string sqlstr;
                // Reads one question by its ID from the source database.
                sqlstr = "SELECT * FROM questions Where id = @ID";
                da = new SqlCeDataAdapter(sqlstr, conn);
                da.SelectCommand.Parameters.AddWithValue("@ID", mondaiID);
                da.Fill(ds, "question");
                dt = ds.Tables["question"];

                // The target ID is "1021" followed by characters 2 to 5 of the source ID, e.g.
                // "10123456" gives "10211234". The source ID needs at least six characters or
                // Substring throws, and that exception is not caught here.
                string ID = "1021" + mondaiID.Substring(2, 4);

                bool bFind = ClsDB.IsExistMydata(strConnMy, ID);
                if (!bFind)
                {
                    // The row is written only when the target ID is not already in the destination
                    // database, so repeated calls do not duplicate it.
                    ClsDB.AddInstallPrintMondai_sub2(strConnMy, ID, dt);
                }
            }
            catch (SqlCeException se)
            {
                // メッセージが出る
                MessageBox.Show(se.Message);
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        /// <summary>
        /// グリッド
        /// </summary>
        /// <param name="strConn"></param>
        /// <param name="strConnMy"></param>
        /// <param name="mondaiID"></param>
        private void AddInstallPrintGrid(string strConn, string strConnMy, string mondaiID)
        {
            DataSet ds = new DataSet("print");
            SqlCeDataAdapter da;
            DataTable dt = null;

            SqlCeConnection conn = new SqlCeConnection(strConn);
            try
            {
                conn.Open();

                string sqlstr;
                sqlstr = "SELECT * FROM GridTbl Where id = @ID";
                da = new SqlCeDataAdapter(sqlstr, conn);
                da.SelectCommand.Parameters.AddWithValue("@ID", mondaiID);
                da.Fill(ds, "print");
                dt = ds.Tables["print"];

                // Same ID rule as AddInstallPrintMondai, checked against the destination grid
                // table with IsExistMyGrid.
                string ID = "1021" + mondaiID.Substring(2, 4);

                bool bFind = ClsDB.IsExistMyGrid(strConnMy, ID);
                if (!bFind)
                {
                    ClsDB.AddInstallPrintGrid_sub2(strConnMy, ID, dt);
                }
            }
            catch (SqlCeException se)
            {
                // メッセージが出る
                MessageBox.Show(se.Message);
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        /// <param name="strConn"></param>
        /// <param name="strConnMy"></param>
        /// <param name="strMondaiID"></param>
        private void AddInstallPrintProperty(string strConn, string strConnMy, string strMondaiID)
        {
            DataSet ds = new DataSet("question");
            SqlCeDataAdapter da;
            DataTable dt = null;

            SqlCeConnection conn = new SqlCeConnection(strConn);
            try
            {
                conn.Open();

                string sqlstr;
                sqlstr = "SELECT * FROM property_values Where question_id = @QID";
                da = new SqlCeDataAdapter(sqlstr, conn);
                da.SelectCommand.Parameters.AddWithValue("@QID", strMondaiID);
                da.Fill(ds, "question");
                dt = ds.Tables["question"];

                // The rebuilt ID is used only for the existence check. The rows passed on below
                // are those read with the original question_id.
                string ID = "1021" + strMondaiID.Substring(2, 4);

                bool bFind = ClsDB.IsExistMyProperty(strConnMy, ID);
                if (!bFind)
                {
                    // All property rows of the question are handed over in one call, with 0 as the
                    // last argument.
                    ClsDB.AddInstallPrintProperty_sub(strConnMy, dt, 0);
                }
            }
            catch (SqlCeException se)
            {
                // メッセージが出る
                MessageBox.Show(se.Message);
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
    }
}
