/*
 * Runs each DownloadRequest as a coroutine: the URL is escaped and fetched with WWW, and the
 * finished WWW is stored on the request before onFinished runs.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;

public class Downloader : MonoBehaviour
{
    public void download(DownloadRequest d)
    {
        StartCoroutine(_download(d));
    }

    private IEnumerator _download(DownloadRequest d)
    {
        WWW www = new WWW(Uri.EscapeUriString(d.url));

        yield return www;

        d.DownloadResult = www;

        // Runs on failures too, so callbacks check DownloadResult.error.
        if (d.onFinished != null)
        {
            d.onFinished(d);
        }
    }
}

public class DownloadRequest
{
    public string url { get; set; }
    public Action<DownloadRequest> onFinished { get; set; }
    public WWW DownloadResult { get; set; }
    public object[] CustomData { get; set; }
}
