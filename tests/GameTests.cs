/*
 * Drives the game form through reflection, calling masu_Click with a cell's own PictureBox as
 * sender so that its Tag chooses the cell. Play runs a list of moves inside Answering and returns
 * the text of the single message box, which oku shows only when a game ends. The CPU tests write
 * boards straight into ban. The image test sets files through the launcher's settings panel, then
 * builds a game from the same setting.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using marubatu;
using Xunit;
using static tests.Drive;

namespace tests
{
    /// <summary>
    /// The game form as スタート opens it, played through its own click handler.
    /// </summary>
    public class GameTests
    {
        static setting Filled()
        {
            var set = new setting();
            set.change();
            return set;
        }

        static void Click(marubatu.marubatu game, int cell)
        {
            Call(game, "masu_Click", ((PictureBox[])Get(game, "masu"))[cell]);
        }

        /// <summary>
        /// Single fails unless exactly one message box appeared, so a move list must end the game
        /// on its last move and not before.
        /// </summary>
        static string Play(marubatu.marubatu game, params int[] cells)
        {
            var said = Answering(() => { foreach (int cell in cells) Click(game, cell); });
            return said.Single();
        }

        [Fact]
        public void Start_OpensTheGameAsADialogAgainstTheComputer()
        {
            using (var lanch = new gameLanch())
            {
                lanch.Show();
                Toggle((CheckBox)Get(lanch, "checkBox2"));
                marubatu.marubatu game = null;
                // The timer hands the open game dialog to this callback on every tick that has no
                // message box up. The callback keeps taking the first free cell until the game
                // ends and the dialog closes.
                var said = Answering(() => Call(lanch, "stertButton_Click"), d =>
                {
                    game = (marubatu.marubatu)d;
                    int[] ban = (int[])Get(game, "ban");
                    Click(game, Array.IndexOf(ban, 0));
                });
                Assert.Contains(said.Single(), new[] { "○の勝ち", "×の勝ち", "引き分け" });
                // A 2 in ban shows that × moved, and only the CPU plays ×, because every click in
                // the callback plays ○.
                Assert.Contains(2, (int[])Get(game, "ban"));
                Assert.NotNull(((setting)Get(lanch, "set")).maru);
                lanch.Close();
            }
        }

        [Fact]
        public void TwoPlayers_WinOrDrawEndsTheGame()
        {
            var set = Filled();
            var game = new marubatu.marubatu(false, set);
            game.Show();
            // The second click on cell 0 is ignored because the cell is taken, so cell 3 still
            // goes to ×.
            Click(game, 0);
            Click(game, 0);
            Click(game, 3);
            var masu = (PictureBox[])Get(game, "masu");
            Assert.Same(set.maru, masu[0].Image);
            Assert.Same(set.batu, masu[3].Image);
            // ○ finishes the top row 0, 1, 2, while × holds 3 and 4.
            Assert.Equal("○の勝ち", Play(game, 1, 4, 2));
            Assert.False(game.Visible);

            game = new marubatu.marubatu(false, set);
            // × completes 3, 4, 5 while ○ holds 0, 1 and 8.
            Assert.Equal("×の勝ち", Play(game, 0, 3, 1, 4, 8, 5));
            game = new marubatu.marubatu(false, set);
            // The ninth move fills the board with no line for either side, which gives the draw.
            Assert.Equal("引き分け", Play(game, 0, 1, 2, 4, 3, 5, 7, 6, 8));
        }

        /// <summary>
        /// The copied board carries no images and teban stays 1, so the next click plays ○.
        /// </summary>
        static marubatu.marubatu AgainstCpu(params int[] board)
        {
            var game = new marubatu.marubatu(true, Filled());
            board.CopyTo((int[])Get(game, "ban"), 0);
            return game;
        }

        [Fact]
        public void Computer_WinsWhenItCanElseBlocks()
        {
            // After ○ takes 8, × could block ○ at 2 or win at 5, and the win comes first.
            var game = AgainstCpu(1, 1, 0, 2, 2, 0, 0, 0, 0);
            Assert.Equal("×の勝ち", Play(game, 8));
            Assert.Equal(2, ((int[])Get(game, "ban"))[5]);

            // No line holds two ×, so × blocks ○'s pair 0, 1 at cell 2.
            game = AgainstCpu(1, 0, 0, 0, 2, 0, 0, 0, 0);
            Click(game, 1);
            Assert.Equal(2, ((int[])Get(game, "ban"))[2]);
        }

        /// <summary>
        /// The empty TempFile only creates the folder. The bitmap then overwrites it as a PNG, and
        /// its width tells the images apart.
        /// </summary>
        static string Image(string name, int width)
        {
            string file = TempFile(name, new byte[0]);
            using (var bitmap = new Bitmap(width, 7))
            {
                bitmap.Save(file, ImageFormat.Png);
            }
            return file;
        }

        [Fact]
        public void Cells_ShowTheImagesChosenInTheSettingsPanel()
        {
            using (var lanch = new gameLanch())
            {
                lanch.Show();
                var set = (setting)Get(lanch, "set");
                // The double click opens the settings panel, which holds the image path boxes.
                Call(lanch, "pictureBox1_MouseDoubleClick", null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                ((TextBox)Get(lanch, "maruTextBox")).Text = Image("maru.png", 5);
                ((TextBox)Get(lanch, "haikeiTextBox")).Text = Image("haikei.png", 9);
                Call(lanch, "setteiYesButton_Click");
                Image chosen = set.maru;
                Assert.Equal(5, chosen.Width);

                ((TextBox)Get(lanch, "maruTextBox")).Text = TempFile("bad.png", new byte[] { 1, 2, 3 });
                ((TextBox)Get(lanch, "batuTextBox")).Text = TempFile("bad.gif", new byte[] { 1, 2, 3 });
                var said = Answering(() => Call(lanch, "setteiYesButton_Click"));
                // Both unreadable files are reported, ○ first, and the ○ image chosen earlier is
                // kept.
                Assert.Equal(new[] { "○画像が読み込めません", "×画像が読み込めません" }, said);
                Assert.Same(chosen, set.maru);
                ((TextBox)Get(lanch, "maruTextBox")).Text = Path.Combine(Dir, "missing.png");
                Assert.Equal(new[] { "○画像が読み込めません" }, Answering(() => Call(lanch, "setteiYesButton_Click")));
                Assert.Same(chosen, set.maru);

                set.change();
                // A game built from this setting shows the chosen ○ image in its first cell and
                // the 9-pixel-wide background.
                var game = new marubatu.marubatu(false, set);
                Click(game, 0);
                Click(game, 1);
                Assert.Same(chosen, ((PictureBox[])Get(game, "masu"))[0].Image);
                Assert.Same(set.batu, ((PictureBox[])Get(game, "masu"))[1].Image);
                Assert.Equal(9, game.BackgroundImage.Width);
                lanch.Close();
            }
        }
    }
}
