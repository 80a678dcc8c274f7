/*
 * Changes the tempo and pitch of WAV audio bytes on Android through the SoundTouch Java class. The
 * bytes make a round trip through two temporary files in persistentDataPath, and a fixed 12-byte
 * slice is then cut from the processed output. On other platforms the input array is returned
 * unchanged.
 */
using System.IO;
using UnityEngine;


namespace Assets.Scripts.Frame.Helpers
{
    public class PonticelloHelper
    {
        public static byte[] PonticelloAndroid(byte[] buff, float tempo, float pitch)
        {
            //构造临时文件路径
            string strSourceFileName = Path.Combine(Application.persistentDataPath, "ponticeSource.wav");
            string strOutFileName = Path.Combine(Application.persistentDataPath, "ponticeOut.wav");
            File.WriteAllBytes(strSourceFileName, buff);

            using (AndroidJavaObject jo = new AndroidJavaObject("net.surina.soundtouch.SoundTouch"))
            {
                jo.Call("setTempo", tempo);
                jo.Call("setPitchSemiTones", pitch);

                // A nonzero return from processFile is treated as failure, and the method returns
                // null.
                int ret = jo.Call<int>("processFile", strSourceFileName, strOutFileName);
                if (ret != 0)
                {
                    return null;
                }
            }

            //去掉文件头中第36到47字节

            byte[] outBuff = File.ReadAllBytes(strOutFileName);
            // The result is 12 bytes shorter than the output file. Bytes 0 to 35 are copied in
            // place and bytes from 48 onward shift down to start at index 36, so a 1000-byte
            // output returns 988 bytes.
            byte[] retBytes = new byte[outBuff.Length-12];
            int j = 36;
            for (int i = 0; i < 36; i++)
            {
                retBytes[i] = outBuff[i];
            }
            for(int i=48;i< outBuff.Length;i++)
            {
                retBytes[j] = outBuff[i];
                j++;
            }

            File.Delete(strSourceFileName);
            File.Delete(strOutFileName);
            return retBytes;
        }

        public static byte[] Ponticello(byte[] buff, float tempo, float pitch)
        {
            RuntimePlatform platform = Application.platform;
            switch (platform)
            {

                case RuntimePlatform.Android:
                {
                    return PonticelloAndroid(buff, tempo, pitch);
                }


                default:
                    // The same array reference is returned, not a copy.
                    return buff;
            }
        }
    }

}
