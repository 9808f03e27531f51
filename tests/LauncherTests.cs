/*
 * Tests the launcher form by raising its private handlers through reflection and reading its
 * abcsounds field oto. Status codes 5, 3 and 1 are the ones SoundTests sees after play, pause and
 * stop, and "closed" is the status after closing. The constructor points the setting's BGM at the
 * test track before Show, so tests expect that track playing at volume 220. Dispose closes the
 * form unless the test already did.
 */
using System;
using System.IO;
using System.Windows.Forms;
using abcapp;
using marubatu;
using Xunit;
using static tests.Drive;

namespace tests
{
    /// <summary>
    /// What the launcher does, each through gameLanch's own handlers, with the default track set to the
    /// shipped one (the test host's StartupPath is elsewhere).
    /// </summary>
    public class LauncherTests : IDisposable
    {
        readonly gameLanch lanch = new gameLanch();
        readonly setting set;
        readonly abcsounds oto;

        public LauncherTests()
        {
            set = (setting)Get(lanch, "set");
            set.BGM = Track;
            oto = (abcsounds)Get(lanch, "oto");
            lanch.Show();
        }

        /// <summary>
        /// Closing_ClosesTheMusic closes the form itself, and a closed modeless form is disposed,
        /// so the second Close is skipped.
        /// </summary>
        public void Dispose()
        {
            if (!lanch.IsDisposed)
            {
                lanch.Close();
            }
        }

        T Control<T>(string name)
        {
            return (T)Get(lanch, name);
        }

        [Fact]
        public void Start_OpensTheLauncherWithItsPictureAndButtons()
        {
            Assert.False(Control<Panel>("panel1").Visible);
            Assert.NotNull(Control<PictureBox>("pictureBox1").Image);
            Assert.Equal("スタート", Control<Button>("stertButton").Text);
            Assert.Equal("abc's ○×ゲーム", lanch.Text);
        }

        [Fact]
        public void Music_PlaysTheDefaultTrackAt220AndLoops()
        {
            Assert.Equal(5, oto.sGetStatusint);
            Assert.Equal(220, oto.sGetVolume);
            // Playing from the track's length leaves it stopped as if it had just finished, and
            // the timer tick starts it again.
            oto.sPlay(oto.sGetLength);
            Assert.Equal(1, oto.sGetStatusint);
            Call(lanch, "timer1_Tick");
            Assert.Equal(5, oto.sGetStatusint);
        }

        [Fact]
        public void SoundOff_PausesAndOnPlaysOnFromThePosition()
        {
            // The wait lets the track advance before it is paused.
            System.Threading.Thread.Sleep(300);
            Toggle(Control<CheckBox>("checkBox1"));
            int held = oto.sGetPosition;
            Assert.Equal(3, oto.sGetStatusint);
            System.Threading.Thread.Sleep(100);
            // While paused, the position holds still for 100 ms. After the second toggle the track
            // plays on from within 200 of that position.
            Assert.Equal(held, oto.sGetPosition);
            Toggle(Control<CheckBox>("checkBox1"));
            Assert.Equal(5, oto.sGetStatusint);
            Assert.InRange(oto.sGetPosition, held, held + 200);
        }

        [Fact]
        public void Volume_ButtonsStepBy80()
        {
            // Each step is 80: 220 + 80 = 300, then 300 - 80 - 80 = 140.
            Call(lanch, "volumeup_Click");
            Assert.Equal(300, oto.sGetVolume);
            Call(lanch, "volumedown_Click");
            Call(lanch, "volumedown_Click");
            Assert.Equal(140, oto.sGetVolume);
        }

        /// <summary>
        /// Builds a drop whose FileDrop data lists this one path.
        /// </summary>
        void Drop(string file)
        {
            Call(lanch, "pictureBox1_DragDrop", null, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        [Fact]
        public void Drop_AnMp3ReplacesTheTrackAndOtherFilesStopIt()
        {
            string other = TempFile("other.mp3", File.ReadAllBytes(Track));
            Call(lanch, "volumeup_Click");
            // A readable mp3 becomes bgmOld and plays at once, keeping the raised volume of 300.
            Drop(other);
            Assert.Equal(other, set.bgmOld);
            Assert.Equal(5, oto.sGetStatusint);
            Assert.Equal(300, oto.sGetVolume);

            Toggle(Control<CheckBox>("checkBox1"));
            Drop(Track);
            // With the sound off, a dropped track is left paused.
            Assert.Equal(3, oto.sGetStatusint);
            Toggle(Control<CheckBox>("checkBox1"));

            // An unreadable mp3 shows one message and falls back to the default Track, playing at
            // volume 220.
            var said = Answering(() => Drop(TempFile("bad.mp3", new byte[] { 1, 2, 3 })));
            Assert.Equal(new[] { "ファイルが読み込めません。" }, said);
            Assert.Equal(Track, set.bgmOld);
            Assert.Equal(220, oto.sGetVolume);
            Assert.Equal(5, oto.sGetStatusint);

            // A file that is not an mp3 closes the music.
            Drop(TempFile("note.txt", new byte[] { 1 }));
            Assert.Equal("closed", oto.sGetStatusstr);
        }

        [Fact]
        public void SettingsPanel_ChangesTheBgmAndResetClosesItUntilTheNextOk()
        {
            Call(lanch, "pictureBox1_MouseDoubleClick", null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
            Assert.True(Control<Panel>("panel1").Visible);
            var bgm = Control<TextBox>("bgmTextBox");
            Assert.Equal(Track, bgm.Text);

            // Answering closes the file dialog without choosing a file, so the path box keeps its
            // text.
            Answering(() => Call(lanch, "FBgmButton_Click"));
            Assert.Equal(Track, bgm.Text);
            string other = TempFile("other.mp3", File.ReadAllBytes(Track));
            bgm.Text = other;
            Call(lanch, "setteiYesButton_Click");
            Assert.False(Control<Panel>("panel1").Visible);
            Assert.Equal(other, set.bgmOld);
            Assert.Equal(5, oto.sGetStatusint);

            Call(lanch, "pictureBox1_MouseDoubleClick", null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
            // The reset button closes the music at once, and cancelling the panel does not restart
            // it.
            Call(lanch, "syokikButton_Click");
            Assert.Equal("closed", oto.sGetStatusstr);
            Call(lanch, "setteiNoButton_Click");
            Assert.False(Control<Panel>("panel1").Visible);
            Assert.Equal("closed", oto.sGetStatusstr);

            // Only the next OK reopens the default track and plays it.
            Call(lanch, "setteiYesButton_Click");
            Assert.Equal(Track, ((setting)Get(lanch, "set")).bgmOld);
            Assert.Equal(5, oto.sGetStatusint);
        }

        [Fact]
        public void Closing_ClosesTheMusic()
        {
            lanch.Close();
            Assert.Equal("closed", oto.sGetStatusstr);
        }
    }
}
