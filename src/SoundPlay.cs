/*
 * Plays a click sound for a UI object, using its own AudioSource while the object is active. When
 * it is inactive, the shared SoundManager's button sound plays instead; either way, only while
 * sound is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundPlay : MonoBehaviour
{
    private AudioSource aud;

    private GameManager _gameManager;

    public SoundPlay()
    {
    }

    void Awake()
    {
        aud = gameObject.GetComponent<AudioSource>();
        _gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }


    public void OnClick()
    {
        // Sounds play only on objects that also carry a UIButton.
        if (gameObject.GetComponent<UIButton>() != null)//UIButton
        {
            PlaySound();
        }
    }

    public void PlaySound()
    {
        // Looked up again here in case Awake has not run yet, which Unity skips for objects that
        // were never activated.
        if (_gameManager == null)
        {
            _gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        }
        if (_gameManager.soundEnable)
        {

            // An AudioSource on an inactive object cannot play, hence the fallback to the shared
            // manager.
            if (!gameObject.activeInHierarchy)//对象without activeInHierarchy的比较
            {
                _gameManager._soundManager.PlayButtonClick();
            }
            else
            {
                aud.Play();
            }

        }

    }

    public void StopSound()
    {
        aud.Stop();
    }

}
