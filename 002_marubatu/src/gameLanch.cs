/*
 * Launcher window for the ○× game. It plays background music through one shared sound object and
 * starts the game form with the current settings. It also hosts a hidden settings panel for the ○,
 * ×, background and music files. Double-clicking the picture opens the panel with the remembered
 * paths; OK loads the files into the shared setting object and swaps the music, while Cancel only
 * hides it. Dropping an mp3 onto the picture replaces the music directly, and after each track
 * change the sound-off box decides between pause and play.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using abcapp;
using System.Threading;
using marubatu.Properties;
using System.IO;

namespace marubatu
{
    public class gameLanch : System.Windows.Forms.Form
    {
        /// <summary>
        /// Container that owns timer1, so the Dispose override releases the timer together with the
        /// form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button endButton;
        private System.Windows.Forms.Button stertButton;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button volumedown;
        private System.Windows.Forms.Button volumeup;
        private System.Windows.Forms.CheckBox checkBox2;

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region ウィンドウ フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(gameLanch));
            this.endButton = new System.Windows.Forms.Button();
            this.stertButton = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.volumedown = new System.Windows.Forms.Button();
            this.volumeup = new System.Windows.Forms.Button();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.syokikButton = new System.Windows.Forms.Button();
            this.haikeiLabel = new System.Windows.Forms.Label();
            this.fHaikeiButton = new System.Windows.Forms.Button();
            this.haikeiTextBox = new System.Windows.Forms.TextBox();
            this.FBgmButton = new System.Windows.Forms.Button();
            this.fBatuButton = new System.Windows.Forms.Button();
            this.fMaruButton1 = new System.Windows.Forms.Button();
            this.bgmTextBox = new System.Windows.Forms.TextBox();
            this.batuTextBox = new System.Windows.Forms.TextBox();
            this.maruTextBox = new System.Windows.Forms.TextBox();
            this.setteiNoButton = new System.Windows.Forms.Button();
            this.setteiYesButton = new System.Windows.Forms.Button();
            this.batuLabel = new System.Windows.Forms.Label();
            this.bgmLabel = new System.Windows.Forms.Label();
            this.maruLabel = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // endButton
            // 
            this.endButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.endButton.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.endButton.Location = new System.Drawing.Point(128, 167);
            this.endButton.Margin = new System.Windows.Forms.Padding(0, 2, 2, 2);
            this.endButton.Name = "endButton";
            this.endButton.Size = new System.Drawing.Size(95, 30);
            this.endButton.TabIndex = 1;
            this.endButton.Text = "　おしまい";
            this.endButton.UseVisualStyleBackColor = true;
            this.endButton.Click += new System.EventHandler(this.endButton_Click);
            // 
            // stertButton
            // 
            this.stertButton.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.stertButton.Location = new System.Drawing.Point(0, 167);
            this.stertButton.Margin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.stertButton.Name = "stertButton";
            this.stertButton.Size = new System.Drawing.Size(129, 30);
            this.stertButton.TabIndex = 0;
            this.stertButton.Text = "スタート";
            this.stertButton.UseVisualStyleBackColor = true;
            this.stertButton.Click += new System.EventHandler(this.stertButton_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.BackColor = System.Drawing.Color.Transparent;
            this.checkBox1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkBox1.Location = new System.Drawing.Point(186, 150);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(78, 17);
            this.checkBox1.TabIndex = 3;
            this.checkBox1.Text = "sound off";
            this.checkBox1.UseVisualStyleBackColor = false;
            this.checkBox1.CheckStateChanged += new System.EventHandler(this.checkBox1_CheckStateChanged);
            // 
            // timer1
            // 
            this.timer1.Interval = 3000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // volumedown
            // 
            this.volumedown.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.volumedown.Location = new System.Drawing.Point(223, 167);
            this.volumedown.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.volumedown.Name = "volumedown";
            this.volumedown.Size = new System.Drawing.Size(20, 30);
            this.volumedown.TabIndex = 4;
            this.volumedown.Text = "↓";
            this.volumedown.UseVisualStyleBackColor = true;
            this.volumedown.Click += new System.EventHandler(this.volumedown_Click);
            // 
            // volumeup
            // 
            this.volumeup.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.volumeup.Location = new System.Drawing.Point(243, 167);
            this.volumeup.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.volumeup.Name = "volumeup";
            this.volumeup.Size = new System.Drawing.Size(20, 30);
            this.volumeup.TabIndex = 5;
            this.volumeup.Text = "↑";
            this.volumeup.UseVisualStyleBackColor = true;
            this.volumeup.Click += new System.EventHandler(this.volumeup_Click);
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.BackColor = System.Drawing.Color.Transparent;
            this.checkBox2.Location = new System.Drawing.Point(129, 150);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(59, 16);
            this.checkBox2.TabIndex = 7;
            this.checkBox2.Text = "対CPU";
            this.checkBox2.UseVisualStyleBackColor = false;
            this.checkBox2.CheckStateChanged += new System.EventHandler(this.checkBox2_CheckStateChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(-2, -1);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(266, 168);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.DragDrop += new System.Windows.Forms.DragEventHandler(this.pictureBox1_DragDrop);
            this.pictureBox1.DragEnter += new System.Windows.Forms.DragEventHandler(this.pictureBox1_DragEnter);
            this.pictureBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDoubleClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.haikeiLabel);
            this.panel1.Controls.Add(this.fHaikeiButton);
            this.panel1.Controls.Add(this.haikeiTextBox);
            this.panel1.Controls.Add(this.FBgmButton);
            this.panel1.Controls.Add(this.fBatuButton);
            this.panel1.Controls.Add(this.fMaruButton1);
            this.panel1.Controls.Add(this.bgmTextBox);
            this.panel1.Controls.Add(this.batuTextBox);
            this.panel1.Controls.Add(this.maruTextBox);
            this.panel1.Controls.Add(this.setteiNoButton);
            this.panel1.Controls.Add(this.setteiYesButton);
            this.panel1.Controls.Add(this.batuLabel);
            this.panel1.Controls.Add(this.bgmLabel);
            this.panel1.Controls.Add(this.maruLabel);
            this.panel1.Controls.Add(this.syokikButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(263, 196);
            this.panel1.TabIndex = 8;
            // 
            // syokikButton
            // 
            this.syokikButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.syokikButton.Location = new System.Drawing.Point(100, 172);
            this.syokikButton.Name = "syokikButton";
            this.syokikButton.Size = new System.Drawing.Size(58, 23);
            this.syokikButton.TabIndex = 20;
            this.syokikButton.Text = "初期化";
            this.syokikButton.UseVisualStyleBackColor = true;
            this.syokikButton.Click += new System.EventHandler(this.syokikButton_Click);
            // 
            // haikeiLabel
            // 
            this.haikeiLabel.AutoSize = true;
            this.haikeiLabel.Location = new System.Drawing.Point(24, 93);
            this.haikeiLabel.Name = "haikeiLabel";
            this.haikeiLabel.Size = new System.Drawing.Size(29, 12);
            this.haikeiLabel.TabIndex = 19;
            this.haikeiLabel.Text = "背景";
            // 
            // fHaikeiButton
            // 
            this.fHaikeiButton.Location = new System.Drawing.Point(200, 104);
            this.fHaikeiButton.Name = "fHaikeiButton";
            this.fHaikeiButton.Size = new System.Drawing.Size(44, 23);
            this.fHaikeiButton.TabIndex = 18;
            this.fHaikeiButton.Text = "参照";
            this.fHaikeiButton.UseVisualStyleBackColor = true;
            this.fHaikeiButton.Click += new System.EventHandler(this.fHaikeiButton_Click);
            // 
            // haikeiTextBox
            // 
            this.haikeiTextBox.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.haikeiTextBox.Location = new System.Drawing.Point(20, 107);
            this.haikeiTextBox.Name = "haikeiTextBox";
            this.haikeiTextBox.ReadOnly = true;
            this.haikeiTextBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.haikeiTextBox.Size = new System.Drawing.Size(181, 19);
            this.haikeiTextBox.TabIndex = 17;
            this.haikeiTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.maruTextBox_KeyPress);
            // 
            // FBgmButton
            // 
            this.FBgmButton.Location = new System.Drawing.Point(200, 144);
            this.FBgmButton.Name = "FBgmButton";
            this.FBgmButton.Size = new System.Drawing.Size(44, 23);
            this.FBgmButton.TabIndex = 16;
            this.FBgmButton.Text = "参照";
            this.FBgmButton.UseVisualStyleBackColor = true;
            this.FBgmButton.Click += new System.EventHandler(this.FBgmButton_Click);
            // 
            // fBatuButton
            // 
            this.fBatuButton.Location = new System.Drawing.Point(200, 61);
            this.fBatuButton.Name = "fBatuButton";
            this.fBatuButton.Size = new System.Drawing.Size(44, 23);
            this.fBatuButton.TabIndex = 15;
            this.fBatuButton.Text = "参照";
            this.fBatuButton.UseVisualStyleBackColor = true;
            this.fBatuButton.Click += new System.EventHandler(this.fBatuButton_Click);
            // 
            // fMaruButton1
            // 
            this.fMaruButton1.Location = new System.Drawing.Point(200, 21);
            this.fMaruButton1.Name = "fMaruButton1";
            this.fMaruButton1.Size = new System.Drawing.Size(44, 23);
            this.fMaruButton1.TabIndex = 14;
            this.fMaruButton1.Text = "参照";
            this.fMaruButton1.UseVisualStyleBackColor = true;
            this.fMaruButton1.Click += new System.EventHandler(this.fMaruButton1_Click);
            // 
            // bgmTextBox
            // 
            this.bgmTextBox.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.bgmTextBox.Location = new System.Drawing.Point(20, 147);
            this.bgmTextBox.Name = "bgmTextBox";
            this.bgmTextBox.ReadOnly = true;
            this.bgmTextBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.bgmTextBox.Size = new System.Drawing.Size(181, 19);
            this.bgmTextBox.TabIndex = 13;
            this.bgmTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.maruTextBox_KeyPress);
            // 
            // batuTextBox
            // 
            this.batuTextBox.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.batuTextBox.Location = new System.Drawing.Point(20, 64);
            this.batuTextBox.Name = "batuTextBox";
            this.batuTextBox.ReadOnly = true;
            this.batuTextBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.batuTextBox.Size = new System.Drawing.Size(181, 19);
            this.batuTextBox.TabIndex = 12;
            this.batuTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.maruTextBox_KeyPress);
            // 
            // maruTextBox
            // 
            this.maruTextBox.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.maruTextBox.Location = new System.Drawing.Point(20, 23);
            this.maruTextBox.Name = "maruTextBox";
            this.maruTextBox.ReadOnly = true;
            this.maruTextBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.maruTextBox.Size = new System.Drawing.Size(181, 19);
            this.maruTextBox.TabIndex = 11;
            this.maruTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.maruTextBox_KeyPress);
            // 
            // setteiNoButton
            // 
            this.setteiNoButton.Location = new System.Drawing.Point(169, 172);
            this.setteiNoButton.Name = "setteiNoButton";
            this.setteiNoButton.Size = new System.Drawing.Size(75, 23);
            this.setteiNoButton.TabIndex = 10;
            this.setteiNoButton.Text = "キャンセル";
            this.setteiNoButton.UseVisualStyleBackColor = true;
            this.setteiNoButton.Click += new System.EventHandler(this.setteiNoButton_Click);
            // 
            // setteiYesButton
            // 
            this.setteiYesButton.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.setteiYesButton.Location = new System.Drawing.Point(20, 172);
            this.setteiYesButton.Name = "setteiYesButton";
            this.setteiYesButton.Size = new System.Drawing.Size(68, 23);
            this.setteiYesButton.TabIndex = 9;
            this.setteiYesButton.Text = "OK";
            this.setteiYesButton.UseVisualStyleBackColor = true;
            this.setteiYesButton.Click += new System.EventHandler(this.setteiYesButton_Click);
            // 
            // batuLabel
            // 
            this.batuLabel.AutoSize = true;
            this.batuLabel.Location = new System.Drawing.Point(22, 50);
            this.batuLabel.Name = "batuLabel";
            this.batuLabel.Size = new System.Drawing.Size(41, 12);
            this.batuLabel.TabIndex = 2;
            this.batuLabel.Text = "×画像";
            // 
            // bgmLabel
            // 
            this.bgmLabel.AutoSize = true;
            this.bgmLabel.Location = new System.Drawing.Point(22, 134);
            this.bgmLabel.Name = "bgmLabel";
            this.bgmLabel.Size = new System.Drawing.Size(30, 12);
            this.bgmLabel.TabIndex = 1;
            this.bgmLabel.Text = "BGM";
            // 
            // maruLabel
            // 
            this.maruLabel.AutoSize = true;
            this.maruLabel.Location = new System.Drawing.Point(22, 8);
            this.maruLabel.Name = "maruLabel";
            this.maruLabel.Size = new System.Drawing.Size(41, 12);
            this.maruLabel.TabIndex = 0;
            this.maruLabel.Text = "○画像";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // gameLanch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(263, 196);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.volumeup);
            this.Controls.Add(this.volumedown);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.endButton);
            this.Controls.Add(this.stertButton);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.Name = "gameLanch";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "abc\'s ○×ゲーム";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.gameLanch_FormClosing);
            this.Load += new System.EventHandler(this.gameLanch_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// One setting instance is shared by the panel handlers and every game started here, until
        /// the reset button replaces it. oto is the single sound object that every music handler
        /// opens, closes and controls.
        /// </summary>
        setting set = new setting();
        abcsounds oto = new abcsounds();

        public gameLanch()
        {
            //
            // windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

        }

        /// <summary>
        /// FormClosing also calls sClose when the window itself is closed.
        /// </summary>
        private void endButton_Click(object sender, EventArgs e)
        {
            oto.sClose();
            Application.Exit();
        }
        /// <summary>
        /// change fills any image still null before the game form receives the setting, so the
        /// first start loads defaults. A form shown with ShowDialog is not disposed on close, hence
        /// the explicit Dispose.
        /// </summary>
        private void stertButton_Click(object sender, EventArgs e)
        {
            set.change();
            marubatu frm=new marubatu(cpuflag,set);
            frm.ShowDialog();
            frm.Dispose();
        }

        /// <summary>
        /// The panel is docked over the whole client area, so it starts hidden. Reparenting the
        /// checkboxes onto the picture box lets their transparent background show the picture.
        /// </summary>
        private void gameLanch_Load(object sender, EventArgs e)
        {
            panel1.Hide();

            checkBox1.Parent=pictureBox1;
            checkBox2.Parent=pictureBox1;
            pictureBox1.AllowDrop = true;
             
            // Music starts at volume 220 only when the default file exists, but bgmOld takes that
            // path either way, so the panel and OK compare against it.
            if (File.Exists(set.BGM))
            {
                oto.sOpen(set.BGM);
                oto.sVolumeSet(220);
                oto.sPlay();
            }
            timer1.Start();
            set.bgmOld=set.BGM;
        }

        private void checkBox1_CheckStateChanged(object sender, EventArgs e)
        {
            if (checkBox1.Checked)
            {
                oto.sPause();
            }
            else
            {
                // Resumes from the stored position rather than calling plain sPlay.
                oto.sPlay(oto.sGetPosition);
            }
        }

        private void checkBox2_CheckStateChanged(object sender, EventArgs e)
        {
            // Read on each start and passed to the game form.
            cpuflag = checkBox2.Checked;
        }

        /// <summary>
        /// Polled every 3000 ms from load onward; each tick where the status reads 1 calls sPlay
        /// again.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (oto.sGetStatusint == 1)
            {
                oto.sPlay();
            }
        }

        private void gameLanch_FormClosing(object sender, FormClosingEventArgs e)
        {
            oto.sClose();
        }

        /// <summary>
        /// Each click moves the volume by 80 from its current value: from the starting 220, one
        /// down click gives 140 and one up click gives 300.
        /// </summary>
        private void volumedown_Click(object sender, EventArgs e)
        {
            oto.sVolumeSet(oto.sGetVolume-80);
        }

        private void volumeup_Click(object sender, EventArgs e)
        {
            oto.sVolumeSet(oto.sGetVolume + 80);
        }

        /// <summary>
        /// Last volume read while non-negative. It carries the level across the close and reopen of
        /// a track change and starts at 220 to match the load volume.
        /// </summary>
        private int vol=220;
        private void pictureBox1_DragDrop(object sender, DragEventArgs e)
        {
            if (oto.sGetVolume >=0)
            {
                vol=oto.sGetVolume;
            }
            oto.sClose();
            // Only the first dropped path is used, and only when its extension is exactly ".mp3"
            // in a case-sensitive comparison.
            string[] f = (string[])e.Data.GetData(DataFormats.FileDrop);
            if(Path.GetExtension(f[0])==".mp3")
            {
                if (oto.sOpen(f[0]))
                {
                    set.bgmOld = f[0];
                    oto.sVolumeSet(vol);
                }
                else
                {
                    // The form goes topmost while the message shows. The default BGM is then
                    // reopened at 220 if its file exists.
                    TopMost = true;
                    MessageBox.Show("ファイルが読み込めません。");
                    TopMost = false;
                    if (File.Exists(set.BGM))
                    {
                        set.bgmOld = set.BGM;
                        oto.sOpen(set.BGM);
                        oto.sVolumeSet(220);
                    }
                }
                // Whichever track ended up open is paused or played to match the sound-off box.
                if (checkBox1.Checked)
                {
                    oto.sPause();
                }
                else
                {
                    oto.sPlay();
                }
            }
        }

        private void pictureBox1_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {//ドラッグされたときにコピーを示すようにする
                e.Effect = DragDropEffects.Copy;
            }
            else
            {//それ以外は受け付けないようにする
                e.Effect = DragDropEffects.None;
            }
        }



        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Edits are dropped because the double-click handler refills the boxes from the Old paths
        /// each time the panel opens.
        /// </summary>
        private void setteiNoButton_Click(object sender, EventArgs e)
        {
            //キャンセルを叩いたとき

            panel1.Hide();
        }


        private System.Windows.Forms.Label batuLabel;
        private System.Windows.Forms.Label bgmLabel;
        private System.Windows.Forms.Label maruLabel;
        private System.Windows.Forms.Button setteiYesButton;
        private System.Windows.Forms.Button setteiNoButton;
        private System.Windows.Forms.TextBox maruTextBox;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button FBgmButton;
        private System.Windows.Forms.Button fBatuButton;
        private System.Windows.Forms.Button fMaruButton1;
        private System.Windows.Forms.TextBox bgmTextBox;
        private System.Windows.Forms.TextBox batuTextBox;

        /// <summary>
        /// Each image path is loaded only when its box is non-empty. On failure the box and the Old
        /// path fall back to the previous value, and the image already in use stays. On success the
        /// image it replaces is released, so its file is no longer held.
        /// </summary>
        private void setteiYesButton_Click(object sender, EventArgs e)
        {
            //設定をOKしたとき
            if (maruTextBox.Text != "")
            {
                try
                {
                    System.Drawing.Image old = set.maru;
                    set.maru = System.Drawing.Image.FromFile(maruTextBox.Text);
                    old?.Dispose();
                }
                catch
                {
                   //メモリが足りないか、ファイル名が有効でありません。
                    MessageBox.Show("○画像が読み込めません");
                    maruTextBox.Text = set.maruOld;
                }
                set.maruOld = maruTextBox.Text;
            }
            if (batuTextBox.Text != "")
            {
                try
                {
                    System.Drawing.Image old = set.batu;
                    set.batu = System.Drawing.Image.FromFile(batuTextBox.Text);
                    old?.Dispose();
                }
                catch 
                {
                    MessageBox.Show("×画像が読み込めません");
                    batuTextBox.Text = set.batuOld;
                }
                set.batuOld = batuTextBox.Text;
            }
            if (haikeiTextBox.Text != "")
            {
                try
                {
                    System.Drawing.Image old = set.haikei;
                    set.haikei = System.Drawing.Image.FromFile(haikeiTextBox.Text);
                    old?.Dispose();
                }
                catch 
                {
                    MessageBox.Show("背景画像が読み込めません");
                    haikeiTextBox.Text =set.haikeiOld;
                }
                set.haikeiOld = haikeiTextBox.Text;
            }
            //BGM
            if (set.bgmOld != bgmTextBox.Text)
            {
                // Music is reopened only when the box differs from the remembered path, and the
                // volume is saved before closing so the new track keeps it. If opening fails and
                // the default file exists, the default is restored at 220 and the box is set back
                // to it.
                set.bgmOld = bgmTextBox.Text;
                if (oto.sGetVolume >= 0)
                {
                    vol = oto.sGetVolume;
                }
                oto.sClose();
                if (oto.sOpen(bgmTextBox.Text))
                {
                    oto.sVolumeSet(vol);
                }
                else
                {
                    MessageBox.Show("ファイルが読み込めません。");
                    if (File.Exists(set.BGM))
                    {
                        set.bgmOld = set.BGM;
                        bgmTextBox.Text = set.bgmOld;
                        oto.sOpen(set.BGM);
                        oto.sVolumeSet(220);
                    }
                }
                if (checkBox1.Checked)
                {
                    oto.sPause();
                }
                else
                {
                    oto.sPlay();
                }

            }
            panel1.Hide();
        }

        /// <summary>
        /// Each browse button only writes the chosen path into its box, and nothing loads until OK.
        /// A cancelled dialog returns null and leaves the box as it was.
        /// </summary>
        private void fMaruButton1_Click(object sender, EventArgs e)
        {
            string fName = Files.FileOpen("画像ファイル|*.jpg;*.jpeg;*.gif;*.png;*BMP");
            if (fName != null) 
            {
                maruTextBox.Text=fName;
            }
        }

        private void fBatuButton_Click(object sender, EventArgs e)
        {
            string fName = Files.FileOpen("画像ファイル|*.jpg;*.jpeg;*.gif;*.png;*BMP");
            if (fName != null)
            {
                batuTextBox.Text = fName;
            }
        }
        private void fHaikeiButton_Click(object sender, EventArgs e)
        {
            string fName = Files.FileOpen("画像ファイル|*.jpg;*.jpeg;*.gif;*.png;*BMP");
            if (fName != null)
            {
                haikeiTextBox.Text = fName;
            }
        }

        private void FBgmButton_Click(object sender, EventArgs e)
        {
            // Only mp3 files are offered, matching the drop handler's extension check.
            string fName = Files.FileOpen("mp3ファイル(*.mp3)|*.mp3");
            if (fName != null)
            {
                bgmTextBox.Text = fName;
            }

        }

        /// <summary>
        /// Shared by all four path boxes. It swallows Enter and Escape so these read-only
        /// boxes don't react to those keys.
        /// </summary>
        private void maruTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r'||e.KeyChar==(char)Keys.Escape)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Refills every box from the remembered paths before showing the panel.
        /// </summary>
        private void pictureBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
                maruTextBox.Text = set.maruOld;
                batuTextBox.Text = set.batuOld;
                haikeiTextBox.Text = set.haikeiOld;
                bgmTextBox.Text = set.bgmOld;
                panel1.Show();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            MessageBox.Show(bgmTextBox.Text);
        }

        private System.Windows.Forms.TextBox haikeiTextBox;
        private System.Windows.Forms.Button syokikButton;
        private bool cpuflag;
        private System.Windows.Forms.Label haikeiLabel;
        private System.Windows.Forms.Button fHaikeiButton;

        private void syokikButton_Click(object sender, EventArgs e)
        {
            //初期化
            maruTextBox.Text = null;
            batuTextBox.Text = null;
            haikeiTextBox.Text = null;
            // The BGM box gets the default path while the new setting's bgmOld is null. A
            // following OK therefore sees a difference and reopens the default track. OK skips the
            // empty image boxes, and change reloads the null images on the next start.
            bgmTextBox.Text = set.BGM;
            set = new setting();
            oto.sClose();
        }

    }
}
