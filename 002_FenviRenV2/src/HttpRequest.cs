using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using UnityEngine;

/// <summary>
/// Blocking REST calls to the server at Setting.CurrentServerURL (the base of HttpApi). A request
/// that fails gives null.
/// </summary>
public class HttpRequest
{
    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

    public static string create_url(string api)
    {
        return Setting.CurrentServerURL + api;
    }

    /// <summary>The headers of every request: the device, and the login token once signed in.</summary>
    public static void AddHeaders(Action<string, string> setHeader, bool withToken)
    {
        setHeader("device", GetSystemInfo.DeviceName);
        if (withToken && !string.IsNullOrEmpty(FenviRenV2.Data.AccountInfo.LoginToken))
        {
            setHeader("Authorization", "Bearer " + FenviRenV2.Data.AccountInfo.LoginToken);
        }
    }

    static string Send(HttpMethod method, string url, HttpContent content)
    {
        try
        {
            using (var request = new HttpRequestMessage(method, url) { Content = content })
            {
                AddHeaders((k, v) => request.Headers.TryAddWithoutValidation(k, v), true);
                using (HttpResponseMessage response = client.Send(request))
                {
                    string text = new StreamReader(response.Content.ReadAsStream(), Encoding.UTF8).ReadToEnd();
                    if (!response.IsSuccessStatusCode)
                    {
                        Debug.LogError(method + " " + url + " : " + (int)response.StatusCode + " " + text);
                        return null;
                    }
                    return text;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(method + " " + url + " : " + e.Message);
            return null;
        }
    }

    /// <summary>Sends the table as a JSON body; the reply decoded, or null.</summary>
    public static Hashtable HttpPost(Hashtable hashtable, string api, string method = "POST")
    {
        var content = new StringContent(JSON.jsonEncode(hashtable), Encoding.UTF8, "application/json");
        string reply = Send(new HttpMethod(method), create_url(api), content);
        return JSON.jsonDecode(reply) as Hashtable;
    }

    /// <summary>Sends the table as the query string; the reply text, or null.</summary>
    public static string HttpGet(Hashtable hashtable, string api, string method = "GET", string tip = null)
    {
        var query = new StringBuilder();
        if (hashtable != null)
        {
            foreach (DictionaryEntry entry in hashtable)
            {
                query.Append(query.Length == 0 ? "?" : "&");
                query.Append(Uri.EscapeDataString(entry.Key.ToString())).Append('=').Append(Uri.EscapeDataString(Convert.ToString(entry.Value)));
            }
        }
        string reply = Send(new HttpMethod(method), create_url(api) + query, null);
        if (tip != null)
        {
            Debug.Log(tip + reply);
        }
        return reply;
    }

    /// <summary>GETs a full url; the reply text, or def when the request fails.</summary>
    public static string http_get(string url, string def)
    {
        return Send(HttpMethod.Get, url, null) ?? def;
    }

    /// <summary>Posts files (and the table's fields) as multipart form data; the reply text, or null.</summary>
    public static string HttpPostUpFile(List<string> files, string api, Hashtable hashtable)
    {
        return Send(HttpMethod.Post, create_url(api), Form(files, hashtable));
    }

    /// <summary>Uploads a log file to url; the reply text, or null.</summary>
    public static string UploadLog(string filePath, string url)
    {
        return Send(HttpMethod.Post, url, Form(new List<string> { filePath }, null));
    }

    static MultipartFormDataContent Form(List<string> files, Hashtable hashtable)
    {
        var form = new MultipartFormDataContent();
        if (hashtable != null)
        {
            foreach (DictionaryEntry entry in hashtable)
            {
                form.Add(new StringContent(Convert.ToString(entry.Value)), entry.Key.ToString());
            }
        }
        foreach (string file in files)
        {
            form.Add(new ByteArrayContent(File.ReadAllBytes(file)), "file", Path.GetFileName(file));
        }
        return form;
    }
}
