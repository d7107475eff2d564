/*
 * Registers a builder for each of two scenes, asks for the main one and hands console input to
 * Player.Run, whose first frame end builds that scene before any command is read. BuildGame lays
 * out the UI canvas, a StatManager with one tooltip per buildings entry, the upgrade and game-over
 * windows, Game and SoundManager. BuildWorld then places the portal, three chambers, two turrets,
 * a booster and the Demon Lord. Templates for later copies live under an inactive Prefabs object.
 * Small helpers make named objects at a local x, y under a parent and attach components to them.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: builds the game's two scenes out of its scripts, as a Unity scene would hold them, and hands typed commands to the player.
public static class Program
{
    /// <summary>
    /// The tooltip made for buildings[i] is stored as stats.buildingButtons[i], so StatManager sees
    /// this order: nine chambers, then three turrets and three boosters.
    /// </summary>
    static string[] buildings = {
        "Circle 1 Chamber", "Circle 2 Chamber", "Circle 3 Chamber", "Circle 4 Chamber", "Circle 5 Chamber",
        "Circle 6 Chamber", "Circle 7 Chamber", "Circle 8 Chamber", "Circle 9 Chamber",
        "Turret", "Sniper", "Soulzooka", "Range Booster", "Fire Rate Booster", "Damage Booster" };

    static string[] soundNames = { "Soul Fail", "Soul Pop", "Soul Suck", "Portal Damage", "Sniper", "Soulzooka" };

    public static void Main()
    {
        // Registering must come first, because the pending level name is looked up among the
        // registered scenes and an unknown name throws.
        Register();
        Application.LoadLevel("_SCENE_");
        Player.Run(Console.In);
    }

    public static void Register()
    {
        SceneManager.Register("_SCENE_", BuildGame);
        SceneManager.Register("_SCENE_VICTORY_", BuildVictory);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        // x and y are local to parent, or world coordinates when there is no parent; z is always
        // 0.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component, new()
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        Button button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    static Transform MakeCanvas()
    {
        // The Canvas marks everything below it as UI, so Player's hover and leave send pointer
        // events to those objects instead of mouse messages.
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Canvas>();
        return canvas.transform;
    }

    static Window MakeWindow(string name, Transform parent)
    {
        Window window = Add<Window>(name, parent);
        // The player consults this CanvasGroup: text under a group with alpha 0 is left out of
        // show, and a button under a non-interactable group ignores clicks.
        window.gameObject.AddComponent<CanvasGroup>();
        window.Close(false);
        return window;
    }

    static void EndScreen(Transform parent, string name, string message)
    {
        Label(name, parent, message);
        VictoryScreen screen = Add<VictoryScreen>("VictoryScreen", parent);
        MakeButton("Restart", parent, screen.Restart);
        MakeButton("Exit", parent, screen.Exit);
    }

    static void BuildGame()
    {
        Transform prefabs = Make("Prefabs").transform;
        // Frame starts and updates scripts only on objects active in the hierarchy, so templates
        // under this object never run. Instantiate copies them with no parent and with their own
        // active flag, so the copies do run.
        prefabs.gameObject.SetActive(false);

        Transform ui = MakeCanvas();
        Text money = Label("Money", ui, "");
        Label("Portal HPs", ui, "");
        Text[] chatboxes = new Text[5];
        for (int i = 0; i < chatboxes.Length; i++)
        {
            chatboxes[i] = Label("Chat " + (i + 1), ui, "");
        }

        StatManager stats = Add<StatManager>("StatManager");
        stats.buildingButtons = new GameObject[buildings.Length];
        for (int i = 0; i < buildings.Length; i++)
        {
            Tooltip tooltip = Add<Tooltip>("Build " + buildings[i], ui);
            tooltip.text = buildings[i];
            Label("Cost", tooltip.transform, "");
            stats.buildingButtons[i] = tooltip.gameObject;
        }

        GameObject panel = Make("TooltipPanel", ui);
        Label("Text", panel.transform, "");
        Label("Cost", panel.transform, "");
        panel.AddComponent<TooltipPanel>();

        Window upgrades = MakeWindow("Upgrades Window", ui);
        GameObject upgradeButton = Make("Upgrade", prefabs);
        upgradeButton.AddComponent<Button>();
        upgradeButton.AddComponent<Image>();
        upgradeButton.AddComponent<UpgradeButton>();
        Label("Upgrade Text", upgradeButton.transform, "");
        Add<UpgradePanel>("UpgradePanel", upgrades.transform).upgradeButtonPrefab = upgradeButton;
        MakeButton("Close", upgrades.transform, () => upgrades.Close(true));
        Button open = MakeButton("Upgrades", ui, () => upgrades.Open(true));
        open.gameObject.AddComponent<Image>();
        open.gameObject.AddComponent<UpgradeFlasher>();

        // SoundManager.current is read only at click time; no SoundManager has been made yet at
        // this point.
        MakeButton("Sound", ui, () => SoundManager.current.ToggleSound());
        Window gameOver = MakeWindow("Game Over Window", ui);
        EndScreen(gameOver.transform, "Game Over", "The Portal has fallen. Game over!");
        Add<ZoomToDemon>("ZoomToDemon", ui);

        Game game = Add<Game>("Game");
        game.gameOverWindow = gameOver;
        game.moneyLabel = money;

        BuildSound();
        BuildWorld(prefabs, chatboxes);
    }

    static void BuildSound()
    {
        SoundManager sounds = Add<SoundManager>("SoundManager");
        // One mixer serves the source's group and both snapshots, so the snapshot last
        // transitioned to decides whether a played clip prints.
        AudioMixer mixer = new AudioMixer();
        sounds.gameObject.AddComponent<AudioSource>().outputAudioMixerGroup = new AudioMixerGroup { audioMixer = mixer };
        sounds.audioNormal = new AudioMixerSnapshot { audioMixer = mixer };
        sounds.audioMuted = new AudioMixerSnapshot { audioMixer = mixer, muted = true };
        sounds.sounds = new SoundManager.Sound[soundNames.Length];
        for (int i = 0; i < soundNames.Length; i++)
        {
            AudioClip blank = new AudioClip { name = soundNames[i], length = 0.5f };
            sounds.sounds[i] = new SoundManager.Sound { name = soundNames[i], clips = new[] { blank } };
        }
    }

    static void BuildWorld(Transform prefabs, Text[] chatboxes)
    {
        Portal portal = Add<Portal>("Portal");
        // OverlapCircleAll finds objects only through a Collider2D, so the portal and each chamber
        // carry one.
        portal.gameObject.AddComponent<Collider2D>();
        portal.gameObject.AddComponent<Rotates>();
        portal.chatboxes = chatboxes;
        GameObject death = Make("Soul Death", prefabs);
        // Soul i+1 gets colour soulColors[i], the same entry the Demon Lord picks with
        // circleNumber - 1, plus a "?" label half a unit above it.
        portal.soulPrefabs = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            Soul soul = Add<Soul>("Soul " + (i + 1), prefabs);
            soul.circleNumber = i + 1;
            soul.deathPrefab = death;
            soul.gameObject.AddComponent<SpriteRenderer>().color = SoulChamber.soulColors[i];
            Add<TextMesh>("?", soul.transform, 0, 0.5f).text = "?";
            portal.soulPrefabs[i] = soul.gameObject;
        }

        Add<RangeCircle>("Turret Range");
        Add<RangeCircle>("Booster Range");

        BuildChamber(1, 3, 1);
        BuildChamber(2, 3, -1);
        BuildChamber(3, 1, -3);

        Bullet bullet = Add<Bullet>("Bullet", prefabs);
        BuildTurret("Turret", -2, -2, bullet.gameObject);
        Turret soulzooka = BuildTurret("Soulzooka", 2, -2, bullet.gameObject);
        soulzooka.soundName = "Soulzooka";
        soulzooka.gameObject.AddComponent<Soulzooka>();

        // At (-1, -4) the booster reaches the Turret at (-2, -2), √5 ≈ 2.24 away, within radius 3
        // when the bonus range is 0. It does not reach the Soulzooka at (2, -2), √13 ≈ 3.61 away.
        // damageBoost 1 on a base of 1 gives the +100% in the tooltip.
        Booster booster = Add<Booster>("Damage Booster", null, -1, -4);
        booster.damageBoost = 1;
        booster.gameObject.AddComponent<Tooltip>().text = "Damage Booster: +100% damage for turrets near it";

        SoulOrb orb = Add<SoulOrb>("Soul Orb", prefabs);
        orb.gameObject.AddComponent<SpriteRenderer>();
        Add<TrailRenderer>("Trail", orb.transform);
        DemonLord demon = Add<DemonLord>("Demon Lord", null, 0, -8);
        demon.soulOrbPrefab = orb.gameObject;
        demon.lifeSpan = 100000;
    }

    static void BuildChamber(int circle, float x, float y)
    {
        SoulChamber chamber = Add<SoulChamber>("Circle " + circle + " Chamber", null, x, y);
        chamber.circleNumber = circle;
        chamber.gameObject.AddComponent<Collider2D>();
        chamber.progressWheel = chamber.gameObject.AddComponent<MeshRenderer>();
        chamber.gameObject.AddComponent<Tooltip>().text = "Chamber of the circle " + circle;
        Add<TextMesh>("Fullness", chamber.transform, 0, -0.6f);
        GameObject payout = Make("Payout", chamber.transform, 0, 0.6f);
        payout.AddComponent<TextMesh>();
        chamber.floatingText = payout.AddComponent<FloatingText>();
        // The payout starts hidden, so its FloatingText doesn't update until StartFloat activates
        // it, and that first start records (0, 0.6) as home.
        payout.SetActive(false);
    }

    static Turret BuildTurret(string name, float x, float y, GameObject bullet)
    {
        Turret turret = Add<Turret>(name, null, x, y);
        turret.gunTurret = Make("Gun", turret.transform).transform;
        Make("Barrel", turret.gunTurret, 0.5f, 0);
        turret.bulletPrefab = bullet;
        turret.gameObject.AddComponent<Tooltip>().text = name + ": shoots the Demon Lord";
        return turret;
    }

    static void BuildVictory()
    {
        // Loading this level ends every object of the game scene first, sending OnDestroy to
        // started scripts, and then builds this fresh canvas and end screen.
        EndScreen(MakeCanvas(), "Victory", "+9001% souls from the Portal: Hell is yours. You win!");
    }
}
