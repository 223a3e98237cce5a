/*
 * Sets up host state through a shell script and drives the installer by invoking its entry point
 * on a dedicated STA thread. Run polls on that thread with two WinForms timers. One records and
 * closes message boxes. The other hands the visible install form to the caller's action and then
 * closes it. Reflection reaches the form's private controls, and Column and Execute read and
 * change SQL CE databases directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AddinInstHSR4.Tests
{
    /// <summary>
    /// ホストの状態（stubs/sample.sh）を作り、プログラムを Main から動かす
    /// </summary>
    internal static class Host
    {
        /// <summary>
        /// Every path is fixed, so tests overwrite each other's files; the assembly attribute above
        /// keeps them from running in parallel.
        /// </summary>
        internal const string Try = "/tmp/addininst-test";
        internal const string SysRoot = "/usr/share/SysavelDB/KeirinkanHSR4";
        internal const string KyokaDB = SysRoot + "/Sugaku/Repository.sdf";
        internal const string Medium = Try + "/E:/SysavelDB_Install/SysavelHSR4/Sugaku";
        internal const string Data = Try + "/data/KeirinkanDB/SysavelHSR4/Sugaku";
        internal const string Questions = Data + "/Sugaku_問題";

        internal static void Sample(string mode = "")
        {
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/sample.sh");
            // The mode is passed through unchanged, and Command fails the test when the script
            // exits nonzero.
            Command("bash", "\"" + script + "\" " + Try + " " + mode);
        }

        internal static void Command(string fileName, string arguments)
        {
            Process p = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false });
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }

        /// <summary>
        /// Main を実行し、インストール画面が表示されたら act を実行して閉じる（act が null なら画面が自分で閉じるのを待つ）。
        /// 表示されたメッセージボックスは閉じて、その本文を返す。
        /// </summary>
        internal static List<string> Run(Action<FormInstall> act)
        {
            List<string> messages = new List<string>();
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                // Both timers are created on the new thread before the entry point runs, so their
                // Tick events are raised by that thread's message loop.
                System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
                closer.Tick += (s, e) =>
                {
                    // Message boxes are found by runtime type name. ToList takes a snapshot
                    // because closing forms changes OpenForms during the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                        f.Close();
                    }
                };
                System.Windows.Forms.Timer actor = new System.Windows.Forms.Timer { Interval = 100 };
                actor.Tick += (s, e) =>
                {
                    // Polls until the install form is visible, so act sees it after Load. With a
                    // null act the timer keeps polling and the form must close itself.
                    FormInstall form = Application.OpenForms.OfType<FormInstall>().FirstOrDefault(f => f.Visible);
                    if (form == null || act == null)
                    {
                        return;
                    }
                    // act can show modal message boxes whose loop keeps the timers ticking, so
                    // stopping first keeps act from running a second time.
                    actor.Stop();
                    try
                    {
                        act(form);
                    }
                    catch (Exception ex)
                    {
                        // An exception from act is stored and the form still closes, so the thread
                        // ends and the caller rethrows it.
                        error = ex;
                    }
                    form.Close();
                };
                closer.Start();
                actor.Start();
                try
                {
                    typeof(FormInstall).Assembly.EntryPoint.Invoke(null, null);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                closer.Dispose();
                actor.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Three minutes bounds a hung form. The error captured on the worker thread is
            // rethrown here with its original stack trace.
            Assert.True(thread.Join(TimeSpan.FromMinutes(3)), "画面が閉じませんでした");
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            return messages;
        }

        /// <summary>
        /// 画面の項目（コントロール、フィールド）
        /// </summary>
        internal static T Get<T>(this FormInstall form, string name)
        {
            return (T)typeof(FormInstall).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Load の後の画面で、ドライブとデータの保存先を入力してインストールボタンを押す
        /// </summary>
        internal static void Install(FormInstall form)
        {
            form.Get<ComboBox>("comboBoxDrive").Text = Try + "/E";
            form.Get<TextBox>("textBoxData").Text = Try + "/data";
            form.Get<TextBox>("textBoxGazou").Text = Try + "/gazou";
            form.Get<Button>("button1").PerformClick();
        }

        internal static List<string> Column(string dbFile, string sql)
        {
            DataSet ds = new DataSet();
            using (SqlCeConnection conn = new SqlCeConnection("Data Source=" + dbFile))
            {
                conn.Open();
                new SqlCeDataAdapter(sql, conn).Fill(ds, "T");
            }
            // Returns the first column of each row as text, with NULL becoming an empty string.
            return ds.Tables["T"].Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
        }

        internal static void Execute(string dbFile, string sql)
        {
            using (SqlCeConnection conn = new SqlCeConnection("Data Source=" + dbFile))
            {
                conn.Open();
                new SqlCeCommand(sql, conn).ExecuteNonQuery();
            }
        }
    }
}
