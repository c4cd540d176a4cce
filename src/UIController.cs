/*
 * Switches the game's interface between exclusive screens (main, level progression, mission
 * description, in-game HUD, game over) by turning one panel on and the other four off. The image
 * blocker and loading overlay are toggled separately and are not part of that exclusive set. Every
 * screen switch first sends a screen-view name to analytics. Screens that need data get it through
 * their component's Init once the panel is active.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    [SerializeField]
    private GameObject m_mainUI;

    [SerializeField]
    private GameObject m_levelProgressionUI;

    [SerializeField]
    private GameObject m_missionDescriptionUI;

    [SerializeField]
    private GameObject m_gameHUD;

    [SerializeField]
    private GameObject m_gameOverUI;

    [SerializeField]
    private GameObject m_imageBlocker;

    [SerializeField]
    private GameObject m_loadingUI;

    private void Start()
    {
        // On startup the blocker is hidden and the main menu shown, which also sends the first
        // analytics view.
        SetBlocker(false);
        SetMainUI();
    }

    public void SetBlocker(bool p_isOn)
    {
        m_imageBlocker.SetActive(p_isOn);
    }

    public void SetMainUI()
    {
        ReportGoogleAnalytics(false);

        m_mainUI.SetActive(true);
        m_levelProgressionUI.SetActive(false);
        m_missionDescriptionUI.SetActive(false);
        m_gameHUD.SetActive(false);
        m_gameOverUI.SetActive(false);
    }

    public void SetLevelProgression()
    {
        ReportGoogleAnalytics(false);

        m_mainUI.SetActive(false);
        m_levelProgressionUI.SetActive(true);
        m_missionDescriptionUI.SetActive(false);
        m_gameHUD.SetActive(false);
        m_gameOverUI.SetActive(false);
    }

    public void SetMissionDescription(MissionVO p_missionVO)
    {
        ReportGoogleAnalytics(false);

        m_mainUI.SetActive(false);
        m_levelProgressionUI.SetActive(false);
        m_missionDescriptionUI.SetActive(true);
        // The panel is activated before Init, so its component receives the mission while its
        // object is active.
        m_missionDescriptionUI.GetComponent<MissionDescriptionUI>().Init(p_missionVO);
        m_gameHUD.SetActive(false);
        m_gameOverUI.SetActive(false);
    }

    public void SetLoadingUI(bool p_state)
    {
        m_loadingUI.SetActive(p_state);
    }

    public void SetGameHUD()
    {
        // Only the HUD passes true, so only in-game views carry the mission level.
        ReportGoogleAnalytics(true);

        m_mainUI.SetActive(false);
        m_levelProgressionUI.SetActive(false);
        m_missionDescriptionUI.SetActive(false);
        m_gameHUD.SetActive(true);
        m_gameHUD.GetComponent<GameHUD>().InitGameHUD();
        m_gameOverUI.SetActive(false);
    }

    public void SetGameOverUI(bool p_isSuccess, Goal p_goalScore, MissionVO p_missionGoal)
    {
        ReportGoogleAnalytics(false);

        m_mainUI.SetActive(false);
        m_levelProgressionUI.SetActive(false);
        m_missionDescriptionUI.SetActive(false);
        m_gameHUD.SetActive(false);
        m_gameOverUI.SetActive(true);
        m_gameOverUI.GetComponent<GameOverUI>().Init(p_isSuccess, p_goalScore, p_missionGoal);
    }

    /// <summary>
    /// Reports the google analytics.
    /// </summary>
    /// <param name="p_displayLevel">if set to <c>true</c> [p_display level].</param>
    private void ReportGoogleAnalytics(bool p_displayLevel)
    {
        Debug.Log("ReportGoogleAnalytics");

        // The state is read when the screen changes, so the name reflects GameController's state
        // at that moment rather than the screen itself.
        string screenView = GameController.Instance.gameState.ToString();

        if (p_displayLevel)
        {
            // The level is appended with no separator, e.g. a state string "Playing" with level 3
            // gives "Playing3".
            screenView += GameController.Instance.GetMission().level.ToString();
        }

        AdsControl.Instance.GoogleAnalytics(screenView);
    }
}
