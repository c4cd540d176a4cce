/*
 * Fills a mission briefing panel from a MissionVO and offers play and back actions. Init writes
 * the title, the description, an optional level image loaded from Resources, and one goal
 * sentence, and it stores the mission. PlayMission passes the stored mission to GameController, so
 * Init has to run first. Back sets the game state to level progression and asks the UIController
 * to show that screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionDescriptionUI : MonoBehaviour
{
    private const string IMAGE_LOCATION = "LevelsImage/";

    [SerializeField] private UIController m_uiController;
    [SerializeField] private Text m_title;
    [SerializeField] private Text m_description;
    [SerializeField] private RawImage m_levelImage;
    [SerializeField] private Text m_goal;

    /// <summary>
    /// Set only by Init and read only by PlayMission.
    /// </summary>
    private MissionVO m_currentMission;

    public void Init(MissionVO p_missionVO)
    {
        m_currentMission = p_missionVO;

        m_title.text = p_missionVO.title;
        m_description.text = p_missionVO.description;

        // An empty image name hides the image without trying to load anything.
        if (p_missionVO.image != string.Empty)
        {
            // The path is relative to a Resources folder: the prefix plus the mission's image
            // name. A missing asset returns null, which also hides the image.
            Texture _image = (Texture)Resources.Load(IMAGE_LOCATION + p_missionVO.image, typeof(Texture));
            if (_image != null)
            {
                m_levelImage.enabled = true;
                m_levelImage.texture = _image;
            }
            else
            {
                m_levelImage.enabled = false;
            }
        }
        else
        {
            m_levelImage.enabled = false;
        }

        string _goal = string.Empty;

        // Only one goal is shown. Kills are checked first, then stars, then survive. If none is
        // above zero, the goal text stays empty.
        if (p_missionVO.goal.kills > 0)
        {
            _goal = "Reach xxx kills.";
            string _value = p_missionVO.goal.kills.ToString();
            _goal = _goal.Replace("xxx", _value);
        }
        else if (p_missionVO.goal.stars > 0)
        {
            _goal = "Collect xxx stars.";
            string _value = p_missionVO.goal.stars.ToString();
            _goal = _goal.Replace("xxx", _value);
        }
        else if (p_missionVO.goal.survive > 0)
        {
            _goal = "Survive for xxx minute and yyy second.";

            // survive is in seconds. For example, 125 gives a floor of 125/60 = 2 minutes and 125
            // % 60 = 5 seconds.
            int _min = Mathf.FloorToInt(p_missionVO.goal.survive / 60);
            int _sec = Mathf.FloorToInt(p_missionVO.goal.survive % 60);

            _goal = _goal.Replace("xxx", _min.ToString());
            _goal = _goal.Replace("yyy", _sec.ToString());
            // Plurals are added only for values above one, so 125 seconds reads "Survive for 2
            // minutes and 5 seconds."
            if (_min > 1)
                _goal = _goal.Replace("minute", "minutes");
            if (_sec > 1)
                _goal = _goal.Replace("second", "seconds");
        }

        m_goal.text = _goal;
    }

    public void PlayMission()
    {
        GameController.Instance.PlayMission(m_currentMission);
    }

    public void Back()
    {
        GameController.Instance.gameState = GameState.levelProgression;
        m_uiController.SetLevelProgression();
    }
}
