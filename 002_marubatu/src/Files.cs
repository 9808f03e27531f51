/*
 * Shows the standard open or save file dialog with the given filter string and returns the chosen
 * path. It returns null when the dialog is closed without OK. The parameterless FileOpen passes an
 * all-files filter to the one-argument overload.
 */
using System.Windows.Forms;

namespace marubatu
{
    internal static class Files
    {
        //ファイルを開くダイアログを表示して、指定ファイルパスを返す
        public static string FileOpen()
        {
            return FileOpen("すべてのファイル(*.*)|*.*");
        }
        public static string FileOpen(string s)
        {
            string ret = null;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "ファイルを開く";
            ofd.Filter = s;
            // Only an OK result replaces the null default, so callers must check for null.
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                ret = ofd.FileName;
            }
            return ret;
        }

        //ファイルを保存ダイアログを表示して、指定ファイルパスを返す
        public static string FileSave(string s)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            string ret = null;
            sfd.Title = "ファイルを保存";
            sfd.Filter = s;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                ret = sfd.FileName;
            }
            return ret;
        }
    }
}
