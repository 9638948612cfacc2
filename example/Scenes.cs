/*
 * Builds the home, level-select and game scenes in code and registers each builder with Host under
 * the index that SceneManager.LoadScene uses. Each builder clears Panels, makes a camera, then
 * creates objects and adds the game's components. Set fills their fields by reflection before the
 * objects run, as a scene file would. Helpers make placeholder art, text labels and panels. Panels
 * and TimeText hold what Program.Screen reads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The three scenes of the build, made in code as their scene files would hold them: 0 home,
/// 1 level select, 2 the game. Art is a blank placeholder with a name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Serves as the dot tags, whose first letters Program.Cell prints. It also names the six row,
    /// column and adjacent markers and sets the count of colours passed to Board.
    /// </summary>
    static readonly string[] COLOURS = { "DarkGreenDot", "GreenDot", "IndiegoDot", "OrangeDot", "RedDot", "TealDot" };

    /// <summary>
    /// The panels and overlays of the open scene, for the screen to show.
    /// </summary>
    public static readonly List<GameObject> Panels = new List<GameObject>();
    /// <summary>
    /// Set only by Game, so it still holds the last game scene's label after another scene loads.
    /// </summary>
    public static Text TimeText;

    public static void Register()
    {
        // The indices match Program: Open loads 0 and the play command loads 2.
        Host.RegisterScene(0, Home);
        Host.RegisterScene(1, LevelSelect);
        Host.RegisterScene(2, Game);
    }

    static void Home()
    {
        // Cleared first so panels from the previous scene are not listed.
        Panels.Clear();
        Camera();
        Set(new GameObject("AdManager").AddComponent<AdManager>(),
            "m_bannerid", "banner-unit", "m_interstialid", "interstitial-unit", "m_rewardedid", "rewarded-unit");
        GameObject music = new GameObject("MusicController");
        Set(music.AddComponent<MusicController>(), "m_AudioSource", music.AddComponent<AudioSource>(),
            "m_ButtonClick", new AudioClip("button click"), "m_ThreeAndFourMatch", new AudioClip("match"),
            "m_AdjacentBomb", new AudioClip("adjacent bomb"), "m_RowAndColumnMatch", new AudioClip("row and column"),
            "m_ColorBomb", new AudioClip("colour bomb"));
        new GameObject("Purchaser").AddComponent<Purchaser>();
        Set(new GameObject("Bottom bar").AddComponent<BottomBarController>(),
            "soundImage", new GameObject("Sound").AddComponent<Image>(), "soundOn", new Sprite("on"), "soundOff", new Sprite("off"),
            "IapButton", new GameObject("Remove ads").AddComponent<Button>());
        Background();
    }

    static void LevelSelect()
    {
        Panels.Clear();
        Camera();
        new GameObject("Content").AddComponent<ContentPosition>();
    }

    static void Game()
    {
        Panels.Clear();
        Camera().AddComponent<CameraScaler>();
        // FindMatches, Board, GameController and LevelController are each given a tag, so a lookup
        // by tag finds them.
        Set(new GameObject("FindMatches") { tag = "FindMatches" }.AddComponent<FindMatches>(),
            "Stars", Art("Stars"), "Explosion", Art("Explosion"));

        GameObject boardObject = new GameObject("Board") { tag = "Board" };
        Board board = boardObject.AddComponent<Board>();
        Set(boardObject.AddComponent<HintManager>(), "hintParticle", Art("Hint"));
        GameObject breakable = Art("Breakable tile");
        // The breakable prefab starts with 2 hit points; Program.Screen prints the count left on
        // each placed copy.
        Set(breakable.AddComponent<BackGroundTile>(), "hitPoints", 2);
        GameObject effect = Host.Prefab("Destroy effect");
        effect.AddComponent<ParticleSystem>();
        // A 7 by 9 board, which Layout's corners at 6, 8 fit. Colour i is RGB (i/6, 1 - i/6, 0.5),
        // so i = 2 gives (0.33, 0.67, 0.5).
        Set(board, "m_Width", 7, "m_Height", 9, "offset", 5, "m_TilePrefab", Art("Tile"), "BreakabaleTilePreafab", breakable,
            "m_Dots", Dots(), "m_DestroyEffect", effect, "boardLayout", Layout(),
            "color", COLOURS.Select((c, i) => new Color(i / 6f, 1 - i / 6f, .5f, 1)).ToArray());

        GameController game = new GameObject("GameController") { tag = "GameController" }.AddComponent<GameController>();
        TimerController timer = new GameObject("Timer").AddComponent<TimerController>();
        // The target and hint labels start empty, so Program.Screen shows them blank until the
        // game fills them.
        Set(game, "m_ScoreText", Text("0"), "m_TargetText", Text(""), "TotalHintText", Text(""), "m_TargetScore", 3000,
            "m_PausePanel", Panel("pause"), "m_NextPanel", Panel("next level"), "m_BuyHintPanel", Panel("buy hints"),
            "m_Board", board, "m_TimerController", timer);
        TimeText = Text("");
        // The timer starts at 120 s. It and GameController hold references to each other.
        Set(timer, "m_TimeLeft", 120f, "m_TimerText", TimeText, "m_FailPanel", Panel("level failed"), "m_GameController", game);
        new GameObject("LevelController") { tag = "LC" }.AddComponent<LevelController>();
        Set(Panel("goal").AddComponent<GoalPanel>(), "LevelScreen", Panel("level screen"));
        // Built at scale 0, so Program.Screen leaves NoMatch and Reload out until something scales
        // them up. LevelComplete below starts at full scale.
        Panel("NoMatch", "NoMatch", 0);
        Panel("Reload", "Reload", 0);
        Panel("LevelComplete", "LevelComplete");
        Background();
    }

    /// <summary>
    /// Four blank corners and a row of three breakable tiles across the middle.
    /// </summary>
    static TileType[] Layout()
    {
        // Column, row pairs for the four corners of the 7 by 9 grid. The breakable row is row 4,
        // the middle of rows 0 to 8.
        int[,] blank = { { 0, 0 }, { 6, 0 }, { 0, 8 }, { 6, 8 } };
        int[,] breakable = { { 2, 4 }, { 3, 4 }, { 4, 4 } };
        return Enumerable.Range(0, 4).Select(i => new TileType { x = blank[i, 0], y = blank[i, 1], tileKind = TileKind.Blank })
            .Concat(Enumerable.Range(0, 3).Select(i => new TileType { x = breakable[i, 0], y = breakable[i, 1], tileKind = TileKind.Breakable }))
            .ToArray();
    }

    static GameObject[] Dots()
    {
        // Every dot shares the same six markers of each kind and the one colour-bomb prefab made
        // here.
        GameObject[] rowMarkers = COLOURS.Select(c => Art("row " + c)).ToArray();
        GameObject[] columnMarkers = COLOURS.Select(c => Art("column " + c)).ToArray();
        GameObject[] adjacentMarkers = COLOURS.Select(c => Art("adjacent " + c)).ToArray();
        GameObject colorBomb = Art("Color bomb");
        return COLOURS.Select(colour =>
        {
            GameObject dot = Art(colour);
            dot.tag = colour;
            Set(dot.AddComponent<DotsController>(), "RowArrow", rowMarkers, "ColumnArrow", columnMarkers,
                "adjacentMarker", adjacentMarkers, "ColorBomb", colorBomb);
            return dot;
        }).ToArray();
    }

    static GameObject Camera()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // With the camera at x 0, y 0, the stub's WorldToScreenPoint maps cell 0, 0 to the screen
        // centre, 540, 960.
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }

    static void Background()
    {
        GameObject background = new GameObject("Background");
        background.AddComponent<SpriteRenderer>().sprite = new Sprite("background");
        background.AddComponent<BackgroundImageResize>();
    }

    static GameObject Art(string name)
    {
        GameObject prefab = Host.Prefab(name);
        // Each art prefab carries a sprite of the same name, so it can be told apart on screen.
        prefab.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        return prefab;
    }

    static Text Text(string text)
    {
        Text label = new GameObject("Text").AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Panel(string name, string tag = "Untagged", float scale = 1)
    {
        GameObject panel = new GameObject(name) { tag = tag };
        panel.transform.localScale = new Vector3(scale, scale, scale);
        Panels.Add(panel);
        return panel;
    }

    /// <summary>
    /// Sets serialized fields by name, as a scene file's values are in place before Awake.
    /// </summary>
    static void Set(object target, params object[] namesAndValues)
    {
        // Arguments alternate name and value, for example "hitPoints", 2. Fields are found public
        // or private on the object's runtime type. A name that is not found makes GetField return
        // null, and SetValue then throws.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, namesAndValues[i + 1]);
        }
    }
}
