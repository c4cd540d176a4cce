/*
 * Keeps one sound player alive across scene loads, reached through Instance. Background music
 * plays on one AudioSource, and the click, game start, game over and mission complete effects play
 * as one-shots on another.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

    public static SoundController Instance;
    [SerializeField] AudioSource m_BGM_AudioSource, m_SFX_AudioSource;
    [SerializeField] AudioClip m_backgroundMusic, m_clickSound, m_gameStartSound, m_gameOverSound, m_missionCompleteSound;

    void Awake()
    {
        // A later copy is destroyed, so Instance keeps pointing at the first one.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            Destroy(this);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    public void PlayMusic()
    {
        m_BGM_AudioSource.Play();
    }

    public void PauseMusic()
    {
        m_BGM_AudioSource.Pause();
    }

    public void PlayClickSound()
    {
        // PlayOneShot lets effects overlap on the single SFX source.
        m_SFX_AudioSource.PlayOneShot(m_clickSound);
    }

    public void PlayGameOverSound()
    {
        m_SFX_AudioSource.PlayOneShot(m_gameOverSound);
    }

    public void PlayMissionCompleteSound()
    {
        m_SFX_AudioSource.PlayOneShot(m_missionCompleteSound);
    }

    public void PlayGameStartSound()
    {
        m_SFX_AudioSource.PlayOneShot(m_gameStartSound);
    }
}
