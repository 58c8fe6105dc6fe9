using UnityEngine;
using Umeng;

public class UmengManager : MonoBehaviour {
	/// <summary>
	/// Whether the application is paused, as the engine's last pause callback said.
	/// </summary>
	private bool isPause;

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad (transform.gameObject);
		Umeng.Analytics.onResume (Umeng.Analytics.AppKey,Umeng.Analytics.ChannelId);
	}

	void  OnApplicationPause (bool pauseStatus) {
		isPause = pauseStatus;
		if (isPause) {
			Umeng.Analytics.onPause();
		}else {
			Umeng.Analytics.onResume (Umeng.Analytics.AppKey,Umeng.Analytics.ChannelId);
		}

	}
	void OnApplicationQuit() {
		Umeng.Analytics.onKillProcess ();
	}
}
