using UnityEngine;

public class CheckAppInstalled : MonoBehaviour {
}

public static class CheckInstalledApp
{
    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "CheckURLScheme")]
    static extern bool CheckURLScheme(string url);

    public static bool Check(string urlScheme)
    {
        #if UNITY_EDITOR
        return true;
        #endif
        return CheckURLScheme(urlScheme);
    }
}

public class DemoSctipt : MonoBehaviour {

    public GUIText guiText;

    public string appName;

    void Start()
    {
        guiText.text = appName + ":" + CheckInstalledApp.Check(appName);
    }

    void Update()
    {

    }
}
