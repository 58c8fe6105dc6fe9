/*
 * On start, loads scene index 1 asynchronously and begins an analytics session with a fixed
 * channel id.
 */
using UnityEngine;
using System.Collections;

public class StartScene : MonoBehaviour
{
    public StartScene()
    {
    }

    void Start()
    {
        StartCoroutine(LoadClassicScene());
        StartUmeng();
    }

    private void StartUmeng()
    {
        string channelId = "qq";

        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", channelId);
        Umeng.Analytics.UpdateOnlineConfig();
    }

    public IEnumerator complete()
    {
        // Waits three seconds before starting the same scene load that Start begins.
        yield return new WaitForSeconds(3);

        StartCoroutine(LoadClassicScene());
    }

    private IEnumerator LoadClassicScene()
    {
        Debug.Log("Start");
        AsyncOperation asy = Application.LoadLevelAsync(1);

        yield return asy;
    }


    void Update()
    {
    }
}
