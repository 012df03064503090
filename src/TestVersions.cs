/*
 * When the object wakes, it fetches a version JSON file from a server and compares it with the app
 * version. It shows the panel when the request fails or the server lists a higher version, and
 * Exit quits the application.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System;
using System.Collections.Generic;

public class TestVersion : MonoBehaviour
{
    Versions _version;

    private string Path = "http://versions.example/version/hdwy.json";//服务器文件路径+文件名

    string name = "花店物语";

    public GameObject panel;

    void Awake()
    {
        StartCoroutine(Test());
    }

    IEnumerator Test()
    {
        UnityWebRequest request = UnityWebRequest.Get(Path);
        request.timeout = 30;
        yield return request.SendWebRequest();

        if(request.isNetworkError)
        {
            panel.SetActive(true);
            Debug.Log(": Error: " + request.error);
        }
        // responseCode does not change once the request has finished, so a non-200 reply keeps the
        // coroutine here, reactivating the panel each frame, and the version is never parsed.
        while (request.responseCode != 200)
        {
            panel.SetActive(true);
            yield return null;
        }
        string jsondata = request.downloadHandler.text;
        _version = JsonUtility.FromJson<Versions>(jsondata);

        // Compares versions as floats, read with the invariant culture whatever the system's
        // language, so "1.10" parses as 1.1 and counts lower than "1.9"; a string float.Parse
        // cannot read throws here.
        if (float.Parse(_version.Version, System.Globalization.CultureInfo.InvariantCulture) > float.Parse(Application.version, System.Globalization.CultureInfo.InvariantCulture))
        {
            // Only a strictly higher server version shows the panel. Server 1.2 against app 1.1
            // shows it, and equal versions do not.
            panel.SetActive(true);
            Debug.Log("Less Version");
        }
    }

    public void Exit()
    {
        Application.Quit();
    }
}

[Serializable]
public class VersionGroup
{
    [SerializeField]
    public List<Versions> sites;  
}


/// <summary>
/// JsonUtility fills fields by name, so the JSON keys must be Version and name.
/// </summary>
[Serializable]
public class Versions
{
    public string Version;//最新版本号
    public string name;
}
