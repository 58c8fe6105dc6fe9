// The engine's part: the two scenes of the game built in code, with the public fields that the
// editor would set.
using UnityEngine;

/// <summary>
/// Stands in for scene files: Register maps index 0 to StartScene and 1 to GameScene, and
/// Engine.LoadScene runs the chosen builder with waking held back, so Awake first runs once the
/// whole tree and its fields are set.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.scenes[0] = StartScene;
        Engine.scenes[1] = GameScene;
    }

    static void StartScene()
    {
        // The start scene has just two roots with one behaviour each and nothing visible.
        new GameObject("StartScene").AddComponent<StartScene>();
        new GameObject("UmengManager").AddComponent<UmengManager>();
    }

    /// <summary>
    /// Every object starts as an active root; giving it a parent moves it under that parent, and
    /// the active flag is set last.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject obj = new GameObject(name);
        if (parent != null)
        {
            obj.transform.parent = parent.transform;
        }
        obj.SetActive(active);
        return obj;
    }

    // A scene-root manager, named and tagged alike so that FindGameObjectWithTag finds it.
    static T Manager<T>(string name) where T : Component
    {
        GameObject obj = Make(name, null);
        obj.tag = name;
        return obj.AddComponent<T>();
    }

    static GameObject Label(string name, GameObject parent)
    {
        GameObject obj = Make(name, parent);
        obj.AddComponent<UILabel>();
        return obj;
    }

    static AudioClip Clip(string name)
    {
        // Only the name matters, since AudioSource.Play prints it.
        return new AudioClip { name = name };
    }

    // A button wired in the editor: UIButton's notify target and method, its own click sound.
    static GameObject Button(string name, GameObject parent, GameObject target, string method)
    {
        GameObject obj = Make(name, parent);
        UIButton button = obj.AddComponent<UIButton>();
        button.target = target;
        button.functionName = method;
        // The next line needs an AudioSource on obj, and none is added here, so it has to come
        // with SoundPlay.
        obj.AddComponent<SoundPlay>();
        obj.GetComponent<AudioSource>().clip = Clip("click");
        return obj;
    }

    // A tile: TileSprite with its background sprite and value label.
    static GameObject Tile(string name, GameObject parent)
    {
        GameObject obj = Make(name, parent);
        obj.AddComponent<UISprite>();
        // The value label is a child of the tile, so a copy made by Instantiate gets its own
        // label, and its objLabel is pointed at that label.
        obj.AddComponent<TileSprite>().objLabel = Label(name + "Label", obj);
        return obj;
    }

    static void GameScene()
    {
        Manager<GameManager>("GameManager");

        SoundManager soundManager = Manager<SoundManager>("SoundManager");
        soundManager.gameObject.AddComponent<AudioSource>();
        soundManager.button = Clip("button");
        soundManager.gameover = Clip("gameover");
        soundManager.merge = Clip("merge");
        soundManager.mergeBig = Clip("mergeBig");

        Manager<ShareManager>("ShareManager");
        Manager<ADManager>("ADManager");
        UIManager uiManager = Manager<UIManager>("UIManager");
        GameObject ui = uiManager.gameObject;
        ui.transform.localPosition = new Vector3(0, 1280, 0);

        // Made inactive, so Find and the host's screen list skip the menu and all its buttons, and
        // none of them is awoken until something activates it.
        GameObject menu = Make("Menu", ui, false);
        uiManager.objMenuUI = menu;
        Button("Continue", menu, ui, "MenuContinuClick");
        Button("Restart", menu, ui, "MenuRestartClick");
        uiManager.objMenuUIClassic = Button("Classic", menu, ui, "MenuStartClassic");
        uiManager.objMenuUIChallnege = Button("Challenge", menu, ui, "MenuStartChallenge");
        Button("Guide", menu, ui, "MenuGuideClick");
        uiManager.objMenuUISound = Button("Sound", menu, ui, "MenuSoundClick");
        // With a UISprite, the sound button appears in the host's screen list by its sprite name
        // or colour rather than as "button".
        uiManager.objMenuUISound.AddComponent<UISprite>();
        Button("RemoveAd", menu, ui, "RemoveAd");

        uiManager.objMenuGuide = Make("GuidePanel", ui, false);
        uiManager.objMenuGuide.AddComponent<TweenAlpha>();
        Button("GuideStart", uiManager.objMenuGuide, ui, "MenuGuideStartClick");

        GameObject levels = Make("Levels", ui, false);
        levels.AddComponent<TweenAlpha>();
        uiManager.objChallengeUI = levels;
        uiManager.objChallengeUIBg1 = Make("Page1", levels);
        uiManager.objChallengeUIBg2 = Make("Page2", levels);
        uiManager.objChallengeUIBg3 = Make("Page3", levels);
        uiManager.objChallengeUIBg4 = Make("Page4", levels);
        // Prefab takes the cell out of the roots, so it is never awake, found or listed;
        // Instantiate copies it as "Cell(Clone)", the name the host uses to skip cell children.
        GameObject cell = Engine.Prefab(Make("Cell", null));
        cell.AddComponent<UISprite>();
        // objLabel points into the prefab's own tree, so each copy's objLabel is remapped to that
        // copy's label.
        cell.AddComponent<ChallengeCell>().objLabel = Label("CellLabel", cell);
        uiManager.prefabChallengeCell = cell;

        GameObject win = Make("ClassicWin", ui, false);
        uiManager.objClassicWinUI = win;
        uiManager.objClassicWinUIScoreBG = Make("WinScoreBG", win);
        uiManager.objClassicWinUIScoreBG.AddComponent<UISprite>();
        uiManager.objClassicWinUIScore = Label("WinScore", win);
        Button("WinContinue", win, ui, "ClassicWinContinue");
        // Share buttons on three panels all send the same Share message to the UIManager object's
        // components.
        Button("WinShare", win, ui, "Share");

        GameObject lose = Make("ClassicLose", ui, false);
        uiManager.objClassicLoseUI = lose;
        uiManager.objClassicLoseUIScore = Label("LoseScore", lose);
        uiManager.objClassicLoseUIBestScore = Label("LoseBest", lose);
        Button("LoseRestart", lose, ui, "ClassicLoseRestart");
        Button("LoseShare", lose, ui, "Share");

        uiManager.objChallengeWinUI = Make("ChallengeWin", ui, false);
        uiManager.objChallengeWinUILabel = Label("ChallengeWinLabel", uiManager.objChallengeWinUI);
        Button("NextLevel", uiManager.objChallengeWinUI, ui, "ChallengeNextLevelClick");
        Button("WinGiveUp", uiManager.objChallengeWinUI, ui, "ChallengeGiveUpClick");
        Button("ChallengeWinShare", uiManager.objChallengeWinUI, ui, "Share");

        uiManager.objChallengeLoseUI = Make("ChallengeLose", ui, false);
        uiManager.objChallengeLoseUILabel = Label("ChallengeLoseLabel", uiManager.objChallengeLoseUI);
        Button("RestartLevel", uiManager.objChallengeLoseUI, ui, "ChallengeRestartClick");
        Button("LoseGiveUp", uiManager.objChallengeLoseUI, ui, "ChallengeLoseGiveUpClick");

        // Game and Board are the names the host looks up with Find and treats specially when
        // printing.
        GameObject gameObj = Make("Game", null);
        Game game = gameObj.AddComponent<Game>();
        gameObj.AddComponent<GameControl>();
        game.objBg = Make("Board", gameObj);
        game.objBg.AddComponent<Test>();
        // Taken out of the roots like the cell, so neither this tile nor its label is ever active;
        // only copies of it can be.
        game.prefabTile = Engine.Prefab(Tile("Tile", null));
        game.objClassicUI = Make("ClassicUI", gameObj);
        game.objClassicUIScore = Label("Score", game.objClassicUI);
        game.objClassicUIBestScore = Label("BestScore", game.objClassicUI);
        game.objTip = Label("Tip", gameObj);
        game.objChanllegeUI = Make("ChallengeUI", gameObj);
        game.objChallengeStepBG = Make("StepBG", game.objChanllegeUI);
        game.objChallengeStepBG.AddComponent<UISprite>();
        game.objChallengeStepLabel = Label("Steps", game.objChanllegeUI);
        game.objChallengeCell1 = Target("Target1", game.objChanllegeUI);
        game.objChallengeCell2 = Target("Target2", game.objChanllegeUI);
        game.objChallengeCell3 = Target("Target3", game.objChanllegeUI);
        // The menu button's target is the Game object itself, so ShowMainMenu goes to Game's
        // components, not to the UIManager.
        Button("MenuButton", gameObj, gameObj, "ShowMainMenu");
    }

    // A target cell of the challenge UI: the tile it asks for and its "have / count" label.
    static GameObject Target(string name, GameObject parent)
    {
        GameObject obj = Make(name, parent);
        obj.AddComponent<UISprite>();
        // Each target gets its own AudioSource with the complete clip, added directly, unlike a
        // button's, which comes with SoundPlay.
        obj.AddComponent<AudioSource>().clip = Clip("complete");
        ChallengeUICell cell = obj.AddComponent<ChallengeUICell>();
        // The tile and the label are children of the target, so deactivating the target hides them
        // as well.
        cell.objTile = Tile(name + "Tile", obj);
        cell.objLabel = Label(name + "Label", obj);
        return obj;
    }
}
