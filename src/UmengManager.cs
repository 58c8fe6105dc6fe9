using UnityEngine;
using Umeng;

public class UmengManager : MonoBehaviour {
	/// <summary>
	/// Starts true because the first pause callback is a pause; each callback flips it, so
	/// callbacks must alternate.
	/// </summary>
	private bool isPause = true;

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad (transform.gameObject);
		Umeng.Analytics.onResume (Umeng.Analytics.AppKey,Umeng.Analytics.ChannelId);
	}

	void  OnApplicationPause () {
		if (isPause) {
			Umeng.Analytics.onPause();
		}else {
			Umeng.Analytics.onResume (Umeng.Analytics.AppKey,Umeng.Analytics.ChannelId);
		}
		isPause = !isPause;

	}
	void OnApplicationQuit() {
		Umeng.Analytics.onKillProcess ();
	}
}
