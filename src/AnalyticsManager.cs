using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Sends each level's result to the game's own analytics server. The switch (selfAnalytics) and
/// the server address (analyticsUrl) are ConfigManager settings.
/// </summary>
public class AnalyticsManager : UnitySingletonPersistent<AnalyticsManager>
{
    static HttpClient client = new HttpClient();

    // 自分の統計を送るかどうか
    public bool selfAnalytics
    {
        get { return UnitySingletonPersistent<ConfigManager>.Instance.selfAnalytics; }
    }

    /// <summary>
    /// Posts levelID, time, result and coins as a form to analyticsUrl without waiting for it;
    /// a failed send is logged and ignored. Callers check selfAnalytics first.
    /// </summary>
    public void StartUploadLevel(string _levelID, string _time, string _result, string _coins)
    {
        FormUrlEncodedContent content = new FormUrlEncodedContent(new Dictionary<string, string>
        {
            { "levelID", _levelID },
            { "time", _time },
            { "result", _result },
            { "coins", _coins },
        });
        string url = UnitySingletonPersistent<ConfigManager>.Instance.analyticsUrl;
        // Task.Run turns a bad address into a failed task too, so it is logged like the rest.
        StartCoroutine(UploadLevel(Task.Run(() => client.PostAsync(url, content))));
    }

    /// <summary>
    /// Waits a frame at a time for the send to end, then logs a failure.
    /// </summary>
    IEnumerator UploadLevel(Task<HttpResponseMessage> _task)
    {
        while (!_task.IsCompleted)
            yield return null;

        if (!_task.IsCompletedSuccessfully)
            Debug.Log("Analytics upload failed: " + (_task.Exception == null ? "timed out" : _task.Exception.GetBaseException().Message));
        else if (!_task.Result.IsSuccessStatusCode)
            Debug.Log("Analytics upload failed: " + (int)_task.Result.StatusCode);
    }
}
