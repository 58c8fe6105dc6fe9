/*
 * Shows the share SDK's share view with the current game's share text, a link and the path of a
 * screenshot. The game is taken from the GameManager-tagged object, and the result the SDK reports
 * back is logged.
 */
using UnityEngine;
using System.Collections;

using cn.sharesdk.unity3d;

public class ShareManager : MonoBehaviour
{
    public ShareManager()
    {
    }

    void Start()
    {
        // Names the callback object and opens the SDK; Share relies on both having happened here
        // in Start.
        ShareSDK.setCallbackObjectName("ShareManager");
        //让SDK初始化应用  
        ShareSDK.open("YOUR_SHARESDK_APP_KEY");

    }


    public void Share()
    {
        GameManager gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        Hashtable content = new Hashtable();
        content["content"] = gm._game.shareString + "http://a.app.qq.com/o/simple.jsp?pkgname=com.example.t2048";

        // With a relative name, Application.CaptureScreenshot writes into persistentDataPath on
        // device, which is where the image path below points.
        Application.CaptureScreenshot("screen.png");
        content["image"] = Application.persistentDataPath + "/screen.png";
        
        content["title"] = gm._game.shareString;
        // The type is passed as the string "5" rather than as a number.
        content["type"] = System.Convert.ToString(5);
        content["url"] = "http://a.app.qq.com/o/simple.jsp?pkgname=com.example.t2048";

        ShareResultEvent ev = new ShareResultEvent(this.ShareResultHandler);


        ShareSDK.showShareView(PlatformType.Any, content, ev);
    }

    public void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        if (state == ResponseState.Success)
        {
            Debug.Log("ResponseState.Success");
        }
        else if (state == ResponseState.Fail)
        {
            Debug.Log("ResponseState.Fail");
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("ResponseState.Cancel");
        }
    }
}
