/*
 * Plays audio files through the Windows MCI command-string interface, sending every command under
 * one alias per instance. sOpen sends an open command and sets openFlag, and every other command
 * or query is sent only while that flag is set. Queries go through sStatusCOM, which reads MCI's
 * text reply into a small buffer. Numeric properties parse that reply and return -1 when nothing
 * is open or -2 when it cannot be parsed.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace abcapp{
    public class abcsounds
    {
        [DllImport("winmm.dll")]
        private static extern int mciSendString(String s1, StringBuilder s2, Int32 i1, Int32 i2);

        //设置别名
        private string aliasName;
        /// <summary>
        /// Set by a successful sOpen and cleared by sClose; each command and query checks it first.
        /// </summary>
        private bool openFlag;
        public abcsounds(){aliasName ="my_sound";}
        /// <summary>
        /// MCI picks the device by alias, so two instances that both use the default alias would
        /// control the same device.
        /// </summary>
        public abcsounds(string alias){aliasName = alias;}

        //打开一个文件并设置打开标志
        public bool sOpen(String file_name){
            // The file name is quoted so that a path with spaces stays a single argument of the
            // open command.
            if(sCOM("open \""+file_name+"\" alias "+ aliasName)){
                openFlag = true;
                // The flag is set first because sGetLength returns -1 while it is false; the open
                // only counts when the reported length is above zero, otherwise the file is
                // closed again.
                if(sGetLength>0){
                    return true;
                }
                sClose();
            }
            return false;
        }

        //开播音乐
        public void sPlay(){
            if(openFlag){
                sCOM("play " + aliasName + " from 0");
            }
        }


        public void sPlay(int i){
            if(openFlag){

                // The start position is clamped to the reported length, for example 7000 with a
                // length of 5000 plays from 5000, and -3 plays from 0.
                if(i<0){
                    i=0;
                }else if(i>sGetLength){
                    i = sGetLength;
                }
                sCOM("play " + aliasName + " from " + i);
            }
        }

        public void sStop(){
            if(openFlag){
                sCOM("stop " + aliasName);
            }
        }

        public void sPause(){
            if(openFlag){
                sCOM("pause " + aliasName);
            }
        }

        public void sResume(){
            if(openFlag){
                sCOM("resume " + aliasName);
            }
        }

        //关闭音乐
        public void sClose(){
            if(openFlag){
                // The flag is cleared before close is sent, so later calls do nothing even if the
                // close command fails.
                openFlag = false;
                sCOM("close " + aliasName);
            }
        }

        //跳转到指定位置
        public void sSeek(int i){
            if(openFlag){
                // Unlike sPlay(int), the target position is passed on without clamping.
                sCOM("Seek "+aliasName+" to " + i);
            }
        }

        //发送命令并返回布尔值
        private bool sCOM(String s){
            try{
                // True means that MCI returned 0, no error.
                return mciSendString(s, null, 0, 0) == 0;
            }catch{
                // An exception from the native call, such as the DLL failing to load, is reported
                // as a failed command.
                return false;
            }
        }

        //设置音量
        public void sVolumeSet(int i)
        {
            if (openFlag)
            {
                // Volume is clamped to 0..1000, so 1500 becomes 1000; the MCI result of this
                // command is not checked.
                if (i < 0)
                {
                    i = 0;
                }
                else if (i > 1000)
                {
                    i = 1000;
                }

                mciSendString("setaudio " + aliasName + " volume to " + i, null, 0, 0);
            }
        }
        //获取音量
        public int sGetVolume
        {
            get
            {
                try
                {
                    if (openFlag)
                    {
                        // When int.Parse rejects the reply text, the catch returns -2, which a
                        // caller can tell apart from -1 for no open file.
                        return int.Parse(sStatusCOM("status "+aliasName+" volume").ToString());
                    }
                    return -1;
                }
                catch
                {
                    return -2;
                }
            }
        }
        //获取当前位置
        public int sGetPosition
        {
            get
            {
                try
                {
                    if (openFlag)
                    {
                        return int.Parse(sStatusCOM("status " + aliasName + " position").ToString());
                    }
                    return -1;
                }
                catch
                {
                    return -2;
                }
            }
        }
        //获取长度
        public int sGetLength
        {
            get
            {
                try
                {
                    if (openFlag)
                    {
                        return int.Parse(sStatusCOM("status " + aliasName + " length").ToString());
                    }
                    return -1;
                }
                catch
                {
                    return -2;
                }
            }
        }
        //获取识别状态
        public int sGetStatusint
        {
            get
            {
                // Each branch calls sMode again, and each call sends a separate MCI query.
                // Anything other than playing, paused or stopped, including "closed", maps to 0.
                if (sMode() == "playing")
                {
                    return 5;
                }
                else if (sMode() == "paused")
                {
                    return 3;
                }
                else if (sMode() == "stopped")
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        public string sGetStatusstr
        {
            get {
                return sMode();
            }
        }
        //获取状态
        private StringBuilder sStatusCOM(String s)
        {
            // The reply is limited to the 32 characters of this buffer, whose capacity is passed
            // as the buffer length.
            StringBuilder info = new StringBuilder(32);
            mciSendString(s, info, info.Capacity, 0);
            return info;
        }
        //模式
        private string sMode(){
            try
            {
                if (openFlag)
                {
                    return sStatusCOM("status " + aliasName + " mode").ToString();
                }
                // "closed" is returned both when no file is open and when the query throws.
                return "closed";
            }
            catch
            {
                return "closed";
            }
        }

    }
}
