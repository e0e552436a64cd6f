/*
 * Builds the game scene: cameras, the HUD fonts and timer bar, the menu buttons, countdown, combo
 * and rocket-high hints, the continue panel, the logic object, and the cube prefabs that logic
 * spawns. One AudioClip instance fills every sound field. Cube gives each cube prefab the same
 * base of components and tuning. Each special cube adds one more component on top of that base,
 * and Effect and Fragment build the effect prefabs that hang off them. Some references are filled
 * in after their target exists, for example BCL on the continue buttons once BasicGameLogic has
 * been added.
 */
using UnityEngine;

/// <summary>
/// Level 3, RocketQubeGame: the board (BasicGameLogic with GameOverBehaviour), the HUD in the band
/// below the grid, the countdown, the pause, game-over and continue menus, and the prefabs of the
/// cubes and their effects. A cube is scaled so that its 0.09 collider covers one 60-unit cell.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// 60 / 0.09 is about 666.67, so a 0.09 collider scaled by it spans 0.09 × 666.67 = 60 units.
    /// </summary>
    const float CubeScale = 60f / 0.09f;

    static void RegisterGame()
    {
        Engine.AddScene(3, "RocketQubeGame", BuildGame);
    }

    static void BuildGame()
    {
        // This single clip instance is assigned to every sound field and AudioSource in the scene.
        AudioClip clip = new AudioClip();
        // The UI camera sits in front of the board, so its rays reach the menus (z 100) and not the
        // cubes under them (z 0).
        Camera ui = UiCamera();
        ui.transform.position = new Vector3(0, 0, 50);
        GameObject mainCam = Obj("Main Camera", 0, 0);
        mainCam.AddComponent<Camera>();

        Obj("scoreLinePlane", 0, 560);
        // The score, combo and cube counters sit 170 units apart at y -340, each starting at "0".
        Font("score_ex2D", -170, -340, "0");
        Font("combo_ex2D", 0, -340, "0");
        Font("cubes_ex2D", 170, -340, "0");
        Sprite("timerLayout_ex2D", 0, -400);
        GameObject timerBar = Sprite("timerBar_ex2D", 0, -400);
        // The timer bar gets its own sprite, plain white, yellow for Flash, and red and magenta
        // for the two rocket-high colours.
        Game_TimerBar timer = timerBar.AddComponent<Game_TimerBar>();
        timer.Bar = timerBar.GetComponent<exSprite>();
        timer.Normal = Color.white;
        timer.Flash = new Color(1, 1, 0, 1);
        timer.RocketHighColor = new Color(1, 0, 0, 1);
        timer.RocketHighColor2 = new Color(1, 0, 1, 1);
        Sprite("messageMask_ex2D", 0, 0);
        Sprite("gameOver_ex2D", 0, 300);
        Sprite("timeOut_ex2D", 0, 300);
        Sprite("pause_ex2D", 0, 300);
        Obj("shareBtn_Dummy", 0, -700);

        MenuButton("pauseBtn_Dummy", "pause", -220, -490).AddComponent<PauseBtn>().uiCamera = ui;
        MenuButton("speedUpBtn_Dummy", "speedUp", 220, -490).AddComponent<SpeedUpBtn>().uiCamera = ui;
        MenuButton("resumeBtn_Dummy", "resume", 0, -70).AddComponent<ResumeBtn>().uiCamera = ui;
        MenuButton("restartBtn_Dummy", "restart", 0, 60).AddComponent<RestartBtn>().uiCamera = ui;
        MenuButton("quitBtn_Dummy", "quit", 0, 40).AddComponent<QuitBtn>().uiCamera = ui;
        // Kept in a variable because ComboBonusFont.ScoreDummy points at this button.
        GameObject scoreBtn = MenuButton("scoreBtn_Dummy", "score", 0, -130);
        scoreBtn.AddComponent<ScoreBtn>().uiCamera = ui;
        // Its BCL is set further down, once BasicGameLogic exists.
        continueBtn cont = MenuButton("continueBtn_Dummy", "continue", 0, 120).AddComponent<continueBtn>();
        cont.uiCamera = ui;

        GameObject countdown = Obj("titleCountDown_Dummy", 0, 0);
        GameCountdownToStart gcts = countdown.AddComponent<GameCountdownToStart>();
        gcts.gameStartSFX = clip;
        gcts.Atlas = Atlas("Tips_01", "Tips_02", "Tips_03", "Tips_01_JP", "Tips_02_JP", "Tips_03_JP", "Text_TouchToLaunch_JPN");
        for (int i = 1; i <= 3; i++)
        {
            // This makes countdown_01_ex2D to countdown_03_ex2D, each with an AudioSource playing
            // the shared clip.
            Sprite("countdown_0" + i + "_ex2D", 0, 100).AddComponent<AudioSource>().clip = clip;
        }
        Sprite("tips", 0, -120);

        GameObject bonus = Obj("ComboBonusFont", 0, 0);
        ComboBonusFont combo = bonus.AddComponent<ComboBonusFont>();
        // Each line is a disabled font, and the whole bonus object is deactivated once it is
        // filled in.
        combo.Line1 = HiddenFont("comboBonusTitle", 0, 200, "COMBO BONUS", bonus);
        combo.Line2 = HiddenFont("comboBonus", 0, 140, "0", bonus);
        combo.score = HiddenFont("comboScoreTitle", 0, 60, "SCORE", bonus);
        combo.scoreN = HiddenFont("comboScore", 0, 0, "0", bonus);
        combo.ScoreDummy = scoreBtn;
        combo.bonus = combo.scoreSFX = clip;
        bonus.SetActive(false);

        GameObject hint = Obj("RocketHighHint", 0, 250);
        hint.AddComponent<AudioSource>().clip = clip;
        RocketHighHint rocket = hint.AddComponent<RocketHighHint>();
        rocket.Additivity = HiddenFont("rocketBonus", 0, 180, "", hint);
        rocket.Main = HiddenFont("rocketHigh", 0, 250, "ROCKET HIGH", hint);
        rocket.s_RH = HiddenFont("rocketHighEnd", 0, 250, "ROCKET HIGH", hint);
        rocket.s_x = HiddenFont("rocketBonusX", 0, 180, "", hint);
        rocket.s_wave = HiddenFont("wave", 0, 250, "WAVE ", hint);
        rocket.s_score = HiddenFont("rocketScoreTitle", 0, 110, "SCORE", hint);
        rocket.s_num = HiddenFont("rocketScore", 0, 50, "0", hint);
        rocket.waveColor = Color.white;
        rocket.waveTargetColor = new Color(1, 1, 0, 1);
        // The chained assignment gives all six sound fields the same clip.
        rocket.starting = rocket.active = rocket.ending = rocket.bonus = rocket.score = rocket.gameStartSFX = clip;
        rocket.BGParticle = Obj("BGParticle", 0, 0, hint).AddComponent<ParticleSystem>();
        rocket.BGParticleSlow = Obj("BGParticleSlow", 0, 0, hint).AddComponent<ParticleSystem>();
        hint.SetActive(false);

        GameObject panel = Sprite("ContinueContent", 0, 0);
        // Both answers use ContinueContentBtn; only yes sets Confirm, and no keeps the bool's
        // default of false, which is what tells them apart.
        ContinueContentBtn yes = MenuButton("continueYesBtn_Dummy", "continueYes", 0, 60, panel).AddComponent<ContinueContentBtn>();
        ContinueContentBtn no = MenuButton("continueNoBtn_Dummy", "continueNo", 0, -60, panel).AddComponent<ContinueContentBtn>();
        yes.Confirm = true;
        yes.uiCamera = no.uiCamera = ui;
        yes.pressSFX = no.pressSFX = clip;

        GameObject logicObj = Obj("BasicGameLogic", 0, 0);
        BasicGameLogic logic = logicObj.AddComponent<BasicGameLogic>();
        // GameOverBehaviour shares the logic object and reaches the combo bonus display through
        // comboBonusFont.
        GameOverBehaviour over = logicObj.AddComponent<GameOverBehaviour>();
        over.comboBonusFont = combo;
        over.gameOverSFX = over.timeOutSFX = clip;
        // The continue button and both answers of the continue panel all point to the same
        // BasicGameLogic.
        cont.BCL = yes.BCL = no.BCL = logic;
        logic.mainCamera = mainCam.GetComponent<Camera>();
        logic.uiCamera = ui;
        // A round is given 60 seconds.
        logic.m_fGameTime = 60;
        logic.oneMinModeBGM = logic.infinityModeBGM = logic.cubewarModeBGM = clip;
        logic.specialQubeShowSFX = logic.specialQubeTriggerSFX = clip;
        logic.SFX_Explosion = logic.SFX_Trigger = logic.SFX_Duplicate = logic.SFX_Launch = clip;
        logic.SFX_Freeze = logic.SFX_BulletTime = logic.SFX_MegaLaunch = logic.SFX_DoubleScore = clip;
        logic.rocketHighFont = rocket;
        logic.BGFX = Obj("BGFX", 0, 0).AddComponent<ParticleSystem>();
        logic.m_ContinueContent = panel;
        logic.m_SpecialCubeHint = Font("SpecialCubeHint", 0, 420).AddComponent<SpecialCubeHint>();
        logic.GCTS = gcts;
        // A life of 0 means these hint effects get no destroyer, and each gets an exSprite on top.
        logic.TouchHint = Effect("TouchHint", 0);
        logic.TouchHint.AddComponent<exSprite>();
        logic.TargetHint = Effect("TargetHint", 0);
        logic.TargetHint.AddComponent<exSprite>();

        logic.QubePrefab = Cube("Qube", clip);
        logic.PyramidQubePerfab = Cube("PyramidQube", clip);
        // The pyramid cube's trigger effect prefab is reused by the black hole cube below.
        PyramidQubeObject pyramid = logic.PyramidQubePerfab.AddComponent<PyramidQubeObject>();
        pyramid.m_launchEffect = Effect("LaunchEffect", 1);
        pyramid.m_triggerFX = Effect("TriggerFX", 1);
        logic.DiamondQubePerfab = Cube("DiamondQube", clip);
        logic.DiamondQubePerfab.AddComponent<DiamondQubeObject>();
        logic.BlackholeQubePerfab = Cube("BlackholeQube", clip);
        BlackHoleQubeObject hole = logic.BlackholeQubePerfab.AddComponent<BlackHoleQubeObject>();
        hole.m_explosionEff = Effect("ExplosionEffect", 1);
        hole.m_triggerFX = pyramid.m_triggerFX;
        logic.PowerQubePerfab = Cube("PowerQube", clip);
        logic.PowerQubePerfab.AddComponent<AudioSource>().clip = clip;
        PowerQubeObject power = logic.PowerQubePerfab.AddComponent<PowerQubeObject>();
        power.m_powerEffect = Effect("PowerEffect", 1);
        power.m_powerModeScreenEffect = Effect("PowerModeScreenEffect", 0);
        power.m_powerModeScreenEffect.AddComponent<AudioSource>().clip = clip;
        logic.DuplicateQubePerfab = Cube("DuplicateQube", clip);
        logic.DuplicateQubePerfab.AddComponent<DuplicateQubeObject>();
        logic.X2QubePerfab = Cube("X2Qube", clip);
        logic.X2QubePerfab.AddComponent<AudioSource>().clip = clip;
        logic.X2QubePerfab.AddComponent<X2QubeObject>().m_powerEffect = Effect("X2Effect", 1);
        // One freeze effect prefab is shared by the freeze and bullet-time cubes, and both cubes
        // use FreezeQubeObject.
        GameObject freezeEffect = Effect("FreezeEffect", 1);
        logic.FreezeQubePerfab = Cube("FreezeQube", clip);
        logic.FreezeQubePerfab.AddComponent<FreezeQubeObject>().m_freezeEffect = freezeEffect;
        logic.BulletTimeQubePerfab = Cube("BulletTimeQube", clip);
        logic.BulletTimeQubePerfab.AddComponent<FreezeQubeObject>().m_freezeEffect = freezeEffect;
    }

    /// <summary>
    /// A cube prefab with the tuning of a playable pace: it drops 600 units a second, collects in
    /// 0.3 s, loads its launch for 0.2 s and cools down for 1 s.
    /// </summary>
    static GameObject Cube(string name, AudioClip clip)
    {
        // Every call makes a fresh prefab with its own fragments and effects, so the eight cube
        // kinds share no child prefabs.
        GameObject go = Engine.CreatePrefab(name);
        go.transform.localScale = new Vector3(CubeScale, CubeScale, CubeScale);
        go.AddComponent<Renderer>().material = new Material { name = name };
        go.AddComponent<BoxCollider>().size = new Vector3(0.09f, 0.09f, 0.09f);

        QubeObject qube = go.AddComponent<QubeObject>();
        // Materials are stored in pairs: slot 2i holds a colour and slot 2i+1 its collecting look,
        // so i = 2 fills slot 4 with "Yellow" and slot 5 with "YellowCollecting".
        string[] colours = { "Red", "Blue", "Yellow", "Green" };
        qube.g_QubeMat = new Material[8];
        GameObject[] frags = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            qube.g_QubeMat[i * 2] = new Material { name = colours[i] };
            qube.g_QubeMat[i * 2 + 1] = new Material { name = colours[i] + "Collecting" };
            // The fragment array follows the same colour order as the materials, so index i
            // matches colour i.
            frags[i] = Fragment(colours[i] + "Frag");
        }
        qube.g_cdQubeMat = new Material { name = "CoolDown" };
        qube.m_fCollectTime = 0.3f;
        qube.m_fLaunchTime = 0.2f;
        qube.m_fCoolDownTime = 1.0f;
        qube.m_iQubePoint = 10;
        // Each cube prefab gets its own QubeFrag spawner, holding four colour fragments and a
        // cool-down fragment.
        qube.QubeFragPrefab = Engine.CreatePrefab("QubeFrag");
        FragQubeSpawner spawner = qube.QubeFragPrefab.AddComponent<FragQubeSpawner>();
        spawner.fragQubePerfab = frags;
        spawner.cdFragQubePerfab = Fragment("CoolDownFrag");
        spawner.destoryTime = 1.0f;
        qube.ClickFlashPrefab = Effect("ClickFlash", 0.5f);
        qube.TappedFX = Effect("TappedFX", 0.5f);

        // At 600 units a second a cube falls 10 cells of 60 units each second.
        go.AddComponent<DropQube>().m_fDropSpeed = 600;
        go.AddComponent<CarriedQube>();
        LaunchingQube launch = go.AddComponent<LaunchingQube>();
        // Launch tuning: starts at 600 and gains 100 per unit, power declines at rate 1, each
        // carried cube weighs 0.5 and a combo multiplies power by 1.5.
        launch.m_fLannchInitSpeed = 600;
        launch.m_fLaunchAccSpeedUnit = 100;
        launch.m_fPowerDeclineRate = 1;
        launch.m_fCarriedQubeWeight = 0.5f;
        launch.m_fComboPowerBonus = 1.5f;
        launch.m_fLaunchDropSpeed = 600;
        launch.m_LaunchFirePrefab = Effect("LaunchFire", 0);
        launch.m_MegaLaunchFX = Effect("MegaLaunchFX", 0);
        launch.m_ComboFX = Effect("ComboFX", 0);
        launch.m_ComboFXPlus = Effect("ComboFXPlus", 0);
        launch.launchSFX = launch.comboSFX = clip;
        return go;
    }

    /// <summary>An effect prefab that removes itself after life seconds (0: its owner removes it).</summary>
    static GameObject Effect(string name, float life)
    {
        GameObject go = Engine.CreatePrefab(name);
        go.AddComponent<Renderer>().material = new Material { name = name };
        // A life of zero or less adds no destroyer, so the effect lasts until something else
        // removes it.
        if (life > 0)
        {
            go.AddComponent<GameObjectDestoryer>().DestoryTimer = life;
        }
        return go;
    }

    static GameObject Fragment(string name)
    {
        // Debris removes itself one second after it is spawned.
        GameObject go = Effect(name, 1);
        exSprite ex = go.AddComponent<exSprite>();
        go.AddComponent<QubeFragment>().ex = ex;
        // Debris is not listed by the example's show.
        ex.enabled = false;
        return go;
    }

    static exSpriteFont HiddenFont(string name, float x, float y, string text, GameObject parent)
    {
        exSpriteFont font = Font(name, x, y, text, parent).GetComponent<exSpriteFont>();
        // The font keeps its text but stays hidden until enabled.
        font.enabled = false;
        return font;
    }

    /// <summary>A button object at z 100 with its prefixOff_ex2D and prefixOn_ex2D sprites as children.</summary>
    static GameObject MenuButton(string name, string prefix, float x, float y, GameObject parent = null)
    {
        GameObject go = Obj(name, x, y, parent);
        // This replaces the position from Obj so that every button built here sits at z 100, the
        // depth the UI camera's rays reach.
        go.transform.position = new Vector3(x, y, 100);
        go.AddComponent<BoxCollider>().size = new Vector3(200, 90, 1);
        Sprite(prefix + "Off_ex2D", x, y, go);
        // Only the Off sprite shows at first; IAPButton and the title's MenuButton leave both
        // sprites enabled.
        Sprite(prefix + "On_ex2D", x, y, go).renderer.enabled = false;
        return go;
    }
}
