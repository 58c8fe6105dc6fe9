/*
 * Static wrappers that forward a tip message, an alert dialog and an APK download to Java methods.
 * Each call looks up the current Unity activity or plugin class afresh instead of caching it.
 */
using UnityEngine;

public class AndroidHelper
{
		public AndroidHelper ()
		{
		}

		/// <summary>
		/// Shows the tip.
		/// </summary>
		/// <param name="tip">Tip.</param>
		public static void ShowTip (string tip)
		{
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				jo.Call ("ShowTipInfo", new object[]{tip});
		}

		/// <summary>
		/// 显示AlertView
		/// </summary>
		/// <param name="callBackName">Call back name.</param>
		/// <param name="tag">Tag.</param>
		/// <param name="title">Title.</param>
		/// <param name="text">Text.</param>
		/// <param name="ok">Ok.</param>
		/// <param name="cancel">Cancel.</param>
		public static void ShowAlertView (string callBackName, string tag, string title, string text, string ok, string cancel)
		{
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				// Argument order matters to the Java side: callback object name, tag, title,
				// message, OK label and cancel label. ADManager expects the tag back in
				// AlertViewClickOk.
				string[] ss = new string[]{callBackName, tag, title, text, ok, cancel};
				jo.Call ("ShowAlertView", ss);
		}

		public static void DownLoadApkAndInstall (string url)
		{
				AndroidJavaClass jc = new AndroidJavaClass ("com.jallator.rgandroidplugin.DownloadFile");
				jc.CallStatic ("downLoadFile", new object[]{url});
		}
}
