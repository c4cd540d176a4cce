/*
 * Keeps one GameController alive across scene loads and runs each mission from loading to game
 * over. PlayMission loads the mission scene, waits until that scene hands in its MapSettings, then
 * ResetGame clears the score, goal counters and cleared flags. During play, AddScore, AddStar and
 * SurviveTimeSuccess update the counters and check whether every goal is met, while MissionFailed
 * ends the mission. Both endings call EndGame after a delay, which saves the score and high score
 * to PlayerPrefs and reloads the main menu, and gameState then decides which menu UI is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Holds no data and discards the Type passed to its constructor, so the attribute only marks the
/// methods it is put on.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) { }
}

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; every later copy destroys itself in Awake.
    /// </summary>
    public static GameController Instance = null;
    public GameState gameState;
    [SerializeField]
    private MissionVO m_currentMission;
    [SerializeField]
    private Goal m_goalCounter;
    [SerializeField]
    private bool m_isKillsCleared = false;
    [SerializeField]
    private bool m_isStarsCollectedCleared = false;
    [SerializeField]
    private bool m_isSurviveTimeCleared = false;
    [SerializeField]
    private bool m_isEndGameSuccess = false;
    [SerializeField]
    private Transform m_player;
    [SerializeField]
    private int m_level;
    [SerializeField]
    private int m_score = 0;
    [SerializeField]
    private UIController m_uiController;
    [SerializeField]
    private LevelProgressionUI m_levelProgressionUI;
    [SerializeField]
    private GameHUD m_gameHUD;
    [SerializeField]
    private GameOverUI m_gameOverUI;
    [SerializeField]
    private MapSettings m_mapSettings;
    [SerializeField]
    private float m_hostileInitialSpawnInterval = 8f;
    /// <summary>
    /// Set once the mission has ended by success or by failure, so EndGame is scheduled only once
    /// per mission.
    /// </summary>
    private bool m_isEndingGame = false;
    private int m_highScore;
    private int m_levelProgress;
    private float m_instructionsFadeTime = 3f;
    private FlightView m_flightView;

    void Awake()
    {
        Application.targetFrameRate = 60;
        // When a scene with its own controller loads, that new copy is destroyed and the
        // persistent instance keeps its state.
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

	void Start ()
    {
        gameState = GameState.main;
        Debug.Log("Authenticating account on social..");
        // The authentication result is only logged; nothing else waits on it.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success) { Debug.Log("Authentication success."); } else { Debug.Log("Authentication failed."); }
        });
    }

    public int LevelProgress
    {
        get
        {
            // On the first read with no key stored, progress is saved as 1, so level 1 is always
            // unlocked.
            if (PlayerPrefs.HasKey("LevelProgress"))
            {
                this.m_levelProgress = PlayerPrefs.GetInt("LevelProgress");
                return this.m_levelProgress;
            }
            else
            {
                PlayerPrefs.SetInt("LevelProgress", 1);
                PlayerPrefs.Save();
                this.m_levelProgress = 1;
                return this.m_levelProgress;
            }
        }
        set
        {
            PlayerPrefs.SetInt("LevelProgress", value);
            PlayerPrefs.Save();
            this.m_levelProgress = value;
        }
    }

    public Vector3 GetPlayerPosition()
    {
        return m_player.transform.position;
    }

    void ShowAd()
    {
        PlayerPrefs.SetInt("showAds", 1);
    }

    IEnumerator LoadMainMenu()
    {
        m_uiController.SetBlocker(true);
        AsyncOperation _loadScene = Application.LoadLevelAsync("MainMenu");
        yield return _loadScene;        
        // Resets the scale left at 0 and the audio left paused by a pause or by ReturnToMain,
        // before the menu UI is shown.
        Time.timeScale = 1f;
        AudioListener.pause = false;
        SoundController.Instance.GetComponent<AudioListener>().enabled = true;
        m_uiController.SetBlocker(false);
        ProcessGameState();
    }

    void ProcessGameState()
    {
        // Other states, such as paused or levelProgression, show no UI here.
        switch(gameState)
        {
            case GameState.main:
                m_uiController.SetMainUI();
                ShowAd();
                break;
            case GameState.gameOver:
                this.m_uiController.SetGameOverUI(this.m_isEndGameSuccess, this.m_goalCounter, this.m_currentMission);
                ShowAd();
                // EndGame wrote HighScore before this menu loaded, so it is never below the score
                // of that mission.
                this.m_highScore = PlayerPrefs.GetInt("HighScore");
                this.m_gameOverUI.SetScores(this.m_score, this.m_highScore);
                break;
        }
    }

    public void PlayMission(MissionVO p_currentMission)
    {
        this.m_currentMission = p_currentMission;
        StartCoroutine("LoadMission");
    }

    IEnumerator LoadMission()
    {
        // Turns off the menu's listener while the mission scene loads; LoadMainMenu turns it back
        // on.
        SoundController.Instance.GetComponent<AudioListener>().enabled = false;
        m_uiController.SetLoadingUI(true);
        AsyncOperation _loadScene = Application.LoadLevelAsync(this.m_currentMission.scene);
        yield return _loadScene;
        m_uiController.SetLoadingUI(false);
        this.gameState = GameState.play;
        m_uiController.SetGameHUD();
        yield return null;
        // Waits until the new scene calls SetMapSettings; CleanUp cleared the previous reference,
        // so an old value cannot end the wait early.
        while (this.m_mapSettings == null) { yield return null; }
        ResetGame(this.m_currentMission);
    }
    
    public void SetMapSettings(MapSettings p_mapSettings)
    {
        this.m_mapSettings = p_mapSettings;
    }
    
    public void ResetGame(MissionVO p_currentMission)
    {
        // Needs m_mapSettings already set, which LoadMission ensures before it calls this.
        this.m_player = m_mapSettings.playerReference;

        this.m_isEndGameSuccess = false;
        this.m_currentMission = p_currentMission;
        // A goal of zero counts as cleared from the start, so a mission with no star goal needs no
        // stars.
        this.m_isKillsCleared = p_currentMission.goal.kills == 0;
        this.m_isStarsCollectedCleared = p_currentMission.goal.stars == 0;
        this.m_isSurviveTimeCleared = p_currentMission.goal.survive == 0;
        this.m_level = 0;
        m_isEndingGame = false;
        float _hostileSpawnMultiplier = 1f - (this.m_currentMission.difficulty * 0.05f);
        if (_hostileSpawnMultiplier < 0.2f)
            _hostileSpawnMultiplier = 0.2f;
        this.m_instructionsFadeTime = 3f;
        this.m_score = 0;
        // A new Goal replaces the previous mission's counts.
        this.m_goalCounter = new Goal();
        this.UpdateGameScore();
        this.m_gameHUD.SetWeapon(this.m_player.GetComponent<WeaponController>().CurrentWeapon);

        // Found after the scene loads; SwitchCamera and MissionFailed use it.
        this.m_flightView = FindObjectOfType<FlightView>();
    }

    public MissionVO GetMission()
    {
        return this.m_currentMission;
    }

    void IsMissionAccomplished()
    {
        if (m_isEndingGame)
            return;

        if (this.m_isKillsCleared && this.m_isStarsCollectedCleared && this.m_isSurviveTimeCleared)
        {
            // Progress rises only when the mission is at or beyond the saved level: with progress
            // 3, clearing level 3 saves 4, while replaying level 2 leaves it at 3.
            if (this.m_currentMission.level >= this.LevelProgress)
            {
                this.LevelProgress++;
            }
            m_isEndGameSuccess = true;
            m_isEndingGame = true;
            Invoke("EndGame", 1);
            // Records the HUD's stopped time as the survive count shown on the game over screen.
            m_goalCounter.survive = m_gameHUD.StopTime();
        }
    }

    public void SurviveTimeSuccess()
    {
        this.m_isSurviveTimeCleared = true;
        IsMissionAccomplished();
    }

    public void PauseGame()
    {
        this.gameState = GameState.paused;
        Time.timeScale = 0f;
        AudioListener.pause = true;
    }

    public void ResumeGame()
    {
        this.gameState = GameState.play;
        Time.timeScale = 1f;
        AudioListener.pause = false;
    }

    public void ReturnToMain()
    {
        // Scene references are cleared here only when the game is paused; the time scale stays 0
        // until LoadMainMenu sets it back to 1.
        if (this.gameState == GameState.paused)
            CleanUp();
        Time.timeScale = 0f;
        this.gameState = GameState.main;
        StartCoroutine("LoadMainMenu");
    }

    public void ReturnToLevelSelect(bool p_isNextMission)
    {
        this.gameState = GameState.levelProgression;
        if (p_isNextMission)
            this.m_levelProgressionUI.AutoSetLevel(this.LevelProgress);
    }

    public void AddScore(int p_score)
    {
        // Each call counts as one kill, whatever the points.
        m_score += p_score;
        UpdateKillsGoal();
        UpdateGameScore();
        IsMissionAccomplished();
    }

    void UpdateKillsGoal()
    {
        m_goalCounter.kills++;
        // The flags are only ever set to true, so a cleared goal stays cleared until ResetGame.
        if (!m_isKillsCleared && m_goalCounter.kills >= m_currentMission.goal.kills)
        {
            m_isKillsCleared = true;
        }
    }

    public void AddStar(int p_score)
    {
        m_score += p_score;
        UpdateStarsGoal();
        UpdateGameScore();
        IsMissionAccomplished();
    }

    void UpdateStarsGoal()
    {
        m_goalCounter.stars++;
        if (!m_isStarsCollectedCleared && m_goalCounter.stars >= m_currentMission.goal.stars)
        {
            m_isStarsCollectedCleared = true;
        }
    }

    void UpdateGameScore()
    {
        // While the HUD is hidden the counts are still kept in m_goalCounter; they are only not
        // shown.
        if(!this.m_gameHUD.gameObject.activeSelf) { return; }
        m_gameHUD.UpdateScore(m_score.ToString());
        m_gameHUD.UpdateStarsText(m_goalCounter.stars);
        m_gameHUD.UpdateKillsText(m_goalCounter.kills);
    }

    public void Fire()
    {
        this.m_player.GetComponent<WeaponController>().LaunchWeapon();
    }

    public void SwitchWeapon()
    {
        this.m_gameHUD.SetWeapon(this.m_player.GetComponent<WeaponController>().SwitchWeapon());
    }

    public void SwitchCamera(Action<int> p_callback = null)
    {
        int _viewIndex = this.m_flightView.SwitchCameras();
        // With a callback, the caller gets the view index and the cockpit HUD is left unchanged.
        if(p_callback != null) { p_callback(_viewIndex); }
        else
        {
            this.m_gameHUD.SetCockpit(_viewIndex);
            Debug.Log("m_gameHUD.SetCockpit : " + _viewIndex);
        }
    }

    void CleanUp()
    {
        // These point into the mission scene, which is gone after the menu loads.
        m_player = null;
        m_mapSettings = null;
        this.m_flightView = null;
    }

    public void MissionFailed()
    {
        if(!m_isEndingGame)
        {
            // Switches back to view 0 before the death sequence plays.
            this.m_flightView.SetCamera(0);
            this.m_gameHUD.PlayerDead();
            m_isEndGameSuccess = false;
            m_goalCounter.survive = m_gameHUD.StopTime();
            m_isEndingGame = true;
            // Failure waits 3 seconds before EndGame, success waits 1.
            Invoke("EndGame", 3);
        }
    }

    void EndGame()
    {
        gameState = GameState.gameOver;
        CleanUp();
        PlayerPrefs.SetInt("Score", m_score);
        // Writes the score when no high score is saved yet or when the score is higher: with 120
        // saved, 150 replaces it, while 100 or 120 leaves it unchanged.
        if ((PlayerPrefs.HasKey("HighScore"))&&(PlayerPrefs.GetInt("HighScore") < m_score) || (!PlayerPrefs.HasKey("HighScore")))
        {
            PlayerPrefs.SetInt("HighScore", m_score);
        }
        PlayerPrefs.Save();        
        // gameState is already gameOver, so when the menu has loaded, ProcessGameState shows the
        // game over screen.
        StartCoroutine("LoadMainMenu");
    }
}
