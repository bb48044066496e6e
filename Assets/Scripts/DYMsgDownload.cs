/*
 * Fetches a message image and its command string from a server for display elsewhere. Init must
 * run first: it sets the local save folder and restores the last Version, FileName and Command
 * from PlayerPrefs. DownloadThread runs as a coroutine. It sends an encrypted Check request built
 * with the nested PropertyList and decrypts the KEY=value reply. It then either reloads the cached
 * image when the version is unchanged, or downloads the image, saves it as PNG and records the new
 * values. IsFinish, MsgTexture and Command are the shared results that callers read.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;

// 在下载图片之前，先下载字符串
public class DYMsgDownload {
    private static string ServerUrl = "http://msgserver.example/message";
    private static string ServerMsgUrl = ServerUrl + "/Manager.aspx?data=";
    private static string ServerPicUrl = ServerUrl + "/data/";

    /// <summary>
    /// Stays empty until Init runs. With an empty folder, IsInsideFolder compares against the
    /// current directory and the image file is written relative to it.
    /// </summary>
    private static string PicSavePath = string.Empty;
    /// <summary>
    /// EncryptString and DecryptString reduce this modulo 127, so 1682 acts as the key byte 31 in
    /// both directions.
    /// </summary>
    private static int DecodeKey = 1682;
    /// <summary>
    /// Set true only after MsgTexture has been filled from cache or download. DYMsgManager checks
    /// it before drawing or accepting input.
    /// </summary>
    public static bool IsFinish = false;

    // Download String
    public static string GameID = "159";
    public static string LanID = "JPN";

    // Download PNG/Texture2D/Byte[]
    public static int Version = 0;
    public static string FileName = string.Empty;
    public static string Command = string.Empty;

    public static Texture2D MsgTexture = null;
    /// <summary>
    /// -1 means no reply has been parsed yet. Once a reply sets it to anything else, DownloadThread
    /// returns at once, while a failed request leaves it at -1 so a later call can retry.
    /// </summary>
    private static int mNewVersion = -1;

    /// <summary>
    /// Must be called before DownloadThread, because it fills PicSavePath and restores the version,
    /// file name and command saved at the end of a previous download.
    /// </summary>
    public static void Init (string sGameID, string sLanID) {
        GameID = sGameID;
        LanID = sLanID;
        
        DYMsgDownload.PicSavePath = Application.persistentDataPath + "/download/";
        
        Version = PlayerPrefs.GetInt("Version", 0);
        FileName = PlayerPrefs.GetString("FileName", string.Empty);
        Command = PlayerPrefs.GetString("Command", string.Empty);
    }

    public static IEnumerator DownloadThread () {
        if (mNewVersion != -1) yield break;
        Debug.Log ("ServerProcess.RunCommand Start ...");
        DYMsgDownload.PropertyList cmd = new DYMsgDownload.PropertyList ();
        cmd.SetData ("Cmd", "Check");
        cmd.SetData ("GameID", GameID);
        cmd.SetData ("LanID", LanID);
        
        // The request is the PropertyList text, lines such as CMD=Check, hex-encoded by
        // EncryptString. The output uses only hex digits, so it can sit in the query string
        // without escaping.
        string sEncrypt = DYMsgDownload.PropertyList.EncryptString (DecodeKey, cmd.ToString ());
        string sUrl = ServerMsgUrl + sEncrypt;
        Debug.Log ("URL : " + sUrl);
        WWW hs_post = new WWW (sUrl);
        yield return hs_post; // Wait until the download is done
        if (hs_post.error != null) {
            Debug.LogError ("WWW Error! " + hs_post.error);
            yield break;
        } 
        // Trimmed because a trailing newline or space would shift the last two characters, which
        // DecryptString reads as the random key byte.
        string sRet = hs_post.text.Trim ();
        string sDecrypt = DYMsgDownload.PropertyList.DecryptString (DecodeKey, sRet);
        Debug.Log ("URL Decrypt: " + sDecrypt);

        // Reply keys are upper-cased on parse, so lookups work whatever case the server used. A
        // missing or non-numeric Status or Version reads as 0.
        DYMsgDownload.PropertyList Results = new DYMsgDownload.PropertyList (sDecrypt);
        int NewStatus = Results.GetInt ("Status");
        mNewVersion = Results.GetInt ("Version");
        string NewFileName = Results.GetData ("FileName");
        string NewCommand = Results.GetData ("Command");

        string ImgageFile = PicSavePath + NewFileName;
     
        // 没有讯息
        if (NewStatus == 0) {
            Debug.LogWarning ("Message Check : No Message!");
            yield break;
        }

        // Rejects a FileName that resolves outside the save folder, such as one containing ../,
        // before it is used to read or write a file.
        if (!IsInsideFolder (PicSavePath, ImgageFile)) {
            Debug.LogError ("Message FileName Invalid : " + NewFileName);
            yield break;
        }
        
        // 有讯息
        if (mNewVersion == Version) {
            Debug.Log ("Read Cache Image  : " + ImgageFile);

            if (File.Exists (ImgageFile)) {
                byte[] bytes = File.ReadAllBytes (ImgageFile);
                // The 16x16 size is a placeholder; LoadImage replaces it with the dimensions of
                // the stored image.
                MsgTexture = new Texture2D (16, 16, TextureFormat.ARGB32, false);
                MsgTexture.LoadImage (bytes);

                if (MsgTexture != null) {
                    IsFinish = true;
                }
                yield break;
            }

        }

        string url = ServerPicUrl + NewFileName;
        WWW www = new WWW (url);
        yield return www; // Wait until the download is done
        if (www.error != null) {
            Debug.LogError ("WWW Error! " + www.error);
            yield break;
        } 
        // The folder may not exist on first run, and File.WriteAllBytes does not create
        // directories.
        if (!Directory.Exists (PicSavePath)) {Directory.CreateDirectory (PicSavePath);}

        MsgTexture = www.texture;
        // The downloaded texture is re-encoded as PNG whatever format the server sent, so the
        // cache file holds PNG data.
        byte[] pngData = MsgTexture.EncodeToPNG ();
        File.WriteAllBytes (ImgageFile, pngData);

        // The in-memory values and PlayerPrefs entries are updated only after the file has been
        // written. Init on the next start therefore restores a version whose image was saved.
        Version = mNewVersion;
        FileName = NewFileName;
        Command = NewCommand;

        if (MsgTexture != null) {
            IsFinish = true;
        }
        PlayerPrefs.SetInt ("Version", mNewVersion);
        PlayerPrefs.SetString ("FileName", NewFileName);
        PlayerPrefs.SetString ("Command", NewCommand);
        Debug.Log ("Message Version  : " + mNewVersion);
        Debug.Log ("Message FileName  : " + FileName);
        Debug.Log ("Message Command  : " + Command);
    }

    /// <summary>
    /// Resolves both paths to absolute form and tests that the file lies under the folder. The
    /// separator is appended so that a folder /a/download does not accept /a/downloadX/f.png. The
    /// comparison is ordinal and case-sensitive, and any exception from an invalid path counts as
    /// outside.
    /// </summary>
    private static bool IsInsideFolder (string sFolder, string sFile) {
        try {
            string sBase = Path.GetFullPath (string.IsNullOrEmpty (sFolder) ? "." : sFolder);
            if (!sBase.EndsWith (Path.DirectorySeparatorChar.ToString ()) && !sBase.EndsWith (Path.AltDirectorySeparatorChar.ToString ())) {
                sBase += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath (sFile).StartsWith (sBase, StringComparison.Ordinal);
        } catch (Exception) {
            return false;
        }
    }
    // ---------------------------------------------------------------------
    // PropertyList
    //      Property Manager
    // ---------------------------------------------------------------------
    private class PropertyList {
        /// <summary>
        /// Every writer stores keys upper-cased, which makes GetData, GetInt and GetLong
        /// case-insensitive.
        /// </summary>
        private Dictionary<string, string> Propertys = new Dictionary<string, string>();
        // ---------------------------------------------------------------------
        // Constructor - Nothing
        // ---------------------------------------------------------------------
        public PropertyList () { }

        // ---------------------------------------------------------------------
        // Constructor - Decode String
        // ---------------------------------------------------------------------
        public PropertyList (string sData) {
            // Parses KEY=value lines split on newline. Only the first = separates, so values may
            // contain =. Lines with no = or starting with = are skipped. A repeated key makes
            // Dictionary.Add throw rather than overwrite.
            string[] sDatas = sData.Split ("\n" [0]);
            for (int ii = 0; ii < sDatas.Length; ii++) {
                string sTxt = sDatas [ii];
                sTxt = sTxt.Trim ();
                int pos = sTxt.IndexOf ("=");
                // 判断有没有找到
                if (pos > 0) {
                    //提取前段字符串
                    string sKey = sTxt.Substring (0, pos).Trim ().ToUpper ();
                    //提取等号后段字符串
                    string sValue = sTxt.Substring (pos + 1).Trim ();
                    this.Propertys.Add (sKey, sValue);
                }
            }
        }

        // ---------------------------------------------------------------------
        // 获取数据
        // ---------------------------------------------------------------------
        public string GetData (string sKey) {
            // A missing key yields an empty string rather than null.
            sKey = sKey.ToUpper ();
            if (this.Propertys.ContainsKey (sKey)) {
                return Propertys [sKey];
            }
            return string.Empty;
        }

        public int GetInt (string sKey) {
            sKey = sKey.ToUpper ();
            int mReturn = 0;
            if (this.Propertys.ContainsKey (sKey)) {
                // TryParse leaves 0 on failure, so missing and non-numeric values both give 0.
                int.TryParse (Propertys [sKey], out mReturn);
            }
            return mReturn;
        }

        public long GetLong (string sKey) {
            sKey = sKey.ToUpper ();
            long mReturn = 0;
            if (this.Propertys.ContainsKey (sKey)) {
                long.TryParse (Propertys [sKey], out mReturn);
            }
            return mReturn;
        }

        // ---------------------------------------------------------------------
        // 设置数据
        // ---------------------------------------------------------------------
        public void SetData (string sKey, string sData) {
            sKey = sKey.ToUpper ();
            if (this.Propertys.ContainsKey (sKey)) {
                this.Propertys.Remove (sKey);
            }
            this.Propertys.Add (sKey, sData);
        }

        // ---------------------------------------------------------------------
        // 数据格式转换
        // ---------------------------------------------------------------------
        public override string ToString () {
            ArrayList mPackages = new ArrayList ();
            // Emits the same KEY=value lines that the parsing constructor reads, so text
            // round-trips as long as no value contains a newline.
            foreach (string sKey in this.Propertys.Keys) {
                mPackages.Add (sKey + "=" + this.Propertys [sKey]);
            }
            string[] mPackage = mPackages.ToArray (typeof(string)) as string[];
            return string.Join ("\n", mPackage);
        }

        // ---------------------------------------------------------------------
        // 字符串加密
        // ---------------------------------------------------------------------
        public static string EncryptString (int iKey, string sData) {
            if (sData == null)
                return string.Empty;        
        
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding ();
            byte bKey1 = (byte)(iKey % 127);
            System.Random rd = new System.Random ();
            byte bKey2 = (byte)(rd.Next (125));
            byte[] bPackage = UTF8.GetBytes (sData);
            string sResult = string.Empty;
            for (int ii = 0; ii < bPackage.Length; ii++) {
                bPackage [ii] = (byte)(bPackage [ii] ^ bKey2 ^ bKey1);
                sResult += System.Convert.ToString (bPackage [ii], 16).PadLeft (2, '0');
            }
            sResult += System.Convert.ToString (bKey2, 16).PadLeft (2, '0');
            return sResult;
        }

        // ---------------------------------------------------------------------
        // 字符串解密
        // ---------------------------------------------------------------------
        public static string DecryptString (int iKey, string sData) {
            byte bKey1 = (byte)(iKey % 127);
        
            if (sData == null)
                return string.Empty;
            if (sData.Length < 3)
                return string.Empty;

            byte[] bPackage = new byte[(sData.Length / 2) - 1];
            string sTemp = sData.Substring (sData.Length - 2, 2);
            byte bKey2 = (byte)(int.Parse (sTemp, System.Globalization.NumberStyles.AllowHexSpecifier));

            for (int ii = 0; ii < bPackage.Length; ii++) {
                sTemp = sData.Substring (ii * 2, 2);
                bPackage [ii] = (byte)(int.Parse (sTemp, System.Globalization.NumberStyles.AllowHexSpecifier));
                bPackage [ii] = (byte)(bPackage [ii] ^ bKey2 ^ bKey1);
            }
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding ();
            return UTF8.GetString (bPackage);
        }
    } // End Class PropertyList
} // End DYMsgDownload
