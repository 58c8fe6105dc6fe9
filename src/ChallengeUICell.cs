/*
 * Shows one challenge goal: a tile of the target value and a "have / need" counter whose
 * background turns green once the count is reached.
 */
using UnityEngine;

public class ChallengeUICell : MonoBehaviour
{
	public GameObject objTile;
	public GameObject objLabel;

	private int targetCount;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	public void Init (int v, int target)
	{
		targetCount = target;

		objTile.GetComponent<TileSprite> ().ChangeValue (v);
		UpdateUI (0);
	}

	public void UpdateUI (int h)
	{
		string str;
		// Counts past the target are clamped in the text, e.g. h=4 with target 3 shows "3 / 3".
		if (h < targetCount) {
			gameObject.GetComponent<UISprite> ().color = new Color (187f / 255f, 173f / 255f, 160f / 255f);
			str = h + " / " + targetCount; 
		} else {
			gameObject.GetComponent<UISprite> ().color = new Color (123f / 255f, 208f / 255f, 79f / 255f);
			str = targetCount + " / " + targetCount; 
		}
		objLabel.GetComponent<UILabel> ().text = str;

		// The sound plays only on the update that lands exactly on the target, not on later ones.
		if (h == targetCount) {
			GameManager _gameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();

			if (_gameManager.soundEnable) {
				Debug.Log ("play");
				gameObject.GetComponent<AudioSource> ().Play ();
			}
		}
	}

}
