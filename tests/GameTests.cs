/*
 * Plays the game in xUnit tests: each test rebuilds the main scene with Load, then drives it with
 * the player's text commands such as "wait", "click", "hover" and "show", and checks printed text,
 * UI texts and component fields. Everything printed, including the "♪" line of each sound that
 * starts, goes to one shared StringWriter, which Run clears before each batch of commands. Tests
 * also set fields on the static singletons StatManager.current, Game.current and
 * SoundManager.current to reach a state quickly, so they depend on running one at a time.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps static state, as Unity does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the scene as the start builds it and plays it through the player's commands.
public class GameTests
{
    /// <summary>
    /// Static so that the console redirection made once in the static constructor holds for every
    /// test.
    /// </summary>
    static StringWriter output = new StringWriter();

    /// <summary>
    /// Runs once for the class; text printed before a test's first Run stays in the buffer until
    /// Run or the test clears it.
    /// </summary>
    static GameTests()
    {
        Program.Register();
        System.Console.SetOut(output);
    }

    // The main scene, built anew, after its first frame.
    static void Load()
    {
        // A test that ends with a window open or the game lost leaves timeScale at 0, and the new
        // scene would not advance without this reset.
        Time.timeScale = 1;
        Application.LoadLevel("_SCENE_");
        // The short wait lets the fresh scene run past its first frame before a test reads it.
        Player.Run(new StringReader("wait 0.02"));
    }

    // What the player prints for these commands.
    static string Run(params string[] commands)
    {
        // Clearing first makes the returned text hold only the output of these commands.
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Player.Command(command);
        }
        return output.ToString();
    }

    static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    static int Count(string text, string line)
    {
        // Escaping matches the line literally, so a "$" or "." in it counts as a plain character;
        // matches don't overlap.
        return Regex.Matches(text, Regex.Escape(line)).Count;
    }

    [Fact]
    public void StartLoadsTheGameAndFollowsTypedCommandsUntilQuit()
    {
        Time.timeScale = 1;
        // Commands come from standard input: "bogus" must be refused with a message, and the
        // "show" after "quit" must never run, so "Portal HPs" is printed exactly once.
        System.Console.SetIn(new StringReader("wait 1\nshow\nbogus\nquit\nshow\n"));
        output.GetStringBuilder().Clear();
        // Main builds the scene itself, which is why this test doesn't call Load.
        Program.Main();
        string shown = output.ToString();
        Assert.Contains("Portal HPs: Portal Health: 100%", shown);
        Assert.Contains("Can't follow \"bogus\"", shown);
        Assert.Equal(1, Count(shown, "Portal HPs"));
    }

    [Fact]
    public void PortalSendsASoulEveryThreeSecondsFasterWhenClickedAndRegenerates()
    {
        Load();
        // After five seconds exactly one soul has arrived, so only the last chat line is filled.
        Run("wait 5");
        Assert.Equal("", Get<Text>("Chat 3").text);
        Assert.Matches("^Level 1 Sinner <b>viewer\\d+</b> has arrived.$", Get<Text>("Chat 4").text);
        // Four clicks speed the portal up enough that another arrival within 0.1 s pushes text
        // into Chat 3.
        Run("click Portal", "click Portal", "click Portal", "click Portal", "wait 0.1");
        Assert.NotEqual("", Get<Text>("Chat 3").text);

        Portal portal = Get<Portal>("Portal");
        // From 50 hps with portalRegen raised to 10, 1.5 s of waiting must show 51% in the health
        // label.
        portal.hps = 50;
        StatManager.current.portalRegen = 10;
        Run("wait 1.5");
        Assert.Equal("Portal Health: 51%", Get<Text>("Portal HPs").text);
    }

    [Fact]
    public void SoulGoesIntoAChamberOfItsCircle()
    {
        Load();
        // Three seconds is enough for the first soul to reach a chamber: the "Soul Pop" sound
        // plays and "Soul 1" is gone.
        string heard = Run("wait 3");
        Assert.Contains("♪ Soul Pop", heard);
        Assert.Null(GameObject.Find("Soul 1"));
    }

    [Fact]
    public void SoulWithNoChamberOfItsCircleOrNoRoomWandersThenVanishes()
    {
        Load();
        Portal portal = Get<Portal>("Portal");
        // Removing the Soulzooka keeps its shots out of this test.
        Object.Destroy(GameObject.Find("Soulzooka"));
        // lost is a soul whose circle has no chamber, turnedAway one meant for Circle 2 Chamber,
        // which is filled to capacity before it spawns.
        GameObject lost = Object.Instantiate(portal.soulPrefabs[8], new Vector3(0, 0, 0), Quaternion.identity);
        SoulChamber full = Get<SoulChamber>("Circle 2 Chamber");
        full.numSouls = full.capacity;
        GameObject turnedAway = Object.Instantiate(portal.soulPrefabs[1], new Vector3(0, 0, 0), Quaternion.identity);
        Run("wait 1");
        // Within a second both show their "?" child and lost has moved off the origin; 9.5 s later
        // it vanishes with the "Soul Fail" sound, and the null check relies on a destroyed object
        // comparing equal to null.
        Assert.True(lost.transform.Find("?").gameObject.activeSelf);
        Assert.True(turnedAway.transform.Find("?").gameObject.activeSelf);
        Assert.NotEqual(new Vector2(0, 0), (Vector2)lost.transform.position);
        Assert.Contains("♪ Soul Fail", Run("wait 9.5"));
        Assert.True(lost == null);
    }

    [Fact]
    public void ChamberPaysForItsSoulsAndAClickHurriesIt()
    {
        Load();
        Object.Destroy(GameObject.Find("Soulzooka"));
        SoulChamber chamber = Get<SoulChamber>("Circle 2 Chamber");
        // With 3 souls and these bonuses, twenty clicks and 0.04 s must pay exactly $12 and leave
        // the Fullness label at 20%.
        chamber.numSouls = 3;
        StatManager.current.bonusSoulIncome = 1;
        StatManager.current.bonusChamberCapacity = 5;
        // One Run holds all twenty clicks, the wait and the show, so its output includes the
        // payout text.
        string shown = Run(Enumerable.Repeat("click Circle 2 Chamber", 20).Concat(new[] { "wait 0.04", "show" }).ToArray());
        Assert.Equal(12, Game.current.totalMoney);
        Assert.Contains("Payout: $12", shown);
        Assert.Equal("20%", chamber.transform.Find("Fullness").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void GameShowsMoneyAndSouls()
    {
        Load();
        Game.current.totalSouls = 2;
        Game.current.totalMoney = 1234;
        // Values set directly need a frame before show; money prints with thousands separators,
        // 1234 as "$1,234".
        Assert.Contains("Money: $1,234   Souls: 2", Run("wait 0.02", "show"));
    }

    [Fact]
    public void TurretShootsTheDemonLordNearestDeathInRangeUntilItDies()
    {
        Load();
        DemonLord demon = Get<DemonLord>("Demon Lord");
        // weakest has the least life but lies out of range, so the turret must pick weaker and
        // leave weakest at 10.
        DemonLord weaker = Object.Instantiate(demon.gameObject, new Vector3(-2, -6, 0), Quaternion.identity).GetComponent<DemonLord>();
        DemonLord weakest = Object.Instantiate(demon.gameObject, new Vector3(-20, -20, 0), Quaternion.identity).GetComponent<DemonLord>();
        weaker.lifeSpan = 500;
        weakest.lifeSpan = 10;
        StatManager.current.bonusFlatDamage = 2;
        Run("wait 1.2");
        Bullet bullet = Object.FindObjectOfType<Bullet>();
        // Base damage 1 plus bonusFlatDamage 2, times the Turret's damageBoost of 2, gives 6.
        Assert.Equal((1 + 2) * 2, bullet.damage);
        Assert.Equal(weaker.transform, bullet.target);
        Assert.Equal(10, weakest.lifeSpan);

        // At 6 life one more hit of 6 kills weaker, which must then be destroyed and dropped from
        // allDemonLords.
        weaker.lifeSpan = 6;
        Run("wait 1");
        Assert.True(weaker == null);
        Assert.DoesNotContain(weaker, DemonLord.allDemonLords);
    }

    [Fact]
    public void BulletsTakeLifeOrAShareOfItAndTheDemonLordDiesAtZero()
    {
        Load();
        DemonLord demon = Get<DemonLord>("Demon Lord");
        demon.lifeSpan = 1000;
        // Plain damage subtracts: 1000 - 5 = 995.
        Shoot(demon, 5, false);
        Assert.Equal(995, demon.lifeSpan);
        // Soul damage takes a share of what is left: 995 - 0.2 × 995 = 796, compared to three
        // decimal places since float arithmetic isn't exact.
        Shoot(demon, 0.2f, true);
        Assert.Equal(796, demon.lifeSpan, 3);
        demon.lifeSpan = 5;
        // 5 - 5 = 0 life must destroy the demon.
        Shoot(demon, 5, false);
        Assert.True(demon == null);
    }

    static void Shoot(DemonLord demon, float damage, bool soulDamage)
    {
        GameObject prefab = Get<Turret>("Turret").bulletPrefab;
        // Spawning the bullet at the demon's position lets it hit within the 0.04 s wait.
        Bullet bullet = Object.Instantiate(prefab, demon.transform.position, Quaternion.identity).GetComponent<Bullet>();
        bullet.target = demon.transform;
        bullet.damage = damage;
        bullet.soulDamage = soulDamage;
        Run("wait 0.04");
    }

    [Fact]
    public void SoulzookaFiresTheHighestCircleAtMostEveryFiveSecondsAboveTenPercent()
    {
        Load();
        SoulChamber first = Get<SoulChamber>("Circle 1 Chamber"), third = Get<SoulChamber>("Circle 3 Chamber");
        first.numSouls = 5;
        third.numSouls = 5;
        // Circles 1 and 3 both hold souls; the tooltip must name the higher one, 3.
        Assert.Contains("Current Soul Level: 3", Run("hover Soulzooka", "show", "leave Soulzooka"));

        // A shot at most every five seconds allows one or two shots in 9 s, depending on when the
        // first comes; each takes one soul from circle 3 and none from circle 1.
        int shots = Count(Run("wait 9"), "♪ Soulzooka");
        Assert.InRange(shots, 1, 2);
        Assert.Equal(5 - shots, third.numSouls);
        Assert.True(first.numSouls >= 5);

        DemonLord demon = Get<DemonLord>("Demon Lord");
        // Scales lifeSpan toward a share of 10%, the limit in the test name, at or below which the
        // Soulzooka must stay silent for 6 s.
        demon.lifeSpan = 0.1f * demon.lifeSpan / demon.GetPerc();
        Assert.Equal(0, Count(Run("wait 6"), "♪ Soulzooka"));
    }

    [Fact]
    public void DemonLordSucksSoulsIntoThePortalUntilTheGameIsLost()
    {
        Load();
        Get<SoulChamber>("Circle 1 Chamber").numSouls = 5;
        // With the portal at 1 hp, the first soul sucked into it ends the game: time stops and the
        // Game Over window shows.
        Get<Portal>("Portal").hps = 1;
        string heard = Run("wait 20");
        Assert.Contains("♪ Soul Suck", heard);
        Assert.Contains("♪ Portal Damage", heard);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Get<CanvasGroup>("Game Over Window").alpha);

        // The wait lets the restarted scene begin before its time scale and portal health are
        // checked.
        Run("click Restart", "wait 0.02");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(100, Get<Portal>("Portal").hps);
    }

    [Fact]
    public void BoosterBoostsTurretsInItsRadiusAndTheUpgradeReachesFurther()
    {
        Load();
        // Turret starts inside a booster's radius and Soulzooka outside; the range upgrade must
        // bring Soulzooka in.
        Assert.Equal(2, Get<Turret>("Turret").damageBoost);
        Assert.Equal(1, Get<Turret>("Soulzooka").damageBoost);
        Game.current.totalMoney = 1000;
        Run("click Upgrades", "click +1 Range for Boost Towers");
        Assert.Equal(2, Get<Turret>("Turret").damageBoost);
        Assert.Equal(2, Get<Turret>("Soulzooka").damageBoost);
    }

    [Fact]
    public void TooltipsShowTextCostAndTurretRangeUntilLeft()
    {
        Load();
        // The wait lets the tooltip panel fill in after hovering.
        Run("hover Build Turret", "wait 0.02");
        Transform panel = GameObject.Find("TooltipPanel").transform;
        Assert.Equal("Turret", panel.Find("Text").GetComponent<Text>().text);
        Assert.Equal("$100", panel.Find("Cost").GetComponent<Text>().text);
        Run("leave Build Turret");
        Assert.Null(GameObject.Find("TooltipPanel"));

        // Hovering a placed turret shows its DPS and a range marker of x scale 10; leaving removes
        // both marker and panel.
        string shown = Run("hover Turret", "show");
        Assert.Contains("Current DPS: 2", shown);
        Assert.Equal(10, GameObject.Find("Turret Range").transform.localScale.x);
        Run("leave Turret");
        Assert.Null(GameObject.Find("Turret Range"));
        Assert.Null(GameObject.Find("TooltipPanel"));
    }

    [Fact]
    public void BuildingCostsAreRedWhileUnaffordable()
    {
        Load();
        Text cost = GameObject.Find("Build Circle 2 Chamber").transform.Find("Cost").GetComponent<Text>();
        Assert.Equal("$20", cost.text);
        Assert.Equal(Color.red, cost.color);
        // Money equal to the cost counts as affordable, so the red goes away at exactly $20.
        Game.current.totalMoney = 20;
        Run("wait 0.02");
        Assert.NotEqual(Color.red, cost.color);
    }

    [Fact]
    public void UpgradesAreBoughtWithEnoughMoneyOnly()
    {
        Load();
        Game.current.totalMoney = 150;
        Run("wait 0.1");
        // $150 affords some upgrade, which turns the Upgrades button away from white.
        Assert.NotEqual(Color.white, Get<Image>("Upgrades").color);

        // +2 Damage costs more than $150, so it is refused: its button is gray, and money and
        // bonus stay unchanged.
        string shown = Run("click Upgrades", "click +2 Damage", "show");
        Assert.Contains("No monies!", shown);
        Assert.Contains("Upgrade: [" + Color.gray + "]", shown);
        Assert.Equal(150, Game.current.totalMoney);
        Assert.Equal(0, StatManager.current.bonusFlatDamage);

        // This upgrade costs $100: 150 - 100 = 50 left and bonusPortalSpeed becomes 1.
        Run("click +100% Faster Soul Intake");
        Assert.Equal(50, Game.current.totalMoney);
        Assert.Equal(1, StatManager.current.bonusPortalSpeed);
        // After the purchase no button goes by that label, so a click by that name finds no
        // object.
        Assert.Contains("No object", Run("click $100</color> +100% Faster"));
        // With $50 left nothing is affordable, so the button is white again.
        Run("click Close", "wait 0.6");
        Assert.Equal(Color.white, Get<Image>("Upgrades").color);
    }

    [Fact]
    public void LastUpgradeWinsThenRestartOrExit()
    {
        Load();
        Game.current.totalMoney = 1000000;
        // Buying +9001% wins: the victory text shows and time keeps running.
        Assert.Contains("Victory: ", Run("click Upgrades", "click +9001%", "wait 0.02", "show"));
        Assert.Equal(1, Time.timeScale);

        Run("click Restart");
        Assert.NotNull(GameObject.Find("Portal"));
        // Loading the victory scene directly lets Exit be tested; after Exit the "show" must print
        // nothing about Victory.
        Application.LoadLevel("_SCENE_VICTORY_");
        output.GetStringBuilder().Clear();
        Player.Run(new StringReader("click Exit\nshow\n"));
        Assert.DoesNotContain("Victory", output.ToString());
    }

    [Fact]
    public void SoundsPlayOnFreeChannelsUnlessMuted()
    {
        Load();
        Run("wait 0.02");
        // Five sounds at once print only four times, so a fifth request finds no free channel.
        for (int i = 0; i < 5; i++)
        {
            SoundManager.current.PlaySound("Portal Damage");
        }
        Assert.Equal(4, Count(output.ToString(), "♪ Portal Damage"));

        // While muted no sound prints at all, neither during the wait nor from PlaySound; unmuting
        // brings sound back.
        Run("click Sound", "wait 1");
        SoundManager.current.PlaySound("Portal Damage");
        Assert.DoesNotContain("♪", output.ToString());
        Run("click Sound");
        SoundManager.current.PlaySound("Portal Damage");
        Assert.Contains("♪ Portal Damage", output.ToString());
    }

    [Fact]
    public void WindowPausesTheGameUntilClosed()
    {
        Load();
        Run("click Upgrades");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Get<CanvasGroup>("Upgrades Window").alpha);
        // With time stopped, five seconds of waiting add no "Chat 5" line, while one second after
        // closing does.
        Assert.DoesNotContain("Chat 5", Run("wait 5", "show"));
        Run("click Close");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Get<CanvasGroup>("Upgrades Window").alpha);
        Assert.Contains("Chat 5", Run("wait 1", "show"));
    }

    [Fact]
    public void FireRateUpgradeFiresMoreShotsInTheSameTime()
    {
        Load();
        // Shots are counted by the "♪ Sniper" sound over 20 s; 25% more fire rate must add 3 to 7,
        // e.g. 20 shots before, about 25 after.
        int before = Count(Run("wait 20"), "♪ Sniper");
        Game.current.totalMoney = 1000;
        Run("click Upgrades", "click +25% Turret Fire Rate", "click Close");
        Assert.InRange(Count(Run("wait 20"), "♪ Sniper"), before + 3, before + 7);
    }
}
