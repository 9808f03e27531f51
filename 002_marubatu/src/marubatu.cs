/*
 * Plays ○× on a 3×3 grid of picture boxes whose state lives in the int array ban. A click reaches
 * masu_Click, which hands a free cell to oku. oku records the mark, shows the image from the
 * shared setting, ends the game on a full line or a full board, and flips the turn. With cpuflag
 * set, × replies inside the same click through cpuTe, which asks aki for a winning cell, then a
 * blocking one, then draws random cells.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace marubatu
{
    public class marubatu : System.Windows.Forms.Form
    {
        private System.Windows.Forms.PictureBox[] masu;

        /// <summary>
        /// The eight lines of three cells: rows, columns and the two diagonals.
        /// </summary>
        private static readonly int[,] lines = { { 0, 1, 2 }, { 3, 4, 5 }, { 6, 7, 8 }, { 0, 3, 6 }, { 1, 4, 7 }, { 2, 5, 8 }, { 0, 4, 8 }, { 2, 4, 6 } };
        /// <summary>
        /// Indexed row * 3 + column, the same numbering as masu and lines.
        /// </summary>
        private int[] ban = new int[9];//0:空き 1:○ 2:×
        private int teban = 1;//○が先手
        private bool cpuflag;
        /// <summary>
        /// maru and batu are read at each move, but haikei only once, when the form is built.
        /// </summary>
        private setting set;
        private Random rnd = new Random();

        public marubatu(bool cpuflag, setting set)
        {
            this.cpuflag = cpuflag;
            this.set = set;
            InitializeComponent();
        }

        /// <summary>
        /// Each cell's Tag holds its index, which masu_Click reads back. Cells sit 80 pixels apart
        /// after a 10-pixel margin, so cell 5 lands at (170, 90).
        /// </summary>
        private void InitializeComponent()
        {
            this.masu = new System.Windows.Forms.PictureBox[9];
            this.SuspendLayout();
            for (int i = 0; i < 9; i++)
            {
                this.masu[i] = new System.Windows.Forms.PictureBox();
                this.masu[i].BackColor = System.Drawing.Color.Transparent;
                this.masu[i].BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.masu[i].Location = new System.Drawing.Point(10 + i % 3 * 80, 10 + i / 3 * 80);
                this.masu[i].Name = "masu" + i;
                this.masu[i].Size = new System.Drawing.Size(80, 80);
                this.masu[i].SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                this.masu[i].Tag = i;
                this.masu[i].Click += new System.EventHandler(this.masu_Click);
                this.Controls.Add(this.masu[i]);
            }
            // 
            // marubatu
            // 
            this.BackgroundImage = set.haikei;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(260, 260);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "marubatu";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "abc\'s ○×ゲーム";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A free cell takes the mark of the side to play; against the CPU, × answers at once.
        /// </summary>
        private void masu_Click(object sender, EventArgs e)
        {
            int i = (int)((Control)sender).Tag;
            if (ban[i] != 0)
            {
                return;
            }
            // oku returns true once the game has ended and the form has closed, so the CPU moves
            // only in a live game.
            if (!oku(i) && cpuflag)
            {
                oku(cpuTe());
            }
        }

        /// <summary>
        /// Marks cell i and passes the turn. Returns true when the game is over, after its message.
        /// </summary>
        private bool oku(int i)
        {
            ban[i] = teban;
            masu[i].Image = (teban == 1) ? set.maru : set.batu;
            string kekka = null;
            if (soroi(teban))
            {
                kekka = (teban == 1) ? "○の勝ち" : "×の勝ち";
            }
            else if (Array.IndexOf(ban, 0) < 0)
            {
                kekka = "引き分け";
            }
            // The turn flips even on the final move: 3 - 1 = 2 and 3 - 2 = 1.
            teban = 3 - teban;
            if (kekka == null)
            {
                return false;
            }
            MessageBox.Show(kekka);
            Close();
            return true;
        }

        private bool soroi(int m)
        {
            for (int l = 0; l < 8; l++)
            {
                if (ban[lines[l, 0]] == m && ban[lines[l, 1]] == m && ban[lines[l, 2]] == m)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The CPU (×) completes its own line, else blocks one of ○, else takes a random free cell.
        /// </summary>
        private int cpuTe()
        {
            // Winning is tried before blocking, so × takes its own win even when ○ also threatens
            // one.
            int i = aki(2);
            if (i < 0)
            {
                i = aki(1);
            }
            // This loop ends because oku has just returned false, so the board is not full and a
            // free cell is left.
            while (i < 0)
            {
                int r = rnd.Next(9);
                if (ban[r] == 0)
                {
                    i = r;
                }
            }
            return i;
        }

        /// <summary>
        /// The free cell of a line that holds two of mark m, or -1.
        /// </summary>
        private int aki(int m)
        {
            for (int l = 0; l < 8; l++)
            {
                int n = 0, free = -1;
                for (int k = 0; k < 3; k++)
                {
                    if (ban[lines[l, k]] == m)
                    {
                        n++;
                    }
                    else if (ban[lines[l, k]] == 0)
                    {
                        free = lines[l, k];
                    }
                }
                // n counts only mark m, so a line holding 2, 2, 1 has n = 2 but no free cell and
                // is skipped. For 2, 2, 0 on cells 3, 4, 5 the result is 5.
                if (n == 2 && free >= 0)
                {
                    return free;
                }
            }
            return -1;
        }
    }
}
