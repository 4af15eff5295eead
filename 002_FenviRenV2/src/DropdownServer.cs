/*
 * Fills the server dropdown from a bundled JSON list and keeps Setting.Servers index-aligned with
 * the dropdown options, so the dropdown value also works as an index into the URL list. The saved
 * ServerIndex picks the starting server, and OnServerSettingChange writes later choices back to
 * both Setting and Edata.
 */
using FenviRenV2.Engine;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using static UnityEngine.GraphicsBuffer;
using static DG.Tweening.DOTweenModuleAudio;
using Color = UnityEngine.Color;
using System.Timers;
public class DropdownServer : MonoBehaviour
{
    UnityEngine.UI.Dropdown dropdownServer;

    // Start is called before the first frame update
    void Start()
    {
        dropdownServer = GetComponent<UnityEngine.UI.Dropdown>();
        dropdownServer.captionText.text = dropdownServer.captionText.text;

         
        
        ArrayList servers = JSON.jsonDecode(BundleUnit.LoadBundle<TextAsset>("Assets/Res/Txt/Server.json").text) as ArrayList;

        // Both lists are cleared together so that option i and URL i always come from the same
        // JSON entry.
        dropdownServer.options.Clear();
        Setting.Servers.Clear();

        foreach (var server in servers)
        {
            Hashtable serverInfo = server as Hashtable;
            string serverName = serverInfo["name"] as string;
            string serverURL = serverInfo["url"] as string;

            dropdownServer.options.Add(new Dropdown.OptionData() { text = serverName });

            Setting.Servers.Add(serverURL);
        }

        // Falls back to "0", the first entry, when nothing is saved. The same string is parsed
        // twice, once for the URL and once for the dropdown.
        string serverIndex = Edata.GetData("ServerIndex", "0");

        Setting.CurrentServerURL = Setting.Servers[int.Parse(serverIndex)];

        dropdownServer.value = int.Parse(serverIndex);
    }

    /// <summary>
    /// Reads the current dropdown value as an index into Setting.Servers, so it depends on Start
    /// having built both lists in the same order.
    /// </summary>
    public void OnServerSettingChange()
    {
        Setting.CurrentServerURL = Setting.Servers[dropdownServer.value];

        Edata.SetData("ServerIndex", dropdownServer.value.ToString());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
