/*
 * Holds the images and music paths shared between the launcher and the game forms: the ○, × and
 * background images, a default BGM path, and the last paths chosen in the settings panel. change
 * fills only the images still null. It prefers files in the data folder under the startup path and
 * falls back to embedded resources for ○ and ×.
 */
using System.Drawing;
using System.Windows.Forms;
using marubatu.Properties;
using System.IO;

namespace marubatu
{
    public class setting
    {
        public Image maru;//○ファイル
        private Image MaruRe = Resources.maru;//デフォルトの○
        public Image batu;//×ファイル
        private Image batuRe = Resources.batu;//デフォルトの×

        public string BGM= Application.StartupPath + @"\data\tam-n11.mp3";//デフォルトBGM

        public Image haikei;//背景ファイル

        public string maruOld;//記憶用
        public string batuOld;//記憶用
        public string haikeiOld;//記憶用
        public string bgmOld;//記憶用

        public void change()
        {
            if (maru == null)//最初はnull
            {
                if (File.Exists(Application.StartupPath + @"\data\[maru].gif"))
                {
                    maru = Image.FromFile(Application.StartupPath + @"\data\[maru].gif");
                }
                else 
                {
                    maru = Resources.maru;
                }
            }
            if (batu == null)//最初はnull
            {
                if (File.Exists(Application.StartupPath + @"\data\[batu].gif"))
                {
                    batu = Image.FromFile(Application.StartupPath + @"\data\[batu].gif");
                }
                else
                {
                    batu = Resources.batu;
                }
            }
            // The background has no resource fallback, so it stays null when the jpg is missing.
            // The single & evaluates both sides but gives the same result as &&.
            if (haikei == null & File.Exists(Application.StartupPath + @"\data\[haikei].jpg"))
            {
                haikei = Image.FromFile(Application.StartupPath + @"\data\[haikei].jpg");
            }
        }
    }
}
