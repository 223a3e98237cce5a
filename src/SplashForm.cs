/*
 * Shows a borderless, centered image window at startup and closes it automatically. ShowSplash
 * creates one shared instance and subscribes to Application.Idle. The first idle event closes the
 * form, clears the shared field and unsubscribes, so a later ShowSplash call could show a new
 * splash.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WindowsFormsApplication1.Properties;

namespace WindowsFormsApplication1
{
    public class SplashForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private static SplashForm _form;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            // 
            // SplashForm
            // 
            this.SuspendLayout();

            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BackgroundImage = global::WindowsFormsApplication1.Properties.Resources.KeirinkanDBsp;
            this.BackgroundImageLayout = ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(643, 384);
            this.ForeColor = System.Drawing.Color.Blue;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SplashForm";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SplashForm";
            this.ResumeLayout(false);
        }

        #endregion

        public static SplashForm _Form
        {
            get { return _form; }
        }

        public SplashForm()
        {
            InitializeComponent();
        }
        public static void ShowSplash()
        {
            if (_form == null)
            {
                // Idle is raised only by a running message loop, so the splash stays open until
                // Application.Run starts and has no pending messages.
                Application.Idle += Application_Idle;
                _form = new SplashForm();
                _form.Show();
            }
        }

        private static void Application_Idle(object sender, EventArgs e)
        {
            if (_form != null && !_form.IsDisposed)
            {
                _form.Close();
            }
            // The field is cleared even if the form was already disposed, which lets ShowSplash's
            // null check pass again.
            _form = null;
            Application.Idle -= Application_Idle;
        }
    }
}
