/*
 * Downloads a file from a configured url and shows progress on a slider and a text label. It saves
 * the result as an executable in the TEMP folder, then launches it. Upgrade starts the
 * DownloadAndSave coroutine. That coroutine starts ShowProgress to poll the download while it
 * waits. Once the bytes arrive, WriteAllBytes saves them in chunks and reports saving progress the
 * same way. Close hides the dialog and disposes an unfinished download.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class UpdateDialog : MonoBehaviour
{
    public string url;
    string pathToDownload;
    public Text text;
    WWW www;
    public Slider slider;
    // Start is called before the first frame update
    void Start()
    {
        slider.minValue = 0;
        slider.maxValue = 1;
    }

    public void Upgrade()
    {
        Debug.Log(string.Empty + Environment.GetEnvironmentVariable("TEMP"));
        // Target path is TEMP followed by the application's product name with an .exe extension.
        pathToDownload = Environment.GetEnvironmentVariable("TEMP") + "\\" + Application.productName + ".exe";
        StartCoroutine(DownloadAndSave());
    }

    public void Close()
    {
        StopCoroutine(DownloadAndSave());
        StopCoroutine(ShowProgress(www));
        if (www != null && !www.isDone)
        {
            www.Dispose();
        }
        this.gameObject.SetActive(false);
    }

    System.Collections.IEnumerator DownloadAndSave()
    {
        text.text = "Downloading...";
        www = new WWW(url);
        StartCoroutine(ShowProgress(www));
        // Suspends until the request completes or fails.
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            text.text = "Download failed\n" + www.error;
            yield break;
        }
        // Bytes are taken before Dispose, which releases the request.
        byte[] bytes = www.bytes;
        www.Dispose();
        text.text = "Saving to disk...";
        WriteAllBytes(pathToDownload, bytes, 4096);
    }
    System.Collections.IEnumerator ShowProgress(WWW www)
    {
        while (!www.isDone)
        {
            // Progress is rounded to two decimals through text: 0.456 becomes "0.46", then 0.46.
            slider.value = Convert.ToSingle(www.progress.ToString("F"));
            text.text = "Downloading...\n" + string.Format("{0:P1}", www.progress);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Writes in chunks so the display can update between them. For example, 10000 bytes at 4096
    /// gives chunks of 4096, 4096 and 1808. An empty array skips the loop, leaving an empty file
    /// that is still launched.
    /// </summary>
    private void WriteAllBytes(string fileName, byte[] bytes, int chunkSizeDesired = 4096)
    {
        var stream = new FileStream(fileName, FileMode.Create);
        var writer = new BinaryWriter(stream);

        int length = bytes.Length;
        int index = 0;
        try
        {
            while (length > 0)
            {
                var chunkSize = Mathf.Min(chunkSizeDesired, length);
                writer.Write(bytes, index, chunkSize);
                index += chunkSize;
                length -= chunkSize;
                slider.value = (float)index / (float)bytes.Length;
                text.text = "Saving to disk...\n" + string.Format("{0:P1}", (float)index / (float)bytes.Length);
            }
        }
        finally
        {
            // Runs even if a write throws, so the file handle is released.
            writer.Close();
            stream.Close();
        }
        text.text = "Saved in disk";
        Process.Start(fileName);
    }
}
