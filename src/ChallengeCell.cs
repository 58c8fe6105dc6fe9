/*
 * A level-select button for one challenge. Init shows the level number and colors for its status,
 * and a click starts that challenge unless the status is NoPass. The GameManager is looked up in
 * Start.
 */
using UnityEngine;

public class ChallengeCell : MonoBehaviour
{
	public GameObject objLabel;
	public enum Status
	{
		Passed,
		Passing,
		NoPass
	}


	[HideInInspector]
	public Status status;
	private int value;
	private GameManager _gameManager;

	void Start ()
	{
		_gameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
	}

	public void ChangeStatus (Status s)
	{
		status = s;

		Color bColor;
		Color tColor;
		// Passed gets a gold tile with white text, Passing a light tile with dark text, and NoPass
		// a muted tile with grey text.
		if (s == Status.Passed) {
			bColor = new Color (236f / 255f, 196f / 255f, 0f / 255f);
			tColor = new Color (255f / 255f, 255f / 255f, 255f / 255f);
		} else if (s == Status.Passing) {
			bColor = new Color (238f / 255f, 228f / 255f, 218f / 255f);
			tColor = new Color (119f / 255f, 110f / 255f, 101f / 255f);
		} else { 
			bColor = new Color (218f / 255f, 206f / 255f, 196f / 255f); 
			tColor = new Color (146f / 255f, 135f / 255f, 125f / 255f);
		}

		UILabel label = objLabel.GetComponent<UILabel> ();
		label.color = tColor;
		gameObject.GetComponent<UISprite> ().color = bColor;
	}

	public void Init (int v, Status s)
	{
		value = v;
		UILabel label = objLabel.GetComponent<UILabel> ();
		label.text = v.ToString ();
		ChangeStatus (s);
	}

	void OnClick ()
	{
		if (status != Status.NoPass) {
			// The label holds the 1-based level number while ChallengeStart takes a 0-based index,
			// so level 1 starts index 0.
			_gameManager._uiManager.ChallengeStart (value - 1);
		}
	}

}
