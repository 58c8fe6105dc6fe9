/*
 * Holds state shared across the game: the UI, ad, share and sound managers, the Game that
 * registers itself, the sound flag and challenge progress. Awake restores the sound flag and
 * passingLevel from PlayerPrefs. Start finds the managers by tag, so they are null until then.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
        [HideInInspector]
        public Game _game;
		
        [HideInInspector]
        public bool soundEnable;
		
		
        [HideInInspector]
        public UIManager _uiManager;
        [HideInInspector]
        public ShareManager _shareManager;
        [HideInInspector]
        public ADManager _adManager;
        [HideInInspector]
        public SoundManager _soundManager;
		
        [HideInInspector]
        public int passingLevel;

        private static string SoundNotPlayKey = "SoundNotPlayKey";
        private static string PassingLevelKey = "PassingLevelKey";

        void Awake()
        {
                int l = PlayerPrefs.GetInt(PassingLevelKey);
                // Stored progress replaces passingLevel only when it is higher.
                if (l > passingLevel)
                {
                        passingLevel = l;
                }
				
                // Sound is off only when the stored string is exactly "true"; a missing key leaves
                // sound on.
                if (PlayerPrefs.GetString(SoundNotPlayKey) == "true")
                {
                        soundEnable = false;
                }
                else
                {
                        soundEnable = true;
                }
        }

        // Use this for initialization
        void Start()
        {
                DontDestroyOnLoad(gameObject);

                _uiManager = GameObject.FindGameObjectWithTag("UIManager").GetComponent<UIManager>();
                _adManager = GameObject.FindGameObjectWithTag("ADManager").GetComponent<ADManager>();
                _shareManager = GameObject.FindGameObjectWithTag("ShareManager").GetComponent<ShareManager>();
                _soundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();

	
                Application.targetFrameRate = 60;
        }

        public bool ChangeSound()
        {
                // The key records whether sound is now off, so it is written from the state before
                // toggling. Enabled writes "true" and turns sound off; disabled writes another
                // value and turns it on. The method returns the new state.
                string s = "flase";
                if (soundEnable)
                {
                        s = "true";
                }
                PlayerPrefs.SetString(SoundNotPlayKey, s);

                soundEnable = !soundEnable;


                return soundEnable;
        }

        public void SavePassLevel()
        {
                PlayerPrefs.SetInt(PassingLevelKey, passingLevel);
        }
}
