/*
 * Starts the application by setting visual styles and text rendering, showing a splash window, and
 * then running the message loop with a FormInstall window as the main form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ionic.Zip;
using System.Security;

internal class LookupTables
{
    internal static Dictionary<string, int> NameToIndex;
    internal static Dictionary<string, int> NameToCount;
    internal static Dictionary<string, int> NameToId;
    internal static Dictionary<string, int> NameToFlag;
    internal static Dictionary<string, int> NameToLevel;
}

namespace WindowsFormsApplication1
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The splash is shown before Application.Run, so it stays visible while FormInstall is
            // built and closes on the loop's first idle.
            SplashForm.ShowSplash();
            Application.Run(new FormInstall());
        }
    }
}
