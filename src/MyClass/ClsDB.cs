/*
 * Wraps SQL Server Compact (.sdf) files for a configuration database, one repository database per
 * subject code, and a TEMP repository copied in from an install source. The path helpers build
 * fixed connection strings under a common-application-data root. Most query methods open their own
 * SqlCeConnection, run one command or fill a DataTable, show a SqlCeException in a MessageBox and
 * return a default value. Stored folder paths carry a {root} token that SetPathName writes and the
 * Get*Path readers expand, so both sides must use the same root helper. The update routines copy a
 * repository file into TEMP, read question, property_values and GridTbl rows from it, append them
 * to the subject database and then copy the matching content folder. Settings are also kept in a
 * Shift_JIS text file of key＝value lines, read by GetSettei and written by SetSettei into the
 * nested DbSettings type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Windows.Forms;

namespace WindowsFormsApplication1.MyClass
{
    /// <summary>
    /// Holds only static members, so callers use it without creating an instance. No connection is
    /// shared: each method opens, uses and closes its own, so calls can come in any order. The cost
    /// is that a method like UppdateGridTbl opens several connections in turn.
    /// </summary>
    public sealed class ClsDB : System.Object 
    {
        public static string strTag;

        /// <summary>
        /// Builds the current data root from Environment.SpecialFolder.CommonApplicationData plus a
        /// fixed subfolder name. GetConnectString, GetConnectStringKyoka, GetConnectStringTemp, the
        /// {root} expansion in the path readers and the settings file paths all start from this
        /// value. The Old variants use GetSysavelRootOld instead.
        /// </summary>
        public static string GetSysavelRoot()
        {
            string strReturn = "";
            string strCommon;

            //ProgramFilesのProgramが正常にできない（見つからない）のでProgramDataに強制的に変更する。
            strCommon = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            if (strCommon.Contains("ProgramData"))
            {
                // The root is the machine-wide data folder with the subfolder appended; for
                // example, a common folder of C:\ProgramData yields C:\ProgramData\<subfolder>.
                strReturn = strCommon + "\\SysavelDB";
            }
            else
            {
                strReturn = strCommon + "\\SysavelDB";
            }
            return strReturn;
        }
        
        /// <summary>
        /// DBパス
        /// </summary>
        /// <returns>connectString</returns>
        public static string GetConnectString() 
        {
            string connectString;

            string sysavelRoot = GetSysavelRoot();
            // Configuration database file inside the root; for root R the result is "Data
            // Source=R\...\Configure.sdf;Password=;Persist Security Info=False". The settings,
            // repositories and CurrentKyoka rows are read and written through this string.
            connectString = @"Data Source=" + sysavelRoot + @"\KeirinkanHSR4\Configure.sdf;Password=;Persist Security Info=False";
            return connectString;
        }

        /// <summary>
        /// 教科DBのパスを返す
        /// </summary>
        /// <param name="kyokaID">教科コード</param>
        public static string GetConnectStringKyoka(string kyokaID)
        {
            string connectString;

            string sysavelRoot = GetSysavelRoot();
            // kyokaID is inserted as a folder name exactly as given, so the code "CPMg" leads to
            // R\...\CPMg\Repository.sdf. Each subject code has its own repository file with the
            // questions, prints, print_list, GridTbl, property_values, names, templates and series
            // tables.
            connectString = @"Data Source=" + sysavelRoot + @"\KeirinkanHSR4\" + kyokaID + "\\Repository.sdf;Password=;Persist Security Info=False";
            return connectString;
        }

        /// <summary>
        /// Older root layout. When the common data path contains "ProgramData", that segment is
        /// replaced by the fixed folder name, which moves the root to the same level as the
        /// ProgramData folder itself. Any other common path is returned as it is.
        /// </summary>
        public static string GetSysavelRootOld()
        {
            string strReturn = "";
            string strCommon;
            //ProgramFilesのProgramが正常にできない（見つからない）のでProgramDataに強制的に変更する。
            strCommon = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            if (strCommon.Contains("ProgramData"))
            {
                // Example: "C:\ProgramData" becomes "C:\<folder>" because only the matching text
                // is swapped and nothing is appended.
                strReturn = strCommon.Replace("ProgramData", "SysavelDB");
            }
            else
            {
                strReturn = strCommon;
            }
            return strReturn;
        }


        public static string GetConnectStringOld()
        {
            string connectString;

            string sysavelRoot = GetSysavelRootOld();
            // Same file layout as GetConnectString but under the older root.
            // GetDataSetInstallKyoka and GetPathNameOld read the configuration database through
            // it.
            connectString = @"Data Source=" + sysavelRoot + @"\KeirinkanHSR4\Configure.sdf;Password=;Persist Security Info=False";
            return connectString;
        }

        /// <summary>
        /// 教科DBのパスを返す
        /// </summary>
        /// <param name="kyokaID">教科コード</param>
        public static string GetConnectStringKyokaOld(string kyokaID)
        {
            string connectString;

            string sysavelRoot = GetSysavelRootOld();
            // Old-root counterpart of GetConnectStringKyoka; MyDataCnt counts through this path
            // rather than the current one.
            connectString = @"Data Source=" + sysavelRoot + @"\KeirinkanHSR4\" + kyokaID + "\\Repository.sdf;Password=;Persist Security Info=False";
            return connectString;
        }

        public static string GetConnectStringTemp()
        {
            string connectString;

            string sysavelRoot = GetSysavelRoot();
            // One fixed TEMP repository, shared by every caller. CopyCPAD, CopyCPAV and the
            // CopyCPMg methods overwrite this file before reading from it, so readers that use
            // this string see whatever file was copied there last.
            connectString = @"Data Source=" + sysavelRoot + @"\KeirinkanHSR4\TEMP\Repository.sdf;Password=;Persist Security Info=False";
            return connectString;
        }

        /// <summary>
        /// マイデータの数を返す
        /// </summary>
        /// <param name="kyokaID">教科コード</param>
        public static int MyDataCnt(string kyokaID)
        {
            // The counts come from the repository under the older root, not from the one
            // GetConnectStringKyoka points at.
            string cnnString = GetConnectStringKyokaOld(kyokaID);
            object objReturn;
            int intReturn = 0;
            int intReturn2 = 0;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    //DBの接続を開く
                    cnn.Open();
                    // Only ids above 200000 are counted. The questions and prints counts are read
                    // one after the other on the same open connection and added at the end.
                    string SQLString = "SELECT count(*) FROM questions Where id > 200000";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    //結果の読み込み
                    objReturn = cmd.ExecuteScalar();
                    // COUNT(*) gives an integer even for an empty table, so the DBNull branch is a
                    // fallback; the direct cast relies on the engine returning the count as a
                    // 32-bit int.
                    if (objReturn == DBNull.Value)
                    {
                        intReturn = 0;
                    }
                    else
                    {
                        intReturn = (int)objReturn;
                    }
                    // The command object is replaced rather than reused, so the second query
                    // starts with no parameters from the first.
                    SQLString = "SELECT count(*) FROM prints Where id > 200000";
                    cmd = new SqlCeCommand(SQLString, cnn);
                    objReturn = cmd.ExecuteScalar();
                    if (objReturn == DBNull.Value)
                    {
                        intReturn2 = 0;
                    }
                    else
                    {
                        intReturn2 = (int)objReturn;
                    }
                }
                catch (SqlCeException er)
                {
                    // After an error the counts read so far are still summed: if the prints query
                    // fails, the method returns the questions count alone; if opening fails, it
                    // returns 0.
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    // The finally Close and the Dispose at the end of using both release the
                    // connection; closing an already closed connection is allowed, so the pattern
                    // is harmless wherever it repeats below.
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            // Example: 3 matching questions and 2 matching prints return 5.
            return intReturn + intReturn2;
        }

        /// <summary>
        /// Settingsの値（教科コードと発行モード）を更新する
        /// </summary>
        /// <returns></returns>
        public static void SetSettings(string strName, string strValue)
        {
            // DB接続
            string cnnString = GetConnectString();
            // Works as an upsert keyed on settings.name: first count the rows for the name, then
            // insert or update.
            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    //DBの接続を開く
                    cnn.Open();
                    // The count decides the branch. Calls that do not overlap leave at most one
                    // row per name, because a second call finds the row and takes the update path.
                    string SQLString = "SELECT Count(*) FROM settings Where name = @NAME";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    // Parameters are collected in a list and then copied onto the command; each
                    // name must match a placeholder in the SQL text. The same pattern repeats in
                    // many methods below.
                    parameters.Add(new SqlCeParameter("@NAME", strName));
                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    //結果の読み込み
                    int row = (int)cmd.ExecuteScalar();
                    // No row yet: insert with created and modified both set to the current local
                    // time.
                    if (row == 0)
                    {
                        // Verbatim string; the line break and indentation inside the SQL text are
                        // whitespace to the engine.
                        SQLString = @"INSERT INTO settings (name, value, created, modified) 
                        VALUES (@NAME, @VALUE, @CREATED, @MODIFIED)";
                        cmd = new SqlCeCommand(SQLString, cnn);
                        parameters = new List<SqlCeParameter>();
                        parameters.Add(new SqlCeParameter("@NAME", strName));
                        parameters.Add(new SqlCeParameter("@VALUE", strValue));
                        parameters.Add(new SqlCeParameter("@CREATED", DateTime.Now));
                        parameters.Add(new SqlCeParameter("@MODIFIED", DateTime.Now));

                        //クエリのパラメータのセット
                        foreach (SqlCeParameter parameter in parameters)
                        {
                            cmd.Parameters.Add(parameter);
                        }
                        //クエリ実行
                        cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        // Row exists: only value and modified change, so created keeps the time of
                        // the first insert.
                        SQLString = @"UPDATE settings  
                        SET value = @VALUE, modified = @MODIFIED
                        Where name = @NAME";
                        cmd = new SqlCeCommand(SQLString, cnn);
                        parameters = new List<SqlCeParameter>();
                        parameters.Add(new SqlCeParameter("@NAME", strName));
                        parameters.Add(new SqlCeParameter("@VALUE", strValue));
                        parameters.Add(new SqlCeParameter("@MODIFIED", DateTime.Now));

                        //クエリのパラメータのセット
                        foreach (SqlCeParameter parameter in parameters)
                        {
                            cmd.Parameters.Add(parameter);
                        }
                        //クエリ実行
                        cmd.ExecuteNonQuery();
                    }

                }
                catch (SqlCeException er)
                {
                    // Errors are shown and not rethrown, so the caller cannot tell whether the
                    // write happened.
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Settingsの値（教科コードと発行モード）を更新した結果を返す
        /// </summary>
        /// <returns></returns>
        public static string GetSettings(string strName)
        {
            // DB接続
            string cnnString = GetConnectString();
            // Stays null when the name has no row or the query fails, so callers must handle null.
            string strReturn = null;
            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    //DBの接続を開く
                    cnn.Open();
                    // ExecuteScalar returns the first column of the first matching row; with no
                    // match it returns null, which the string cast passes through.
                    string SQLString = "SELECT value FROM settings Where name = @NAME";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@NAME", strName));
                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    //結果の読み込み
                    strReturn = (string)cmd.ExecuteScalar();
                }
                catch (SqlCeException er)
                {
                    // On failure the message is shown and null is returned, the same as for an
                    // unknown name.
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return strReturn;
        }

        /// <summary>
        /// 選択された教科を返す
        /// </summary>
        /// <returns></returns>
        public static string GetKyoka()
        {
            // DB接続
            string cnnString = GetConnectString();
            // Starts as an empty string, but a missing CurrentKyoka row makes ExecuteScalar return
            // null, so the result can be either "" (after an error) or null (no row).
            string strReturn = "";
            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    //DBの接続を開く
                    cnn.Open();
                    // Reads the contents column of the CurrentKyoka row, which KyokaSave fills
                    // with the display name; GetKyokaID reads the value column of the same row to
                    // get the code.
                    string SQLString = "SELECT contents FROM settings Where name = 'CurrentKyoka'";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);

                    //結果の読み込み
                    strReturn = (string)cmd.ExecuteScalar();
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return strReturn;
        }

        /// <summary>
        /// 選択された教科を返す
        /// </summary>
        /// <returns></returns>
        public static string GetKyokaID()
        {
            // DB接続
            string cnnString = GetConnectString();
            string strReturn = "";
            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    //DBの接続を開く
                    cnn.Open();
                    // Reads the code that KyokaSave writes into the value column. Together with
                    // GetKyoka, it gives the code and display name of one selection.
                    string SQLString = "SELECT value FROM settings Where name = 'CurrentKyoka'";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);

                    //結果の読み込み
                    strReturn = (string)cmd.ExecuteScalar();
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return strReturn;
        }

        /// <summary>
        /// dataGridView1表示用一覧
        /// </summary>
        /// <returns>dataGridView1に表示するDataTable</returns>
        public static DataTable GetDataSetTextBooks()
        {
            string cnnString = GetConnectString();
            // The DataSet exists only to hold the filled table; the result is fetched back from it
            // under the name "Text".
            DataSet ds = new DataSet("TextBook");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Lists code and title of every repository, whether or not it is marked
                    // installed.
                    string SQLString = "SELECT code, title FROM repositories";
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            // null when the open or the query failed, otherwise the filled table, which may have
            // zero rows.
            return tableA;

        }

        /// <summary>
        /// 教科の一覧を返す
        /// </summary>
        /// <returns>dataGridView1に表示するDataTable</returns>
        public static DataTable GetDataSetInstallKyoka()
        {
            // Uses the configuration database under the older root, unlike GetDataSetTextBooks,
            // which reads the current one.
            string cnnString = GetConnectStringOld();
            DataSet ds = new DataSet("TextBook");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Keeps only rows flagged installed = 1; SetKyokaInstalled and SetPathName set
                    // that flag.
                    string SQLString = "SELECT code, title FROM repositories " +
                        " Where installed = 1";
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        public static void SetKyokaUninstalled()
        {
            string cnnString = GetConnectString();

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {

                    cnn.Open();
                    // Clears the flag on every repository in the current configuration database.
                    // Calling this before SetKyokaInstalled leaves only the chosen code marked.
                    string strSQL = "UPDATE repositories SET installed = 0 Where installed = 1";

                    SqlCeCommand cmd = new SqlCeCommand(strSQL, cnn);
                    cmd.ExecuteNonQuery();

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    //クローズ
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// インストール済み教科CODEセット
        /// </summary>
        /// <param name="strKyokaID">教科CODE</param>
        /// <returns>なし</returns>
        public static void SetKyokaInstalled(string strKyokaID)
        {
            string cnnString = GetConnectString();

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {

                    cnn.Open();
                    // Sets the flag for one code; an unknown code matches no row, and no error is
                    // raised.
                    string strSQL = "UPDATE repositories SET installed = 1 Where code = @CODE";
                    
                    SqlCeCommand cmd = new SqlCeCommand(strSQL, cnn);
                    // Parameter added directly, without the list pattern used elsewhere; the
                    // effect is the same.
                    cmd.Parameters.Add(new SqlCeParameter("@CODE", strKyokaID));
                    cmd.ExecuteNonQuery();

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    //クローズ
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// インストール教材パス出力
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="id">ID</param>
        /// <returns>なし</returns>
        public static void SetPathName(string kyokaID, string id, string strPath)
        {
            // Stores paths relative to the root so they still resolve if the root moves:
            // GetPathName later swaps the token back for the current root.
            string sysavelRoot = GetSysavelRoot();
            // Every occurrence of the root text is replaced by "{root}"; for root R, the path
            // "R\data\q" is stored as "{root}\data\q". A path outside the root is stored
            // unchanged.
            strPath = strPath.Replace(sysavelRoot, "{root}");

            string cnnString = GetConnectString();
            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    string SQLString = "UPDATE repositories ";

                    // id picks the column. The five handled values map to question_path,
                    // my_question_path, print_path, my_print_path and image_path. Any other value
                    // adds no SET clause, so the statement text becomes "UPDATE repositories ,
                    // installed = 1 ...", which the engine rejects and the catch reports.
                    switch (id)
                    {
                        case "question":
                            SQLString = SQLString + "SET question_path = @PATH";
                            break;
                        case "my_question":
                            SQLString = SQLString + "SET my_question_path = @PATH";
                            break;
                        case "print":
                            SQLString = SQLString + "SET print_path = @PATH";
                            break;
                        case "my_print":
                            SQLString = SQLString + "SET my_print_path = @PATH";
                            break;
                        case "image":
                            // For the image column an empty path is stored as NULL rather than as
                            // an empty string.
                            if (strPath == "")
                            {
                                SQLString = SQLString + "SET image_path = NULL";
                            }
                            else
                            {
                                SQLString = SQLString + "SET image_path = @PATH";
                            }
                            break;
                    }
                    // Every path write also marks the repository installed, so a code becomes
                    // visible to GetDataSetInstallKyoka once any of its paths is set.
                    SQLString = SQLString + ", installed = 1";
                    // Keyed by repository code; an unknown code updates nothing.
                    SQLString = SQLString + " Where code = @KYOKA";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);

                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    // @PATH is always added; in the image-NULL case the SQL text has no
                    // placeholder for it.
                    parameters.Add(new SqlCeParameter("@PATH", strPath));
                    parameters.Add(new SqlCeParameter("@KYOKA", kyokaID));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }

                    //クエリ実行
                    cmd.ExecuteNonQuery();
                }
                catch (SqlCeException er)
                {
                    // A rejected statement is shown here and the method returns normally.
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 単元リストを返す
        /// </summary>
        /// <returns>単元リストなし</returns>
        public static DataTable GetDataSetTemplates(string kyokaID, int bunrui)
        {
            // Reads from the subject repository for kyokaID.
            string cnnString = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("Templates");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    string SQLString = "SELECT id, title, path ";
                     // bunrui 1 reads the Templates table; any other value reads names. Both
                     // tables must have id, title, path and sort columns for this text to work.
                     if (bunrui == 1)
                    {
                        SQLString = SQLString + " FROM Templates ";
                    }
                    else
                    {
                        SQLString = SQLString + " FROM names ";
                    }
                    // Rows come ordered by sort; the result table is null if the query failed.
                    SQLString = SQLString + " Order By sort";
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Template");
                    tableA = ds.Tables["Template"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        /// <summary>
        /// InputExcelのQuestionの存在を確認する。
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="fields">csv内容</param>
        /// <returns>mondaiID</returns>
        public static string ExcelQuestionExist(string kyokaID, string[] fields)
        {
            string mondaiID = null;
            string cnnString = GetConnectStringKyoka(kyokaID);
            object objNum;
            int intNum;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    //DBの接続を開く
                    cnn.Open();
                    string SQLString = "SELECT id FROM questions Where filename = @FILENAME";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    // The stored filename is matched against field index 12, the 13th value of the
                    // split row. A shorter array throws IndexOutOfRangeException, which the
                    // SqlCeException handler does not catch, so the exception leaves the method.
                    parameters.Add(new SqlCeParameter("@FILENAME", fields[12]));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    //結果の読み込み
                    objNum = cmd.ExecuteScalar();
                    // No match makes ExecuteScalar return null, and the result is null. A match
                    // returns the int id as decimal text, so id 10042 becomes "10042".
                    if (objNum == null)
                    {
                        mondaiID = null;
                    }
                    else
                    {
                        // The cast expects the id column as a 32-bit int.
                        intNum = (int)objNum;
                        mondaiID = intNum.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                    // An error gives the same null as "not found"; callers can't tell them apart.
                    mondaiID = null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return mondaiID;
        }

        /// <summary>
        /// File名からのID検索
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="fileName">filename</param>
        /// <returns>questionID</returns>
        public static string GetQIDFromFilename(string kyokaID, string fileName)
        {
            string questionID = null;
            string cnnString = GetConnectStringKyoka(kyokaID);
            object objNum;
            int intNum;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    //DBの接続を開く
                    cnn.Open();

                    // Same lookup as ExcelQuestionExist, but the filename is passed in directly.
                    // If several rows share a filename, only the first id returned is used.
                    string SQLString = "SELECT id FROM questions Where filename = @FILENAME";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@FILENAME", fileName));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    //結果の読み込み
                    objNum = cmd.ExecuteScalar();
                    // null means no question has this filename; otherwise the id is returned as
                    // text.
                    if (objNum == null)
                    {
                        questionID = null;
                    }
                    else
                    {
                        intNum = (int)objNum;
                        questionID = intNum.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                    questionID = null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return questionID;
        }

        /// <summary>
        /// ファイル名からのID検索
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="fileName">fileName</param>
        /// <returns>PrintID</returns>
        public static string GetPIDFromFilename(string kyokaID, string fileName)
        {
            string printID = null;
            string cnnString = GetConnectStringKyoka(kyokaID);
            object objNum;
            int intNum;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    //DBの接続を開く
                    cnn.Open();

                    // Same lookup against the prints table.
                    string SQLString = "SELECT id FROM prints Where filename = @FILENAME";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@FILENAME", fileName));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    //結果の読み込み
                    objNum = cmd.ExecuteScalar();
                    if (objNum == null)
                    {
                        printID = null;
                    }
                    else
                    {
                        intNum = (int)objNum;
                        printID = intNum.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                    printID = null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return printID;
        }


        /// <summary>
        /// InputExcelのprintの存在を確認する。
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="fields">csv内容</param>
        /// <returns>mondaiID</returns>
        public static string ExcelPrintExist(string kyokaID, string[] fields)
        {
            string mondaiID = null;
            string cnnString = GetConnectStringKyoka(kyokaID);
            object objNum;
            int intNum;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    //DBの接続を開く
                    cnn.Open();
                    string SQLString = "SELECT id FROM prints Where filename = @FILENAME";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    // The print filename is built from field index 1 plus ".docx", so a field
                    // value "P001" is looked up as "P001.docx". An array with fewer than two
                    // elements throws before any query runs.
                    string str = fields[1] + ".docx";
                    parameters.Add(new SqlCeParameter("@FILENAME", str ));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    //結果の読み込み
                    objNum = cmd.ExecuteScalar();
                    if (objNum == null)
                    {
                        mondaiID = null;
                    }
                    else
                    {
                        intNum = (int)objNum;
                        mondaiID = intNum.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                    mondaiID = null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return mondaiID;
        }

        public static string GetNamesID(string kyokaID)
        {
            string retNameID;

            string cnnString = GetConnectStringKyoka(kyokaID);

            // Next free id for names: MAX(id)+1, or "1001" when the table is empty. For example, a
            // maximum of 1007 gives "1008".
            retNameID = "1001";
            object objReturn;
            int int_NamesID;


            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    string SQLString = "SELECT Max(id) FROM names";
                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);

                    objReturn = cmd.ExecuteScalar();
                    // MAX over an empty table returns NULL, which arrives as DBNull.Value.
                    if (objReturn == DBNull.Value)
                    {
                        retNameID = "1001";
                    }
                    else
                    {
                        // Computed outside any insert; the caller is expected to use the value in
                        // a following write.
                        int_NamesID = (int)objReturn + 1;
                        retNameID = int_NamesID.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return retNameID;
        }

        public static string GetTemplatesID(string kyokaID)
        {
            string retNameID;

            string cnnString = GetConnectStringKyoka(kyokaID);

            // Same scheme for templates: MAX(id)+1, default "1001", and the default is also
            // returned after a database error.
            retNameID = "1001";
            object objReturn;
            int int_NamesID;


            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // The whole table's maximum is used, so a single high id shifts every id
                    // handed out after it.
                    string SQLString = "SELECT Max(id) FROM templates";
                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);

                    objReturn = cmd.ExecuteScalar();
                    if (objReturn == DBNull.Value)
                    {
                        retNameID = "1001";
                    }
                    else
                    {
                        int_NamesID = (int)objReturn + 1;
                        retNameID = int_NamesID.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return retNameID;
        }

        public static string GetMondaiID(string kyokaID)
        {
            string retQuestID;

            string cnnString = GetConnectStringKyoka(kyokaID);

            // Questions start at "10001" in an empty repository; otherwise MAX(id)+1, for example
            // 10500 gives "10501".
            retQuestID = "10001";
            object objReturn;
            int int_maxID;


            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // The maximum covers every question, including any with ids in the 200000
                    // range, so once such a row exists the next id follows it.
                    string SQLString = "SELECT Max(id) FROM questions";
                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);

                    objReturn = cmd.ExecuteScalar();
                    if (objReturn == DBNull.Value)
                    {
                        retQuestID = "10001";
                    }
                    else
                    {
                        int_maxID = (int)objReturn + 1;
                        retQuestID = int_maxID.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return retQuestID;
        }
        public static string GetPrintID(string kyokaID )
        {
            string retQuestID;

            string cnnString = GetConnectStringKyoka(kyokaID);

            // Same scheme for prints, with the same "10001" default.
            retQuestID = "10001";
            object objReturn;
            int int_maxID;


            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // MAX(id) over prints; an empty table goes down the DBNull branch.
                    string SQLString = "SELECT Max(id) FROM prints";
                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);

                    objReturn = cmd.ExecuteScalar();
                    if (objReturn == DBNull.Value)
                    {
                        retQuestID = "10001";
                    }
                    else
                    {
                        int_maxID = (int)objReturn + 1;
                        retQuestID = int_maxID.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return retQuestID;
        }


        public static DataTable GetDataSetPropatys(string kyokaID)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("Propatys");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    string SQLString = "SELECT id, name, input_method, input_option, auth, memo, seq, regist, search, grid FROM property_types ";
                    // Only types with seq greater than 0 are returned, ordered by seq, so a seq of
                    // 0 or below hides a type from this list.
                    SQLString = SQLString + " WHERE (seq > 0) ORDER BY seq";
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Propaty");
                    tableA = ds.Tables["Propaty"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        public static string GetSashiBunrui(string kyokaID)
        {
            string retBunrui = null;
            string cnnString = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    string SQLString = "SELECT input_option FROM property_types ";
                    // Reads input_option of property type 1005; SetSashiBunrui writes the same
                    // row.
                    SQLString = SQLString + " WHERE (id = 1005)";
                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);

                    //結果の読み込み
                    retBunrui = (string)cmd.ExecuteScalar();
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return retBunrui;
        }

        public static void SetSashiBunrui(string kyokaID, string strBunrui)
        {
            // An empty value returns before any connection is opened; null passes the check and is
            // written as a parameter value.
            if (strBunrui == "" || strBunrui == "")
            {
                return;
            }

            string cnnString = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {

                    cnn.Open();
                    // Updates one fixed row; if no property type has this id, nothing changes and
                    // no error is raised.
                    string strSQL = "UPDATE property_types SET input_option = @BUNRUI Where id = 1005";

                    SqlCeCommand cmd = new SqlCeCommand(strSQL, cnn);

                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@BUNRUI", strBunrui));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }

                    cmd.ExecuteNonQuery();

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    //クローズ
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
        }

        public static void SetSeriesBunrui(string kyokaID, string strBunrui)
        {
            if (strBunrui == "" || strBunrui == "")
            {
                return;
            }

            string cnnString = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {

                    cnn.Open();
                    // Sets instal = 1 on the series row whose keyid equals strBunrui;
                    // IsInstalSeries2 reads this flag back.
                    string strSQL = "UPDATE series SET instal = 1 Where keyid = @KEYID";
                    SqlCeCommand cmd = new SqlCeCommand(strSQL, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@KEYID", strBunrui));

                    cmd.ExecuteNonQuery();

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    //クローズ
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Takes a full connection string rather than a subject code, so it can target any
        /// repository file, including TEMP.
        /// </summary>
        public static void SetSeriesKey(string strConn, string strKey, int sw)
        {
            if (strConn == "" || strKey == "")
            {
                return;
            }

            using (SqlCeConnection cnn = new SqlCeConnection(strConn))
            {
                try
                {

                    cnn.Open();
                    // sw is an int, so its text is digits only; it sets instal to that value, for
                    // example 0 to clear the flag and 1 to set it.
                    string strSQL = "UPDATE series SET instal = " + sw.ToString() + " Where keyid = @KEYID";
                    SqlCeCommand cmd = new SqlCeCommand(strSQL, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@KEYID", strKey));

                    cmd.ExecuteNonQuery();

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    //クローズ
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            
        }

        public static void KyokaSave(string strDisp, string strCode)
        {
            // Both values must be non-empty, otherwise nothing is written.
            if (strDisp == "" || strCode == "")
            {
                return;
            }

            string cnnString = GetConnectString();

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {

                    cnn.Open();
                    // Updates the existing CurrentKyoka row only. If that row is missing, no row
                    // is created and no error is raised. contents gets the display name, which
                    // GetKyoka reads, and value gets the code, which GetKyokaID reads.
                    string strSQL = "UPDATE settings SET contents = @DISPNAME, value = @CONTENT Where name = 'CurrentKyoka'";

                    SqlCeCommand cmd = new SqlCeCommand(strSQL, cnn);

                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@DISPNAME", strDisp));
                    parameters.Add(new SqlCeParameter("@CONTENT", strCode));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }

                    cmd.ExecuteNonQuery();

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    //クローズ
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes one row by id from the table named in strTabl, inside the subject repository.
        /// </summary>
        public static void DeletTemplates_Names(string kyokaID, string strID, string strTabl)
        {
            //表名は英数字のみ許可する
            if (string.IsNullOrEmpty(strTabl) || !System.Text.RegularExpressions.Regex.IsMatch(strTabl, @"^[A-Za-z_][A-Za-z0-9_]*$"))
            {
                // A table name can't be passed as a parameter, so it is spliced into the SQL text;
                // the pattern above limits it to letters, digits and underscores, starting with a
                // letter or underscore.
                return;
            }

            string cnnString = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    string SQLString = "DELETE FROM ";

                    // After the check, strTabl is placed directly after DELETE FROM, while the id
                    // still goes through @ID.
                    SQLString = SQLString + strTabl;
                    SQLString = SQLString + " Where id = @ID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@ID", strID));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    //削除
                    cmd.ExecuteNonQuery();

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
        }

        public static string GetNamesPath(string kyokaID, string inID)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            object objReturn;
            string strrReturn;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Stored paths hold the {root} token written by SetPathName; the token is
                    // expanded after the read.
                    string SQLString = "SELECT path FROM names WHERE id = @ID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@ID", inID));

                    objReturn = cmd.ExecuteScalar();
                    // A missing row makes ExecuteScalar return null, which the cast passes as
                    // null; a NULL column gives null through this branch.
                    if (objReturn == DBNull.Value)
                    {
                        strrReturn = null;
                    }
                    else
                    {
                        strrReturn = (string)objReturn;
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                    strrReturn = null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            // null and "" skip expansion. Otherwise "{root}\x" becomes "R\x" for the current root
            // R.
            if (!string.IsNullOrEmpty(strrReturn))
            {
                var sysavelRoot = GetSysavelRoot();
                strrReturn = strrReturn.Replace("{root}", sysavelRoot);
            }
            return strrReturn;
        }

        /// <summary>
        /// Like GetNamesPath, but looks up the templates table by title instead of by id.
        /// </summary>
        public static string GetQTemplatePath(string kyokaID, string pintTemplate)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            object objReturn;
            string strrReturn;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Matching by title: if two templates share a title, the first row returned
                    // wins.
                    string SQLString = "SELECT path FROM templates WHERE title = @TITLE";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@TITLE", pintTemplate));

                    objReturn = cmd.ExecuteScalar();
                    if (objReturn == DBNull.Value)
                    {
                        strrReturn = null;
                    }
                    else
                    {
                        strrReturn = (string)objReturn;
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                    strrReturn = null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            if (!string.IsNullOrEmpty(strrReturn))
            {
                var sysavelRoot = GetSysavelRoot();
                strrReturn = strrReturn.Replace("{root}", sysavelRoot);
            }
            return strrReturn;

        }

        /// <summary>
        /// Looks up a names row by title and returns its path with {root} expanded.
        /// </summary>
        public static string GetQNameColumnPath(string kyokaID, string pintNameColumn)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            object objReturn;
            string strrReturn;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Title match as in GetQTemplatePath, but on the names table.
                    string SQLString = "SELECT path FROM names WHERE title = @TITLE";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@TITLE", pintNameColumn));


                    objReturn = cmd.ExecuteScalar();
                    if (objReturn == DBNull.Value)
                    {
                        strrReturn = null;
                    }
                    else
                    {
                        strrReturn = (string)objReturn;
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                    strrReturn = null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            if (!string.IsNullOrEmpty(strrReturn))
            {
                var sysavelRoot = GetSysavelRoot();
                strrReturn = strrReturn.Replace("{root}", sysavelRoot);
            }
            return strrReturn;

        }

        /// <summary>
        /// Returns the names id for a title as text, or null.
        /// </summary>
        public static string GetPNamesID(string kyokaID, string printNameColumn)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            object objReturn;
            int retInt;
            string strrReturn;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Unlike the path lookups, database errors here are swallowed without a
                    // message.
                    string SQLString = "SELECT id FROM names WHERE title = @TITLE";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@TITLE", printNameColumn));


                    objReturn = cmd.ExecuteScalar();
                    // Both a missing row (null) and a NULL id (DBNull) give null.
                    if (objReturn == DBNull.Value || objReturn == null)
                    {
                        strrReturn = null;
                    }
                    else
                    {
                        retInt = (int)objReturn;
                        strrReturn = retInt.ToString();
                    }
                }
                catch (SqlCeException)
                {
                    
                    // A failure looks the same as "no such title" to the caller.
                    strrReturn = null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return strrReturn;

        }

        /// <summary>
        /// Templates counterpart of GetPNamesID, with the same silent error handling.
        /// </summary>
        public static string GetPTemplateID(string kyokaID, string printTemplate)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            object objReturn;
            int retInt;
            string strrReturn;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Title lookup; the first matching id is returned as text.
                    string SQLString = "SELECT id FROM templates WHERE title = @TITLE";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@TITLE", printTemplate));

                    objReturn = cmd.ExecuteScalar();
                    if (objReturn == DBNull.Value || objReturn == null)
                    {
                        strrReturn = null;
                    }
                    else
                    {
                        retInt = (int)objReturn;
                        strrReturn = retInt.ToString();
                    }
                }
                catch (SqlCeException)
                {
                   
                    strrReturn = null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return strrReturn;

        }

        /// <summary>
        /// Excelからの発行リストにかきこむ
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="printID">教科ID</param>
        /// <param name="questionID">問題ID</param>
        /// <param name="sort">sort</param>
        /// <returns>なし</returns>
        public static int WritePrintList(string kyokaID, string printID, string questionID, int sort)
        {

            // Returns 0 on success and -1 after showing a database error.
            int intReturn = 0;
            string cnnString = GetConnectStringKyoka(kyokaID);
           
            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {

                    cnn.Open();
                    //Insert　処理
                    string strSQL =  @"INSERT INTO print_list (print_id, sort, question_id, created, modified) 
                    VALUES (@PID, @SORT, @QID, @CREATED, @MODIFIED)";
                  
                    // Inserts one print_list row that links printID to questionID at position
                    // sort; created and modified both take the current time.
                    SqlCeCommand cmd = new SqlCeCommand(strSQL, cnn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@PID", printID));
                    parameters.Add(new SqlCeParameter("@SORT", sort));
                    parameters.Add(new SqlCeParameter("@QID", questionID ));
                    parameters.Add(new SqlCeParameter("@CREATED", DateTime.Now));
                    parameters.Add(new SqlCeParameter("@MODIFIED", DateTime.Now));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    cmd.ExecuteNonQuery();

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                    // -1 tells the caller the row was not written.
                    intReturn = -1;
                }
                finally
                {
                    //クローズ
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return intReturn;

        }

        /// <summary>
        /// Removes only the prints row. Its print_list rows are removed separately by
        /// DeletePrintList, so callers run both.
        /// </summary>
        public static int DeletePrint(string kyokaID, string printID)
        {
            int intReturn = 0;
            string cnnString = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    // 0 on success, -1 after a reported error; deleting an id that does not exist
                    // still returns 0.
                    cnn.Open();
                    //Delete　処理 　１：print 
                    string SQLString = @"DELETE FROM prints  
                        WHERE id = @PID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@PID", printID));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    cmd.ExecuteNonQuery();

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                    // Error result; the print row is left as it was.
                    intReturn = -1;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return intReturn;
        }
        /// <summary>
        /// Removes every print_list row of one print.
        /// </summary>
        public static int DeletePrintList(string kyokaID, string printID)
        {
            int intReturn = 0;
            string cnnString = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    // Matches on print_id, so all question links of that print go at once.
                    cnn.Open();
                    //Delete　処理 　２：print　list
                    string SQLString = @"DELETE FROM print_list  
                        WHERE print_id = @PID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@PID", printID));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    cmd.ExecuteNonQuery();

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                    intReturn = -1;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return intReturn;
        }

        /// <summary>
        /// Returns a print id for a title as text, or null when the title is unknown or the query
        /// fails.
        /// </summary>
        public static string GetPrintIDFromTitle(string kyokaID, string printTitle)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            object objReturn;
            int retInt;
            string strrReturn;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // If titles repeat, the first id returned is used.
                    string SQLString = "SELECT id FROM prints WHERE title = @TITLE";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@TITLE", printTitle));

                    objReturn = cmd.ExecuteScalar();
                    if (objReturn == DBNull.Value || objReturn == null)
                    {
                        strrReturn = null;
                    }
                    else
                    {
                        retInt = (int)objReturn;
                        strrReturn = retInt.ToString();
                    }
                }
                catch (SqlCeException)
                {
                   
                    strrReturn = null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return strrReturn;

        }

        /// <summary>
        /// Returns the filename of a print with this title, or null when there is none; callers
        /// test for non-null rather than getting a bool.
        /// </summary>
        public static string IsPrintTitleDuplicat(string kyokaID, string printTitle)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            object objReturn;
            string strrReturn;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // The filename column is returned as it is; a NULL filename also reads as "no
                    // duplicate".
                    string SQLString = "SELECT filename FROM prints WHERE title = @TITLE";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@TITLE", printTitle));

                    objReturn = cmd.ExecuteScalar();
                    if (objReturn == DBNull.Value || objReturn == null)
                    {
                        strrReturn = null;
                    }
                    else
                    {
                        strrReturn = (string)objReturn;
                    }
                }
                catch (SqlCeException)
                {
                    
                    strrReturn = null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return strrReturn;
        }

        /// <summary>
        /// 問題が配布物（Print)に利用されているかを点検する
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="QuestionID">問題ID</param>
        /// <returns>使用ている:true</returns>
        public static bool IsQuestionUsedInPrints(string kyokaID, string QuestionID)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            object objReturn;
            Int32 intReturn;
            bool boolReturn = false;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // True when any print_list row refers to the question.
                    string SQLString = "SELECT Count(*) FROM print_list WHERE question_id = @QID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@QID", QuestionID));

                    objReturn = cmd.ExecuteScalar();
                    // COUNT(*) always yields a row, so this branch is a fallback.
                    if (objReturn == DBNull.Value || objReturn == null)
                    {
                        boolReturn = false;
                    }
                    else
                    {
                        intReturn = (int)objReturn;
                        if (intReturn > 0)
                        {
                            boolReturn = true;
                        }
                        else
                        {
                            boolReturn = false;
                        }
                    }
                }
                catch (SqlCeException)
                {
                    // A database error reads as false, meaning "not used", and shows no message.
                    boolReturn = false;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return boolReturn;
        }

        /// <summary>
        /// 問題タイトルの存在を返す
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="strTitle">題名</param>
        /// <returns>question　ファルネーム</returns>
        public static string IsQuestionTitleDuplicat(string kyokaID, string strTitle)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            object objReturn;
            string strrReturn;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Same duplicate test as IsPrintTitleDuplicat, but against questions.
                    string SQLString = "SELECT filename FROM questions WHERE title = @TITLE";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@TITLE", strTitle));

                    objReturn = cmd.ExecuteScalar();
                    if (objReturn == DBNull.Value || objReturn == null)
                    {
                        strrReturn = null;
                    }
                    else
                    {
                        strrReturn = (string)objReturn;
                    }
                }
                catch (SqlCeException)
                {
                    
                    strrReturn = null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return strrReturn;
        }

        /// <summary>
        /// 題名からの点検
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="questionTitle">題名</param>
        /// <returns></returns>
        public static string GetQuestionIDFromTitle(string kyokaID, string questionTitle)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            object objReturn;
            int retInt;
            string strrReturn;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Returns the first question id with this title as text, or null.
                    string SQLString = "SELECT id FROM questions WHERE title = @TITLE";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@TITLE", questionTitle));

                    objReturn = cmd.ExecuteScalar();
                    if (objReturn == DBNull.Value || objReturn == null)
                    {
                        strrReturn = null;
                    }
                    else
                    {
                        retInt = (int)objReturn;
                        strrReturn = retInt.ToString();
                    }
                }
                catch (SqlCeException)
                {

                    strrReturn = null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return strrReturn;
        }

        /// <summary>
        /// 問題の削除
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="QuestionID">問題ID</param>
        /// <returns>なし</returns>
        public static int DeleteQuestion(string kyokaID, string QuestionID)
        {
            int intReturn = 0;
            string cnnString = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    // Removes only the questions row; the GridTbl and property_values rows of the
                    // question are removed by DeleteQuestionList.
                    cnn.Open();
                    //Delete　処理 　１：question 
                    string SQLString = @"DELETE FROM questions  
                        WHERE id = @PID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@PID", QuestionID));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    cmd.ExecuteNonQuery();

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                    intReturn = -1;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return intReturn;
        }

        /// <summary>
        /// 問題リストの削除
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="QuestionID">問題ID</param>
        /// <returns>なし</returns>
        public static int DeleteQuestionList(string kyokaID, string QuestionID)
        {
            int intReturn = 0;
            string cnnString = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    // Both deletes run on one connection without a transaction. If the second
                    // fails, the GridTbl delete stays done and -1 is returned.
                    cnn.Open();
                    //Delete　処理 　２：gridtblから削除
                    string SQLString = @"DELETE FROM GridTbl  
                        WHERE id = @PID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@PID", QuestionID));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    cmd.ExecuteNonQuery();
                    //Delete　処理 　３：property_valuesから削除
                     SQLString = @"DELETE FROM property_values  
                        WHERE question_id = @PID";

                    // A new command with a fresh parameter list is needed because the table and
                    // the key column differ.
                    cmd = new SqlCeCommand(SQLString, cnn);
                    parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@PID", QuestionID));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                    // -1 does not say which of the two deletes failed.
                    intReturn = -1;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return intReturn;

        }

        /// <summary>
        /// マイデータ点検
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="mondaiID">問題ID</param>
        /// <returns>true:マイデータ　false;業者データ</returns>
        public static bool IsMyMondai(string kyokaID, string mondaiID)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            // The starting value is kept only after a database error; it never equals the marker,
            // so an error gives false.
            string strrReturn = "10001";


            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Reads my_flg as text; a missing row or a NULL value gives an empty string.
                    string SQLString = "SELECT my_flg FROM questions Where ID = @ID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@ID", mondaiID));

                    var objReturn = cmd.ExecuteScalar();
                    if (objReturn == null || objReturn == DBNull.Value)
                    {
                        strrReturn = "";
                    }
                    else
                    {
                        strrReturn = objReturn.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            // True only when my_flg equals the marker literal exactly; AddInstallPrintMondai_sub2
            // writes that same literal.
            if (strrReturn == "マイデータ")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// マイデータ点検
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="printID">配布物ID</param>
        /// <returns>true:マイデータ　false;業者データ</returns>
        public static bool IsMyPrint(string kyokaID, string printID)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            // Unlike IsMyMondai, the default here is empty, but both defaults give false.
            string strrReturn = "";


            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Same flag test on the prints table.
                    string SQLString = "SELECT my_flg FROM prints Where ID = @ID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@ID", printID));

                    var objReturn = cmd.ExecuteScalar();
                    if (objReturn == null || objReturn == DBNull.Value)
                    {
                        strrReturn = "";
                    }
                    else
                    {
                        strrReturn = objReturn.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            // Exact comparison with the marker literal; any other text, including surrounding
            // spaces, gives false.
            if (strrReturn == "マイデータ")
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// インストールモード判定
        /// </summary>
        /// <param name="mondaiID">教科ID</param>
        /// <returns>true:インストール済　false;未インストール</returns>
        public static bool IsInstalMondai(string kyokaID, string mondaiID)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            string strrReturn = "";


            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Tests existence through the title column, so a missing row, a NULL title or
                    // an empty title all count as not installed. DeleteMondai2 uses this before
                    // each delete.
                    string SQLString = "SELECT title FROM questions Where ID = @ID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@ID", mondaiID));

                    var objReturn = cmd.ExecuteScalar();
                    if (objReturn == null || objReturn == DBNull.Value)
                    {
                        strrReturn = "";
                    }
                    else
                    {
                        strrReturn = objReturn.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            // A non-empty title means the question is present.
            if (strrReturn == "")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// インストールモード判定
        /// </summary>
        /// <param name="mondaiID">教科ID</param>
        /// <returns>true:インストール済　false;未インストール</returns>
        public static DateTime IsInstalMondaiKosinbi(string kyokaID, string mondaiID)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            string strrReturn = "";


            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Returns the modified time of the question.
                    string SQLString = "SELECT modified FROM questions Where ID = @ID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@ID", mondaiID));

                    var objReturn = cmd.ExecuteScalar();
                    if (objReturn == null || objReturn == DBNull.Value)
                    {
                        strrReturn = "";
                    }
                    else
                    {
                        // The value goes through its text form and back, so parsing uses the
                        // current culture's date format.
                        strrReturn = objReturn.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            if (strrReturn == "")
            {
                // A missing row, a NULL value or a database error give a fixed early sentinel
                // date, which callers can compare against.
                return DateTime.Parse("1899/01/01 00:0:00");
            }
            else
            {
                // Parses the text produced by ToString above; a culture change between the two
                // calls could make this parse fail.
                return DateTime.Parse(strrReturn);
            }
        }

        /// <summary>
        /// 更新リストの一覧を返す
        /// </summary>
        /// <param name="strCodes">コード一覧</param>
        /// <returns>dataGridView1に表示するDataTable</returns>
        public static DataTable GetPropertyUpdate(string strCodes)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;
            string[] aCode;
            string str = "";

            // An empty string returns null before any connection opens; a null strCodes throws on
            // .Length.
            if (strCodes.Length < 1)
            {
                return null;
            }

            // Codes are separated by '|'; each one becomes its own numbered parameter.
            aCode = strCodes.Split('|');
            string cnnString = GetConnectStringTemp();

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Reads the TEMP repository and only rows whose type_id is 1006.
                    string SQLString = "SELECT * FROM property_values Where type_id = 1006";
                    SQLString = SQLString + " AND (";
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    // Builds one OR term per code. Example: "A|B" gives "value = @VALUE0 OR value
                    // = @VALUE1" with @VALUE0=A and @VALUE1=B, inside the parentheses opened
                    // above.
                    for (int i = 0; i < aCode.Length; i++)
                    {
                        if (i > 0)
                        {
                            str = str + " OR value = @VALUE" + i.ToString();
                        }
                        else
                        {
                            str = "value = @VALUE" + i.ToString();
                        }
                        // Parameter names use the loop index, so they line up with the terms in
                        // str.
                        parameters.Add(new SqlCeParameter("@VALUE" + i.ToString(), aCode[i]));

                    }
                    SQLString = SQLString + str + " )";
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        // The parameters must sit on the adapter's SelectCommand, because Fill
                        // runs that command.
                        adapterA.SelectCommand.Parameters.Add(parameter);
                    }
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        public static DataTable GetMondaiTable(string strMid )
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            // An empty id returns null without opening the TEMP file.
            if (strMid.Length < 1)
            {
                return null;
            }


            string cnnString = GetConnectStringTemp();

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // One question row by id from the TEMP repository, or an empty table when the
                    // id is absent.
                    string SQLString = "SELECT * FROM questions Where id = @ID";   
                    
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.SelectCommand.Parameters.Add(new SqlCeParameter("@ID", strMid));
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        public static DataTable GetGridTableAll()
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            string cnnString = GetConnectStringTemp();

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Every GridTbl row of the TEMP repository.
                    string SQLString = "SELECT * FROM GridTbl";

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;
        }

        /// <summary>
        /// 更新リストの一覧を返す（更新日付TEXT)
        /// </summary>
        /// <returns>dataGridView1に表示するDataTable</returns>
        public static DataTable GetGridTableAllNew()
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            string cnnString = GetConnectStringTemp();

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Keeps only GridTbl rows whose question in the same TEMP file has a non-null
                    // uppdate.
                    string SQLString = "SELECT * FROM GridTbl Where id in " +
                        "(select id from questions Where uppdate is not null)";

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;
        }

        /// <summary>
        /// 問題リストの更新データを返す
        /// </summary>
        /// <returns>dataGridView1に表示するDataTable</returns>
        public static DataTable GetMondaiTableAll()
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            string cnnString = GetConnectStringTemp();

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Rows of the TEMP questions table with a non-null modified value.
                    string SQLString = "SELECT * FROM questions where modified is not null";

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    // The builder would produce INSERT/UPDATE/DELETE commands for the adapter, but
                    // only Fill runs here.
                    SqlCeCommandBuilder cb = new SqlCeCommandBuilder(adapterA);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        /// <summary>
        /// 問題リストの更新リストの一覧を返す
        /// </summary>
        /// <param name="sw">更新区分</param>
        /// <returns>dataGridView1に表示するDataTable</returns>
        public static DataTable GetMondaiTableKosin(int sw)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;
            string qry;

            string cnnString = GetConnectStringTemp();

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // sw 3 selects every row with any uppdate value; other values select rows
                    // whose uppdate equals sw.
                    if (sw == 3)
                    {
                        qry = "SELECT * FROM questions Where uppdate is Not Null";
                    }
                    else
                    {
                        // sw is an int, so the SQL gets digits only; sw 1 gives "WHERE uppdate =
                        // 1".
                        qry = "SELECT * FROM questions Where uppdate = " + sw.ToString();
                    }
                    
                    adapterA = new SqlCeDataAdapter(qry, cnn);
                    SqlCeCommandBuilder cb = new SqlCeCommandBuilder(adapterA);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;
        }

        /// <summary>
        /// 更新リストの一覧を返す
        /// </summary>
        /// <param name="strKyokaCode">教科ID</param>
        /// <param name="questionID">問題ID</param>
        /// <returns>dataGridView1に表示するDataTable</returns>
        public static DataTable GetPropertyTable(string strKyokaCode, string questionID)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;
           
            string cnnString = GetConnectStringTemp();

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // All property_values rows of one question, read from the TEMP repository.
                    string SQLString = "SELECT * FROM property_values Where question_id = @QID";
                                        
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.SelectCommand.Parameters.Add(new SqlCeParameter("@QID", questionID));
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        public static DataTable  GetPropertyTableAll()
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            string cnnString = GetConnectStringTemp();

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // The whole property_values table of the TEMP repository.
                    string SQLString = "SELECT * FROM property_values";

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;
        }

        /// <summary>
        /// 更新リストの一覧を返す (更新日付TEXT）
        /// </summary>
        /// <returns>dataGridView1に表示するDataTable</returns>
        public static DataTable GetPropertyTableAllNew()
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            string cnnString = GetConnectStringTemp();

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Property rows whose question has a non-null uppdate in the same TEMP file,
                    // the property counterpart of GetGridTableAllNew.
                    string SQLString = "SELECT * FROM property_values Where question_id in " +
                        "(select id from questions Where uppdate is not null)";

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;
        }


        /// <summary>
        /// The caller supplies the full connection string, so any repository file can be read.
        /// </summary>
        public static DataTable GetNamesdata(string strConn)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            using (SqlCeConnection cnn = new SqlCeConnection(strConn))
            {
                try
                {
                    cnn.Open();
                    // Rows come back in sort order.
                    string SQLString = "SELECT * FROM names order by sort";
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;
        }

        /// <summary>
        /// Templates counterpart of GetNamesdata, also ordered by sort.
        /// </summary>
        public static DataTable GetTemplatesdata(string strConn)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            using (SqlCeConnection cnn = new SqlCeConnection(strConn))
            {
                try
                {
                    cnn.Open();
                    string SQLString = "SELECT * FROM templates order by sort";
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;
        }


        public static DataTable GetSeriesTableAll(string strConn)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            // An empty connection string falls back to the TEMP repository; null is not handled
            // the same way and goes straight to the connection.
            if (strConn == "")
            {
                strConn = GetConnectStringTemp();
            }

            using (SqlCeConnection cnn = new SqlCeConnection(strConn))
            {
                try
                {
                    cnn.Open();
                    string SQLString = "SELECT * FROM series";

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;
        }



        /// <summary>
        /// GridTblの更新
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="strQuestionID">問題ID</param>
        /// <returns></returns>
        public static int UppdateGridTbl(string kyokaID, string strQuestionID)
        {
            // Returns 0 on success and -1 after any reported database error. Each step below opens
            // its own connection.
            int intReturn = 0;
            string cnnString = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("Propatys");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;
            DataTable tableB = null;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                // Opened outside the try, so a failed open throws out of the method instead of
                // returning -1.
                cnn.Open();
                // Step one, inside this transaction: remove the question's current GridTbl row in
                // the subject repository so the insert later doesn't duplicate it.
                SqlCeTransaction tran = cnn.BeginTransaction();
                try
                {
                    try
                    {
                        //Delete　処理 　２：gridtblから削除
                        string SQLString = @"DELETE FROM GridTbl WHERE id = @ID";

                        SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                        cmd.Parameters.Add(new SqlCeParameter("@ID", strQuestionID));
                        cmd.ExecuteNonQuery();

                    }
                    catch (SqlCeException er)
                    {
                        // A failed delete rolls back, reports the error and ends with -1; the
                        // outer catch covers a failing Commit.
                        tran.Rollback();
                        MessageBox.Show(er.Message);
                        return -1;
                    }

                    // The delete is committed before anything is read from TEMP, so a later
                    // failure leaves the question without a GridTbl row.
                    tran.Commit();
                }
                catch (SqlCeException erC)
                {
                    tran.Rollback();
                    MessageBox.Show(erC.Message);
                    return -1;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }

            // Step two: read the question row from the TEMP repository; the loop builds the new
            // GridTbl row from it.
            string cnnStringTemp = GetConnectStringTemp();
            string SQLString2 = "SELECT * FROM questions WHERE id = @ID";

            using (SqlCeConnection cnn2 = new SqlCeConnection(cnnStringTemp))
            {
                try
                {
                    cnn2.Open();
                    adapterA = new SqlCeDataAdapter(SQLString2, cnn2);
                    adapterA.SelectCommand.Parameters.Add(new SqlCeParameter("@ID", strQuestionID));
                    // The question table is filled into the same DataSet that was created for this
                    // method.
                    adapterA.Fill(ds, "Question");
                    tableA = ds.Tables["Question"];
                  
                }
                catch (SqlCeException erT)
                {
                    MessageBox.Show(erT.Message);
                    return -1;
                }
                finally
                {
                    if (cnn2 != null)
                    {
                        cnn2.Close();
                    }
                }
            }

            // The query is by id, so this loop normally runs once; zero rows mean nothing is
            // inserted and 0 is returned.
            for (int i = 0, j = tableA.Rows.Count; i < j; i++)
            {
                // Id text of the TEMP row, used below to read that question's property values.
                string strQueryID = tableA.Rows[i]["id"].ToString();
                using (SqlCeConnection cnn = new SqlCeConnection(cnnStringTemp))
                {
                    cnn.Open();
                    SqlCeTransaction tran = cnn.BeginTransaction();
                    try
                    {
                        // Property values of the question come from TEMP; the id is placed into
                        // the SQL text unquoted, so it must be numeric.
                        string SQLString = @"SELECT * FROM property_values WHERE question_id =" + strQueryID ;
                        SqlCeDataAdapter adapters = new SqlCeDataAdapter(SQLString, cnn);
                        
                        DataSet propDataSet = new DataSet();
                      
                        adapters.Fill(propDataSet, "Propertyv");
                        tableB = propDataSet.Tables["Propertyv"];
                        
                        // The column list starts with the seven fixed columns; a K<type_id> column
                        // is then added for each property value whose column exists in the subject
                        // GridTbl.
                        string strInsert_SQLString = @"INSERT INTO GridTbl (id, title, category_code, my_flg, filename, created, modified";
                        List<SqlCeParameter> insertParameters = new List<SqlCeParameter>();

                        int intrecode = tableB.Rows.Count;
                        string komokuStr = "";
                        // Example: property rows with type_id 1006 and 1015 add ", K1006, K1015"
                        // when both columns exist; a type with no matching column is left out of
                        // the column list and the value list.
                        for (int g = 0; g < intrecode; g++)
                        {
                            komokuStr = "K" + tableB.Rows[g]["type_id"].ToString();
                            // IsKomokuExistGridtbl loads the whole subject GridTbl on every call,
                            // and it is called once per property row here and again in the second
                            // pass.
                            if (IsKomokuExistGridtbl(kyokaID, komokuStr))
                            {
                                strInsert_SQLString = strInsert_SQLString + ", " + komokuStr;
                            }
                        }

                        // Columns are closed and the value list is opened; the fixed values follow
                        // in the same order as the fixed columns.
                        strInsert_SQLString = strInsert_SQLString + @") VALUES (";
                        strInsert_SQLString = strInsert_SQLString + "@ID";
                        // The id comes from the method argument, which equals the TEMP row's id
                        // since the query filtered on it.
                        insertParameters.Add(new SqlCeParameter("@ID", strQuestionID));
                        strInsert_SQLString = strInsert_SQLString + ", @TITLE";
                        insertParameters.Add(new SqlCeParameter("@TITLE", tableA.Rows[i]["title"].ToString()));
                        strInsert_SQLString = strInsert_SQLString + ", @CATEGORY";
                        insertParameters.Add(new SqlCeParameter("@CATEGORY", tableA.Rows[i]["category_code"].ToString()));
                        strInsert_SQLString = strInsert_SQLString + ", @MYFLG";
                        insertParameters.Add(new SqlCeParameter("@MYFLG", tableA.Rows[i]["my_flg"].ToString()));
                        strInsert_SQLString = strInsert_SQLString + ", @FILENAME";
                        insertParameters.Add(new SqlCeParameter("@FILENAME", tableA.Rows[i]["filename"].ToString()));
                        
                        strInsert_SQLString = strInsert_SQLString + ", @CREATED";
                        // created and modified are passed as text from ToString, so the engine has
                        // to convert them back to its date type.
                        insertParameters.Add(new SqlCeParameter("@CREATED", tableA.Rows[i]["created"].ToString()));
                        strInsert_SQLString = strInsert_SQLString + ", @MODIFIED";
                        insertParameters.Add(new SqlCeParameter("@MODIFIED", tableA.Rows[i]["modified"].ToString()));

                        // The second pass must apply the same test in the same order so that each
                        // value lines up with its column. Parameters are named by row index, so
                        // skipping row 1 gives @K0 and @K2.
                        for (int k = 0; k < intrecode; k++)
                        {
                            komokuStr = "K" + tableB.Rows[k]["type_id"].ToString();
                            if (IsKomokuExistGridtbl(kyokaID, komokuStr))
                            {
                                // The index k, not the type id, names the parameter; it only has
                                // to be unique within this statement.
                                strInsert_SQLString = strInsert_SQLString + ", @K" + k.ToString();
                                insertParameters.Add(new SqlCeParameter("@K" + k.ToString(), tableB.Rows[k]["value"].ToString()));
                            }
                        }

                        strInsert_SQLString = strInsert_SQLString + ")";

                        

                        // The insert runs on a new connection to the subject repository, not on
                        // the TEMP connection that holds tran.
                        using (SqlCeConnection cnn3 = new SqlCeConnection(cnnString))
                        {
                            try
                            {
                                cnn3.Open();
                                SqlCeCommand cmd3 = new SqlCeCommand(strInsert_SQLString, cnn3);
                                //クエリのパラメータのセット
                                foreach (SqlCeParameter parameter in insertParameters)
                                {
                                    cmd3.Parameters.Add(parameter);
                                }
                                cmd3.ExecuteNonQuery();

                            }
                            catch (SqlCeException erT2)
                            {
                                MessageBox.Show(erT2.Message);
                                // Returning here leaves tran uncommitted; the using block disposes
                                // its connection.
                                return -1;
                            }
                            finally
                            {
                                if (cnn3 != null)
                                {
                                    cnn3.Close();
                                }
                            }
                        }

                        // After the insert, the question's uppdate is set to NULL in the subject
                        // repository.
                        using (SqlCeConnection cnn2 = new SqlCeConnection(cnnString))
                        {
                            try
                            {
                                cnn2.Open();
                                //Update　処理 　１：question　：uppdate削除
                                string strWrite = "UPDATE questions SET uppdate = Null WHERE id = @ID";

                                SqlCeCommand cmd2 = new SqlCeCommand(strWrite, cnn2);
                                cmd2.Parameters.Add(new SqlCeParameter("@ID", strQuestionID));
                                cmd2.ExecuteNonQuery();

                            }
                            catch (SqlCeException erT3)
                            {
                                MessageBox.Show(erT3.Message);
                                return -1;
                            }
                            finally
                            {
                                if (cnn2 != null)
                                {
                                    cnn2.Close();
                                }
                            }
                        }

                        // Commits the transaction on the TEMP connection, the one the property
                        // read used.
                        tran.Commit();
                    }
                    catch (SqlCeException er)
                    {
                        // Reports a failure of the TEMP read or the commit and returns -1; the
                        // subject database writes above are already done.
                        tran.Rollback();
                        MessageBox.Show(er.Message);
                        return -1;
                    }
                    finally
                    {
                        if (cnn != null)
                        {
                            cnn.Close();
                        }
                    }
                }
                
            }
            // Only reached when every step succeeded, so the result is 0.
            return intReturn;

        }

        public static DataTable GetDataSetGrid(string kyokaID, string mondaiID)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("Grids");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    string SQLString = @"SELECT * FROM GridTbl ";

                    // GridTbl row of one question from the subject repository; null after a
                    // database error.
                    SQLString = SQLString + " WHERE id = @ID";

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.SelectCommand.Parameters.Add(new SqlCeParameter("@ID", mondaiID));
                    adapterA.Fill(ds, "Grid");
                    tableA = ds.Tables["Grid"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                    return null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;
        }

        
        
        /// <summary>
        /// 項目の存在を調べる
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="komokuMei">項目名</param>
        /// <returns>true:該当項目あり</returns>
        public static bool IsKomokuExistGridtbl(string kyokaID, string komokuMei)
        {
            // Stays false when the table can't be read or no column matches.
            bool boolReturn = false;
            DataSet ds = new DataSet("gridtbls");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            string cnnString = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Fills every GridTbl row just to learn the column names; the columns, not the
                    // rows, decide the result.
                    string SQLString = @"Select * FROM GridTbl ";
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "gridtbl");
                    tableA = ds.Tables["gridtbl"];
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                    boolReturn = false;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            // A failed fill leaves tableA null, and the result stays false.
            if (tableA != null)
            {
                foreach (DataColumn column in    tableA.Columns)
                {
                    // Exact, case-sensitive comparison with each column name, such as "K1006".
                    if (komokuMei == column.ColumnName)
                    {
                        boolReturn = true;
                    }
                }
            }
            return boolReturn;
        }

        /// <summary>
        /// 問題フォルダの取得
        /// </summary>
        /// <param name="mondaiID">問題ID</param>
        /// <returns>フォルダ名</returns>
        public static string GetSaveFolder(string mondaiID)
        {
            string retFolderName;
            // Derives a content folder name from the text of a question id.
            int intLength = mondaiID.Length;
            // More than six characters: "20" + the first two characters + "\" + the next two +
            // "000".
            if (intLength > 6)
            {
                // Example: "1502034" gives "2015\02000". Fewer than four characters can't reach
                // this branch.
                retFolderName = "20" + mondaiID.Substring(0,2)
                    + "\\" + mondaiID.Substring(2, 2) + "000";
            }
            else
            {
                // Six or fewer characters. If the character at index 1 is "0", only the character
                // at index 2 is used: "102001" gives "2000". Otherwise characters 1–2 are used:
                // "119001" gives "19000". Ids shorter than three characters throw
                // ArgumentOutOfRangeException.
                if (mondaiID.Substring(1, 1) == "0")
                {
                    retFolderName = mondaiID.Substring(2, 1) + "000";
                }
                else
                {
                    retFolderName = mondaiID.Substring(1, 2) + "000";
                }
            }



            return retFolderName;

        }

        /// <summary>
        /// ローカルパスを返す
        /// </summary>
        /// <param name="kyokaID"></param>
        /// <returns></returns>
        public static string GetPathName(string kyokaID, string id)
        {
            object objReturn;
            string strrReturn = "";
            string cnnString = GetConnectString();

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // id picks one of the same five columns SetPathName writes.
                    string SQLString = "Select ";
                    switch (id)
                    {
                        case "question":
                            SQLString = SQLString + "question_path";
                            break;
                        case "my_question":
                            SQLString = SQLString + "my_question_path";
                            break;
                        case "print":
                            SQLString = SQLString + "print_path";
                            break;
                        case "my_print":
                            SQLString = SQLString + "my_print_path";
                            break;
                        case "image":
                            SQLString = SQLString + "image_path";
                            break;
                    }
                    // Any other id leaves "Select  From repositories ...", which fails and,
                    // through the bare catch below, returns null.
                    SQLString = SQLString + " From repositories Where code = @KYOKA";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);


                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@KYOKA", kyokaID));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }

                    objReturn = cmd.ExecuteScalar();
                    // A code with no repository row makes ExecuteScalar return null, which the
                    // cast passes through as null.
                    if (objReturn == DBNull.Value)
                    {
                        strrReturn = null;
                    }
                    else
                    {
                        strrReturn = (string)objReturn;
                    }
                }
                catch
                {
                    // Any exception, not only a database error, returns null with no message.
                    return null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            // Expands {root} to the current root, reversing the substitution done in SetPathName.
            if (!string.IsNullOrEmpty(strrReturn))
            {
                var sysavelRoot = GetSysavelRoot();
                strrReturn = strrReturn.Replace("{root}", sysavelRoot);
            }
            return strrReturn;
        }

        /// <summary>
        /// ローカルパスを返す
        /// </summary>
        /// <param name="kyokaID"></param>
        /// <returns></returns>
        public static string GetPathNameOld(string kyokaID, string id)
        {
            object objReturn;
            string strrReturn = "";
            // Reads the configuration database under the older root.
            string cnnString = GetConnectStringOld();

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    string SQLString = "Select ";
                    switch (id)
                    {
                        case "question":
                            SQLString = SQLString + "question_path";
                            break;
                        case "my_question":
                            SQLString = SQLString + "my_question_path";
                            break;
                        case "print":
                            SQLString = SQLString + "print_path";
                            break;
                        case "my_print":
                            SQLString = SQLString + "my_print_path";
                            break;
                        case "image":
                            SQLString = SQLString + "image_path";
                            break;
                    }
                    SQLString = SQLString + " From repositories Where code = @KYOKA";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);


                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@KYOKA", kyokaID));

                    //クエリのパラメータのセット
                    foreach (SqlCeParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }

                    objReturn = cmd.ExecuteScalar();
                    if (objReturn == DBNull.Value)
                    {
                        strrReturn = null;
                    }
                    else
                    {
                        strrReturn = (string)objReturn;
                    }
                }
                catch
                {
                    return null;
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            if (!string.IsNullOrEmpty(strrReturn))
            {
                // Expands with the old root, to match the configuration file this method read.
                var sysavelRoot = GetSysavelRootOld();
                strrReturn = strrReturn.Replace("{root}", sysavelRoot);
            }
            return strrReturn;
        } 

        /// <summary>
        /// CD-Rォドライブ名を返す
        /// </summary>
        /// <returns>ドライブ名</returns>
        public static string GetDrive()
        {
            // Stays null when no drive reports CDRom.
            string retDrive = null;
            string[] drives = System.Environment.GetLogicalDrives();
        
            foreach (string drive in drives)
            {
                // The first character of a root such as "E:\" is the drive letter; DriveInfo
                // accepts a bare letter.
                DriveInfo di = new DriveInfo(drive.Substring(0,1));
                if (di.DriveType == DriveType.CDRom)
                {
                    // Later CD-ROM drives overwrite earlier ones, so with two drives the one
                    // listed last wins. The letter is returned without a colon, for example "E".
                    retDrive = drive.Substring(0,1);
                }
           }
            return retDrive;
        }

        /// <summary>
        /// 属性データのインストール判定
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="mondaiID">問題ID</param>
        /// <param name="typeID">属性ID</param>
        /// <returns>true:インストール済　false;未インストール</returns>
        public static bool IsInstalProperty(string kyokaID, string mondaiID, string typeID)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            string strrReturn = "";


            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Looks for one property value by question id and type id together.
                    string SQLString = "SELECT id FROM property_values Where question_id = @QID";
                    SQLString = SQLString + " AND type_id = @TYPEID";
                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@QID", mondaiID));
                    cmd.Parameters.Add(new SqlCeParameter("@TYPEID", typeID));

                    var objReturn = cmd.ExecuteScalar();
                    if (objReturn == null || objReturn == DBNull.Value)
                    {
                        strrReturn = "";
                    }
                    else
                    {
                        strrReturn = objReturn.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            // Any non-empty id text means the value exists; a database error gives false.
            if (strrReturn == "")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// インストールモード判定
        /// </summary>
        /// <param name="kyokaID"></param>
        /// <param name="mondaiID">問題ID</param>
        /// <returns>true:インストール済　false;未インストール</returns>
        public static bool IsInstalGridTbl(string kyokaID, string mondaiID)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            string strrReturn = "";


            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Tests whether the question has a GridTbl row with a non-empty title.
                    string SQLString = "SELECT title FROM GridTbl Where id = @ID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@ID", mondaiID));

                    var objReturn = cmd.ExecuteScalar();
                    if (objReturn == null || objReturn == DBNull.Value)
                    {
                        strrReturn = "";
                    }
                    else
                    {
                        strrReturn = objReturn.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            if (strrReturn == "")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 分類インストールモード判定
        /// </summary>
        /// <param name="kyokaID"></param>
        /// <param name="keyID">分類キー</param>
        /// <returns>true:インストール済　false;未インストール</returns>
        public static bool IsInstalSeries(string kyokaID, string keyID)
        {

            string cnnString = GetConnectStringKyoka(kyokaID);

            string strrReturn = "";


            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Checks only that a series row with this key exists and has a non-empty name;
                    // the instal flag is read by IsInstalSeries2.
                    string SQLString = "SELECT name FROM Series Where keyid = @KEYID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@KEYID", keyID));

                    var objReturn = cmd.ExecuteScalar();
                    if (objReturn == null || objReturn == DBNull.Value)
                    {
                        strrReturn = "";
                    }
                    else
                    {
                        strrReturn = objReturn.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            if (strrReturn == "")
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// 分類インストールモード判定
        /// </summary>
        /// <param name="kyokaID"></param>
        /// <param name="keyID">分類キー</param>
        /// <returns>true:インストール済　false;未インストール</returns>
        public static bool IsInstalSeries2(string kyokaID, string keyID)
        {

            string cnnString = GetConnectStringKyoka(kyokaID);

            int intReturn  = 0;


            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Reads the instal flag set by SetSeriesBunrui or SetSeriesKey.
                    string SQLString = "SELECT instal FROM Series Where keyid = @KEYID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@KEYID", keyID));

                    var objReturn = cmd.ExecuteScalar();
                    if (objReturn == null  || objReturn == DBNull.Value)
                    {
                        intReturn  = 0;
                    }
                    else
                    {
                        // The cast needs instal stored as a 32-bit int.
                        intReturn  = (int)objReturn;
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            // Any non-zero value means installed; a missing row, a NULL or an error give false.
            if (intReturn == 0 )
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 難易サンプル名のデータベース書き込み
        /// </summary>
        /// <param name="kyokaID">教科コード</param>
        /// <returns>なし</returns>
        public static void SetNanidoUpdate(string kyokaID)
        {
            string cnnString = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {

                    cnn.Open();
                    // Replaces the choice list of property type 1022 with four fixed options
                    // separated by '|'.
                    string strSQL = "UPDATE Property_types SET input_option = '基本|標準|応用|発展' Where id = 1022";

                    SqlCeCommand cmd = new SqlCeCommand(strSQL, cnn);

                    cmd.ExecuteNonQuery();

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    //クローズ
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
        }
        /// <summary>
        /// 中・小学2009分類の更新システム
        /// </summary>
        /// <param name="kyokaID">教科コード</param>
        /// <returns>なし</returns>
        public static void SetJyufukuUpdate(string strKyokaFolder, string rootPath, string kyokaID, string instID, string addID)
        {
            //統合判定
            if (addID == "CPMg")
            {
                // With addID "CPMg", the already installed series instID chooses the check; only
                // CPAD and CPAV are handled, and other values do nothing.
                if (instID == "CPAD")
                {
                    //中学理科確認
                    UpdateCPADMg(strKyokaFolder, rootPath, kyokaID);

                }
                else if (instID == "CPAV")
                {
                    //中学体育確認
                    UpdateCPAVMg(strKyokaFolder, rootPath, kyokaID);
                }

            }
            else
            {
                // Otherwise addID itself chooses the check; values other than CPAD or CPAV do
                // nothing.
                if (addID == "CPAD")
                {
                    //小学理科確認
                    UpdateCPMgAD(strKyokaFolder, rootPath, kyokaID);
                }
                else if (addID == "CPAV")
                {
                    //小学体育確認
                    UpdateCPMgAV(strKyokaFolder, rootPath, kyokaID);

                }
            }
        }

        public static void UpdateCPADMg(string strKyokaFolder, string rootPath, string kyokaID)
        {
            // CopyCPAD runs when GridTbl has a row with an id in 119000–119224 and K1006 "CPMg",
            // or, if there is none, one tagged "CPAD". A database error in IsBadData reads as
            // false and skips the copy.
            if (IsBadData(kyokaID, "CPMg", 119000, 119224))
            {
                CopyCPAD(strKyokaFolder,rootPath, kyokaID);   
            }
            else if (IsBadData(kyokaID, "CPAD", 119000, 119224))
            {
                CopyCPAD(strKyokaFolder,rootPath, kyokaID);
            }

        }
        public static void UpdateCPAVMg(string strKyokaFolder, string rootPath, string kyokaID)
        {
            // CopyCPAV runs only when rows in 121001–121088 are tagged "CPMg".
            if (IsBadData(kyokaID, "CPMg", 121001, 121088))
            {
                CopyCPAV(strKyokaFolder, rootPath, kyokaID);
            }

        }
        public static void UpdateCPMgAD(string strKyokaFolder, string rootPath, string kyokaID)
        {
            // Two independent checks: this one may run CopyCPMg19000.
            if (IsBadData(kyokaID, "CPAD", 119000, 119224))
            {
                CopyCPMg19000(strKyokaFolder, rootPath, kyokaID);
            }

            // This second check runs whatever happened above and may run CopyCPAV, so one call can
            // perform both copies.
            if (IsBadData(kyokaID, "CPAV", 121000, 121087))
            {
                CopyCPAV(strKyokaFolder, rootPath, kyokaID);
            }
            else if (IsBadData(kyokaID, "CPMg", 121000, 121087))
            {
                CopyCPAV(strKyokaFolder, rootPath, kyokaID);
            }

        }
        public static void UpdateCPMgAV(string strKyokaFolder, string rootPath, string kyokaID)
        {

            // CopyCPMg51000 runs only when rows in 121001–121088 are tagged "CPAV".
            if (IsBadData(kyokaID, "CPAV", 121001, 121088))
            {
                CopyCPMg51000(strKyokaFolder, rootPath, kyokaID);
            }
        }
        /// <summary>
        /// 小学保健２０１２年度のコピー
        /// </summary>
        /// <param name="strKyokaFolder">教科フォルダ</param>
        /// <param name="rootPath">実行フォルダ</param>
        /// <param name="kyokaID">教科コード</param>
        /// <returns>なし</returns>
        public static void CopyCPAD(string strKyokaFolder, string rootPath, string kyokaID)
        {
            // rootPath is joined without a separator, so it must end with a backslash.
            string dbPath = rootPath + @"MNT\CPAD\";
            string mntPath = dbPath + @"49000";
            // Destination content folder: the subject folder, then kyokaID plus a fixed suffix,
            // then 49000.
            string localPath = strKyokaFolder + "\\" + kyokaID + @"_問題" + "\\49000";

            string sysavelRoot = GetSysavelRoot();

            // The repository file from the install source replaces the TEMP repository.
            string fromFile = rootPath + @"MNT\CPAD\Repository.sdf";
            string toFile = sysavelRoot + @"\KeirinkanHSR4\TEMP\Repository.sdf";
            // A failed copy has already shown its message; nothing in the subject database has
            // changed at this point.
            if (!CopyAFile(fromFile, toFile))
            {
                return;
            }

            // From here on the Get*Mnt readers open dbPath + "Repository.sdf", which is the TEMP
            // copy.
            dbPath = sysavelRoot + @"\KeirinkanHSR4\TEMP\";

            // Data is added only when no GridTbl row in 149001–149225 is tagged CPAD yet;
            // otherwise the method ends with no change.
            if (!IsBadData(kyokaID, "CPAD", 149001, 149225))
            {
                //インストールされていない場合は、移転する
                DataTable dtbl = GetMondaiTableMnt(dbPath);
                if (dtbl != null)
                {
                    // Rows are appended as new; no delete runs before them in this path.
                    AddInstallMondai2(kyokaID, dtbl);
                }

                // Property values and GridTbl rows follow the question rows, each written through
                // its own adapter and connection.
                DataTable dtblp = GetPropertyTableMnt(dbPath);
                if (dtblp != null)
                {
                    AddInstallPropaty2(kyokaID, dtblp);
                }
                DataTable dtblg = GetGridTableMnt(dbPath);
                if (dtblg != null)
                {
                    AddInstallGrid2(kyokaID, dtblg);
                }
                // Content files are copied with overwrite after the database rows.
                CopyDirectory(mntPath + @"\", localPath + @"\", true);
            }

        }

        /// <summary>
        /// 小学体育２０１１年度のコピー
        /// </summary>
        /// <param name="strKyokaFolder">教科フォルダ</param>
        /// <param name="rootPath">実行フォルダ</param>
        /// <param name="kyokaID">教科コード</param>
        /// <returns>なし</returns>
        public static void CopyCPAV(string strKyokaFolder, string rootPath, string kyokaID)
        {
            // Same layout as CopyCPAD, using the CPAV source folder and the 21000 content folder.
            string dbPath = rootPath + @"MNT\CPAV\";
            string mntPath = dbPath + @"21000";
            string localPath = strKyokaFolder + "\\" + kyokaID + @"_問題" + "\\21000";

            string sysavelRoot = GetSysavelRoot();

            string fromFile = rootPath + @"MNT\CPAV\Repository.sdf";
            string toFile = sysavelRoot + @"\KeirinkanHSR4\TEMP\Repository.sdf";
            // The TEMP repository is overwritten again, so it now holds the CPAV data.
            if (!CopyAFile(fromFile, toFile))
            {
                return;
            }


            dbPath = sysavelRoot + @"\KeirinkanHSR4\TEMP\";

            // Runs only when rows in 121100–121200 tagged CPAV already exist; the whole TEMP
            // content is then reinstalled.
            if (IsBadData(kyokaID, "CPAV", 121100, 121200))
            {
                //問題は削除が必要
                DataTable dtbl = GetMondaiTableMnt(dbPath);
                // Questions already present are deleted first and then re-added from TEMP.
                if (dtbl != null)
                {
                    //Delete
                    DeleteMondai2(kyokaID, dtbl);
                    //ADD
                    AddInstallMondai2(kyokaID, dtbl);
                }

                DataTable dtblp = GetPropertyTableMnt(dbPath);
                if (dtblp != null)
                {
                    // Properties and grid rows are appended without their own delete;
                    // DeleteMondai2 already removed those rows for every id it found in questions.
                    AddInstallPropaty2(kyokaID, dtblp);
                }
                DataTable dtblg = GetGridTableMnt(dbPath);
                if (dtblg != null)
                {
                    AddInstallGrid2(kyokaID, dtblg);
                }
                // Copies the 21000 content folder with overwrite.
                CopyDirectory(mntPath + @"\", localPath + @"\", true);
            }
        }


        /// <summary>
        /// 51000以降のコピー
        /// </summary>
        /// <param name="strKyokaFolder">教科フォルダ</param>
        /// <param name="rootPath">実行フォルダ</param>
        /// <param name="kyokaID">教科コード</param>
        /// <returns>なし</returns>
        public static void CopyCPMg51000(string strKyokaFolder, string rootPath, string kyokaID)
        {

            // Source layout for the CPMg install data, folder 51000.
            string dbPath = rootPath + @"MNT\CPMg\";
            string mntPath = dbPath + @"51000";
            string localPath = strKyokaFolder + "\\" + kyokaID + @"_問題" + "\\51000";

            string sysavelRoot = GetSysavelRoot();
                     
            string fromFile = rootPath + @"MNT\CPMg\Repository.sdf";
            string toFile = sysavelRoot + @"\KeirinkanHSR4\TEMP\Repository.sdf";
            if (!CopyAFile(fromFile, toFile))
            {
                return;
            }

            dbPath = sysavelRoot + @"\KeirinkanHSR4\TEMP\";


            //問題は削除が必要
            DataTable dtbl = GetMondaiTableMnt2(dbPath, 151001, 151088);
            // Runs with no guard: reads only ids 151001–151088 from TEMP for all three tables,
            // deletes the installed ones, then re-adds every row read.
            if (dtbl != null)
            {
                //削除
                DeleteMondai2(kyokaID, dtbl);
                //ADD
                AddInstallMondai2(kyokaID, dtbl);
            }

            // The same id range limits the property rows.
            DataTable dtblp = GetPropertyTableMnt2(dbPath, 151001, 151088);
            if (dtblp != null)
            {
                AddInstallPropaty2(kyokaID, dtblp);
            }
            DataTable dtblg = GetGridTableMnt2(dbPath, 151001, 151088);
            if (dtblg != null)
            {
                AddInstallGrid2(kyokaID, dtblg);
            }
            // Copies the 51000 content folder with overwrite.
            CopyDirectory(mntPath + @"\", localPath + @"\", true);
        }
        /// <summary>
        /// Same steps as CopyCPMg51000, for ids 119001–119224 and content folder 19000.
        /// </summary>
        public static void CopyCPMg19000(string strKyokaFolder, string rootPath, string kyokaID)
        {

            string dbPath = rootPath + @"MNT\CPMg\";
            string mntPath = dbPath + @"19000";
            string localPath = strKyokaFolder + "\\" + kyokaID + @"_問題" + "\\19000";

            string sysavelRoot = GetSysavelRoot();

            string fromFile = rootPath + @"MNT\CPMg\Repository.sdf";
            string toFile = sysavelRoot + @"\KeirinkanHSR4\TEMP\Repository.sdf";
            if (!CopyAFile(fromFile, toFile))
            {
                return;
            }

            dbPath = sysavelRoot + @"\KeirinkanHSR4\TEMP\";


            //問題は削除が必要
            DataTable dtbl = GetMondaiTableMnt2(dbPath, 119001,119224);
            // Delete then re-add, as in CopyCPMg51000.
            if (dtbl != null)
            {
                //削除
                DeleteMondai2(kyokaID, dtbl);
                //ADD
                AddInstallMondai2(kyokaID, dtbl);
            }

            DataTable dtblp = GetPropertyTableMnt2(dbPath, 119001, 119224);
            if (dtblp != null)
            {
                AddInstallPropaty2(kyokaID, dtblp);
            }
            DataTable dtblg = GetGridTableMnt2(dbPath, 119001, 119224);
            if (dtblg != null)
            {
                AddInstallGrid2(kyokaID, dtblg);
            }
            CopyDirectory(mntPath + @"\", localPath + @"\", true);
        }

        /// <summary>
        /// 不良データの判別
        /// </summary>
        /// <param name="kyokaID">教科コード</param>
        /// <param name="seriID2">シリーズID</param>
        /// <param name="startID">開始</param>
        /// <param name="endID">終了</param>
        /// <returns>true:該当データあり</returns>
        public static bool IsBadData(string kyokaID, string seriID2, int startID, int endID)
        {
            string retStyle = "";
            string cnnString = GetConnectStringKyoka(kyokaID);
            int intReturn = 0;

            // Builds text such as "Between 119000 AND 119224" from ints, so only digits enter the
            // SQL.
            retStyle = "Between " + startID.ToString() + " AND " + endID.ToString();


            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    object objReturn;
                    // Counts GridTbl rows in the id range whose K1006 column equals seriID2; the
                    // series value is a parameter.
                    string SQLString = "SELECT count(*) FROM GridTbl Where id " + retStyle + " AND K1006 = @SERIES";


                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@SERIES", seriID2));

                    objReturn = cmd.ExecuteScalar();
                    // COUNT(*) always returns a row; this branch is a fallback.
                    if (objReturn == DBNull.Value || objReturn == null)
                    {
                        intReturn = 0;
                    }
                    else
                    {
                        intReturn = (int)objReturn;
                    }
                }
                catch (SqlCeException erT)
                {
                    MessageBox.Show(erT.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }

            // Any count above zero gives true; after a database error the count stays 0 and the
            // result is false.
            if (intReturn == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

      
        /// <summary>
        /// 元のデータを削除 (２０１３年保健用)
        /// </summary>
        /// <param name="kyokaID">教科ID</param>
        /// <param name="seriseID">シリーズID(CPAD or CPMg)</param>
        /// <returns>なし</returns>
        public static void SetJyufukuDelete(string kyokaID, string seriseID)
        {
            string minMondaiID = "";
            string maxMondaiID = "";
            // CPAD maps to 119000–119224 and CPMg to 121000–121087.
            if (seriseID == "CPAD")
            {
                minMondaiID = "119000";
                maxMondaiID = "119224";
            }
            else if (seriseID == "CPMg")
            {
                // Any other series leaves both bounds empty, so the SQL reads "BETWEEN  AND" and
                // fails, and the failure is reported.
                minMondaiID = "121000";
                maxMondaiID = "121087";
            }

            // All deletes run in the subject repository.
            string cnnString = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                
                    cnn.Open();

                        // Order matters: the questions and property_values deletes find their ids
                        // through a subquery on GridTbl, so the GridTbl rows must be deleted last
                        // or those subqueries would match nothing.
                        string SQLString = @"DELETE FROM questions WHERE id IN (SELECT id FROM GridTbl WHERE (id BETWEEN " + minMondaiID;
                        SQLString = SQLString + " AND " + maxMondaiID + @") AND (K1006 = @SERIES))";
                       
                        SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                        cmd.Parameters.Add(new SqlCeParameter("@SERIES", seriseID));
                        cmd.ExecuteNonQuery();


                        // The same GridTbl subquery selects the property rows to remove.
                        SQLString = @"DELETE FROM property_values WHERE question_id IN (SELECT id FROM GridTbl WHERE (id BETWEEN " + minMondaiID;
                        SQLString = SQLString + " AND " + maxMondaiID + @") AND (K1006 = @SERIES))";

                        cmd = new SqlCeCommand(SQLString, cnn);
                        cmd.Parameters.Add(new SqlCeParameter("@SERIES", seriseID));
                        cmd.ExecuteNonQuery();
                    
                        // GridTbl rows go last, once nothing else depends on them.
                        SQLString = @"DELETE FROM GridTbl WHERE (id Between " + minMondaiID;
                        SQLString = SQLString + " AND " + maxMondaiID + @") AND (K1006 = @SERIES)";
                       
                        cmd = new SqlCeCommand(SQLString, cnn);
                        cmd.Parameters.Add(new SqlCeParameter("@SERIES", seriseID));
                        cmd.ExecuteNonQuery();

                    

                    // Shifts print_list question ids in the deleted range up by 30001.
                    // 119000–119224 becomes 149001–149225, the range CopyCPAD checks;
                    // 121000–121087 becomes 151001–151088, the range CopyCPMg51000 loads.
                    UpdatePrintList(cnnString, minMondaiID, maxMondaiID, 30001);
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            
        }


        /// <summary>
        /// Reads all of print_list into memory, then issues one UPDATE per in-range row that adds
        /// addid to its question_id.
        /// </summary>
        private static void UpdatePrintList(string cnnString, string stratID, string endID, int addid)
        {
            //print list対応
            //stratID以上らendID以下
            int intStratID = 0;
            int intEndID = 0;
            int intGetID = 0;
            int intSetID = 0;
            DataSet ds = new DataSet("Printlist");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;


            // The bounds arrive as text; an empty or non-numeric bound throws FormatException
            // here, before any connection opens.
            intStratID = int.Parse(stratID);
            intEndID = int.Parse(endID);


            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // The whole table is read, and the range test happens in code.
                    string SQLString = @"Select * FROM print_list ";

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Printl");
                    tableA = ds.Tables["Printl"];
                    // An empty table skips the loop.
                    if (tableA != null && tableA.Rows.Count > 0)
                    {
                        //Update処理
                        foreach (DataRow row in tableA.Rows)
                        {
                            // question_id text is parsed as an int; a non-numeric or NULL value
                            // throws FormatException, which the SqlCeException handler does not
                            // catch.
                            intGetID = int.Parse(row["question_id"].ToString());
                            if (intGetID >= intStratID && intGetID <= intEndID)
                            {
                                // Inclusive range: with 119000–119224 and addid 30001, 119005
                                // becomes 149006.
                                intSetID = intGetID + addid;
                                // The UPDATE matches by the old value, so the first statement
                                // moves every row that shares that question_id; later rows with
                                // the same old id then update nothing.
                                string sqlString = @"update print_list set question_id = " + intSetID.ToString();
                                sqlString = sqlString + @" WHERE (question_id= " + intGetID.ToString() + ")";
                                SqlCeCommand cmd = new SqlCeCommand(sqlString, cnn);
                                cmd.ExecuteNonQuery();
                            }

                        }
                    }

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
        }

        private static void DeleteMondai2(string strKyokaID, DataTable dtbl1)
        {
            string cnnString;
            int intStartID = 0;
            string strQuestionID;

            // Deletes run in the subject repository, while the ids come from the passed table,
            // usually the TEMP questions.
            cnnString = GetConnectStringKyoka(strKyokaID);
            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Row count of the passed table.
                    intStartID = dtbl1.Rows.Count;
                    for (int i = 0; i < intStartID; i++)
                    {
                        strQuestionID = dtbl1.Rows[i]["id"].ToString();

                        // Only ids that already have a questions row are deleted; IsInstalMondai
                        // opens its own connection for each id.
                        if (IsInstalMondai(strKyokaID, strQuestionID))
                        {
                            //Delete
                            string SQLString = @"Delete from questions Where id =" +strQuestionID ;

                            // The question, its GridTbl row and its property values are deleted as
                            // three statements with no transaction. The id is placed in the SQL
                            // text unquoted, so it must be numeric.
                            SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                            cmd.ExecuteNonQuery();

                            SQLString = @"Delete from GridTbl Where id =" + strQuestionID;
                            SqlCeCommand cmd2 = new SqlCeCommand(SQLString, cnn);
                            cmd2.ExecuteNonQuery();

                            SQLString = @"Delete from property_values Where question_id =" + strQuestionID;
                            SqlCeCommand cmd3 = new SqlCeCommand(SQLString, cnn);
                            cmd3.ExecuteNonQuery();
                        }
                    }

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }


        }

        /// <summary>
        /// マイデータの取得
        /// </summary>
        /// <param name="strConn">接続文字列</param>
        /// <param name="sw">0:通常セット 1：マイデータ</param>
        /// <returns>DarasetGrid</returns>
        public static DataTable GetGridTableMydata(string strConn, int sw)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            using (SqlCeConnection cnn = new SqlCeConnection(strConn))
            {
                try
                {
                    cnn.Open();
                    string SQLString;
                    // sw 0 keeps ids outside 200000–299999, any other sw keeps ids inside; the two
                    // calls split the table between them.
                    if (sw == 0)
                    {
                        SQLString = "SELECT * FROM GridTbl WHERE (id < 200000 OR id > 299999)";
                    }
                    else
                    {
                        SQLString = "SELECT * FROM GridTbl WHERE (id between 200000 AND 299999)";
                    }

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        /// <summary>
        /// マイデータの取得
        /// </summary>
        /// <param name="strConn">strConn</param>
        /// <param name="sw">0:通常セット 1：マイデータ</param>
        /// <returns>DarasetGrid</returns>
        public static DataTable GetMondaiMydata(string strConn, int sw)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;


            using (SqlCeConnection cnn = new SqlCeConnection(strConn))
            {
                try
                {

                    cnn.Open();
                    string SQLString;
                    // Same split on questions.id.
                    if (sw == 0)
                    {
                        SQLString = "SELECT * FROM questions WHERE (id < 200000 OR id > 299999)";
                    }
                    else
                    {
                        SQLString = "SELECT * FROM questions WHERE (id between 200000 AND 299999)";
                    }


                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        /// <summary>
        /// マイデータの取得
        /// </summary>
        /// <param name="strConn">Connect</param>
        /// <param name="sw">0:通常セット 1：マイデータ</param>
        /// <returns>DarasetGrid</returns>
        public static DataTable GetPropertyMydata(string strConn, int sw)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            using (SqlCeConnection cnn = new SqlCeConnection(strConn))
            {
                try
                {
                    cnn.Open();
                    string SQLString;
                    // Same split, applied to question_id.
                    if (sw == 0)
                    {
                        SQLString = "SELECT * FROM property_values WHERE (question_id < 200000 OR question_id > 299999)";
                    }
                    else
                    {
                        SQLString = "SELECT * FROM property_values WHERE (question_id between 200000 AND 299999)";
                    }
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }


        /// <summary>
        /// マイデータの取得（Print)
        /// </summary>
        /// <param name="strConn">DBパス</param>
        /// <param name="sw">0:通常セット 1：マイデータ</param>
        /// <returns>DarasetGrid</returns>
        public static DataTable GetPrintsMydata(string strConn, int sw)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            using (SqlCeConnection cnn = new SqlCeConnection(strConn))
            {
                try
                {
                    cnn.Open();
                    string SQLString;
                    // Same split on prints.id.
                    if (sw == 0)
                    {
                        SQLString = "SELECT * FROM prints WHERE (id < 200000 OR id > 299999)";
                    }
                    else
                    {
                        SQLString = "SELECT * FROM prints WHERE (id between 200000 AND 299999)";
                    }

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        /// <summary>
        /// マイデータの取得が（Print)
        /// </summary>
        /// <param name="strConn">DBパス</param>
        /// <param name="sw">0:通常セット 1：マイデータ</param>
        /// <returns>DarasetGrid</returns>
        public static DataTable GetPrintListMydata(string strConn, int sw)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            using (SqlCeConnection cnn = new SqlCeConnection(strConn))
            {
                try
                {
                    cnn.Open();
                    string SQLString;
                    // Same split, applied to print_id.
                    if (sw == 0)
                    {
                        SQLString = "SELECT * FROM print_list WHERE (print_id < 200000 OR print_id > 299999)";
                    }
                    else
                    {
                        SQLString = "SELECT * FROM print_list WHERE (print_id between 200000 AND 299999)";
                    }


                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }




        private static void AddInstallMondai2(string strKyokaID, DataTable dtbl1)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            int intCnt = 0;

            string cnnString = GetConnectStringKyoka(strKyokaID);

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    //初期化
                    cnn.Open();
                    // Loads the whole questions table so the command builder can derive an INSERT
                    // from its schema; rows added to this table become inserts on Update.
                    string SQLString = "SELECT * FROM questions";
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    // The builder attaches itself to the adapter and supplies the insert command
                    // used by Update.
                    SqlCeCommandBuilder cb = new SqlCeCommandBuilder(adapterA);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                    intCnt = dtbl1.Rows.Count;
                    for (int i = 0; i < intCnt; i++)
                    {
                        DataRow drowB = tableA.NewRow();

                        // ItemArray copies by column position, so the source and target questions
                        // tables must have the same column count and order.
                        drowB.ItemArray = dtbl1.Rows[i].ItemArray;

                        string mydataID = dtbl1.Rows[i]["id"].ToString();

                        // Added rows are marked Added, which is what makes Update send them.
                        tableA.Rows.Add(drowB);

                    }
                    try
                    {
                        SqlCeCommandBuilder cb1 = new SqlCeCommandBuilder(adapterA);
                        // Update sends only the added rows. On a failure the message is shown, and
                        // rows already inserted stay in the database.
                        adapterA.Update(ds, "Text");
                        tableA.AcceptChanges();

                    }
                    catch (SqlCeException erB)
                    {
                        // Failures inside Update are reported here, and the method still returns
                        // normally.
                        MessageBox.Show(erB.Message);
                    }

                }
                catch (SqlCeException erA)
                {
                    MessageBox.Show(erA.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }

        }

        private static void AddInstallPropaty2(string strKyokaID, DataTable dtbl1)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            int intCnt = 0;

            string cnnString = GetConnectStringKyoka(strKyokaID);

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Same append pattern for property_values; the columns must match by position
                    // as well.
                    string SQLString = "SELECT * FROM property_values";
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    SqlCeCommandBuilder cb = new SqlCeCommandBuilder(adapterA);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                    intCnt = dtbl1.Rows.Count;
                    for (int i = 0; i < intCnt; i++)
                    {
                        DataRow drowB = tableA.NewRow();

                        drowB.ItemArray = dtbl1.Rows[i].ItemArray;

                        string mydataID = dtbl1.Rows[i]["question_id"].ToString();
                        string intValue = dtbl1.Rows[i]["type_id"].ToString();

                        tableA.Rows.Add(drowB);

                    }
                    try
                    {
                        SqlCeCommandBuilder cb1 = new SqlCeCommandBuilder(adapterA);
                        adapterA.Update(ds, "Text");
                        tableA.AcceptChanges();
                    }
                    catch (Exception erA)
                    {
                        // This inner catch takes any exception, not only database ones.
                        MessageBox.Show(erA.Message);
                    }

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }

        }
        private static void AddInstallGrid2(string strKyokaID, DataTable dtbl1)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            int intCnt = 0;

            string cnnString = GetConnectStringKyoka(strKyokaID);

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Same append pattern for GridTbl.
                    string SQLString = "SELECT * FROM GridTbl";
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    SqlCeCommandBuilder cb = new SqlCeCommandBuilder(adapterA);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                    intCnt = dtbl1.Rows.Count;
                    for (int i = 0; i < intCnt; i++)
                    {
                        DataRow drowB = tableA.NewRow();

                        drowB.ItemArray = dtbl1.Rows[i].ItemArray;

                        string mydataID = dtbl1.Rows[i]["id"].ToString();

                        tableA.Rows.Add(drowB);

                    }
                    try
                    {
                        SqlCeCommandBuilder cb1 =  new SqlCeCommandBuilder(adapterA);
                        adapterA.Update(ds, "Text");
                        tableA.AcceptChanges();
                    }
                    catch (Exception erA)
                    {
                        // Any exception from Update is shown, and the outer finally still closes
                        // the connection.
                        MessageBox.Show(erA.Message);
                    }

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
        }



        /// <summary>
        /// 更新リストの一覧を返す
        /// </summary>
        /// <param name="dbPath">DBパス</param>
        /// <returns>dataGridView1に表示するDataTable</returns>
        public static DataTable GetMondaiTableMnt(string dbPath)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            // dbPath must end with a separator, because "Repository.sdf" is appended directly; the
            // copy routines pass the TEMP folder with a trailing backslash.
            string cnnString = "Data Source=" + dbPath + @"Repository.sdf;Password=;Persist Security Info=False";

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {

                    cnn.Open();
                    string SQLString = "SELECT * FROM questions";

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    SqlCeCommandBuilder cb = new SqlCeCommandBuilder(adapterA);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        public static DataTable GetMondaiTableMnt2(string dbPath, int startID, int endID)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            string cnnString = "Data Source=" + dbPath + @"Repository.sdf;Password=;Persist Security Info=False";

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {

                    cnn.Open();
                    // The inclusive id range is formatted from ints into the SQL.
                    string SQLString = "SELECT * FROM questions Where id Between " + startID.ToString() + " AND " + endID.ToString();

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    SqlCeCommandBuilder cb = new SqlCeCommandBuilder(adapterA);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        public static DataTable GetPropertyTableMnt(string dbPath)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            string cnnString = "Data Source=" + dbPath + @"Repository.sdf;Password=;Persist Security Info=False";

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {

                    cnn.Open();
                    // Every property value in the file at dbPath.
                    string SQLString = "SELECT * FROM property_values";

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        public static DataTable GetPropertyTableMnt2(string dbPath, int startID, int endID)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            string cnnString = "Data Source=" + dbPath + @"Repository.sdf;Password=;Persist Security Info=False";

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {

                    cnn.Open();
                    // Property values whose question_id lies in the inclusive range.
                    string SQLString = "SELECT * FROM property_values Where question_id Between " + startID.ToString() + " AND " + endID.ToString();

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        public static DataTable GetGridTableMnt(string dbPath)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            string cnnString = "Data Source=" + dbPath + @"Repository.sdf;Password=;Persist Security Info=False";

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {

                    cnn.Open();
                    // Every GridTbl row in the file at dbPath.
                    string SQLString = "SELECT * FROM GridTbl";

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        public static DataTable GetGridTableMnt2(string dbPath, int startID, int endID)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;

            string cnnString = "Data Source=" + dbPath + @"Repository.sdf;Password=;Persist Security Info=False";

            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {

                    cnn.Open();
                    // GridTbl rows whose id lies in the inclusive range.
                    string SQLString = "SELECT * FROM GridTbl Where id Between " + startID.ToString() + " AND " + endID.ToString();

                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            return tableA;

        }

        /// <summary>
        /// 提供データの存在を確認する
        /// </summary>
        /// <param name="cnnString">DBパス</param>
        /// <returns>nothing</returns>
        public static bool IsExistTeikyodata(string cnnString, string questID)
        {
            string mondaiID = "";
            object obj;
            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // True when the question has a non-empty filename in the database given by
                    // cnnString.
                    string SQLString = "SELECT filename FROM questions Where id = @ID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@ID", questID));



                    obj = cmd.ExecuteScalar();
                    if (obj == null || obj == DBNull.Value)
                    {
                        mondaiID = "";
                    }
                    else
                    {
                        mondaiID = obj.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            // A missing row, a NULL or an empty filename, or a database error, give false.
            if (mondaiID == "")
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// 属性データの存在を確認する
        /// </summary>
        /// <param name="cnnString">DBパス</param>
        /// <returns>nothing</returns>
        public static bool IsExistMyProperty(string cnnString, string questID)
        {
            string mondaiID = "";
            object obj;
            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Counts the question's property values.
                    string SQLString = "SELECT count(*) FROM property_values Where question_id = @ID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@ID", questID));



                    obj = cmd.ExecuteScalar();
                    if (obj == null || obj == DBNull.Value)
                    {
                        mondaiID = "";
                    }
                    else
                    {
                        mondaiID = obj.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            // Compares the count text with "0". After a database error the text stays empty, which
            // is not "0", so an error returns true.
            if (mondaiID == "0")
            {
                return false;
            }
            else
            {
                return true;
            }

        }
        /// <summary>
        /// マイデータの存在を確認する
        /// </summary>
        /// <param name="cnnString">DBパス</param>
        /// <returns>nothing</returns>
        public static bool IsExistMydata(string cnnString, string questID)
        {
            string mondaiID = "";
            object obj;
            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // True when the question has a non-empty title; an error gives false.
                    string SQLString = "SELECT title FROM questions Where id = @ID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@ID", questID));



                    obj = cmd.ExecuteScalar();
                    if (obj == null || obj == DBNull.Value)
                    {
                        mondaiID = "";
                    }
                    else
                    {
                        mondaiID = obj.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            if (mondaiID == "")
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// マイデータの存在を確認する
        /// </summary>
        /// <param name="cnnString">DBパス</param>
        /// <returns>nothing</returns>
        public static bool IsExistMyGrid(string cnnString, string questID)
        {
            string mondaiID = "";
            object obj;
            using (SqlCeConnection cnn = new SqlCeConnection(cnnString))
            {
                try
                {
                    cnn.Open();
                    // Same title test, against GridTbl.
                    string SQLString = "SELECT title FROM GridTbl Where id = @ID";

                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.Parameters.Add(new SqlCeParameter("@ID", questID));



                    obj = cmd.ExecuteScalar();
                    if (obj == null || obj == DBNull.Value)
                    {
                        mondaiID = "";
                    }
                    else
                    {
                        mondaiID = obj.ToString();
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
            if (mondaiID == "")
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// 発行モード ⇒　問題データの追加インストール
        /// </summary>
        /// <param name="strConnMy">接続文字列</param>
        /// <param name="newID">新しい問題ID</param>
        /// <param name="dtbl1">問題データ</param>
        public static void AddInstallPrintMondai_sub2(string strConnMy, string newID, DataTable dtbl1)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;


            int intCnt = 0;
            int intRec = 0;


            using (SqlCeConnection cnn = new SqlCeConnection(strConnMy))
            {
                try
                {
                    //初期化
                    cnn.Open();
                    string SQLString = "SELECT * FROM questions";
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    SqlCeCommandBuilder cb = new SqlCeCommandBuilder(adapterA);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                    intCnt = dtbl1.Rows.Count;
                    for (int i = 0; i < intCnt; i++)
                    {
                        DataRow drowB = tableA.NewRow();

                        // The caller's rows are changed in place before copying. With more than
                        // one row, every row gets the same newID.
                        dtbl1.Rows[i]["id"] = newID;
                        // Marks the copy with the literal that IsMyMondai looks for.
                        dtbl1.Rows[i]["my_flg"] = "マイデータ";

                        // Copies the changed values by position into the new questions row.
                        drowB.ItemArray = dtbl1.Rows[i].ItemArray;




                        tableA.Rows.Add(drowB);
                        intRec = intRec + 1;

                    }
                    try
                    {
                        SqlCeCommandBuilder cb1 = new SqlCeCommandBuilder(adapterA);
                        // Inserts the new rows through the builder's INSERT; a duplicate id fails
                        // here and is reported.
                        adapterA.Update(ds, "Text");
                        tableA.AcceptChanges();

                    }
                    catch (Exception erA)
                    {
                        // Any exception from Update is shown; the method returns normally.
                        MessageBox.Show(erA.Message);
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }

        }

        /// <summary>
        /// 発行モード ⇒　属性データの追加インストール
        /// </summary>
        /// <param name="strConnMy">接続文字列</param>
        /// <param name="dtbl1">属性データ</param>
        public static void AddInstallPrintProperty_sub(string strConnMy, DataTable dtbl1, int sw)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;


            int intCnt = 0;
            int intRec = 0;


            using (SqlCeConnection cnn = new SqlCeConnection(strConnMy))
            {
                try
                {
                    //初期化
                    cnn.Open();
                    string SQLString = "SELECT * FROM  property_values";
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    SqlCeCommandBuilder cb = new SqlCeCommandBuilder(adapterA);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];
                    intCnt = dtbl1.Rows.Count;
                    for (int i = 0; i < intCnt; i++)
                    {
                        DataRow drowB = tableA.NewRow();

                        // Rewrites question_id on the caller's table before copying it.
                        string strWrite = dtbl1.Rows[i]["question_id"].ToString();
                        // The new id is "1021" followed by characters 2–5 of the old id: "151023"
                        // becomes "10211023". Ids shorter than six characters throw
                        // ArgumentOutOfRangeException, which is not caught here.
                        strWrite = "1021" + strWrite.Substring(2, 4);
                        // Writing the text back into the row lets the column convert it to its own
                        // type.
                        dtbl1.Rows[i]["question_id"] = strWrite;

                        drowB.ItemArray = dtbl1.Rows[i].ItemArray;




                        tableA.Rows.Add(drowB);
                        intRec = intRec + 1;

                    }
                    try
                    {
                        SqlCeCommandBuilder cb1 = new SqlCeCommandBuilder(adapterA);
                        adapterA.Update(ds, "Text");
                        tableA.AcceptChanges();
                    }
                    catch (SqlCeException erA)
                    {
                        MessageBox.Show(erA.Message);
                    }

                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }

        }

        /// <summary>
        /// 発行モード ⇒　GridTblデータの追加インストール
        /// </summary>
        /// <param name="strConnMy">接続文字列</param>
        /// <param name="newID">新しい問題ID</param>
        /// <param name="dtbl1">GridTblデータ</param>
        public static void AddInstallPrintGrid_sub2(string strConnMy, string newID, DataTable dtbl1)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter adapterA;
            DataTable tableA = null;


            int intCnt = 0;
            int intRec = 0;


            using (SqlCeConnection cnn = new SqlCeConnection(strConnMy))
            {
                try
                {
                    //初期化
                    cnn.Open();
                    string SQLString = "SELECT * FROM GridTbl";
                    adapterA = new SqlCeDataAdapter(SQLString, cnn);
                    SqlCeCommandBuilder cb = new SqlCeCommandBuilder(adapterA);
                    adapterA.Fill(ds, "Text");
                    tableA = ds.Tables["Text"];

                    intCnt = dtbl1.Rows.Count;
                    for (int i = 0; i < intCnt; i++)
                    {
                        DataRow drowB = tableA.NewRow();
                        
                        // Sets id to newID and the K1015 column to 9010 on the caller's rows
                        // before copying; with several rows they all share newID.
                        dtbl1.Rows[i]["id"] = newID;
                        //プリントの場合の追加教科書類　CPPrタイプ=9010
                        dtbl1.Rows[i]["K1015"] = "9010";

                        // Copies by position, so the source and target GridTbl schemas must match.
                        drowB.ItemArray = dtbl1.Rows[i].ItemArray;
                        tableA.Rows.Add(drowB);
                        intRec = intRec + 1;
                    }
                    try
                    {
                        SqlCeCommandBuilder cb1 = new SqlCeCommandBuilder(adapterA);
                        adapterA.Update(ds, "Text");
                        tableA.AcceptChanges();
                    }
                    catch (Exception erA)
                    {
                        MessageBox.Show(erA.Message);
                    }
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }

        }

        /// <summary>
        /// 全マイデータセンを削除
        /// </summary>
        /// <param name="strConn">接続文字列</param>
        /// <param name="sw">1:マイデータ 以外:通常データ</param>
        public static void DeleteTeikyoMyDB(string strConn, int sw)
        {

            string strWhere = "";
            string strWhere2 = "";
            string strWhere3 = "";
            // sw 1 removes only rows in 200000–299999; any other value removes everything outside
            // that range.
            if (sw == 1)
            {
                strWhere = @"Where id BETWEEN 200000 AND 299999";
                strWhere2 = @"Where question_id BETWEEN 200000 AND 299999";
                strWhere3 = @"Where print_id BETWEEN 200000 AND 299999";

            }
            else
            {
                // The OR conditions carry no parentheses, which is fine because each WHERE holds
                // nothing else.
                strWhere = @"Where id < 200000 OR id > 299999";
                strWhere2 = @"Where question_id < 200000 OR question_id > 299999";
                strWhere3 = @"Where print_id < 200000 OR print_id > 299999";
            }

            
            using (SqlCeConnection cnn = new SqlCeConnection(strConn))
            {
                try
                {

                    cnn.Open();

                    // Five deletes run in turn with no transaction; a failure stops at that table
                    // and leaves the earlier deletes done.
                    string SQLString = "Delete from questions " + strWhere;  
                    SqlCeCommand cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.ExecuteNonQuery();

                    SQLString = "Delete from GridTbl " + strWhere;  
                    cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.ExecuteNonQuery();

                    SQLString = "Delete from property_values " + strWhere2; 
                    cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.ExecuteNonQuery();

                    SQLString = "Delete from prints " + strWhere; 
                    cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.ExecuteNonQuery();

                    // print_list is filtered by print_id, the same key GetPrintListMydata uses.
                    SQLString = "Delete from print_list " + strWhere3; 
                    cmd = new SqlCeCommand(SQLString, cnn);
                    cmd.ExecuteNonQuery();
                }
                catch (SqlCeException er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (cnn != null)
                    {
                        cnn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// ディレクトリをコピーする
        /// </summary>
        /// <param name="stSourcePath">ディレクトリのパス</param>
        /// <param name="stDestPath">ディレクトリのパス</param> 
        /// <param name="bOverwrite">上書きフラグ</param>
        /// <returns></returns>

        private static void CopyDirectory(string stSourcePath, string stDestPath, bool bOverwrite)
        {
            // Any exception ends the whole copy at the point where it happens, with a message;
            // files already copied stay.
            try
            {
                //コピー先のディレクトリがなければ作成する
                if (Directory.Exists(stDestPath) == false)
                {
                    // Creates the missing destination, including any missing parent folders.
                    Directory.CreateDirectory(stDestPath);
                    // The new folder takes the source folder's attributes without ReadOnly.
                    System.IO.File.SetAttributes(stDestPath, File.GetAttributes(stSourcePath) & ~System.IO.FileAttributes.ReadOnly);
                    // A freshly created destination always gets its files, even when the caller
                    // passed false.
                    bOverwrite = true;
                }

                // With false and an existing destination, no files in this folder are copied, but
                // subfolders below are still visited with overwrite.
                if (bOverwrite == true)
                {
                    int i = 0;
                    bool blCheck = false;
                    //コピー先のディレクトリにファイルを上書きしてコピーする
                    foreach (string stFileName in Directory.GetFiles(stSourcePath))
                    {
                        // Target file name: the same file name inside the destination folder.
                        string stFileName2 = Path.Combine(stDestPath, Path.GetFileName(stFileName));
                        i = 0;
                        blCheck = false;
                        // Each file is tried up to six times (i from 0 to 5) with no pause between
                        // tries; blCheck stays true only if every try threw.
                        do
                        {
                            try
                            {
                                blCheck = false;
                                File.Copy(stFileName, stFileName2, true);
                            }
                            catch (Exception)
                            {
                                blCheck = true;
                            }
                            i += 1;
                        }
                        while (i <= 5 && blCheck != false);

                        // Attributes are read from the source so they can be copied to the
                        // destination.
                        FileAttributes fileAttribute = File.GetAttributes(stFileName);
                        string destName = stFileName.Replace(stSourcePath, stDestPath);
                        if (blCheck)
                        {
                            // A file that failed all six tries is reported, and the loop moves on
                            // to the next file.
                            MessageBox.Show(stFileName + " のコピーに失敗しました。");
                        }
                        else
                        {
                            // The copied file keeps the source attributes minus ReadOnly, so files
                            // copied from read-only media can be changed later.
                            File.SetAttributes(destName, fileAttribute & ~FileAttributes.ReadOnly);
                        }
                    }
                }

                //コピー元のディレクトリにあるディレクトリについて、再帰的に呼び出す
                foreach (string stDirPath in Directory.GetDirectories(stSourcePath))
                {
                    string stDirPath2 = Path.Combine(stDestPath, Path.GetFileName(stDirPath));
                    // The recursive call always passes true, so nested folders are copied with
                    // overwrite.
                    CopyDirectory(stDirPath, stDirPath2, true);
                }
            }
            catch (Exception er)
            {
                // The message goes to the user and nothing is rethrown.
                MessageBox.Show(er.Message);
            }
        }


        /// <summary>
        /// CDからＨＤへ設定ファイルをコピーする
        /// </summary>
        /// <param name="strSorce">コピー元</param>
        /// <param name="strDest">コピー先</param> 
        /// <returns></returns>
        private static bool CopyAFile(string strSorce, string strDest)
        {
            try
            {
                // Overwrites any existing destination file.
                File.Copy(strSorce, strDest, true);
                FileAttributes fileAttribute = File.GetAttributes(strSorce);
                // Clears ReadOnly on the copy, so a repository file taken from read-only media can
                // then be opened and written.
                File.SetAttributes(strDest, fileAttribute & ~FileAttributes.ReadOnly);
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                // false tells the copy routines to stop before touching any database.
                return false;
            }
            return true;
        }
        /// <summary>
        ///インストールモード時の設定の取り出し
        /// </summary>
        /// <param name="strFileName">設定ファイル名</param>
        /// <returns>Settings</returns>
        public static DbSettings GetSettei(string strFileName)
        {
            // The settings file sits in a fixed folder below the current root.
            string commonsetDrive = GetSysavelRoot();
            string commonpathName = commonsetDrive + @"\KeirinkanHSR4\" + strFileName;


            DbSettings dbsetting = new DbSettings();
            string linedata = "";
            string[] aRead;
            try
            {
                
                // Read as Shift_JIS, the same encoding SetSettei writes.
                using (StreamReader removeReader = new StreamReader(commonpathName, System.Text.Encoding.GetEncoding("Shift_JIS")))
                {
                    // Reads to the end of the file; blank lines are skipped below.
                    while ((linedata = removeReader.ReadLine()) != null)
                    {
                        if (linedata.Length > 0)
                        {
                            // Splits on the full-width equals sign '＝', not the ASCII '='
                            // character. A value that itself contains '＝' is cut there, because
                            // only aRead[1] is kept.
                            aRead = linedata.Split('＝');
                            // Unknown keys are ignored; a known key on a line with no '＝' would
                            // throw at aRead[1], and the catch would then discard the whole file.
                            switch (aRead[0])
                            {
                                case "UserID":
                                    dbsetting.UserID = aRead[1];
                                    break;
                                case "UserName":
                                    dbsetting.UserName = aRead[1];
                                    break;
                                case "UserPath":
                                    dbsetting.UserPath = aRead[1];
                                    break;
                                case "NetworkPath":
                                    dbsetting.NetworkPath = aRead[1];
                                    break;
                                case "LocalPath":
                                    dbsetting.LocalPath = aRead[1];
                                    break;
                                case "CurrentKyoka":
                                    dbsetting.CurrentKyoka = aRead[1];
                                    break;
                                case "InstallKyoka":
                                    dbsetting.InstallKyoka = aRead[1];
                                    break;

                                case "PrintTemplate_M":
                                    dbsetting.PrintTemplate_M = aRead[1];
                                    break;
                                case "PrintTemplate_S":
                                    dbsetting.PrintTemplate_S = aRead[1];
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
               

            }
            catch (Exception)
            {
                // Any failure, including a missing file, returns null rather than a partly filled
                // object.
                return null;
            }
            // Keys missing from the file leave their properties null.
            return dbsetting;
        }
        /// <summary>
        /// ネットワーク切り替え
        /// </summary>
        /// <param name="settings">設定</param>
        /// <returns>エラーメッセージ</returns>

        public static string SetSettei(string strFileName, string NetworkPath, DbSettings settings, Dictionary<string, string> UsersDic)
        {           
            // An empty string means success; otherwise it holds the first exception message.
            string retString = "";
            //ローカルファイルの更新
            string commonsetDrive = GetSysavelRoot();
            // The local file is the one GetSettei reads.
            string commonpathName = commonsetDrive + @"\KeirinkanHSR4\" + strFileName;
            //ネットワークの更新
            string networkpathName = NetworkPath + @"\KeirinkanDB\SysavelHSR4\" + strFileName;

            try
            {
                //ローカルの上書き
                using (StreamWriter dbsetWriter = new StreamWriter(commonpathName, false, System.Text.Encoding.GetEncoding("Shift_JIS")))
                {
                    // Writes the nine keys GetSettei parses, in the same key＝value form; the
                    // GazouPath values and InstallKamoku are not written.
                    dbsetWriter.WriteLine("UserID＝" + settings.UserID);
                    dbsetWriter.WriteLine("UserName＝" + settings.UserName);
                    dbsetWriter.WriteLine("UserPath＝" + settings.UserPath);
                    dbsetWriter.WriteLine("NetworkPath＝" + settings.NetworkPath);
                    dbsetWriter.WriteLine("LocalPath＝" + settings.LocalPath);
                    dbsetWriter.WriteLine("CurrentKyoka＝" + settings.CurrentKyoka);
                    dbsetWriter.WriteLine("InstallKyoka＝" + settings.InstallKyoka);
                    dbsetWriter.WriteLine("PrintTemplate_M＝" + settings.PrintTemplate_M);
                    dbsetWriter.WriteLine("PrintTemplate_S＝" + settings.PrintTemplate_S);
                }

                // The users file sits beside the settings file, locally and on the network path.
                string commonpathName3 = commonsetDrive + @"\KeirinkanHSR4\Users.txt";
                string networkpathName3 = NetworkPath + @"\KeirinkanDB\SysavelHSR4\Users.txt";

                //ローカルの上書き
                using (StreamWriter dbsetWriter = new StreamWriter(commonpathName3, false, System.Text.Encoding.GetEncoding("Shift_JIS")))
                {

                    foreach(KeyValuePair<string, string> kvp in UsersDic)
                    {
                        // One line per entry, key and value joined by '|'.
                        dbsetWriter.WriteLine(kvp.Key + "|" +kvp.Value );
                    }


                }

                //ネットワークへのコピー
                File.Copy(commonpathName, networkpathName, true);
                // The network copies run after both local files have been written, so a network
                // failure leaves the local files updated and the network ones not.
                File.Copy(commonpathName3, networkpathName3, true);
            }
            catch (Exception er)
            {
                // Only the message is passed back; the exception is not rethrown.
                retString = er.Message;
            }
            return retString;
        }

        /// <summary>
        /// インストールモード用の設定
        /// </summary>
        public class DbSettings
        {
            /// <summary>
            /// Plain backing fields with no checks; every property simply gets or sets its field.
            /// </summary>
            private string _UserID;
            private string _UserName;
            private string _UserPath;
            private string _NetworkPath;

            /// <summary>
            /// GetSettei and SetSettei read or write neither of the GazouPath values.
            /// </summary>
            private string _GazouPath_M;
            private string _GazouPath_S;
            private string _LocalPath;
            private string _CurrentKyoka;


            /// <summary>
            /// InstallKamoku is likewise not part of the file format handled above.
            /// </summary>
            private string _InstallKyoka;
            private string _InstallKamoku;

            private string _PrintTemplate_M;
            private string _PrintTemplate_S;
            // ユーザーIDプロパティ
            public string UserID
            {
                get { return _UserID; }
                set { _UserID = value; }
            }
            // 名前プロパティ
            public string UserName
            {
                get { return _UserName; }
                set { _UserName = value; }
            }

            public string UserPath
            {
                get { return _UserPath; }
                set { _UserPath = value; }
            }

            public string NetworkPath
            {
                get { return _NetworkPath; }
                set { _NetworkPath = value; }
            }
            public string GazouPath_M
            {
                get { return _GazouPath_M; }
                set { _GazouPath_M = value; }
            }
            public string GazouPath_S
            {
                get { return _GazouPath_S; }
                set { _GazouPath_S = value; }
            }
            public string LocalPath
            {
                get { return _LocalPath; }
                set { _LocalPath = value; }
            }

            public string CurrentKyoka
            {
                get { return _CurrentKyoka; }
                set { _CurrentKyoka = value; }
            }

            public string InstallKyoka
            {
                get { return _InstallKyoka; }
                set { _InstallKyoka = value; }
            }
            public string InstallKamoku
            {
                get { return _InstallKamoku; }
                set { _InstallKamoku = value; }
            }

            public string PrintTemplate_M
            {
                get { return _PrintTemplate_M; }
                set { _PrintTemplate_M = value; }
            }
            public string PrintTemplate_S
            {
                get { return _PrintTemplate_S; }
                set { _PrintTemplate_S = value; }
            }


        }
    }    
}
