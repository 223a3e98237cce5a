/*
 * Helpers for the installer form: extracting password-protected zip archives with DotNetZip,
 * copying and deleting directory trees, appending to a Shift-JIS log, picking folders, setting
 * access rules, reading registry values and merging SQL Server Compact tables. Long-running steps
 * write to toolStripStatusLabel1, labelMess and toolStripProgressBar1, then call
 * Application.DoEvents so the form repaints while work runs on the UI thread. The copy routines
 * share form-level counters (FileCount, AllFileCount, Folder_cnt), and extraction failures set
 * bolInstErr_F. DBMargeALL moves five tables by reading each with GetDBTableAll and appending its
 * rows with DBAddAll.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Security.AccessControl;
using Microsoft.Win32;	//レジストリ用
using WindowsFormsApplication1.MyClass;
using System.Data.SqlServerCe;
using Ionic.Zip;

namespace WindowsFormsApplication1

{
	/// <summary>
	/// FormInstall の概要の説明です。
	/// </summary>
	public partial class FormInstall : System.Windows.Forms.Form
	{
		#region 解凍

		/// <summary>
		/// 問題データ解凍
		/// </summary>
		/// <param name="zipPath"></param>
		private void ZipData(string zipPath)
		{
			// CNT counts every file in the folder, not only archives, so the status text "[n/CNT]"
			// can show a total above the number of zips; for example, 3 zips plus 2 other files
			// show [1/5] for the first.
			int CNT = Directory.GetFiles(zipPath).Length;
			int INSTEND = 0;
			int PDCNT = 0;

			//問題、画像データ解凍
			string FolderName = zipPath.Substring(zipPath.LastIndexOf("\\") + 1);

			string zipfilename = "";
			foreach (string filePath in Directory.GetFiles(zipPath))
			{
				if (Path.GetExtension(filePath) == ".zip")
				{
					zipfilename = filePath;
					if (File.Exists(zipfilename))
					{
						//ファイルのサイズを取得
						FileInfo _FileInfo = new FileInfo(zipfilename);
						long file_size = _FileInfo.Length;
						// Integer division to whole megabytes, so a 1,572,864-byte file shows 1
						// and any file under 1 MB shows 0; ToString("N") formats it with decimals,
						// as in "1.00".
						long file_size2 = file_size / (1024 * 1024);

						INSTEND++;
						toolStripStatusLabel1.Text = "提供問題データ " + FolderName + "([" + INSTEND.ToString() + "/" + CNT.ToString() + "] " + file_size2.ToString("N") + "MB)" + "を解凍中です。";

						// Progress starts at 10 and adds 5 per archive, so the first archive shows
						// 15; from the 18th archive on, the value is capped at 100.
						PDCNT = 10 + INSTEND * 5;
						if (PDCNT > 100)
						{
							PDCNT = 100;
						}
						toolStripProgressBar1.Value = PDCNT;
						// Repaints the form before ExtractAll blocks the UI thread.
						Activate();
						this.Refresh();
						Application.DoEvents();

						try
						{
							// Entry names are decoded as Shift-JIS so Japanese file names are
							// extracted correctly; every archive is extracted into the folder that
							// holds it, overwriting existing files without prompting.
							using (ZipFile zip = new ZipFile(zipfilename, Encoding.GetEncoding("shift_jis")))
							{
								zip.Password = "<ZIP_PASSWORD>";
								//イベントハンドラ作成
								zip.ExtractProgress += new EventHandler<ExtractProgressEventArgs>(zip_ExtractProgress1);
								//解凍実行
								zip.ExtractAll(zipPath, ExtractExistingFileAction.OverwriteSilently);
							}
						}
						catch (Exception ex)
						{
							// A failed archive does not stop the loop; the next archive is still
							// tried, and bolInstErr_F records the failure for later steps.
							MessageBox.Show(ex.Message);
							LogWrite("提供問題データの解凍に失敗しました。");
							bolInstErr_F = true;
						}
					}
				}
			}

			//マイプリント解凍
			zipfilename = zipPath + "\\" + KyokaID + "_プリント.zip";
			// The print archive name is built from KyokaID plus a fixed suffix and is looked up in
			// the same folder.
			if (File.Exists(zipfilename))
			{
				//ファイルのサイズを取得
				FileInfo _FileInfo = new FileInfo(zipfilename);
				long file_size = _FileInfo.Length;
				long file_size2 = file_size / (1024 * 1024);

				toolStripStatusLabel1.Text = "提供プリントデータ(" + file_size2.ToString("N") + "MB)" + "を解凍中です。";
				// Fixed progress value for the print data stage, independent of how many question
				// archives were extracted.
				toolStripProgressBar1.Value = 70;
				Activate();
				this.Refresh();
				Application.DoEvents();

				try
				{

					using (ZipFile zip = new ZipFile(zipfilename, Encoding.GetEncoding("shift_jis")))
					{
						//Zipファイルのパスワードを設定
						zip.Password = "<ZIP_PASSWORD>";
						//イベントハンドラ作成
						zip.ExtractProgress += new EventHandler<ExtractProgressEventArgs>(zip_ExtractProgress2);
						//解凍実行
						zip.ExtractAll(zipPath, ExtractExistingFileAction.OverwriteSilently);
					}
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message);
					LogWrite("提供プリントデータの解凍に失敗しました。");
					bolInstErr_F = true;
				}

			}
		}



		/// <summary>
		/// Runs once per extraction event but only acts after each entry is written, showing
		/// "(extracted/total) name" in labelMess and pumping messages so the text updates during
		/// ExtractAll.
		/// </summary>
		private void zip_ExtractProgress1(object sender, ExtractProgressEventArgs e)
		{
			if (e.EventType == ZipProgressEventType.Extracting_AfterExtractEntry)
			{
				string MESS = "(" + e.EntriesExtracted.ToString() + "/" + e.EntriesTotal.ToString() + ") " + e.CurrentEntry.FileName + " 解凍しました。";
				labelMess.Text = MESS;
				Activate();
				this.Refresh();
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Same behaviour as zip_ExtractProgress1; attached for the print archive.
		/// </summary>
		private void zip_ExtractProgress2(object sender, ExtractProgressEventArgs e)
		{
			if (e.EventType == ZipProgressEventType.Extracting_AfterExtractEntry)
			{
				string MESS = "(" + e.EntriesExtracted.ToString() + "/" + e.EntriesTotal.ToString() + ") " + e.CurrentEntry.FileName + " 解凍しました。";
				labelMess.Text = MESS;
				Activate();
				this.Refresh();
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Same behaviour as zip_ExtractProgress1.
		/// </summary>
		private void zip_ExtractProgress3(object sender, ExtractProgressEventArgs e)
		{
			if (e.EventType == ZipProgressEventType.Extracting_AfterExtractEntry)
			{
				string MESS = "(" + e.EntriesExtracted.ToString() + "/" + e.EntriesTotal.ToString() + ") " + e.CurrentEntry.FileName + " 解凍しました。";
				labelMess.Text = MESS;
				Activate();
				this.Refresh();
				Application.DoEvents();
			}
		}
		#endregion

		/// <summary>
		/// Copies a tree recursively, skipping any entry IsExFolder rejects. Files at a level are
		/// copied only when bOverwrite is true or the destination folder was just created;
		/// subfolders are always visited and always recurse with overwrite on. FileCount is
		/// incremented per copied file across the whole recursion.
		/// </summary>
		public void CopyDirectoryEX(string stSourcePath, string stDestPath, bool bOverwrite, ArrayList ExList)
		{
			try
			{
				//コピー先のディレクトリがなければ作成する
				if (Directory.Exists(stDestPath) == false)
				{
					Directory.CreateDirectory(stDestPath);
					// A newly created folder takes the source folder's attributes minus ReadOnly,
					// and since nothing exists there to preserve, overwrite is forced on.
					File.SetAttributes(stDestPath, File.GetAttributes(stSourcePath) & ~FileAttributes.ReadOnly);
					bOverwrite = true;
				}

				//フォルダ以外のファイル、ディレクトリをコピー
				if (bOverwrite)
				{
					Directory.GetFiles(stSourcePath);
					int i = 0;							//リトライ
					int itr = 0;						//ループ
					bool is_err = false;					//コピーエラーフラグ
					foreach (string stFileName in Directory.GetFiles(stSourcePath))
					{
						if (!IsExFolder(stFileName, ExList))
						{
							//ファイルをコピー
							i++;
							FileCount++;
							string path = Path.Combine(stDestPath, Path.GetFileName(stFileName));
							itr = 0;
							is_err = false;
							// Retry loop: itr runs 0 to 5, so a file gets at most six attempts and
							// stops at the first success.
							do
							{
								try
								{
									is_err = false;
									FileInfo _FileInfo = new FileInfo(stFileName);
									long file_size = _FileInfo.Length;
									long file_size2 = file_size / (1024 * 1024);
									// Only files over 50 MB are announced in labelMess, so long
									// single copies still show what is happening.
									if (file_size > 50 * 1024 * 1024)
									{
										labelMess.Text = stFileName + "(" + file_size2.ToString("N") + "MB)" + "をコピー中です。";
										Activate();
										this.Refresh();
										Application.DoEvents();
									}

									File.Copy(stFileName, path, true);
									// AllFileCount is the expected total; when it is 0 no status
									// is shown, and when more files are copied than expected the
									// total is raised so the label never reads n over a smaller
									// total.
									if (AllFileCount > 0)
									{
										if (AllFileCount < FileCount)
										{
											AllFileCount = FileCount;
										}
										toolStripStatusLabel1.Text = strMess + "コピー中です。（" + FileCount.ToString() + "/" + AllFileCount.ToString() + "）";
										statusStrip1.Refresh();
										// Progress and repaint only every 10th file to limit the
										// cost of redrawing.
										if (FileCount % 10 == 0)            //10ファイルごとに画面をリフレッシュ
										{
											ProgressBar2(FileCount);
											this.Refresh();
											Application.DoEvents();
										}
									}
								}
								catch (Exception)
								{
									is_err = true;
								}

								itr++;
							}
							while (itr <= 5 && is_err != false);

							if (is_err)
							{
								LogWrite(stFileName + " のコピーに失敗しました。");
							}

							FileAttributes attr = File.GetAttributes(stFileName);
							string copyPath = stFileName.Replace(stSourcePath, stDestPath);
							// Attributes (minus ReadOnly) are applied only after a successful
							// copy, because after six failures the destination file may not exist.
							if (!is_err)
							{
								File.SetAttributes(copyPath, attr & ~FileAttributes.ReadOnly);
							}
						}
					}
				}

				//ディレクトリをコピー
				foreach (string stDirPath in Directory.GetDirectories(stSourcePath))
				{
					if (!IsExFolder(stDirPath, ExList))
					{
						string path = Path.Combine(stDestPath, Path.GetFileName(stDirPath));
						// Subfolders always recurse with overwrite on, whatever was passed in.
						CopyDirectoryEX(stDirPath, path, true, ExList);
					}
				}
			}
			catch (Exception e)
			{
				// An exception aborts the rest of this folder's work; because each recursive call
				// has its own catch, the parent keeps going with its next subfolder.
				MessageBox.Show(e.Message);
			}
		}
		/// <summary>
		/// Rejects any path containing "Thumbs.db" (case-sensitive, anywhere in the full path) or
		/// whose last name equals an ExList entry ignoring case, so an entry "backup" excludes
		/// "C:\x\Backup". Entries are cast to string.
		/// </summary>
		public static bool IsExFolder(string inFolder, ArrayList ExList)
		{
			bool Ret = false;

			if (inFolder.Contains("Thumbs.db"))
			{
				return true;
			}

			string Fname = Path.GetFileName(inFolder);
			for (int i = 0; i < ExList.Count; i++)
			{
				string ex_fname = (string)ExList[i];			//除外フォルダ名
				if (Fname.ToUpper() == ex_fname.ToUpper())
				{

					return true;
				}
			}
			return Ret;
		}
		/// <summary>
		/// Recursive copy that logs each folder and counts it in Folder_cnt for the
		/// "[Folder_cnt/All_Folder_cnt]" status. With bOverwrite false, existing destination files
		/// are kept and only missing ones are copied. Once a destination folder is created,
		/// bOverwrite becomes true for that folder and everything below it.
		/// </summary>
		private void CopyDirectory(string stSourcePath, string stDestPath, bool bOverwrite)
		{
			LogWrite("ディレクトリコピーIN");
			LogWrite("元ディレクトリ：" + stSourcePath);
			LogWrite("先ディレクトリ：" + stDestPath);
			try
			{
				Folder_cnt++;
				//コピー先のディレクトリがなければ作成する
				if (Directory.Exists(stDestPath) == false)
				{
					LogWrite("ディレクトリ作成");
					Directory.CreateDirectory(stDestPath);

					LogWrite("リードオンリー解除");
					File.SetAttributes(stDestPath, File.GetAttributes(stSourcePath) & ~FileAttributes.ReadOnly);
					bOverwrite = true;
				}
				int allcnt = Directory.GetFiles(stSourcePath).Length;
				int cnt = 0;
				int itr = 0;
				bool is_err = false;
				//フォルダ以外のファイル、ディレクトリをコピー
				foreach (string stFileName in Directory.GetFiles(stSourcePath))
				{

					cnt++;
					//コピー先のファイルパスを作成
					string path = Path.Combine(stDestPath, Path.GetFileName(stFileName));
					itr = 0;
					is_err = false;
					// Up to six attempts per file; each failed attempt logs two lines, so a file
					// failing every attempt leaves 12 lines plus the final one below.
					do
					{
						try
						{
							is_err = false;
							if (bOverwrite)
							{
								//上書きモードならファイルをコピー
								File.Copy(stFileName, path, bOverwrite);
								toolStripStatusLabel1.Text = strMess + "［" + Folder_cnt + "/" + All_Folder_cnt + "］をコピー中です。（" + cnt.ToString() + "/" + allcnt.ToString() + "）";
								statusStrip1.Refresh();
							}
							else
							{
								//上書きモード出ないときはファイルが存在しないときだけコピー
								if (File.Exists(path) == false)
								{
									File.Copy(stFileName, path, true);
									toolStripStatusLabel1.Text = strMess + "［" + Folder_cnt + "/" + All_Folder_cnt + "］をコピー中です。（" + cnt.ToString() + "/" + allcnt.ToString() + "）";
									statusStrip1.Refresh();
								}
							}
						}
						catch (Exception err)
						{
							is_err = true;
							LogWrite(err.Message);
							LogWrite(stFileName + " のコピーに失敗しました。");
						}

						itr++;
					}
					while (itr <= 5 && is_err != false);

					if (is_err)
					{
						LogWrite(stFileName + " のコピーに失敗しました。");
					}
					// Advances the cycling progress bar once per file, whether it was copied,
					// skipped or failed.
					ProgressBar();
					FileAttributes attr = File.GetAttributes(stFileName);
					string copyPath = stFileName.Replace(stSourcePath, stDestPath);
					if (!is_err)
					{
						File.SetAttributes(copyPath, attr & ~FileAttributes.ReadOnly);
					}
				}

				//ディレクトリをコピー（再帰を使用）
				foreach (string stDirPath in Directory.GetDirectories(stSourcePath))
				{
					string path = Path.Combine(stDestPath, Path.GetFileName(stDirPath));
					////再帰を使用/////////
					CopyDirectory(stDirPath, path, bOverwrite);
				}
			}
			catch (Exception e)
			{
				LogWrite(e.Message);
			}
		}

		/// <summary>
		/// Empties a folder depth-first: files first, then each subfolder is emptied and removed;
		/// the folder passed in is itself left in place. A file that cannot be deleted is logged,
		/// but then Directory.Delete on its parent throws, and the outer catch abandons the
		/// remaining subfolders at that level.
		/// </summary>
		private void DeleteDirectory(string stSourcePath)
		{
			try
			{
				foreach (string stFileName in Directory.GetFiles(stSourcePath))
				{
					try
					{
						File.Delete(stFileName);
					}
					catch
					{
						LogWrite(stFileName + " の削除に失敗しました。");
					}
				}
				foreach (string stDirPath in Directory.GetDirectories(stSourcePath))
				{
					DeleteDirectory(stDirPath);
					Directory.Delete(stDirPath);
				}
			}
			catch (Exception e)
			{
				LogWrite(e.Message);
			}
		}

		/// <summary>
		/// Copies one file with overwrite and clears ReadOnly on the copy; any failure is only
		/// logged.
		/// </summary>
		private void CopyAFile(string strSorce, string strDest)
		{
			try
			{
				File.Copy(strSorce, strDest, true);
				//属性設定
				FileAttributes attr = File.GetAttributes(strSorce);
				File.SetAttributes(strDest, attr & ~FileAttributes.ReadOnly);
			}
			catch (Exception)
			{
				LogWrite(strSorce + " のコピーに失敗しました。");
			}
		}

		/// <summary>
		/// Appends one line to InstallLOg.txt under SysRoot in Shift-JIS, opening and closing the
		/// file on each call; exceptions from opening or writing are not caught here.
		/// </summary>
		private void LogWrite(string strLine)
		{
			string logfile = SysRoot + "\\InstallLOg.txt";

			StreamWriter sw = new StreamWriter(logfile, true, System.Text.Encoding.GetEncoding("shift_jis"));
			sw.WriteLine(strLine);
			sw.Close();


		}
		private void buttonData_Click(object sender, System.EventArgs e)
		{
			DialogResult result;
			string MyPath;
			// The placeholder text and an empty box both mean no current path, so the dialog
			// starts from a fixed default folder.
			if (textBoxData.Text == "インストールされていません！" || textBoxData.Text.Length == 0)
			{
				MyPath = @"C:\Documents and Settings";
			}
			else
			{
				MyPath = textBoxData.Text;
			}
			this.folderBrowserDialog1.SelectedPath = MyPath;
			this.folderBrowserDialog1.Description = "問題データをインストールするフォルダを選択してください。";
			this.folderBrowserDialog1.ShowNewFolderButton = true;
			result = this.folderBrowserDialog1.ShowDialog();

			if (result == DialogResult.OK)
			{
				this.textBoxData.Text = this.folderBrowserDialog1.SelectedPath;
			}
		}
		private void buttonGazou_Click(object sender, System.EventArgs e)
		{
			DialogResult result;
			string MyPath;
			if (textBoxGazou.Text == "インストールされていません！" || textBoxGazou.Text.Length == 0)
			{
				MyPath = @"C:\Documents and Settings";
			}
			else
			{
				MyPath = textBoxGazou.Text;
			}
			this.folderBrowserDialog1.SelectedPath = MyPath;
			this.folderBrowserDialog1.Description = "画像集データをインストールするフォルダを選択してください。";
			this.folderBrowserDialog1.ShowNewFolderButton = true;
			result = this.folderBrowserDialog1.ShowDialog();

			if (result == DialogResult.OK)
			{
				this.textBoxGazou.Text = this.folderBrowserDialog1.SelectedPath;
			}
		}
		private void button2_Click(object sender, System.EventArgs e)
		{
			DialogResult result;
			string MyPath;
			if (textBoxMyPrint.Text == "インストールされていません！" || textBoxMyPrint.Text.Length == 0)
			{
				MyPath = @"C:\Documents and Settings";
			}
			else
			{
				MyPath = textBoxMyPrint.Text;
			}
			this.folderBrowserDialog1.SelectedPath = MyPath;
			this.folderBrowserDialog1.Description = "マイプリントデータを保存するフォルダを選択してください。";
			this.folderBrowserDialog1.ShowNewFolderButton = true;
			result = this.folderBrowserDialog1.ShowDialog();

			if (result == DialogResult.OK)
			{
				// Rejects a folder that already contains a "マイプリント" subfolder; the text box keeps
				// its previous value.
				if (Directory.Exists(this.folderBrowserDialog1.SelectedPath + @"\マイプリント"))
				{
					MessageBox.Show("既に別の教科の「マイプリント」フォルダが存在します。\n別のフォルダを指定してください！");
					return;
				}
				this.textBoxMyPrint.Text = this.folderBrowserDialog1.SelectedPath;
			}
		}
		/// <summary>
		/// Cycling indicator, not a percentage: adds 1 per call and, once the value exceeds 99,
		/// restarts at 1 and repaints.
		/// </summary>
		private void ProgressBar()
		{
			if (this.toolStripProgressBar1.Value > 99)
			{
				this.toolStripProgressBar1.Value = 1;
				Activate();
				this.Refresh();
				Application.DoEvents();
				return;
			}
			this.toolStripProgressBar1.Value += 1;
		}
		private void ProgressBar2(int cnt)
		{
			int PDcnt = 1;

			if (AllFileCount > 0)
			{
				// Percentage rounded up; for example, 7 of 30 files gives 23.33, which becomes 24.
				PDcnt = (int)Math.Ceiling((cnt / (double)AllFileCount) * 100);
			}

			// A bar already above 99 is reset to 1 instead of receiving the new percentage.
			if (this.toolStripProgressBar1.Value > 99)
			{
				this.toolStripProgressBar1.Value = 1;
				Activate();
				this.Refresh();
				Application.DoEvents();
			}
			else
			{
				if (PDcnt > 100)
				{
					PDcnt = 100;
				}

				this.toolStripProgressBar1.Value = PDcnt;
				this.toolStripProgressBar1.Focus();
				Activate();
				this.Refresh();
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Adds one access rule for the account to the file's existing ACL; every exception is
		/// swallowed, so callers cannot tell whether the rule was applied.
		/// </summary>
		public static void AddFileSecurity(string fileName, string account, FileSystemRights rights, AccessControlType controlType)
		{
			// Get a FileSecurity object that represents the 
			// current security settings.
			try
			{
				FileSecurity fSecurity = File.GetAccessControl(fileName);

				// Add the FileSystemAccessRule to the security settings. 
				fSecurity.AddAccessRule(new FileSystemAccessRule(account, rights, controlType));

				// Set the new security settings.
				File.SetAccessControl(fileName, fSecurity);
			}
			catch
			{

			}
		}

		private void buttonFontInst_Click(object sender, EventArgs e)
		{

			// 32ビットならProgram Files
			// 64ビットならProgram Files (x86)
			var rootPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);

			string strPath = rootPath + @"\\株式会社 新興出版社啓林館\SysavelDBSetupHS\FontInstall.chm";

			Help.ShowHelp(this, strPath);
		}

		/// <summary>
		/// Grants the user full control, inherited by files and subfolders; any failure is
		/// swallowed.
		/// </summary>
		public static void AddDirectorySecurity(string szPath, string userName)
		{
			try
			{
				// ディレクトリのセキュリティ情報を取得する
				DirectorySecurity ds = Directory.GetAccessControl(szPath, AccessControlSections.All);

				// USERに対して、フルコントロールの権限を与えるAccessRule
				var rule = new FileSystemAccessRule(
					userName,
					FileSystemRights.FullControl,
					InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
					PropagationFlags.None,
					AccessControlType.Allow);

				// FF情報に対してAccessRuleを追加する
				ds.AddAccessRule(rule);

				// ディレクトリに対してFF情報をセットする
				Directory.SetAccessControl(szPath, ds);
			}
			catch (Exception)
			{
			}
		}

		private void FormInstall_Activated(object sender, EventArgs e)
		{
			// IsAboat is checked on every activation, so the form closes the first time it is
			// activated after the flag is set.
			if (IsAboat)
			{
				Close();
			}
		}

		/// <summary>
		/// Returns the ProductName registry value, or an empty string when the key is missing or
		/// cannot be read.
		/// </summary>
		private string GetOSName()
		{
			string NAME_KEY = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
			string strOSname = "";
			try
			{
				RegistryKey rKey = Registry.LocalMachine.OpenSubKey(NAME_KEY, false);
				if (rKey != null)
				{
					strOSname = (string)rKey.GetValue("ProductName", "");
					rKey.Close();
					return strOSname;
				}
			}
			catch { }
			return strOSname;
		}



		private void comboBoxDrive_TextChanged(object sender, System.EventArgs e)
		{
			// Colons are stripped, so both "D" and "D:" test "D:\SysavelDB_Install". CdPath and
			// RootPath change only when that folder exists; otherwise the previous values stay.
			// This runs on every text change, so partial typing can raise the message.
			string strCD = comboBoxDrive.Text;
			strCD = strCD.Replace(":", "");
			string strDBInst = strCD + ":" + @"\" + "SysavelDB_Install";
			if (System.IO.Directory.Exists(strDBInst))
			{
				CdPath = strCD + @":\";
				RootPath = CdPath + @"SysavelDB_Install\";
			}
			else
			{
				MessageBox.Show("このドライブには啓林館データがありません。\n別のドライブを指定してください！");
				comboBoxDrive.Focus();
			}

		}

		private void comboBoxWordVer_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int index = comboBoxWordVer.SelectedIndex;

			// -1 means no selection; indices above 7 leave all three fields unchanged.
			if (index == -1)
			{
				return;
			}

			// Indices come in pairs per version, even for 32-bit and odd for 64-bit.
			switch (index)
			{
				case 0://Word 2013 32bit
					WordVer = "2013";
					InstWordVer = "Word2013";
					strOfficeBit = "32";
					break;
				case 1://Word 2013 64bit
					WordVer = "2013";
					InstWordVer = "Word2013";
					strOfficeBit = "64";
					break;
				case 2://Word 2016 32bit
					WordVer = "2016";
					InstWordVer = "Word2016";
					strOfficeBit = "32";
					break;
				case 3://Word 2016 64bit
					WordVer = "2016";
					InstWordVer = "Word2016";
					strOfficeBit = "64";
					break;
				case 4://Word 2019 32bit
					WordVer = "2019";
					InstWordVer = "Word2019";
					strOfficeBit = "32";
					break;
				case 5://Word 2019 64bit
					WordVer = "2019";
					InstWordVer = "Word2019";
					strOfficeBit = "64";
					break;
				case 6://Word 2021 32bit
					WordVer = "2021";
					InstWordVer = "Word2021";
					strOfficeBit = "32";
					break;
				case 7://Word 2021 64bit
					WordVer = "2021";
					InstWordVer = "Word2021";
					strOfficeBit = "64";
					break;
			}
		}
		private void comboBoxUserID_TextChanged(object sender, System.EventArgs e)
		{
			// Acts only while IsSetting is true; it fills the user name from UsersDic and loads
			// the settings file "<USERID>.txt", whose UserPath replaces the print folder.
			if (IsSetting && comboBoxUserID.Text.Length > 0)
			{
				string USERID = comboBoxUserID.Text;
				textBoxUserName.Text = UsersDic[USERID];

				string fname = USERID + ".txt";
				SetEnv = ClsDB.GetSettei(fname);
				textBoxMyPrint.Text = SetEnv.UserPath;
			}
		}

		private void textBoxUserName_Leave(object sender, System.EventArgs e)
		{
			string ProgramRoot = ClsDB.GetSysavelRoot();
			string DefRoot = ProgramRoot + "\\SysavelHSR4\\" + "デフォルト";

			// Replaces the print folder with a per-user folder only while it still equals the
			// default path, so a path the user chose is kept.
			if (textBoxUserName.Text.Length > 0 && textBoxMyPrint.Text == DefRoot)
			{
				textBoxMyPrint.Text = SetEnv.LocalPath + "\\SysavelHSR4\\" + textBoxUserName.Text;
			}
		}

		/// <summary>
		/// Reads the add-in's Description from four keys in a fixed order; each key found
		/// overwrites the result, so the last existing key wins, and "000" is returned when none
		/// exist. The first two keys share a path but differ in hive.
		/// </summary>
		private string GetAddinReg()
		{
			string NAME_KEY = @"SOFTWARE\Microsoft\Office\Word\Addins\SysavelHSPrjR4";
			string NAME_KEY2 = @"SOFTWARE\Microsoft\Office\Word\Addins\SysavelHSPrjR4";
			string NAME_KEY3 = @"SOFTWARE\Wow6432\Microsoft\Office\Word\Addins\SysavelHSPrjR4";
			string NAME_KEY4 = @"SOFTWARE\Wow6432Node\Microsoft\Office\Word\Addins\SysavelHSPrjR4";
			string strOSname = "000";
			try
			{
				try
				{
					RegistryKey rKey = Registry.CurrentUser.OpenSubKey(NAME_KEY, false);
					if (rKey != null)
					{
						strOSname = (string)rKey.GetValue("Description", "000");
						rKey.Close();
					}
				}
				catch { }

				try
				{
					RegistryKey rKey = Registry.LocalMachine.OpenSubKey(NAME_KEY2, false);
					if (rKey != null)
					{
						strOSname = (string)rKey.GetValue("Description", "000");
						rKey.Close();
					}
				}
				catch { }

				try
				{
					RegistryKey rKey = Registry.LocalMachine.OpenSubKey(NAME_KEY3, false);
					if (rKey != null)
					{
						strOSname = (string)rKey.GetValue("Description", "000");
						rKey.Close();
					}
				}
				catch { }

				try
				{
					RegistryKey rKey = Registry.LocalMachine.OpenSubKey(NAME_KEY4, false);
					if (rKey != null)
					{
						strOSname = (string)rKey.GetValue("Description", "000");
						rKey.Close();
					}
				}
				catch { }

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			return strOSname;
		}
		private void DeleteDB(string strConn, string sirID)
		{
			string endID;
			string strTable;

			//IDは数字のみ受け付ける
			foreach (char c in sirID ?? "")
			{
				if (c < '0' || c > '9')
				{
					return;
				}
			}

			// The ID is a prefix: five digits are appended for each end, so "12" deletes ids
			// 1200000 through 1299999 in all five tables.
			endID = sirID + "99999";

			int strLen = sirID.Length;

			strTable = sirID + "00000";

			using (SqlCeConnection con = new SqlCeConnection(strConn))
			{
				try
				{
					con.Open();
					string strSQL = "Delete from questions Where id BETWEEN " + strTable + " AND " + endID;
					SqlCeCommand cmd = new SqlCeCommand(strSQL, con);
					cmd.ExecuteNonQuery();

					strSQL = "Delete from GridTbl Where id BETWEEN " + strTable + " AND " + endID;
					cmd = new SqlCeCommand(strSQL, con);
					cmd.ExecuteNonQuery();


					strSQL = "Delete from property_values Where question_id BETWEEN " + strTable + " AND " + endID;
					cmd = new SqlCeCommand(strSQL, con);
					cmd.ExecuteNonQuery();


					strSQL = "Delete from prints Where id BETWEEN " + strTable + " AND " + endID;
					cmd = new SqlCeCommand(strSQL, con);
					cmd.ExecuteNonQuery();

					strSQL = "Delete from print_list Where print_id BETWEEN " + strTable + " AND " + endID;
					cmd = new SqlCeCommand(strSQL, con);
					cmd.ExecuteNonQuery();

				}
				catch (SqlCeException e)
				{
					System.Windows.Forms.MessageBox.Show(e.Message);
				}
				finally
				{
					con.Close();
				}
			}
		}

		/// <summary>
		/// Returns every row of the named table in a detached DataTable, or null when a
		/// SqlCeException occurs.
		/// </summary>
		private DataTable GetDBTableAll(string strConn, string strTable)
		{
			DataSet dSet1 = new DataSet("Update");

			SqlCeDataAdapter da;

			DataTable dtbl1 = null;

			using (SqlCeConnection con = new SqlCeConnection(strConn))
			{
				try
				{
					con.Open();

					string strSQL = "SELECT * FROM " + strTable;
					da = new SqlCeDataAdapter(strSQL, con);
					new SqlCeCommandBuilder(da);
					da.Fill(dSet1, "Text");						//コネクションなし
					dtbl1 = dSet1.Tables["Text"];						//DataTableにマージ
				}
				catch (SqlCeException e)
				{
					MessageBox.Show(e.Message);
				}
				finally
				{
					con.Close();
				}
			}
			return dtbl1;
		}

		/// <summary>
		/// Loads the destination table, appends a new row for each source row by copying ItemArray
		/// (so column count and order must match), then inserts all of them with one Update. A null
		/// source adds nothing. A failure in Update is shown and no rows are written.
		/// </summary>
		private void DBAddAll(string strConn, string strTable, DataTable dtbl1)
		{
			DataSet dSet1 = new DataSet("Update");
			SqlCeDataAdapter da;

			DataTable dtbl = null;
			string strMess;
			int allcnt = 0;
			int cnt = 0;
			using (SqlCeConnection con = new SqlCeConnection(strConn))
			{
				try
				{
					con.Open();

					string strSQL = "SELECT * FROM " + strTable;
					da = new SqlCeDataAdapter(strSQL, con);
					new SqlCeCommandBuilder(da);

					da.Fill(dSet1, "Text");						//コネクションなし
					dtbl = dSet1.Tables["Text"];						//DataTableにマージ
					allcnt = (dtbl1 == null) ? 0 : dtbl1.Rows.Count;

					for (int i = 0; i < allcnt; i++)
					{
						DataRow dRow = dtbl.NewRow();
						dRow.ItemArray = dtbl1.Rows[i].ItemArray;
						dtbl.Rows.Add(dRow);
						cnt++;
						strMess = "[" + strTable + "] テーブルマージ中： " + cnt.ToString() + "/" + allcnt.ToString() + " 件";
						toolStripStatusLabel1.Text = strMess;
						statusStrip1.Refresh();
						Application.DoEvents();
						// Advances the cycling progress bar once per 100 rows; the status label
						// updates on every row.
						if (cnt % 100 == 0)         //100件ごとにProgressBarを進める
						{
							ProgressBar();
						}
					}
					try
					{
						new SqlCeCommandBuilder(da);
						da.Update(dSet1, "Text");
						dtbl.AcceptChanges();

					}
					catch (SqlCeException e)
					{
						System.Windows.Forms.MessageBox.Show(e.Message);
					}
				}
				catch (SqlCeException e)
				{
					System.Windows.Forms.MessageBox.Show(e.Message);
				}
				finally
				{
					con.Close();
				}
			}
		}

		/// <summary>
		/// Copies five tables in a fixed order from the source connection to the destination; a
		/// failed read passes null on, which adds no rows for that table.
		/// </summary>
		private void DBMargeALL(string strConnS, string strConnD)
		{
			DataTable dtbl = GetDBTableAll(strConnS, "questions");
			DBAddAll(strConnD, "questions", dtbl);

			dtbl = GetDBTableAll(strConnS, "property_values");
			DBAddAll(strConnD, "property_values", dtbl);

			dtbl = GetDBTableAll(strConnS, "GridTbl");
			DBAddAll(strConnD, "GridTbl", dtbl);

			dtbl = GetDBTableAll(strConnS, "prints");
			DBAddAll(strConnD, "prints", dtbl);

			dtbl = GetDBTableAll(strConnS, "print_list");
			DBAddAll(strConnD, "print_list", dtbl);
		}

		/// <summary>
		/// True only when the old root has Repository.sdf for this KyokaID and the current root
		/// does not; if both exist, the result is false.
		/// </summary>
		private bool IsExsistOldMydata()
		{
			bool Ret = false;

			string strRoot = "";
			string strPath = "";
			string strFileName = "";
			string strRoot2 = "";
			string strPath2 = "";
			string strFileName2 = "";

			strRoot = ClsDB.GetSysavelRootOld();
			strPath = strRoot + "\\KeirinkanHSR4\\" + KyokaID;
			strFileName = strPath + "\\Repository.sdf";

			strRoot2 = ClsDB.GetSysavelRoot();
			strPath2 = strRoot2 + "\\KeirinkanHSR4\\" + KyokaID;
			strFileName2 = strPath2 + "\\Repository.sdf";

			if (System.IO.File.Exists(strFileName))	// 旧フォルダにRepository.sdfがあるかどうかを調べる
			{
				Ret = true;
			}
			else
			{
				Ret = false;
			}

			if (System.IO.File.Exists(strFileName2))	// 現フォルダにRepository.sdfがあるかどうかを調べる
			{
				Ret = false;
			}

			return Ret;
		}
	}
}
