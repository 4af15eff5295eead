using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// REST calls to the server at Setting.CurrentServerURL, run in a coroutine: yield return one,
/// then read RESULT (the reply text) and ERROR_STATE (1 when the request failed; RESULT then holds
/// the default JSON that the caller passed, or null).
/// </summary>
public static class HTTPAPI
{
    public static string RESULT;
    public static int ERROR_STATE;

    public static IEnumerator GET(string api, string defaultJson = null, bool withToken = true)
    {
        return Send("GET", api, null, defaultJson, withToken);
    }

    public static IEnumerator POST(string api, string json, string defaultJson = null, bool withToken = true)
    {
        return Send("POST", api, json, defaultJson, withToken);
    }

    public static IEnumerator PUT(string api, string json, string defaultJson = null, bool withToken = true)
    {
        return Send("PUT", api, json, defaultJson, withToken);
    }

    static IEnumerator Send(string method, string api, string json, string defaultJson, bool withToken)
    {
        using (UnityWebRequest request = new UnityWebRequest(HttpRequest.create_url(api), method))
        {
            if (json != null)
            {
                request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(json));
                request.SetRequestHeader("Content-Type", "application/json");
            }
            request.downloadHandler = new DownloadHandlerBuffer();
            HttpRequest.AddHeaders(request.SetRequestHeader, withToken);
            yield return request.SendWebRequest();

            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError(method + " " + api + " : " + request.error);
                ERROR_STATE = 1;
                RESULT = defaultJson;
            }
            else
            {
                ERROR_STATE = 0;
                RESULT = request.downloadHandler.text;
            }
        }
    }
}
