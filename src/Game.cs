/*
 * Runs a 4x4 board in two modes, classic and challenge, turning the Grid model into tile sprites
 * and driving score, goals and win or lose screens. Move asks the grid to shift. When anything
 * moved, the classic board is saved and LoadGrid rebuilds the position-keyed sprite table from
 * each TileData, animating slides and merges and then scoring the merged values. The Start and
 * Restart methods replace the grid and destroy old sprites before calling LoadGrid. Start
 * registers this component on GameManager so input reaches it.
 */
using UnityEngine;
using System.Collections;

public class Game: MonoBehaviour
{
		public GameObject objBg;
		public GameObject prefabTile;

		public GameObject objClassicUI;
		public GameObject objClassicUIScore;
		public GameObject objClassicUIBestScore;

		public GameObject objTip;

		public GameObject objChanllegeUI;
		[HideInInspector]
		public GameType gameType;

		private GameManager _gameManager;

		private Grid _grid;
		/// <summary>
		/// Maps position-key strings to the TileSprite drawn there; every LoadGrid builds a new
		/// one.
		/// </summary>
		private Hashtable _table;

		private int _classicWinScore = 8;
		private int _classicScore;
		private int _classicBestScore;

		private string[] _gamedata;
		private int _challengeLevel;

		/// <summary>
		/// Moves left in a challenge; each LoadGrid call in challenge mode takes one off.
		/// </summary>
		private int _leftStep;
		private int _totalStep;

		/// <summary>
		/// Up to three challenge goals, each with a tile value, the number of merges into that
		/// value needed, and the number made so far.
		/// </summary>
		private int _targetValue1;
		private int _targetValueCount1;
		private int _targetValueHaveCount1;

		private int _targetValue2;
		private int _targetValueCount2;
		private int _targetValueHaveCount2;

		private int _targetValue3;
		private int _targetValueCount3;
		private int _targetValueHaveCount3;

		private ChallengeUICell _challengeCell1;
		private ChallengeUICell _challengeCell2;
		private ChallengeUICell _challengeCell3;

		public GameObject objChallengeCell1;
		public GameObject objChallengeCell2;
		public GameObject objChallengeCell3;

		public GameObject objChallengeStepBG;
		public GameObject objChallengeStepLabel;

		private static string ClassicScoreKey = "Score";
		private static string ClassicBestScoreKey = "HightestScore";

		[HideInInspector]
		public bool isInGame;
		[HideInInspector]
		public string shareString;
		// Use this for initialization
		void Start ()
		{
				_gameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
				_gameManager._game = this;
				_classicWinScore = 0;
				isInGame = true;

				// StartClassic runs before the level data and the challenge cells are loaded. This
				// works only because the classic path touches neither.
				StartClassic ();

				//加载游戏数据，parse
				TextAsset dataAsset = Resources.Load ("Data/2048") as TextAsset;
				// Each '#'-separated chunk is one challenge level, indexed from 0.
				_gamedata = dataAsset.text.Split ('#');

				_challengeCell1 = objChallengeCell1.GetComponent<ChallengeUICell> ();
				_challengeCell2 = objChallengeCell2.GetComponent<ChallengeUICell> ();
				_challengeCell3 = objChallengeCell3.GetComponent<ChallengeUICell> (); 
		}

		//========================ClassicUI=====================
		private void ShowClassicUI ()
		{
				objClassicUI.SetActive (true);
				objChanllegeUI.SetActive (false);
		
				UpdateClassicScore (_classicScore);
				UpdateClassicBestScore (_classicBestScore);
		}

		void UpdateClassicScore (int s)
		{
				_classicScore = s;

				objClassicUIScore.GetComponent<UILabel> ().text = _classicScore.ToString ();
				// The score is persisted on every update so a resumed classic board, loaded in
				// StartClassic, gets it back.
				PlayerPrefs.SetInt (ClassicScoreKey, _classicScore);
		}

		private void UpdateClassicBestScore (int s)
		{
				// Only a higher score is stored, but the label is refreshed either way.
				if (s > _classicBestScore) {
						_classicBestScore = s;
		
						PlayerPrefs.SetInt (ClassicBestScoreKey, _classicBestScore);
				}
		
				objClassicUIBestScore.GetComponent<UILabel> ().text = _classicBestScore.ToString ();
		}

		private void UpdateTipLabel ()
		{
		
				if (gameType == GameType.Classic) {
						objTip.GetComponent<UILabel> ().text = "把这些数合出 [b]" + _classicWinScore + " [/b]的方块";
				} else {
						// Levels are 0-based internally and shown 1-based.
						objTip.GetComponent<UILabel> ().text = "挑战 " + (_challengeLevel + 1) + " : 请按要求集齐所有方块";
				}
		}

		public void ShowMainMenu ()
		{
				if (isInGame) {
						_gameManager._uiManager.ShowMainMenu (gameType);
				}
		}

		//==================Challenge=============
		private void ShowChallengeUI ()
		{
				objClassicUI.SetActive (false);
				objChanllegeUI.SetActive (true);

				_challengeCell1.Init (_targetValue1, _targetValueCount1);

				// A goal value of 0 means the level defines fewer goals, so that goal cell is
				// hidden.
				if (_targetValue2 == 0) {
						objChallengeCell2.SetActive (false);
				} else {
						objChallengeCell2.SetActive (true);
						_challengeCell2.Init (_targetValue2, _targetValueCount2);
				}
				if (_targetValue3 == 0) {
						objChallengeCell3.SetActive (false);
				} else {
						objChallengeCell3.SetActive (true);
						_challengeCell3.Init (_targetValue3, _targetValueCount3);
				}

				UpdateChallengeLeftStepUI ();
		}

		private void UpdateChallengeLeftStepUI ()
		{
				// The step counter switches to a warning color once 10 or fewer steps remain.
				if (_leftStep > 10) {
						objChallengeStepBG.GetComponent<UISprite> ().color = new Color (187f / 255f, 173f / 255f, 160f / 255f);
				} else {
						objChallengeStepBG.GetComponent<UISprite> ().color = new Color (236f / 255f, 88f / 255f, 46f / 255f);
				}

				objChallengeStepLabel.GetComponent<UILabel> ().text = _leftStep.ToString ();
		}

		public void RestartChallenge ()
		{
				StartChallenge (_challengeLevel);
		}

		public void StartNextChallenge ()
		{
				// After the last level, the last level is replayed instead of running past the
				// data.
				if (_challengeLevel + 1 < _gamedata.Length) {
						StartChallenge (_challengeLevel + 1);
				} else {
						StartChallenge (_challengeLevel);
				}
		}

		public void StartChallenge (int level)
		{
				// Out-of-range levels are clamped to the last one.
				if (level >= _gamedata.Length) {
						level = _gamedata.Length - 1;
				}
		
				gameType = GameType.Challenge;
				// Sprites from the previous board are destroyed before the new grid replaces it.
				if (_table != null) {
						foreach (DictionaryEntry kvp in _table) {
								TileSprite sprite = kvp.Value as TileSprite;
								if (sprite != null) {
										Destroy (sprite.gameObject);
								}
						}
				}
				_table = null;

				_challengeLevel = level;
				string d = _gamedata [_challengeLevel];
		
				// A level record holds: count of -1 tiles, count of -2 tiles, count of tiles from
				// MakeRandomTileWithMaxValue and their max value, step limit, then per-value goal
				// counts.
				string[] strs = d.Split (',');
				_grid = new Grid (4, 4);
		
				int reduceCount = int.Parse (strs [0]);
				for (int i = 0; i < reduceCount; i++) {
						_grid.MakeRandomTileWithValue (-1);
				}
		
				int stoneCount = int.Parse (strs [1]);
				for (int i = 0; i < stoneCount; i++) {
						_grid.MakeRandomTileWithValue (-2);
				}
		
				int declineCount = int.Parse (strs [2]);
				int declineMax = int.Parse (strs [3]);
				for (int i = 0; i < declineCount; i++) {
						_grid.MakeRandomTileWithMaxValue (declineMax);
				}

				_leftStep = int.Parse (strs [4]);
				// LoadGrid below also takes one step when it first draws the board, so a limit of
				// 20 becomes 21 here and is back to 20 when play begins.
				_leftStep++;//+1
				_totalStep = _leftStep;

				_targetValue1 = 0;
				_targetValueCount1 = 0;
				_targetValueHaveCount1 = 0;

				_targetValue2 = 0;
				_targetValueCount2 = 0;
				_targetValueHaveCount2 = 0;

				_targetValue3 = 0;
				_targetValueCount3 = 0;
				_targetValueHaveCount3 = 0;

				// Field i stands for tile value 8·2^(i-5), so field 5 is 8, field 6 is 16 and
				// field 7 is 32. Empty fields are skipped, and the first three non-empty ones fill
				// goals 1 to 3. Further non-empty fields are ignored. For example, goal fields "",
				// "", "4", "", "2" give 4 merges into 32 and 2 merges into 128.
				for (int i = 5; i < strs.Length; i++) {
						string s = strs [i];
						if (s.Length > 0) {
								if (_targetValue1 == 0) {
										_targetValue1 = 8 * (int)Mathf.Pow (2, i - 5);
										_targetValueCount1 = int.Parse (s);
								} else if (_targetValue2 == 0) {
										_targetValue2 = 8 * (int)Mathf.Pow (2, i - 5);
										_targetValueCount2 = int.Parse (s);
								} else if (_targetValue3 == 0) {
										_targetValue3 = 8 * (int)Mathf.Pow (2, i - 5);
										_targetValueCount3 = int.Parse (s);
								} else {
										break;
								}
						}
				}

				ShowChallengeUI ();
				UpdateTipLabel ();
				LoadGrid ();

				Umeng.GA.StartLevel ("challenge" + (level + 1));
		}

		public void RestartGame ()
		{
				if (gameType == GameType.Classic) {
						RestartClassic ();
				} else {
						RestartChallenge ();
				}
		}

		public void StartClassic ()
		{
				_classicBestScore = PlayerPrefs.GetInt (ClassicBestScoreKey);

				gameType = GameType.Classic;
				if (_table != null) {
						foreach (DictionaryEntry kvp in _table) {
								TileSprite sprite = kvp.Value as TileSprite;
								if (sprite != null) {
										Destroy (sprite.gameObject);
								}
						}
				}
				_table = null;

				_grid = new Grid (4, 4);

				// A saved board string resumes the last classic game with its stored score. A null
				// or empty one starts fresh with two random tiles and a score of 0.
				string newGridString = LoadClassic ();
				if (newGridString != null && newGridString.Length > 0) {
						_grid.Load (newGridString); 

						_classicScore = PlayerPrefs.GetInt (ClassicScoreKey);
				} else {
						_grid.MakeSomeRandomTile (2);
						_classicScore = 0;
				}

				_classicWinScore = GetTargetValue ();
				ShowClassicUI ();
				UpdateTipLabel ();

				LoadGrid ();
		}

		IEnumerator DelayRestartClassic ()
		{
				yield return new WaitForSeconds (1.4f);
		
				RestartClassic ();
		}

		private void RestartClassic ()
		{
				// The best score is not reloaded here, and the fresh board is saved right away so
				// a later StartClassic does not resume the lost game.
				gameType = GameType.Classic;        
				_classicScore = 0;
				if (_table != null) {
						foreach (DictionaryEntry kvp in _table) {
								TileSprite sprite = kvp.Value as TileSprite;
								if (sprite != null) {
										Destroy (sprite.gameObject);
								}
						}
				}

				_grid = new Grid (4, 4);
				_grid.MakeSomeRandomTile (2);
		
				// Reset to the starting target of 8 instead of being computed from the board.
				_classicWinScore = 8;
				UpdateTipLabel ();
				ShowClassicUI ();
				// isNew suppresses the move and merge sounds for this redraw.
				LoadGrid (true);
				SaveClassic ();
		}
		//===============================
		private void LoadGrid (bool isNew = false)
		{
				Hashtable newTable = new Hashtable ();
				ArrayList addScoreValues = new ArrayList ();

				for (int x = 0; x < _grid.width; x++) {
						for (int y = 0; y < _grid.height; y++) {
								TileData data = _grid.GetTile (x, y);
								if (data == null) {
										continue;
								}

								if (data.isNew) {
										//全新创建的方块
										TileSprite tile = MakeTile (x, y);
										tile.Init (data.value);
										// Sprites are filed under their new position, because the
										// next LoadGrid looks them up in this table by
										// oldPosition.
										newTable.Add (data.newPosition.GetKey (), tile); 
										tile.gameObject.name = data.newPosition.GetKey ();
								} else if (data.disPosition == null) {
										//从老的位置移动过来的方块没有disPosition
										TileSprite tile = GetTileSprite (data.oldPosition.x, data.oldPosition.y);
										// If no sprite is found, the tile is skipped and drops out
										// of the new table.
										if (tile != null) {
												Vector3 oldV = GetTilePostion (data.oldPosition);
												Vector3 newV = GetTilePostion (data.newPosition);
												if (oldV != newV) {
														//移动
														tile.MoveTo (newV);
												}

												newTable.Add (data.newPosition.GetKey (), tile);
												tile.gameObject.name = data.newPosition.GetKey ();
										}
								} else if (data.disPosition != null) {
										//合成的方块有一个disPosition，那是两个方块合成的重叠点，需要让一个方块移动过去，另一个方块消失
										//让这个衰减方块移动
										float disappearSpeed = 0.8f;
										TileSprite tileDis = GetTileSprite (data.disPosition.x, data.disPosition.y);
										if (tileDis != null) {//消失的方块移动
												Vector3 discV = GetTilePostion (data.disPosition);
												Vector3 newCV = GetTilePostion (data.newPosition);

												tileDis.MakeUp (newCV, data.value);

												newTable.Add (data.newPosition.GetKey (), tileDis);
												tileDis.gameObject.name = tileDis.gameObject.name + "," + data.newPosition.GetKey ();

												// Each merge adds its merged value once, for both
												// the score and the challenge goals.
												addScoreValues.Add (data.value);

												//根据distance算出speed
												disappearSpeed = Vector3.Distance (discV, newCV) / 3000;
										}
										//另一个方块移动
										TileSprite tile = GetTileSprite (data.oldPosition.x, data.oldPosition.y);
										if (tile != null) {
												Vector3 oldV = GetTilePostion (data.oldPosition);
												Vector3 newV = GetTilePostion (data.newPosition);
												if (oldV != newV) {
														//移动
														tile.MoveTo (newV);
												}
												//销毁这个方块
												Destroy (tile.gameObject, disappearSpeed);
												// The sprite about to be destroyed gets the new key
												// as its name but is not added to the new table.
												tile.gameObject.name = data.newPosition.GetKey ();
										}
								}
						}
				}

				// Only the old map is cleared; sprites carried over stay in newTable.
				if (_table != null) {
						_table.Clear ();
				}
				_table = newTable;
				bool isHighScore = false;
				//update Target score
				if (gameType == GameType.Classic) {
						int addScore = 0;
						foreach (int i in addScoreValues) {
								addScore += i;
								// A merge to 1024 or more selects the bigger merge sound further
								// down.
								if (i >= 1024) {
										isHighScore = true;
								}
						}
						// For example, a score of 100 plus merges making 8 and 16 gives 124. The
						// best score follows if it was lower.
						if (addScore > 0) {
								int c = _classicScore + addScore;
								UpdateClassicScore (c);
								UpdateClassicBestScore (c);
						}
						int newTargetScore = GetTargetValue ();
						// The target rises once the board holds a tile at or above it. The win
						// screen appears only when the passed target was 2048 or more; lower
						// milestones just update the tip.
						if (newTargetScore > _classicWinScore) {
								if (_classicWinScore >= 2048) {
										_gameManager._uiManager.ShowClassicWinUI (_classicWinScore);
										
										shareString = "#2048#么么哒，我已合成出" + _classicWinScore + "的方块了。";
								}
								_classicWinScore = newTargetScore;
								UpdateTipLabel ();
						}
						// On game over, the lose screen shows, an interstitial is requested and a
						// new board starts after 1.4 seconds.
						if (_grid.IsGameOver ()) {
								Debug.Log ("GameOver");
								shareString = "我玩#2048#已经" + _classicScore + "分了，根本停不下来！来挑战我的最高记录" + _classicBestScore + "吧，么么哒！";
				
								_gameManager._uiManager.ShowLoseUI (_classicScore, _classicBestScore);
								//游戏结束之后重新开始
								StartCoroutine (DelayRestartClassic ());
				
								_gameManager._adManager.ShowInsert ();
						}
				} else {
						// Every redraw in challenge mode costs one step, including the first draw
						// from StartChallenge.
						_leftStep--;
						UpdateChallengeLeftStepUI ();
			
						foreach (int s in addScoreValues) {
								// The count check caps progress at the goal count, and it also
								// keeps goal slots with a count of 0 from ever increasing.
								if (s == _targetValue1 && _targetValueHaveCount1 < _targetValueCount1) {
										_targetValueHaveCount1++;
										_challengeCell1.UpdateUI (_targetValueHaveCount1);
								}
								if (s == _targetValue2 && _targetValueHaveCount2 < _targetValueCount2) {
										_targetValueHaveCount2++;
										_challengeCell2.UpdateUI (_targetValueHaveCount2);
								}
								if (s == _targetValue3 && _targetValueHaveCount3 < _targetValueCount3) {
										_targetValueHaveCount3++;
										_challengeCell3.UpdateUI (_targetValueHaveCount3);
								}
								if (s >= 1024) {
										isHighScore = true;
								}
						}
			
						// The win is checked before running out of steps, so completing the last
						// goal on the final step still wins. Goal slots not used by the level
						// compare 0 with 0.
						if (_targetValueCount1 == _targetValueHaveCount1 && _targetValueCount2 == _targetValueHaveCount2 && _targetValueCount3 == _targetValueHaveCount3) {
								_gameManager._uiManager.ShowChallengeWinUI (_challengeLevel);
				
								// Progress grows only when the beaten level is the furthest
								// reached, e.g. beating index 2 with passingLevel 2 raises it to 3
								// and saves it.
								if (_challengeLevel + 1 > _gameManager.passingLevel) {
										_gameManager.passingLevel++;
										_gameManager.SavePassLevel ();
										_gameManager._uiManager.UpdateChallengeTile (_gameManager.passingLevel);
								}
								Debug.Log ("challenge win");
				
								shareString = "我在#2048#挑战第" + (_challengeLevel + 1) + "关，只用" + (_totalStep - _leftStep) + "步就过了，么么哒！";
				
								_gameManager._adManager.ShowInsert ();

								Umeng.GA.FinishLevel ("challenge" + (_challengeLevel + 1));
						} else if (_leftStep == 0 && !_grid.IsGameOver ()) {
								Debug.Log ("challenge no step");
								shareString = "";

								_gameManager._uiManager.ShowChallengeLoseUI (_challengeLevel);
								_gameManager._adManager.ShowInsert ();

								Umeng.GA.FailLevel ("challenge" + (_challengeLevel + 1));
						} else if (_grid.IsGameOver ()) {
								shareString = "";
				
								_gameManager._uiManager.ShowChallengeLoseUI (_challengeLevel);
								Debug.Log ("challenge over");
				
								_gameManager._adManager.ShowInsert ();

								Umeng.GA.FailLevel ("challenge" + (_challengeLevel + 1));
						}
				}
								
				// Sound priority is game over first, then a merge (the big sound if any merge
				// reached 1024), otherwise a plain move.
				if (!isNew) {
						if (_grid.IsGameOver ()) {
								_gameManager._soundManager.PlayGameOver ();
						} else if (addScoreValues.Count > 0) {
								if (isHighScore) {
										_gameManager._soundManager.PlayMergeBig ();
								} else {
										_gameManager._soundManager.PlayMerge ();
								}
						} else {
								_gameManager._soundManager.PlayMove ();
						}
				}
		}

		public void Move (GameDirection d)
		{
				if (!isInGame) {
						return;
				}
		
				// When nothing moved, nothing is saved or redrawn, so a blocked move costs no
				// challenge step.
				bool isMove = _grid.Move (d);
				if (isMove) {
						SaveClassic ();
						LoadGrid ();
				}
		}

		/// <summary>
		/// Scans every cell, and each positive even value at or above the running bar sets the bar
		/// to twice that value; it returns 8 if no such tile exists. For example, tiles 4, 16 and
		/// 32 give 64 in either scan order.
		/// </summary>
		private int GetTargetValue ()
		{
				int maxValue = 8;
				for (int x = 0; x < _grid.width; x++) {
						for (int y = 0; y < _grid.height; y++) {
								TileData data = _grid.GetTile (x, y);
								if (data == null) {
										continue;
								}
								if (data.value > 0 && data  .value % 2 == 0 && data.value >= maxValue) {
										maxValue = data.value * 2;
								}
						}
				}
				return maxValue;
		}

		private TileSprite GetTileSprite (int x, int y)
		{
				string key = Grid.GetKey (x, y); 

				// The Hashtable indexer returns null for a missing key, which the callers check
				// for.
				return _table [key] as TileSprite;
		}

		private TileSprite MakeTile (int x, int y)
		{
				GameObject mTile = Instantiate (prefabTile, Vector3.zero, Quaternion.identity) as GameObject;

				mTile.transform.parent = objBg.transform;
				mTile.transform.localPosition = GetTilePostion (x, y);

				return mTile.GetComponent<TileSprite> ();
		}

		Vector3 GetTilePostion (GamePosition gp)
		{
				return GetTilePostion (gp.x, gp.y);
		}

		/// <summary>
		/// Cells are 162 units apart, with (0,0) at the top-left (-243, 243) and y growing
		/// downward, so (3,3) lands at (243, -243).
		/// </summary>
		Vector3 GetTilePostion (int x, int y)
		{
				int startX = -243;
				int startY = 243;
				int offsetX = 162;
				int offsetY = -162;
				return new Vector3 (startX + x * offsetX, startY + y * offsetY, 0);
		}

		//================Save
		void SaveClassic ()
		{
				// Only classic boards are persisted; challenge progress is kept in passingLevel
				// instead.
				if (gameType == GameType.Classic) {
						string s = _grid.Save ();
						// The board string is DES-encrypted before saving, and LoadClassic
						// reverses both steps in the opposite order.
						s = StringEncryption.EncryptDES (s, "SAVE_KEY");
						SaveManager.Save (s, "data");
				}
		}

		string LoadClassic ()
		{
				string s = SaveManager.Load ("data");
				s = StringEncryption.DecryptDES (s, "SAVE_KEY");

				return s;
		}

		public void AlertViewClickOk (string tag)
		{
				Debug.Log ("AlertViewClickOk:" + tag);
		}

		public void AlertViewClickCancel (string tag)
		{
				Debug.Log ("AlertViewClickCancel:" + tag);
		}
}
