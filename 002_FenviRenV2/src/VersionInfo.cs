/*
 * Shows the client's latest update notes and the license text in the current language. Awake
 * fetches the version list once. OnEnable picks the Chinese or English license each time the panel
 * opens, and leaves both as they are for any other language key. The two toggle handlers switch
 * between the license view and the update view.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VersionInfo : MonoBehaviour
{
    public GameObject license;
    public GameObject UPContent;
    public Text versionLine;
    public Text upContent;
    public Text licenseCN;
    public TextMeshProUGUI licenseEN;

    private void Awake()
    {
        Hashtable UPVersion = HttpApi.GetclientVersion();
        // Shows only the first version entry; no reply or an empty list leaves the texts as they are.
        ArrayList versions = (UPVersion?["content"] as Hashtable)?["data"] as ArrayList;
        if (versions == null || versions.Count == 0)
        {
            return;
        }
        Hashtable version = versions[0] as Hashtable;
        upContent.text = version["content"].ToString() + "\n\n";
        versionLine.text = version["version"].ToString();
    }

    private void OnEnable()
    {
        //多语言问题
        if (TipsController.curr_words_key == "cn")
        {
            licenseCN.gameObject.SetActive(true);
            licenseEN.gameObject.SetActive(false);
        }
        else if (TipsController.curr_words_key == "en")
        {
            licenseCN.gameObject.SetActive(false);
            licenseEN.gameObject.SetActive(true);
        }
    }

    void Update()
    {
        
    }

    // Toggle1 Value Changed
    public void OnToggle1ValueChanged(bool isOn)
    {
        license.SetActive(false);
        UPContent.SetActive(true);
    }

    // Toggle2 Value Changed
    public void OnToggle2ValueChanged(bool isOn)
    {
        license.SetActive(true);
        UPContent.SetActive(false);
    }
}
