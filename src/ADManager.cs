/*
 * Bridges the game to Android-side ads and a recommended-game prompt through JNI calls. Start
 * caches the current Unity activity in the static jo, then requests a banner, preloads an
 * interstitial, starts the offer wall and checks for a recommendation, in that order. The banner
 * and interstitial calls read jo, so Start must run before them. The recommendation is a native
 * alert whose buttons come back as AlertViewClickOk or AlertViewClickCancel, and the OK handler
 * rereads the same config value to get the download link.
 */
using UnityEngine;
using System.Collections;

public class ADManager : MonoBehaviour
{
		/// <summary>
		/// Current Android activity, set once in Start and shared by every banner and interstitial
		/// call.
		/// </summary>
		private static AndroidJavaObject jo;

		public ADManager ()
		{
		}
	
		private static string RecommondKey = "RecommondKey";

		void Start ()
		{
				// Keeps this component, and the alert callbacks that target it, alive across scene
				// loads.
				DontDestroyOnLoad (gameObject);

				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
				jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");

				AddBanner ();
				StartInsert ();
				StartWall ();
				RecommendGame ();
		}

		public void RecommendGame ()
		{
				string url = Umeng.Analytics.GetConfigParamForKey ("RecommendURL");
				string info = Umeng.Analytics.GetConfigParamForKey ("RecommendInfo");
				// RecommendURL is expected as a number and a link joined by '#', e.g. "3#link".
				// The prompt shows only when 3 is greater than the number last accepted, so each
				// recommendation is offered until it is accepted. A value without a leading
				// integer makes int.Parse throw.
				if (url != null && info != null && url.Length > 0) {
						int lastInt = PlayerPrefs.GetInt (RecommondKey);
						string[] strs = url.Split ('#');
						int newInt = int.Parse (strs [0]);
						if (newInt > lastInt) {
								AndroidHelper.ShowAlertView ("ADManager", strs [0], "推荐游戏", info, "尝试下", "残忍拒绝");
						}
				}
		}

		public void AlertViewClickOk (string tag)
		{
				Debug.Log ("AlertViewClickOk:" + tag);

				// The tag is the number passed to ShowAlertView, so storing it stops the same
				// prompt from appearing on later launches.
				PlayerPrefs.SetInt (RecommondKey, int.Parse (tag));

				string url = Umeng.Analytics.GetConfigParamForKey ("RecommendURL");
				string[] strs = url.Split ('#');
				AndroidHelper.DownLoadApkAndInstall (strs [1]);
				Umeng.Analytics.Event ("DownloadRecommend");
		}

		public void AlertViewClickCancel (string tag)
		{
				Debug.Log ("AlertViewClickCancel:" + tag);
		}

		public void AddBanner ()
		{
				string pubid = "YOUR_DOMOB_PUBLISHER_ID";
				string bannerPostionId = "YOUR_DOMOB_BANNER_PLACEMENT_ID";
				string boolStr = "isBottom";

				AndroidJavaObject banner = jo.Get<AndroidJavaObject> ("domobBanner");
				banner.Call ("addFlexibleBannerAd", new string[]{pubid, bannerPostionId, boolStr});
		}

		public void StartInsert ()
		{
				string pubid = "YOUR_DOMOB_PUBLISHER_ID";
				string IntersititialPostionId = "YOUR_DOMOB_INTERSTITIAL_PLACEMENT_ID";
				string size = "300x250";
				AndroidJavaObject banner = jo.Get<AndroidJavaObject> ("domobBanner");
				banner.Call ("StartInterstitialAd", new string[]{pubid, IntersititialPostionId, size});

				//记录一次统计条数
				Umeng.Analytics.Event ("CallDomob");
		}

		public void ShowInsert ()
		{
				//开启协程去展示
				StartCoroutine (DelayShowInsert ());
		}

		IEnumerator DelayShowInsert ()
		{
				yield return new WaitForSeconds (1.7f);
		
				//展示插屏 : 请在得到请求插屏对象返回之后 以及游戏逻辑需要展示插屏时调用！在平板手机均适应的分辨率里效果较好
				AndroidJavaObject banner = jo.Get<AndroidJavaObject> ("domobBanner");
				banner.Call ("addInterstitialAd");

				//记录一次统计条数
				Umeng.Analytics.Event ("CallDomob");
		}

		public void StartWall ()
		{
				string pubid = "YOUR_DOMOB_WALL_PUBLISHER_ID";

				AndroidJavaClass jc = new AndroidJavaClass ("com.jallator.rgandroidplugin.DomobWall");
				jc.CallStatic ("StartWall", new string[]{pubid, string.Empty});

				Umeng.Analytics.Event ("ClickWall");
		}

		public void ShowWall ()
		{
				AndroidJavaClass jc = new AndroidJavaClass ("com.jallator.rgandroidplugin.DomobWall");
				jc.CallStatic ("ShowWall");
		}
}
