/*
 * Migrates a subject's data from an older install layout into the new folder and database layout,
 * then loads question data and Word files into the current install. MakeKyokaFolder copies the old
 * subject tree into several targets (data folder, per-user print area, per-user DB folder, public
 * folder) and gives each Repository.sdf copy its own DeleteTeikyoMyDB pass. button1_Click runs the
 * install in a fixed order: it refreshes the TEMP database from SDF\ALL, sets the question paths,
 * flags each question, registers Word folders, copies new and then updated Word data, and finally
 * clears and merges the subject database. The steps share form state: WordFolders is filled by
 * MondaiAddKousinCheck and read by MondaiAddKousin, FileCount is reset before each CopyDirectoryEX
 * call, and bolInstErr_F collects row errors for the final status text. UpdateSeries upserts
 * series rows into the subject database one row at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using System.Windows.Forms;
using Ionic.Zip;
using WindowsFormsApplication1.MyClass;
using System.IO;
using System.Data.Common;

namespace WindowsFormsApplication1
{
    public partial class FormInstall : Form
    {
        //===============================================
        // 教科データの複製処理（旧データを取込む）
        //===============================================
        private void MakeKyokaFolder(string strKyoka)
        {

            string strExcept = "";
            // The destination is the new data tree under textBoxData, and the source is the same
            // subject under the old Sysavel root.
            string strKyokaPath = textBoxData.Text + "\\KeirinkanDB\\SysavelHSR4\\" + strKyoka;
            string strOldData = ClsDB.GetSysavelRootOld() + "\\KeirinkanHSR4\\" + strKyoka;

            ArrayList fileList = new ArrayList(); //それ以外のフォルダ
            // When the old subject folder is absent the method returns at once, so no target
            // folders or database copies are created.
            if (!Directory.Exists(strOldData))
            {
                return;
            }

            // fileList is handed to every CopyDirectoryEX call. The same list object is cleared
            // and refilled before each later copy, so names from one copy never carry over into
            // the next.
            strExcept = "myprint"; fileList.Add(strExcept);
            strExcept = "myquestion"; fileList.Add(strExcept);

            strExcept = strKyoka + "_問題"; fileList.Add(strExcept);

            //--------------------------------------------------------
            // 全ファイル数の取得
            //--------------------------------------------------------
            string[] allFiles = Directory.GetFiles(strOldData, "*", SearchOption.AllDirectories);
            // AllFileCount is taken once over the whole old tree, but FileCount is reset to zero
            // before each copy, so every CopyDirectoryEX call starts counting from zero.
            AllFileCount = allFiles.Count();
            FileCount = 0;

            //--------------------------------------------------------
            // 全体の複製
            //--------------------------------------------------------
            this.CopyDirectoryEX(strOldData, strKyokaPath, true, fileList);

            //--------------------------------------------------------
            // プリントデータ、マイプリントデータを新規のフォルダにコピー
            //--------------------------------------------------------
            string NewPath;
            string OldPath;

            // This per-user area sits under textBoxMyPrint as KeirinkanDB\User_ID\subject. It is
            // created first so the three copies below share a parent that already exists.
            string MyPrintKyokaPath = textBoxMyPrint.Text + "\\KeirinkanDB\\"+ User_ID + "\\" + strKyoka;
            if (!Directory.Exists(MyPrintKyokaPath))
            {
                Directory.CreateDirectory(MyPrintKyokaPath);
            }

            // The old print, my_print and question locations come from ClsDB and not from
            // strOldData, so these sources can lie outside the old subject tree.
            string OldQFolder = ClsDB.GetPathNameOld(strKyoka, "question");
            string OldPFolder = ClsDB.GetPathNameOld(strKyoka, "print");
            string OldMPFolder = ClsDB.GetPathNameOld(strKyoka, "my_print");

            //
            // プリントコピー
            //
            NewPath = MyPrintKyokaPath + "\\" + strKyoka + "_プリント"; 
            OldPath = OldPFolder;
            // An empty list is passed here and before each copy that follows, unlike the first
            // full copy, which passed three names.
            fileList.Clear();
            FileCount = 0;
            this.CopyDirectoryEX(OldPath, NewPath, true, fileList);
            //
            // マイプリントコピー
            //
            NewPath = MyPrintKyokaPath + "\\" + strKyoka + "_マイプリント"; 
            OldPath = OldMPFolder;
            fileList.Clear();
            FileCount = 0;
            this.CopyDirectoryEX(OldPath, NewPath, true, fileList);
            //
            // 問題MyData
            //
            NewPath = MyPrintKyokaPath + "\\" + strKyoka + "_問題\\MyData";
            OldPath = OldQFolder+"\\MyData";
            fileList.Clear();
            FileCount = 0;
            this.CopyDirectoryEX(OldPath, NewPath, true, fileList);

            //-----------------------------------------------------
            //　新フォルダの作成
            //-----------------------------------------------------
            string strPathb = SysRoot + "\\" + strKyoka + "\\" + User_ID;
            // strPathb is SysRoot\subject\User_ID. It receives names, templates and its own copy
            // of Repository.sdf.
            if (!Directory.Exists(strPathb))
            {
                Directory.CreateDirectory(strPathb);
            }
            //---------------------------
            // Namesフォルダ
            //---------------------------
            NewPath = strPathb + "\\names";
            OldPath = strOldData + "\\names";
            fileList.Clear();
            FileCount = 0;
            this.CopyDirectoryEX(OldPath, NewPath, true, fileList);
            //---------------------------
            // Templatesフォルダ
            //---------------------------
            NewPath = strPathb + "\\templates";
            OldPath = strOldData + "\\templates";
            fileList.Clear();
            FileCount = 0;
            this.CopyDirectoryEX(OldPath, NewPath, true, fileList);
            //---------------------------
            // DBファイル
            //---------------------------
            NewPath = strPathb + "\\Repository.sdf";
            OldPath = strOldData + "\\Repository.sdf";
            // Overwrite is true, so a rerun replaces the earlier copy. If the old Repository.sdf
            // is missing, File.Copy throws and every step after this one, including the public and
            // DATA folders, is skipped.
            File.Copy(OldPath, NewPath, true);

            // The connection points at the copy just made, so DeleteTeikyoMyDB with 0 changes the
            // per-user copy and leaves the old source database untouched.
            string strConnB = "Data Source=" + strPathb + "\\Repository.sdf;Password=;Persist Security Info=False";
            ClsDB.DeleteTeikyoMyDB(strConnB, 0);

            //-----------------------------------------------------
            //　公開用データフォルダの作成
            //-----------------------------------------------------
            string strKoukaiPath = ClsDB.GetSysavelRoot() + "\\KeirinkanHSR4\\" + strKyoka;
            //---------------------------
            // それ以外のフォルダ
            //---------------------------
            fileList.Clear();
            // For the public copy the list names five folders, the three from the first copy plus
            // the _プリント and _マイプリント folders.
            strExcept = strKyoka + "_プリント"; fileList.Add(strExcept);
            strExcept = strKyoka + "_マイプリント"; fileList.Add(strExcept);
            strExcept = strKyoka + "_問題"; fileList.Add(strExcept);
            strExcept = "myprint"; fileList.Add(strExcept);
            strExcept = "myquestion"; fileList.Add(strExcept);
            FileCount = 0;
            this.CopyDirectoryEX(strOldData, strKoukaiPath, true, fileList);

            //
            // DB取込処理実行 公開用データから公開用のDBへ
            //
            string strConnKoukai = "Data Source=" + strKoukaiPath + "\\Repository.sdf;Password=;Persist Security Info=False";

            // Only mode 1 runs on the public database. The Current and SDF\ALL copies below are
            // taken after this call, so both carry its changes.
            ClsDB.DeleteTeikyoMyDB(strConnKoukai, 1);

            //---------------------------
            //Currentフォルダの作成
            //---------------------------
            string strPath6 = strKoukaiPath + "\\Current";
            if (!Directory.Exists(strPath6))
            {
                Directory.CreateDirectory(strPath6);
            }
            //---------------------------
            // DBファイルのコピー
            //---------------------------
            NewPath = strPath6 + "\\Repository.sdf";
            OldPath = strKoukaiPath + "\\Repository.sdf";
            // Current and SDF\ALL each get an identical copy of the public Repository.sdf,
            // overwriting any earlier one.
            File.Copy(OldPath, NewPath, true);

            //---------------------------
            //allフォルダの作成
            //---------------------------
            string strPath7 = strKoukaiPath + "\\SDF\\ALL";
            if (!Directory.Exists(strPath7))
            {
                Directory.CreateDirectory(strPath7);
            }
            //---------------------------
            // DBファイルのコピー
            //---------------------------
            NewPath = strPath7 + "\\Repository.sdf";
            OldPath = strKoukaiPath + "\\Repository.sdf";
            File.Copy(OldPath, NewPath, true);


            //-------------------------------------------------------------------------
            // データフォルダ作成
            //-------------------------------------------------------------------------
            string strPath9 = strKyokaPath + "\\DATA";
            // Directory.CreateDirectory builds every missing parent in one call, so deep paths
            // such as ...\MyData\0000 need no separate step per level.
            if (!Directory.Exists(strPath9))
            {
                Directory.CreateDirectory(strPath9);
            }

            //----------------------------------------------
            //プリントフォルダ（追加用）
            //----------------------------------------------
            string strPath91 = strPath9 + "\\" + strKyoka + "_プリント\\MyData\\0000";
            if (!Directory.Exists(strPath91))
            {
                Directory.CreateDirectory(strPath91);
            }
            //----------------------------------------------
            // マイプリントフォルダ（新規）
            //----------------------------------------------
            string strPathm = strPath9 + "\\" + strKyoka + "_マイプリント\\マイプリント";
            // The new マイプリント folder gets four fixed subfolders for test and review prints, each
            // created only if it is absent.
            if (!Directory.Exists(strPathm))
            {
                Directory.CreateDirectory(strPathm);
            }

            string strPathm1 = strPathm + "\\期末テスト";
            if (!Directory.Exists(strPathm1))
            {
                Directory.CreateDirectory(strPathm1);
            }
            string strPathm2 = strPathm + "\\実力テスト";
            if (!Directory.Exists(strPathm2))
            {
                Directory.CreateDirectory(strPathm2);
            }
            string strPathm3 = strPathm + "\\中間テスト";
            if (!Directory.Exists(strPathm3))
            {
                Directory.CreateDirectory(strPathm3);
            }
            string strPathm4 = strPathm + "\\復習プリント";
            if (!Directory.Exists(strPathm4))
            {
                Directory.CreateDirectory(strPathm4);
            }

            string strPath112 = strPath9 + "\\" + strKyoka + "_問題\\MyData\\0000";
            if (!Directory.Exists(strPath112))
            {
                Directory.CreateDirectory(strPath112);
            }

            //----------------------------------------------
            //DBフォルダ
            //----------------------------------------------
            string strPath10 = strKyokaPath + "\\DB";
            // The DB folder under the new data tree gets a third set of names, templates and
            // Repository.sdf from the old subject.
            if (!Directory.Exists(strPath10))
            {
                Directory.CreateDirectory(strPath10);
            }

            //-------------------------------------------
            //namesフォルダの作成
            //-------------------------------------------
            NewPath = strPath10 + "\\names";
            OldPath = strOldData + "\\names";
            fileList.Clear();
            FileCount = 0;
            this.CopyDirectoryEX(OldPath, NewPath, true, fileList);
            //------------------------
            //templatesフォルダの作成
            //------------------------
            NewPath = strPath10 + "\\templates";
            OldPath = strOldData + "\\templates";
            fileList.Clear();
            FileCount = 0;
            this.CopyDirectoryEX(OldPath, NewPath, true, fileList);
            //------------------------
            // DBファイルのコピー
            //------------------------
            NewPath = strPath10 + "\\Repository.sdf";
            OldPath = strOldData + "\\Repository.sdf";
            File.Copy(OldPath, NewPath, true);

            string strConnC = "Data Source=" + strPath10 + "\\Repository.sdf;Password=;Persist Security Info=False";
            // This copy is the only one that gets both passes, 0 then 1. The per-user copy got
            // only 0 and the public copy only 1.
            ClsDB.DeleteTeikyoMyDB(strConnC, 0);
            ClsDB.DeleteTeikyoMyDB(strConnC, 1);



        }

        //======================================================
        // シリーズマスタの更新
        //======================================================
        private void UpdateSeries(string strKyokaID, DataTable dtbl1)
        {
            int RecCount = 0, i = 0;

            // The subject connection string is also passed to UpdateSeriesNew, which opens its own
            // connection for each row. The connection opened here runs no commands.
            string cs = ClsDB.GetConnectStringKyoka(strKyokaID);

            using (SqlCeConnection conn = new SqlCeConnection(cs))
            {
                try
                {
                    conn.Open();

                    RecCount = dtbl1.Rows.Count;

                    // A row reaches UpdateSeriesNew only when its instal column reads exactly "1"
                    // as text; every other row is skipped.
                    for (int k = 0; k < RecCount; k++)
                    {
                        string strKeyid1 = dtbl1.Rows[k]["keyid"].ToString();

                        string strIns = dtbl1.Rows[k]["instal"].ToString();
                        string strName = dtbl1.Rows[k]["name"].ToString();
                        string strDis = dtbl1.Rows[k]["display"].ToString();

                        //----------------------------------------
                        // シリーズ更新
                        //----------------------------------------
                        if (strIns == "1")
                        {
                            UpdateSeriesNew(cs, dtbl1, k);
                        }
                        i++;
                    }

                }
                catch (SqlCeException e)
                {
                    // UpdateSeriesNew catches its own SqlCeException, so this catch mainly sees
                    // failures to open the connection. Such a failure ends the method before any
                    // row is handled.
                    MessageBox.Show(e.Message);
                }
                finally
                {
                    if (conn != null)
                        conn.Close();
                }
            }
        }
        //============================================
        //モードコンボボックス用シリーズ更新
        //============================================
        private void UpdateSeriesNew(string strConnect, DataTable dtbl1, int row)
        {
            // Upserts one series row keyed on keyid: it counts the matching rows and then inserts
            // or updates.
            using (SqlCeConnection conn = new SqlCeConnection(strConnect))
            {
                try
                {
                    conn.Open();

                    // Every value is read with ToString, so a DBNull column arrives as an empty
                    // string.
                    string strSort = dtbl1.Rows[row]["sort"].ToString();
                    string strName = dtbl1.Rows[row]["name"].ToString();
                    string strDisplay = dtbl1.Rows[row]["display"].ToString();
                    string strBunrui = dtbl1.Rows[row]["bunrui"].ToString();
                    string strSimbol = dtbl1.Rows[row]["simbol"].ToString();
                    string strInstal = dtbl1.Rows[row]["instal"].ToString();
                    string strSchool = dtbl1.Rows[row]["school"].ToString();
                    string strKeyid = dtbl1.Rows[row]["keyid"].ToString();

                    //---------------------
                    //レコード数取得
                    //---------------------
                    string sql = "select count(*) from series Where keyid = @Keyid";
                    SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@Keyid", strKeyid));

                    foreach (var p in parameters) { cmd.Parameters.Add(p); };

                    // If keyid is duplicated in the table, the count is above 1 and the UPDATE
                    // branch sets instal on every matching row.
                    int i = (int)cmd.ExecuteScalar();

                    if (i == 0)
                    {
                        //------------------------------
                        // 新規データ追加
                        //------------------------------
                        string sql2 = @"INSERT INTO series (sort, name, display, bunrui, simbol, instal, school, keyid
) 
                        VALUES (@SORT, @NAME, @DISP, @BUNR, @SIMBO, @INST, @SCHOOL, @KEYID)";

                        SqlCeCommand command = new SqlCeCommand(sql2, conn);

                        List<SqlCeParameter> parameters2 = new List<SqlCeParameter>();
                        parameters2.Add(new SqlCeParameter("@SORT", strSort));
                        parameters2.Add(new SqlCeParameter("@NAME", strName));
                        parameters2.Add(new SqlCeParameter("@DISP", strDisplay));
                        parameters2.Add(new SqlCeParameter("@BUNR", strBunrui));
                        parameters2.Add(new SqlCeParameter("@SIMBO", strSimbol));
                        parameters2.Add(new SqlCeParameter("@INST", strInstal));
                        parameters2.Add(new SqlCeParameter("@SCHOOL", strSchool));
                        parameters2.Add(new SqlCeParameter("@KEYID", strKeyid));

                        foreach (var p in parameters2) { command.Parameters.Add(p); };
                        command.ExecuteNonQuery();

                    }
                    else
                    {
                        //------------------------------
                        // 更新　確認フラグのON
                        //------------------------------
                        string sql3 = @"UPDATE series  
                        SET instal = 1
                        Where keyid = @KEY";

                        SqlCeCommand command = new SqlCeCommand(sql3, conn);

                        List<SqlCeParameter> parameters2 = new List<SqlCeParameter>();
                        parameters2.Add(new SqlCeParameter("@KEY", strKeyid));

                        foreach (var p in parameters2) { command.Parameters.Add(p); };
                        command.ExecuteNonQuery();

                    }
                }
                //--------------------------------------------
                catch (SqlCeException e)
                {
                    // The error is shown and the method returns, so UpdateSeries moves on to its
                    // next row.
                    MessageBox.Show(e.Message);

                }
                finally
                {
                    if (conn != null) conn.Close();
                }
            }
        }
        //----------------------------------------------
        // 文字列 頭文字を大文字
        //----------------------------------------------
        private string FirstCapital(string strMoji)
        {
            // Upper-cases the first character and lower-cases the rest, so "sCIENCE" becomes
            // "Science" and "a" becomes "A" (Substring(1) gives ""). An empty string throws
            // ArgumentOutOfRangeException at Substring(1), and null throws NullReferenceException.
            string strRet;
            string strKo = strMoji.Substring(1);
            string strChar = strMoji.Substring(0, 1);
            strRet = strChar.ToUpper() + strKo.ToLower();
            return strRet;
        }

        //===============================================
        // 問題データの更新区分チェック（新規：2、更新：1）
        //===============================================
        private void CheckMondaiKousin(string strKyokaID, DataTable dtbl1)
        {
            string strProc;
            int RecCount = 0, i = 0;
            string strID;
            DateTime dtModified, dtInstal;

            // The flags are written to the TEMP database, which button1_Click has just overwritten
            // with the SDF\ALL copy, so every run starts from fresh uppdate values.
            string cs = ClsDB.GetConnectStringTemp();

            using (SqlCeConnection conn = new SqlCeConnection(cs))
            {
                try
                {
                    conn.Open();

                    RecCount = dtbl1.Rows.Count;

                    for (int k = 0; k < RecCount; k++)
                    {
                        strID = dtbl1.Rows[k]["id"].ToString();
                        // DateTime.Parse uses the current culture. A value that is not a date
                        // throws FormatException, which this SqlCeException catch does not handle,
                        // so it propagates to the caller.
                        dtModified = DateTime.Parse(dtbl1.Rows[k]["modified"].ToString());
                        dtInstal = ClsDB.IsInstalMondaiKosinbi(KyokaID, strID);

                        // An install date at or before the cutoff counts as never installed and
                        // gets 2. An install older than modified gets 1. Otherwise uppdate is not
                        // touched: for example, installed on day 5 and modified on day 3 means no
                        // change.
                        if (dtInstal <= DateTime.Parse("1899/01/01 00:0:00"))
                        {
                            //------------------------------
                            // 未インストール：新規
                            //------------------------------
                            string sql = "Update questions SET uppdate = 2 Where id = @ID";
                            SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                            cmd.Parameters.Add(new SqlCeParameter("@ID", strID));
                            cmd.ExecuteNonQuery();
                        }
                        else if (dtInstal < dtModified)
                        {
                            //------------------------------
                            // インストール済みより新しい：更新
                            //------------------------------
                            string sql2 = "Update questions SET uppdate = 1 Where id = @ID";
                            SqlCeCommand command = new SqlCeCommand(sql2, conn);
                            command.Parameters.Add(new SqlCeParameter("@ID", strID));
                            command.ExecuteNonQuery();
                        }

                        i++;
                        // Progress is shown for every row. Application.DoEvents processes pending
                        // window messages so the form keeps repainting during the loop.
                        strProc = "更新データ確認中： " + i + "/" + RecCount + " 件";
                        toolStripStatusLabel1.Text = strProc;
                        statusStrip1.Refresh();
                        Application.DoEvents();
                        ProgressBar();
                    }
                }
                catch (SqlCeException e)
                {
                    MessageBox.Show(e.Message);
                }
                finally
                {
                    if (conn != null) conn.Close();
                }
            }
        }

        //===============================================
        // （１）DB取込処理 教科DB一掃後のデータロード
        //===============================================
        private void button1_Click(object sender, EventArgs e)
        {
            string strPath4, PInstPath, PInstPath1;
            FileAttributes att;
            // The flag is reset for this run. MondaiAddKousin sets it on row errors and the final
            // status line reads it.
            bolInstErr_F = false;

            //旧バージョンのデータ取込み
            if (IsExsistOldMydata())
            {
                OldMydataCopy();
            }

            strPath4 = RootPath + "\\SysavelHSR4\\" + KyokaID + "\\SDF\\ALL";
            PInstPath = strPath4 + "\\Repository.sdf";
            // The question database is taken from SDF\ALL under RootPath and copied over
            // TEMP\Repository.sdf, which the later steps read and flag.
            PInstPath1 = SysRoot + "\\TEMP\\Repository.sdf";

            //問題DBの処理 

            try
            {
                File.Copy(PInstPath, PInstPath1, true);
                att = File.GetAttributes(PInstPath);
                // The source attributes are kept but ReadOnly is cleared, so the TEMP copy can
                // take the uppdate writes even if the source was read-only.
                File.SetAttributes(PInstPath1, att & ~FileAttributes.ReadOnly);
            }
            catch (Exception ex)
            {
                // エラー内容の表示
                MessageBox.Show(ex.Message);

                // A failed copy stops the whole install. Because this return comes before the
                // final status line, the status label is not updated.
                MessageBox.Show("問題DBデータのコピーに失敗しまた。");
                bolInstErr_F = true;
                return;
            }

            //データの保存先
            ClsDB.SetPathName(KyokaID, "question", textBoxData.Text + @"\KeirinkanDB\SysavelHSR4\" + KyokaID + "\\" + KyokaID + "_問題");
            ClsDB.SetPathName(KyokaID, "image", textBoxGazou.Text);

            DataTable dtbl = ClsDB.GetMondaiTableAll();

            // A null table skips all Word processing, but the clearing and merge of the subject
            // database below still run.
            if (dtbl != null)
            {
                // The order matters. CheckMondaiKousin writes the uppdate flags that
                // GetMondaiTableKosin(2) and (1) select on, and MondaiAddKousinCheck fills
                // WordFolders, which MondaiAddKousin indexes. New rows (2) are handled before
                // updated ones (1).
                CheckMondaiKousin(KyokaID, dtbl);
                MondaiAddKousinCheck(KyokaID, dtbl);

                DataTable dtbl1 = ClsDB.GetMondaiTableKosin(2);
                MondaiAddKousin(KyokaID, dtbl1, 2);

                DataTable dtbl2 = ClsDB.GetMondaiTableKosin(1);
                MondaiAddKousin(KyokaID, dtbl2, 1);
            }

            //教科DB一掃後のデータロード
            string strConnKyoka = ClsDB.GetConnectStringKyoka(KyokaID);
            // The subject database is cleared with mode 0 and then reloaded from the TEMP database
            // by DBMargeALL.
            ClsDB.DeleteTeikyoMyDB(strConnKyoka, 0);
            DBMargeALL(ClsDB.GetConnectStringTemp(), strConnKyoka);

            toolStripStatusLabel1.Text = bolInstErr_F ? "インストール中にエラーが発生しました。" : "インストールが完了しました。";
        }

        //===============================================
        // （４）Wordデータ問題取込処理
        //===============================================
        private void MondaiAddKousin(string strKyokaID, DataTable dtbl, int sw)
        {
            // sw selects the mode: 2 adds new questions and 1 updates existing ones. i counts zip
            // files queued for bulk extraction.
            int RecCount = 0, i = 0; 
            int z = 0;
            string strID = "";
            string strProc = "";
            string strBefore = "";
            ArrayList zipList = new ArrayList();
            // bolHaihu and bolZip carry across rows. Example with no unpacked folders: row A
            // (folder X) sets bolHaihu and queues X's zip; row B (folder X) sees the same folder,
            // so bolHaihu is false; row C (folder Y) sets bolHaihu again and queues Y's zip.
            bool bolHaihu, bolZip;

            bolHaihu = false;
            bolZip = false;

            RecCount = dtbl.Rows.Count;

            for (int k = 0; k < RecCount; k++)
            {
                // Each row has its own try block: a failure shows a message, sets bolInstErr_F and
                // the loop continues with the next row.
                try
                {
                    strID = dtbl.Rows[k]["id"].ToString();
                    string QFolder = ClsDB.GetPathName(strKyokaID, "question"); //問題の保存先
                    string SaveFolder = ClsDB.GetSaveFolder(strID);
                    string Qnew = QFolder + "\\" + SaveFolder;

                    //--------------------------------------------------------
                    // 更新の場合、既存のデータを削除する
                    //--------------------------------------------------------
                    if (sw == 1)
                    {
                        //-------------------------
                        // 既存ファイル削除
                        //-------------------------
                        try
                        {
                            // In update mode the id-* files in the destination are deleted first.
                            // Any error here, such as a missing folder, is swallowed.
                            string[] fileDels = Directory.GetFiles(Qnew + "\\", strID + "-*");
                            foreach (string fileDel in fileDels)
                                File.Delete(fileDel);
                        }
                        catch
                        {
                        }
                    }
                    //--------------------------------------------------------

                    string fold2, fold3, fold4;

                    // fold2 is the archive folder for this subject. fold3 is the unpacked folder
                    // for this row's SaveFolder and fold4 is its zip.
                    fold2 = RootPath + "SysavelHSR4\\" + KyokaID + "\\" + KyokaID + "_問題";
                    fold3 = fold2 + "\\" + SaveFolder;                                 //なし
                    fold4 = fold2 + "\\" + SaveFolder + ".zip";                        //あり  
                    // bolHaihu changes only when the unpacked folder is missing. When fold3
                    // exists, bolHaihu keeps its value from the previous row.
                    if (!Directory.Exists(fold3))
                    {
                        if (SaveFolder != strBefore)
                        {
                            bolHaihu = true;
                            bolZip = false;
                        }
                        else
                            bolHaihu = false;
                    }

                    if (File.Exists(fold4))
                    {
                        //zipファイルが見つかった場合処理する
                        string WordFolder = WordFolders[SaveFolder];
                        // The parent is cut at the last backslash, for example "D:\Q\X" becomes
                        // "D:\Q". A path with no backslash gives -1, and Substring then throws.
                        string WordFolderParent = WordFolder.Substring(0, WordFolder.LastIndexOf("\\"));
                        string WordZip = WordFolder + ".zip";
                        if (!Directory.Exists(WordFolderParent))
                        {
                            Directory.CreateDirectory(WordFolderParent);
                        }

                        // The zip is copied into the storage location only once, so later rows in
                        // the same folder reuse it.
                        if (!File.Exists(WordZip))
                        {
                            //保管場所にZipファイルがなければコピーしておく。
                            File.Copy(fold4, WordZip, true);
                        }

                        // New mode queues each zip once for extraction after the loop, and a row
                        // with bolHaihu false queues nothing. Update mode extracts right away, one
                        // id at a time, through ZipDataFile.
                        if (bolHaihu && sw == 2)
                        {
                            //解凍ファイルフォルダが指定保管場所にない場合（配付無し、更新有り）
                            if (!bolZip && zipList.IndexOf(WordZip) == -1)
                            {
                                i = i + 1;
                                //マクロ付きzipファイルが無かったのでリストに登録
                                zipList.Add(WordZip);
                                bolZip = true;
                            }
                        }
                        else if (sw == 1)
                        {
                            //配付、更新有り 解凍して保管場所にコピー
                            this.ZipDataFile(WordZip, strID);
                        }
                    }
                    else
                    {
                        //---------------------------------------------------------------
                        // 指定書庫フォルダをワイルドカードチェックしてファイルをコピー
                        // 新規の場合は親フォルダを作成後、ファイルコピー。
                        //---------------------------------------------------------------
                        string oldfolder = fold2 + "\\" + SaveFolder;   //保管フォルダ
                        //Wordファイルを指定フォルダにコピー
                        string[] fileFolder = Directory.GetFiles(oldfolder + "\\", strID + "-*");
                        // With no zip, each id-* file is copied from the archive folder into Qnew,
                        // and Qnew is created before the first file. If the archive folder is
                        // missing, GetFiles throws and the row fails.
                        foreach (string file_i in fileFolder)
                        {
                            if (!Directory.Exists(Qnew))
                            {
                                Directory.CreateDirectory(Qnew);
                            }
                            // Replace swaps the archive folder prefix for Qnew and keeps the file
                            // name, for example "...\X\12-a.doc" becomes "Qnew\12-a.doc".
                            string file_j = file_i.Replace(oldfolder, Qnew);
                            File.Copy(file_i, file_j, true);
                        }
                    }

                    //----------------------------------------
                    // 処理済み保管フォルダの記録と進捗表示
                    //----------------------------------------
                    strBefore = SaveFolder;

                    z = k + 1;
                    if (sw == 1)
                    {
                        strProc = "Wordデータ更新中： " + z + "/" + RecCount + " 件";
                    }
                    else
                    {
                        strProc = "Wordデータ追加中： " + z + "/" + RecCount + " 件";
                    }
                    toolStripStatusLabel1.Text = strProc;
                    statusStrip1.Refresh();
                    Application.DoEvents();
                    ProgressBar();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Wordファイルコピーエラー\n" + ex.Message);
                    bolInstErr_F = true;
                }
            }

            // Each queued zip is extracted once through ZipDataFileAll, with a counter shown as
            // [h/total].
            if (zipList.Count > 0)
            {
                for (int h = 0; h < zipList.Count; h++)
                {
                    string strRes = "Wordデータ解凍中！ [" + (h + 1) + "/" + zipList.Count + "]";
                    toolStripStatusLabel1.Text = strRes;
                    statusStrip1.Refresh();
                    this.Refresh();
                    Application.DoEvents();

                    string strzip = (string)zipList[h];
                    ZipDataFileAll(strzip);
                }
            }

            // Clears labelMess and brings the form back to the front after the long run.
            labelMess.Text = "";
            this.Activate();
            this.Refresh();

        }

        //========================================================================
        // （４）Word追加データファイルのチェック
        //========================================================================
        private void MondaiAddKousinCheck(string strKyokaID, DataTable dtbl)
        {
            // Maps each SaveFolder to its destination question folder. The first mapping for a
            // folder wins and no files are touched. WordFolders is never cleared here, so entries
            // from earlier calls remain.
            int RecCount = 0, i=0;
            string strID = "";
            string strProc = "";

            RecCount = dtbl.Rows.Count;

            for (int k = 0; k < RecCount; k++)
            {
                try
                {
                    strID = dtbl.Rows[k]["id"].ToString();
                    string QFolder = ClsDB.GetPathName(strKyokaID, "question");
                    string SaveFolder = ClsDB.GetSaveFolder(strID);
                    string Qnew = QFolder + "\\" + SaveFolder;

                    //-------------------------------------
                    // ファイル保管パス情報
                    //-------------------------------------
                    if (!WordFolders.ContainsKey(SaveFolder))
                    {
                        WordFolders.Add(SaveFolder, Qnew);
                    }

                    i=k+1;
                    strProc = "Wordデータ確認中： " + i + "/" + RecCount + " 件";
                    toolStripStatusLabel1.Text = strProc;
                    statusStrip1.Refresh();
                    Application.DoEvents();
                    ProgressBar();
                }
                catch
                {
                    // Unlike MondaiAddKousin, a failure here shows a fixed message and does not
                    // set bolInstErr_F.
                    MessageBox.Show("Wordデータ確認エラー");
                }
            }
        }


        //=======================================================
        // ZIP解凍後のコピー処理（Word1件分他） 
        //========================================================
        private void ZipCopyAFile(string strFilezip, string strBaseFolder)
        {
            // The target is the subject's _問題 folder under the textBoxData data tree.
            string strPath11 = textBoxData.Text + "\\KeirinkanDB\\SysavelHSR4\\" + KyokaID;

            string strPath12 = strPath11 + "\\" + KyokaID + "_問題";

            string Filename = Path.GetFileName(strFilezip);
            string Folderpath = Path.GetDirectoryName(strFilezip);

            string qFile1="", qFile2="";
            // Example: strBaseFolder "B" and file "X.zip" give qFile1 = ...\_問題\B\X and qFile2 =
            // ...\_問題\B\X.zip. An empty strBaseFolder drops the "B" level.
            if (strBaseFolder.Length > 0)
            {
                //呼び出し元が問題文の場合のみ、利用するパス

                //Wordファイルが含まれているZipファイルの場所
                qFile1 = strPath12 + "\\" + strBaseFolder + "\\" + Filename.Replace(".zip", "");
                qFile2 = strPath12 + "\\" + strBaseFolder + "\\" + Filename;
            }
            else
            {
                //バッチから呼び出される場合の処理
                qFile1 = strPath12 + "\\" + Filename.Replace(".zip","");
                qFile2 = strPath12 + "\\" + Filename;
            }

            //解凍済みファイルのコピー処理 
            if (!Directory.Exists(qFile1))
            {
                this.CopyAFile(strFilezip, qFile2);
            }

        }



        //=======================================================
        // リソースの解放
        //========================================================
        protected override void Dispose(bool disposing)
        {
            // components are disposed only on an explicit Dispose call (disposing true) and not
            // from a finalizer. base.Dispose always runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
