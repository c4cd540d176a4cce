// The host: does Unity's part for the game. It builds the scenes in code as the scenes would
// hold them, runs the frame loop, takes one player action a line from standard input and prints
// what the player sees after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    // One mission a level: k kills, s stars, t seconds to survive.
    private static readonly string[] s_goals = "k5 s3 t20 t125 t61 k1 s1 k2 s2 t30 k3 t45 s3 k4 t60 s2 k5 k1 s1 t90".Split(' ');

    public static void Main()
    {
        Launch();
        for (string _line; (_line = Console.ReadLine()) != null;) Do(_line);
    }

    public static void Launch()
    {
        Engine.Restart();
        Engine.Register("MainMenu", BuildMainMenu);
        Engine.Register("Mission", BuildMission);
        Engine.Load("MainMenu");
        Engine.Frame();
        Show();
    }

    // Runs one action, then one frame (or the frames waited), then shows the screen.
    public static void Do(string p_line)
    {
        string[] _words = p_line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (_words.Length == 0) return;
        int _frames = 1;
        try
        {
            switch (_words[0])
            {
                case "wait": _frames = (int)Math.Round(Number(_words[1]) * 60); break;
                case "tilt": Input.acceleration = new Vector3(Number(_words[1]), Number(_words[2]), 0); break;
                case "hold": Input.held.Add(Enum.Parse<KeyCode>(_words[1])); break;
                case "release": Input.held.Remove(Enum.Parse<KeyCode>(_words[1])); break;
                case "click": GameObject.Find(_words[1]).GetComponent<Toggle>().OnPointerClick(null); break;
                default: Press(_words); break;
            }
        }
        catch (Exception _e)
        {
            Console.WriteLine("cannot do '" + p_line + "': " + _e.Message);
        }
        for (int i = 0; i < _frames; i++) Engine.Frame();
        Show();
    }

    // A button press: the object's public method, called as a UnityEvent would.
    private static void Press(string[] p_words)
    {
        GameObject _object = GameObject.Find(p_words[0]) ?? throw new ArgumentException("no object " + p_words[0]);
        foreach (MonoBehaviour _script in _object.GetComponents<MonoBehaviour>())
        {
            MethodInfo _method = _script.GetType().GetMethod(p_words[1]);
            if (_method == null) continue;
            object[] _args = _method.GetParameters().Select((p, i) => i + 2 < p_words.Length ? Argument(p.ParameterType, p_words[i + 2]) : null).ToArray();
            _method.Invoke(_script, BindingFlags.DoNotWrapExceptions, null, _args, null);
            return;
        }
        throw new ArgumentException("no method " + p_words[1]);
    }

    private static object Argument(Type p_type, string p_word)
    {
        return p_type == typeof(GameObject) ? GameObject.Find(p_word) : Convert.ChangeType(p_word, p_type, CultureInfo.InvariantCulture);
    }

    private static float Number(string p_word) { return float.Parse(p_word, CultureInfo.InvariantCulture); }

    private static void Show()
    {
        Console.WriteLine();
        foreach (GameObject _root in Engine.roots) Show(_root, "");
        foreach (string _label in GUI.labels.Distinct()) Console.WriteLine("label: " + _label);
        Console.WriteLine("----");
    }

    private static void Show(GameObject p_object, string p_indent)
    {
        if (!p_object.activeSelf) return;
        string _line = p_indent + p_object.name;
        Text _text = p_object.GetComponent<Text>();
        if (_text) _line += " \"" + _text.text + "\"" + (_text.color.r < 0.7f ? " grey" : "");
        Toggle _toggle = p_object.GetComponent<Toggle>();
        if (_toggle) _line += (_toggle.isOn ? " [x]" : " [ ]") + (_toggle.enabled ? "" : " locked");
        Image _image = p_object.GetComponent<Image>();
        if (_image && !_image.enabled) _line += " (off)";
        RawImage _raw = p_object.GetComponent<RawImage>();
        if (_raw) _line += _raw.enabled ? " image " + _raw.texture.name : " (no image)";
        DamageManager _damage = p_object.GetComponent<DamageManager>();
        if (_damage) _line += " HP " + _damage.HP;
        Transform _t = p_object.transform;
        if (_t.position.magnitude > 0.5f) _line += " at " + _t.position;
        if (_t.eulerAngles.magnitude > 0.5f) _line += " turned " + _t.eulerAngles;
        Rigidbody _body = p_object.GetComponent<Rigidbody>();
        if (_body && _body.velocity.magnitude > 0) _line += " moving " + _body.velocity;
        Console.WriteLine(_line);
        foreach (Transform _child in _t) Show(_child.gameObject, p_indent + "  ");
    }

    // Scene building: objects, their components and the fields a scene file would set.
    private static GameObject Make(string p_name, GameObject p_parent = null, bool p_active = true)
    {
        GameObject _object = new GameObject(p_name);
        if (p_parent) _object.transform.SetParent(p_parent.transform);
        _object.SetActive(p_active);
        return _object;
    }

    private static T Add<T>(GameObject p_object, params object[] p_fields) where T : Component, new()
    {
        T _component = p_object.AddComponent<T>();
        Set(_component, p_fields);
        return _component;
    }

    private static void Set(object p_target, params object[] p_fields)
    {
        for (int i = 0; i < p_fields.Length; i += 2)
        {
            FieldInfo _field = null;
            for (Type _t = p_target.GetType(); _field == null; _t = _t.BaseType)
                _field = _t.GetField((string)p_fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            _field.SetValue(p_target, p_fields[i + 1]);
        }
    }

    private static Text Label(string p_name, GameObject p_parent, string p_text = "", bool p_active = true)
    {
        return Add<Text>(Make(p_name, p_parent, p_active), "text", p_text);
    }

    private static AudioClip Clip(string p_name) { return new AudioClip { name = p_name }; }

    private static MissionVO Mission(int p_level)
    {
        string _goal = s_goals[p_level - 1];
        int _value = int.Parse(_goal.Substring(1));
        return new MissionVO
        {
            level = p_level,
            title = "Mission " + p_level,
            description = _goal[0] == 'k' ? "Shoot down the raiders." : _goal[0] == 's' ? "Fly through the stars." : "Hold out against the raid.",
            image = p_level % 7 == 0 ? "" : p_level % 2 == 1 ? "sky" : "storm",
            scene = "Mission",
            difficulty = p_level,
            goal = new Goal { kills = _goal[0] == 'k' ? _value : 0, stars = _goal[0] == 's' ? _value : 0, survive = _goal[0] == 't' ? _value : 0 }
        };
    }

    private static void BuildMainMenu()
    {
        GameController _game = Add<GameController>(Make("GameController"));
        GameObject _sound = Make("SoundController");
        Add<AudioListener>(_sound);
        Add<SoundController>(_sound, "m_BGM_AudioSource", Add<AudioSource>(_sound, "clip", Clip("music")), "m_SFX_AudioSource", Add<AudioSource>(_sound),
            "m_backgroundMusic", Clip("music"), "m_clickSound", Clip("click"), "m_gameStartSound", Clip("game start"),
            "m_gameOverSound", Clip("game over"), "m_missionCompleteSound", Clip("mission complete"));

        GameObject _ui = Make("UI");
        Add<UI>(_ui);
        UIController _uiController = _ui.AddComponent<UIController>();
        GameObject _main = Make("MainUI", _ui);
        GameObject _levels = Make("LevelProgressionUI", _ui, false);
        GameObject _description = Make("MissionDescriptionUI", _ui, false);
        GameObject _hud = Make("GameHUD", _ui, false);
        GameObject _over = Make("GameOverUI", _ui, false);
        Set(_uiController, "m_mainUI", _main, "m_levelProgressionUI", _levels, "m_missionDescriptionUI", _description, "m_gameHUD", _hud,
            "m_gameOverUI", _over, "m_imageBlocker", Make("Blocker", _ui, false), "m_loadingUI", Make("Loading", _ui, false));

        LevelProgressionUI _progression = _levels.AddComponent<LevelProgressionUI>();
        ToggleGroup _pagination = Add<ToggleGroup>(Make("Pagination", _levels));
        GameObject _marker = Make("NextMissionMarker", _levels);
        Add<Image>(_marker);
        Add<ImageTweenOnOff>(_marker, "m_interval", 0.5f);
        GameObject[] _pages = new GameObject[2];
        Toggle[] _pageToggles = new Toggle[2];
        for (int p = 0; p < 2; p++)
        {
            _pages[p] = Make("Page" + (p + 1), _levels, p == 0);
            Add<ToggleGroup>(_pages[p], "allowSwitchOff", true);
            GameObject _tab = Make("PageToggle" + (p + 1), _pagination.gameObject);
            _pageToggles[p] = Add<Toggle>(_tab);
            _pageToggles[p].group = _pagination;
            _pageToggles[p].isOn = p == 0;
            _pageToggles[p].onValueChanged.AddListener(_pages[p].SetActive);
            Add<UITab>(_tab, "m_targetContent", _pages[p]);
        }
        LevelSettings[] _allLevels = new LevelSettings[s_goals.Length];
        for (int i = 0; i < _allLevels.Length; i++)
        {
            GameObject _level = Make("Level" + (i + 1), _pages[i / 18]);
            Toggle _toggle = _level.AddComponent<Toggle>();
            _toggle.group = _pages[i / 18].GetComponent<ToggleGroup>();
            _toggle.onValueChanged.AddListener(_progression.LevelClicked);
            GameObject _unlocked = Make("Unlocked", _level);
            Make("Selected", _unlocked);
            _allLevels[i] = Add<LevelSettings>(_level, "m_active", _unlocked, "m_inactive", Make("Locked", _level),
                "m_text", _level.AddComponent<Text>(), "m_missionVO", Mission(i + 1));
        }
        Set(_progression, "m_uiController", _uiController, "m_pagination", _pagination, "m_nextMissionMarker", _marker.transform,
            "m_allPage", _pages, "m_allLevels", _allLevels, "m_pageToggles", _pageToggles);
        Add<MainUI>(_main, "m_uiController", _uiController, "m_level1", _allLevels[0]);

        RawImage _image = Add<RawImage>(Make("Image", _description));
        Add<MissionDescriptionUI>(_description, "m_uiController", _uiController, "m_title", Label("Title", _description),
            "m_description", Label("Description", _description), "m_levelImage", _image, "m_goal", Label("Goal", _description));

        GameObject _weapons = Make("Weapons", _hud);
        Add<GameHUD>(_hud, "m_uiController", _uiController, "m_pauseButton", Make("PauseButton", _hud), "m_playButton", Make("PlayButton", _hud, false),
            "m_weaponSwitchButton", Make("WeaponSwitchButton", _hud), "m_fireButton", Make("FireButton", _hud), "m_scoreText", Label("Score", _hud),
            "m_killsTextHolder", Make("KillsIcon", _hud), "m_killsText", Label("Kills", _hud),
            "m_starsTextHolder", Make("StarsIcon", _hud), "m_starsText", Label("Stars", _hud),
            "m_survivalTimeTextHolder", Make("TimeIcon", _hud), "m_survivalTimeText", Label("SurvivalTime", _hud),
            "m_ammoCountText", Label("Ammo", _hud, "100"), "m_reloadingText", Label("Reloading", _hud, "", false),
            "m_cockpitImage", Make("Cockpit", _hud, false), "m_weaponList", new[] { Make("Gun", _weapons), Make("Missile", _weapons) });

        Add<GameOverUI>(_over, "m_uiController", _uiController, "m_killsText", Label("Kills", _over), "m_starsCollectedText", Label("Stars", _over),
            "m_survivalTimeText", Label("Time", _over), "m_scoreText", Label("Score", _over), "m_highScoreText", Label("HighScore", _over),
            "m_missionSuccessText", Label("Success", _over, "MISSION ACCOMPLISHED").gameObject, "m_missionFailedText", Label("Failed", _over, "MISSION FAILED").gameObject,
            "m_retryButton", Make("RetryButton", _over), "m_nextMissionButton", Make("NextMissionButton", _over),
            "m_levelSelectButton", Make("LevelSelectButton", _over), "m_gameCenterButton", Make("GameCenterButton", _over));
        Set(_game, "m_uiController", _uiController, "m_levelProgressionUI", _progression, "m_gameHUD", _hud.GetComponent<GameHUD>(), "m_gameOverUI", _over.GetComponent<GameOverUI>());
    }

    private static void BuildMission()
    {
        GameObject _explosion = Engine.Prefab(Make("Explosion"));
        Add<Explosion>(_explosion, "Force", 50, "Radius", 160, "Sounds", new[] { Clip("boom") });
        Add<AudioSource>(_explosion, "clip", Clip("explosion"));
        _explosion.AddComponent<Rigidbody>();
        GameObject _star = Engine.Prefab(Make("Star"));
        _star.AddComponent<Star>();
        Add<Collider>(_star, "radius", 20f, "isTrigger", true);
        Add<ObjectRotation>(_star, "m_rotation", new Vector3(0, 0, 180));

        GameObject _player = Make("Player");
        _player.tag = "Player";
        _player.AddComponent<FlightSystem>();
        Add<AudioSource>(_player, "clip", Clip("engine"));
        _player.AddComponent<PlayerController>();
        _player.AddComponent<WeaponController>();
        Add<DamageManager>(_player, "HitSound", new[] { Clip("hit") }, "Effect", _explosion);
        _player.AddComponent<PlayerDead>();
        _player.AddComponent<PlayerManager>();
        Add<Collider>(_player, "radius", 10f);
        _player.AddComponent<Rigidbody>();
        GameObject _walls = Make("Walls");
        Vector3[] _wallPositions = { new Vector3(0, 0, 3000), new Vector3(-1000, 0, 0), new Vector3(1000, 0, 0), new Vector3(0, 1000, 0), new Vector3(0, -1000, 0) };
        Transform[] _wallTransforms = _wallPositions.Select((w, i) => Make("Wall" + i, _walls).transform).ToArray();
        for (int i = 0; i < 5; i++) _wallTransforms[i].position = _wallPositions[i];
        Add<noflyzone>(_player, "walls", _wallTransforms, "textstyle", new GUIStyle());
        GameObject _spawner = Make("StarSpawner", _player);
        _spawner.transform.localPosition = new Vector3(0, 0, 300);
        Add<StarSpawner>(_spawner, "m_starPrefab", _star, "m_spawnInterval", 5f, "m_spawnRadiusX", 5f, "m_spawnRadiusY", 5f, "m_spawnRadiusZ", 5f);

        GameObject _view = Make("FlightView");
        Add<FlightView>(_view, "m_cameras", new[] { Make("ChaseCamera", _view), Make("CockpitCamera", _view, false) });
        Add<MapController>(Make("Map"), "m_mapSettings", new MapSettings { playerReference = _player.transform });
        for (int i = 1; i <= 5; i++)
        {
            GameObject _enemy = Make("Enemy" + i);
            _enemy.transform.position = new Vector3(0, 0, 50 + 150 * i);
            Add<DamageManager>(_enemy, "HitSound", new[] { Clip("hit") }, "Effect", _explosion);
            _enemy.AddComponent<EnemyDead>();
            Add<Collider>(_enemy, "radius", 20f);
            Add<Rigidbody>(_enemy, "velocity", new Vector3(0, 0, 10));
        }
        GameObject _radar = Make("Radar");
        _radar.transform.position = new Vector3(0, -200, 1000);
        Add<Rotate>(_radar, "speed", new Vector3(0, 90, 0));
    }
}
