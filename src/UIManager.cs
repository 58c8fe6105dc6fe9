/*
 * Drives the menus and result screens around the game. The UI root moves to local y 0 to cover the
 * game and to 1280 to reveal it, and each button handler pairs that slide with a call into the
 * GameManager's game. SetInGame takes the name of a hide method that iTween sends to this object
 * when the slide ends, which is how the private Hide methods run. It also builds the 64-cell
 * challenge level picker and recolours its cells as levels are passed.
 */
using UnityEngine;
using System.Collections;


public class UIManager : MonoBehaviour
{
    public GameObject objClassicLoseUI;
    public GameObject objClassicLoseUIScore;
    public GameObject objClassicLoseUIBestScore;

    public GameObject objClassicWinUI;
    public GameObject objClassicWinUIScore;
    public GameObject objClassicWinUIScoreBG;

    //菜单部分
    public GameObject objMenuUI;
    public GameObject objMenuUIClassic;
    public GameObject objMenuUIChallnege;
    public GameObject objMenuUISound;

    public GameObject objChallengeUI;

    public GameObject objChallengeUIBg1;
    public GameObject objChallengeUIBg2;
    public GameObject objChallengeUIBg3;
    public GameObject objChallengeUIBg4;

    public GameObject prefabChallengeCell;

    //挑战胜利
    public GameObject objChallengeWinUI;
    public GameObject objChallengeWinUILabel;

    public GameObject objChallengeLoseUI;
    public GameObject objChallengeLoseUILabel;

    private ArrayList challengeArray;



    public GameObject objMenuGuide;

    private GameManager _gameManager;


    public UIManager()
    {
    }

    void Start()
    {

        // Must be found before StartChallenge and MenuSoundChangeSprite run, since both read its
        // state.
        _gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        StartChallenge(_gameManager.passingLevel);

        MenuSoundChangeSprite(_gameManager.soundEnable);




    }



    public void SetNotGame(float delay = 0)
    {
        // isInGame is cleared at once, but the game object is deactivated through GameHide only
        // after the delay and the 0.8 s slide.
        iTween.MoveTo(gameObject, iTween.Hash("y", 0, "time", 0.8f, "islocal", true, "oncomplete", "GameHide", "delay", delay));
        _gameManager._game.isInGame = false;

    }

    public void GameHide()
    {
        //暂时隐藏一下
        _gameManager._game.gameObject.SetActive(false);

    }


    public void SetInGame(string complete)
    {
        // complete names a method on this object that iTween invokes when the slide ends. The game
        // object is activated immediately, so it is already showing as the panel leaves.
        iTween.MoveTo(gameObject, iTween.Hash("y", 1280, "time", 0.4f, "oncomplete", complete, "islocal", true, "easetype", "easeInCubic"));

        //游戏操作
        _gameManager._game.gameObject.SetActive(true);

        _gameManager._game.isInGame = true;
    }

    //直接是菜单
    //参数为不在同一个模式上
    public void ShowMainMenu(GameType gt)
    {
        //先让游戏离开
        SetNotGame();

        objMenuUI.SetActive(true);

        // The menu offers the mode not being played: from a challenge it shows the classic button,
        // otherwise it shows the challenge button.
        if (gt == GameType.Challenge)
        {
            objMenuUIChallnege.SetActive(false);
            objMenuUIClassic.SetActive(true);
        }
        else
        {
            objMenuUIChallnege.SetActive(true);
            objMenuUIClassic.SetActive(false);
        }

    }



    //menu 继续 nbutton click
    public void MenuContinuClick()
    {
        SetInGame("MenuHide");
    }

    private void MenuHide()
    {
        objMenuUI.SetActive(false);
    }

    public void MenuRestartClick()
    {
        // Slides the menu away first, then restarts the game behind it.
        MenuContinuClick();


        _gameManager._game.RestartGame();
    }

    public void MenuStartClassic()
    {
        SetInGame("MenuHide");
        _gameManager._game.StartClassic();		
    }

    public void MenuStartChallenge()
    {
        // Switches panels directly and fades the level picker in instead of sliding it.
        objMenuUI.SetActive(false);

        objChallengeUI.SetActive(true);

        objChallengeUI.GetComponent<TweenAlpha>().Play(true);
    }





    public void MenuGuideClick()
    {
        objMenuUI.SetActive(false);

        objMenuGuide.SetActive(true);

        objMenuGuide.GetComponent<TweenAlpha>().Play(true);
    }

    public void MenuGuideStartClick()
    {
        SetInGame("GuideHide");
    }


    private void GuideHide()
    {
        objMenuGuide.SetActive(false);
    }








    public void MenuSoundClick()
    {
        bool b = _gameManager.ChangeSound();

        MenuSoundChangeSprite(b);


    }


    private void MenuSoundChangeSprite(bool b)
    {
        // The same name goes to both the visible sprite and the button's normal sprite.
        string spriteName = "soundon";

        if (!b)
        {
            spriteName = "soundoff";
        }

        objMenuUISound.GetComponent<UISprite>().spriteName = spriteName;
        objMenuUISound.GetComponent<UIButton>().normalSprite = spriteName;
    }



    public void ShowClassicWinUI(int score)
    {

        // The panel starts its slide 0.8 s later.
        SetNotGame(0.8f);

        objClassicWinUI.SetActive(true);

        Color c;

        // Only the four listed scores have their own colour; any other score uses colorOther.
        if (score == 2048)
        {
            c = TileSprite.color2048;
        }
        else if (score == 4096)
        {

            c = TileSprite.color4096;
        }
        else if (score == 8192)
        {

            c = TileSprite.color8192;
        }
        else if (score == 16384)
        {

            c = TileSprite.color16384;
        }
        else
        {

            c = TileSprite.colorOther;
        }



        objClassicWinUIScoreBG.GetComponent<UISprite>().color = c;


        objClassicWinUIScore.GetComponent<UILabel>().text = score.ToString();
    }


    public void ClassicWinContinue()
    {
        SetInGame("ClassicWinHide");
    }

    private void ClassicWinHide()
    {
        objClassicWinUI.SetActive(false);
    }


    //经典模式失败
    public void ShowLoseUI(int score, int best)
    {
        // This delay is 1.2 s, longer than the 0.8 s the win screens use before the panel slides
        // in.
        SetNotGame(1.2f);
        objClassicLoseUI.SetActive(true);
        objClassicLoseUIScore.GetComponent<UILabel>().text = score + "";
        objClassicLoseUIBestScore.GetComponent<UILabel>().text = best + "";

    }

    public void ClassicLoseRestart()
    {
        SetInGame("ClassicLoseHide");
    }

    private void ClassicLoseHide()
    {
        objClassicLoseUI.SetActive(false);
    }




    ///挑战模式部分

    public void StartChallenge(int passing)
    {
        challengeArray = new ArrayList();
        // Builds 64 cells, 16 per background page: i / 16 picks the page and i % 16 the slot. For
        // example, i = 21 lands on the second page in slot 5.
        for (int i = 0; i < 64; i++)
        {
            GameObject obj = Object.Instantiate(prefabChallengeCell) as GameObject;

            GameObject parent;

            if (i / 16 == 0)
            {
                parent = objChallengeUIBg1;
            }
            else if (i / 16 == 1)
            {
                parent = objChallengeUIBg2;
            }
            else if (i / 16 == 2)
            {
                parent = objChallengeUIBg3;
            }
            else
            {
                parent = objChallengeUIBg4;
            }

            obj.transform.parent = parent.transform;

            obj.transform.localPosition = GetTilePostion(i % 16);

            obj.transform.localScale = Vector3.one;

            ChallengeCell _cell = obj.GetComponent<ChallengeCell>();
            ChallengeCell.Status status;
            // Levels before passing are marked passed, the one equal to it is current, and later
            // ones are locked. Cells are numbered from 1, so passing 0 makes cell 1 current.
            if (i < passing)
            {
                status = ChallengeCell.Status.Passed;
            }
            else if (i == passing)
            {
                status = ChallengeCell.Status.Passing;
            }
            else
            {
                status = ChallengeCell.Status.NoPass;
            }

            _cell.Init(i + 1, status);
            challengeArray.Add(_cell);

        }
    }

    public void UpdateChallengeTile(int passing)
    {
        // Applies the same rule as StartChallenge, but to the existing cells instead of new ones.
        for (int i = 0; i < challengeArray.Count; i++)
        {
            ChallengeCell _cell = challengeArray[i] as ChallengeCell;

            ChallengeCell.Status status;
            if (i < passing)
            {
                status = ChallengeCell.Status.Passed;
            }
            else if (i == passing)
            {
                status = ChallengeCell.Status.Passing;
            }
            else
            {
                status = ChallengeCell.Status.NoPass;
            }

            _cell.ChangeStatus(status);

        }
    }





    /// <summary>
    /// Lays out a 4x4 grid with 162-unit spacing starting at (-243, 243), rows going down. Index 5
    /// gives column 1, row 1, at (-81, 81).
    /// </summary>
    private Vector3 GetTilePostion(int index)
    {
        int dataX = -243;
        int dataY = 243;
        int dataWidth = 162;
        int dataHeight = -162;

        int x = index % 4;
        int y = index / 4;

        return new Vector3(dataX + x * dataWidth, dataY + y * dataHeight, 0);
    }

    public void ChallengeStart(int level)
    {
        // Starting a level slides the picker away and plays the click sound.
        SetInGame("HideChallenge");

        _gameManager._soundManager.PlayButtonClick();

        _gameManager._game.StartChallenge(level);
    }

    private void HideChallenge()
    {
        objChallengeUI.SetActive(false);
    }

    /// 挑战胜利
    public void ShowChallengeWinUI(int level)
    {
        objChallengeWinUI.SetActive(true);
        // level is zero-based, so the label shows it plus one, matching the picker's numbering.
        level += 1;
        objChallengeWinUILabel.GetComponent<UILabel>().text = "第 " + level + " 关";


        SetNotGame(0.8f);
    }

    public void ChallengeNextLevelClick()
    {
        SetInGame("HideChallengeWinUI");

        _gameManager._game.StartNextChallenge();
    }

    private void HideChallengeWinUI()
    {
        objChallengeWinUI.SetActive(false);

    }

    public void ChallengeGiveUpClick()
    {
        SetInGame("HideChallengeWinUI");

        // Giving up after a win hides the win screen and starts a classic game.
        _gameManager._game.StartClassic();
    }



    /// 挑战失败
    public void ShowChallengeLoseUI(int level)
    {
        objChallengeLoseUI.SetActive(true);

        level += 1;
        // As on the win screen, the zero-based level is shown plus one.
        objChallengeLoseUILabel.GetComponent<UILabel>().text = "第 " + level + " 关";

        SetNotGame(0.8f);



    }

    public void ChallengeRestartClick()
    {
        SetInGame("HideChallengeLoseUI");

        _gameManager._game.RestartChallenge();
    }

    public void ChallengeLoseGiveUpClick()
    {
        SetInGame("HideChallengeLoseUI");

        _gameManager._game.StartClassic();
    }

    private void HideChallengeLoseUI()
    {
        objChallengeLoseUI.SetActive(false);
    }


    public void Share()
    {
        _gameManager._shareManager.Share();
    }

    public void RemoveAd()
    {
        _gameManager._adManager.ShowWall();
    }

}
