/*
 * Saves a screenshot of the current screen. On Android a coroutine copies the frame into a PNG,
 * appends the file name to a log in persistent data and writes the image under DCIM. On iOS the
 * coroutine only waits and calls MessageDialog.Show(34), and on other platforms Unity's
 * CaptureScreenshot writes the file. The coroutines are started on App.Behaviour because PhotoSys
 * is not a MonoBehaviour.
 */
using System.IO;
using System.Collections;
using UnityEngine;

public class PhotoSys
{
    #region 存檔用

    private static string Path_save;
    private static string destination;

    private static string File_Name
    {
        // Built from the two-digit year, month and day and the hour, minute and second at the
        // moment it is read, so each access can give a different name.
        get { return string.Format("TWD_{0:yy-MM-dd HH-mm-ss}.png", System.DateTime.Now); }
    }

    private static string Log_Path
    {
        get { return Application.persistentDataPath + "/takePhotoLog.txt"; }
    }

    #endregion


    public static void SaveCaptureScreenshot()
    {
        if (string.IsNullOrEmpty(PlayerControl.CurrentControl.PlayerData.CardID.ToString()))
        {
            return;
        }
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                App.Behaviour.StartCoroutine(SaveAndroidPhoto());
                break;
            case RuntimePlatform.IPhonePlayer:
                App.Behaviour.StartCoroutine(SaveIOSPhoto());
                break;
            default:
                Application.CaptureScreenshot(File_Name);
                break;
        }
    }

    //Android
    private static IEnumerator SaveAndroidPhoto()
    {
        // ReadPixels must run after rendering has finished, so the coroutine waits for the end of
        // the frame before copying the screen.
        yield return new WaitForEndOfFrame();


        Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
        byte[] bytes = screenshot.EncodeToPNG();
        screenshot.Compress(true);
        screenshot.Apply();

        FileInfo logFile = new FileInfo(Log_Path);
        StreamWriter sw;

        // The log is created on first use and appended to afterwards, with one file name per line.
        if (!logFile.Exists)
        {
            sw = logFile.CreateText();
        }
        else
        {
            sw = logFile.AppendText();
        }

        sw.WriteLine(File_Name);

        sw.Close();
        sw.Dispose();

        if (Application.platform == RuntimePlatform.Android)
        {
            destination = "/mnt/sdcard/DCIM";
            if (!Directory.Exists(destination))
            {
                Directory.CreateDirectory(destination);
            }
            Path_save = destination + "/" + File_Name;
        }

        File.WriteAllBytes(Path_save, bytes);

        yield return new WaitForSeconds(0.5f);

        MessageDialog.Show(34);

    }
    //IPhone
    private static IEnumerator SaveIOSPhoto()
    {
        yield return new WaitForSeconds(0.5f);

        MessageDialog.Show(34);

        yield return null;
    }
}
