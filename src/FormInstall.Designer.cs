namespace WindowsFormsApplication1
{
    partial class FormInstall
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxDrive = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxWordVer = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxUserID = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxData = new System.Windows.Forms.TextBox();
            this.buttonData = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxGazou = new System.Windows.Forms.TextBox();
            this.buttonGazou = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxMyPrint = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.labelMess = new System.Windows.Forms.Label();
            this.buttonFontInst = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 24);
            this.label1.Name = "label1";
            this.label1.Text = "インストールドライブ";
            // 
            // comboBoxDrive
            // 
            this.comboBoxDrive.Location = new System.Drawing.Point(170, 20);
            this.comboBoxDrive.Name = "comboBoxDrive";
            this.comboBoxDrive.Size = new System.Drawing.Size(280, 20);
            this.comboBoxDrive.TabIndex = 0;
            this.comboBoxDrive.TextChanged += new System.EventHandler(this.comboBoxDrive_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 58);
            this.label2.Name = "label2";
            this.label2.Text = "Wordのバージョン";
            // 
            // comboBoxWordVer
            // 
            this.comboBoxWordVer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWordVer.Items.AddRange(new object[] {
            "Word 2013 32bit",
            "Word 2013 64bit",
            "Word 2016 32bit",
            "Word 2016 64bit",
            "Word 2019 32bit",
            "Word 2019 64bit",
            "Word 2021 32bit",
            "Word 2021 64bit"});
            this.comboBoxWordVer.Location = new System.Drawing.Point(170, 54);
            this.comboBoxWordVer.Name = "comboBoxWordVer";
            this.comboBoxWordVer.Size = new System.Drawing.Size(180, 20);
            this.comboBoxWordVer.TabIndex = 1;
            this.comboBoxWordVer.SelectedIndexChanged += new System.EventHandler(this.comboBoxWordVer_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 92);
            this.label3.Name = "label3";
            this.label3.Text = "ユーザーID";
            // 
            // comboBoxUserID
            // 
            this.comboBoxUserID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUserID.Location = new System.Drawing.Point(170, 88);
            this.comboBoxUserID.Name = "comboBoxUserID";
            this.comboBoxUserID.Size = new System.Drawing.Size(180, 20);
            this.comboBoxUserID.TabIndex = 2;
            this.comboBoxUserID.TextChanged += new System.EventHandler(this.comboBoxUserID_TextChanged);
            // Mono の DropDownList は選択で TextChanged を発生させないため、SelectedIndexChanged にも結ぶ
            this.comboBoxUserID.SelectedIndexChanged += new System.EventHandler(this.comboBoxUserID_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 126);
            this.label4.Name = "label4";
            this.label4.Text = "ユーザー名";
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.Location = new System.Drawing.Point(170, 122);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(180, 19);
            this.textBoxUserName.TabIndex = 3;
            this.textBoxUserName.Leave += new System.EventHandler(this.textBoxUserName_Leave);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(20, 160);
            this.label5.Name = "label5";
            this.label5.Text = "問題データの保存先";
            // 
            // textBoxData
            // 
            this.textBoxData.Location = new System.Drawing.Point(170, 156);
            this.textBoxData.Name = "textBoxData";
            this.textBoxData.Size = new System.Drawing.Size(280, 19);
            this.textBoxData.TabIndex = 4;
            // 
            // buttonData
            // 
            this.buttonData.Location = new System.Drawing.Point(460, 154);
            this.buttonData.Name = "buttonData";
            this.buttonData.Size = new System.Drawing.Size(75, 23);
            this.buttonData.TabIndex = 5;
            this.buttonData.Text = "参照...";
            this.buttonData.Click += new System.EventHandler(this.buttonData_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(20, 194);
            this.label6.Name = "label6";
            this.label6.Text = "画像集データの保存先";
            // 
            // textBoxGazou
            // 
            this.textBoxGazou.Location = new System.Drawing.Point(170, 190);
            this.textBoxGazou.Name = "textBoxGazou";
            this.textBoxGazou.Size = new System.Drawing.Size(280, 19);
            this.textBoxGazou.TabIndex = 6;
            // 
            // buttonGazou
            // 
            this.buttonGazou.Location = new System.Drawing.Point(460, 188);
            this.buttonGazou.Name = "buttonGazou";
            this.buttonGazou.Size = new System.Drawing.Size(75, 23);
            this.buttonGazou.TabIndex = 7;
            this.buttonGazou.Text = "参照...";
            this.buttonGazou.Click += new System.EventHandler(this.buttonGazou_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(20, 228);
            this.label7.Name = "label7";
            this.label7.Text = "マイプリントの保存先";
            // 
            // textBoxMyPrint
            // 
            this.textBoxMyPrint.Location = new System.Drawing.Point(170, 224);
            this.textBoxMyPrint.Name = "textBoxMyPrint";
            this.textBoxMyPrint.Size = new System.Drawing.Size(280, 19);
            this.textBoxMyPrint.TabIndex = 8;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(460, 222);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 9;
            this.button2.Text = "参照...";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // labelMess
            // 
            this.labelMess.Location = new System.Drawing.Point(20, 262);
            this.labelMess.Name = "labelMess";
            this.labelMess.Size = new System.Drawing.Size(515, 20);
            // 
            // buttonFontInst
            // 
            this.buttonFontInst.Location = new System.Drawing.Point(20, 296);
            this.buttonFontInst.Name = "buttonFontInst";
            this.buttonFontInst.Size = new System.Drawing.Size(200, 30);
            this.buttonFontInst.TabIndex = 10;
            this.buttonFontInst.Text = "フォントのインストール方法";
            this.buttonFontInst.Click += new System.EventHandler(this.buttonFontInst_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(385, 296);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(150, 30);
            this.button1.TabIndex = 11;
            this.button1.Text = "インストール";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 340);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(560, 22);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(150, 16);
            // 
            // FormInstall
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 362);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxDrive);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxWordVer);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxUserID);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxUserName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxData);
            this.Controls.Add(this.buttonData);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBoxGazou);
            this.Controls.Add(this.buttonGazou);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBoxMyPrint);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.labelMess);
            this.Controls.Add(this.buttonFontInst);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.statusStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormInstall";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sysavel DB HS R4 教科データのインストール";
            this.Activated += new System.EventHandler(this.FormInstall_Activated);
            this.Load += new System.EventHandler(this.FormInstall_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxDrive;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxWordVer;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxUserID;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxUserName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxData;
        private System.Windows.Forms.Button buttonData;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxGazou;
        private System.Windows.Forms.Button buttonGazou;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxMyPrint;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label labelMess;
        private System.Windows.Forms.Button buttonFontInst;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    }
}
