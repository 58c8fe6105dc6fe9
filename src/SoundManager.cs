/*
 * Plays game sounds through the single AudioSource on this object. It swaps the clip for each
 * event and plays only while the GameManager reports sound as enabled.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    private GameManager _gameManager;

    private AudioSource _player;
    public AudioClip button;
    public AudioClip gameover;
    public AudioClip merge;
    public AudioClip mergeBig;

    public SoundManager()
    {
    }

    void Start()
    {
        _gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        _player = gameObject.GetComponent<AudioSource>();
    }

    public void PlayMerge()//合成
    {
        // Calling Play after swapping the clip restarts the source, so a new sound cuts off one
        // that is still playing.
        _player.clip = merge;
        PlaySound();
    }

    public void PlayMergeBig()
    {
        _player.clip = mergeBig;
        PlaySound();
    }

    /// <summary>
    /// Moves reuse the button clip.
    /// </summary>
    public void PlayMove()
    {

        _player.clip = button;
        PlaySound();
    }

    public void PlayButtonClick()
    {

        _player.clip = button;
        PlaySound();
    }

    public void PlayGameOver()
    {
        _player.clip = gameover;
        PlaySound();
    }

    private void PlaySound()
    {
        if (_gameManager.soundEnable)
        {
            _player.Play();
        }

    }
}
