/*
 * Builds a shop of one-time purchases. Start turns each entry of the upgrades table into a button
 * under this object, and clicking a button calls ProcessUpgrade, which spends
 * Game.current.totalMoney and runs that entry's OnUnlock. Most OnUnlock actions raise a bonus
 * field on StatManager.current through a static helper; one loads the victory scene instead.
 * UpgradeAvailable lets other code ask whether any remaining button is affordable, using the cost
 * each button was given in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class UpgradePanel : MonoBehaviour {

	
	/// <summary>
	/// Instantiated once per upgrade; it must carry a Button, an UpgradeButton and a child Text,
	/// since Start fetches all three.
	/// </summary>
	public GameObject upgradeButtonPrefab;
	
	/// <summary>
	/// One shop entry; OnUnlock receives the entry itself so the helpers can log its text.
	/// </summary>
	private class Upgrade {
		public string text="Upgrade Text";		
		public int    cost = 100;
		public Sprite icon;
		public Action<Upgrade> OnUnlock;
		
		
		
		public Upgrade( string t, int c, Sprite i, Action<Upgrade> a )
		{
			text = t;
			cost = c;
			icon = i;
			OnUnlock = a;
			
		}
		
		
	}

	/// <summary>
	/// Array order is button order. The helpers are static because a field initializer cannot
	/// reference instance members. Tiers with the same text stack, so buying all three +5 capacity
	/// entries gives +15.
	/// </summary>
	Upgrade[] upgrades = {
		
		new Upgrade( 
			"+2 Damage Per Bullet", 
			200,
			null,
			(u) => 
			{	
				AddFlatDamage(u, 2);
				
			}
		),
		
		new Upgrade( 
			"+4 Damage Per Bullet", 
			400,
			null,
			(u) => 
			{	
				AddFlatDamage(u, 4);
				
			}
		),		
		new Upgrade( 
			"+6 Damage Per Bullet", 
			800,
			null,
			(u) => 
			{	
				AddFlatDamage(u, 6);
				
			}
		),		
		new Upgrade( 
			"+8 Damage Per Bullet", 
			1600,
			null,
			(u) => 
			{	
				AddFlatDamage(u, 8);
				
			}
		),		
		new Upgrade( 
			"+10 Damage Per Bullet", 
			3200,
			null,
			(u) => 
			{	
				AddFlatDamage(u, 10);
				
			}
		),		
		new Upgrade( 
			"+12 Damage Per Bullet", 
			6400,
			null,
			(u) => 
			{	
				AddFlatDamage(u, 12);
				
			}
		),		
		new Upgrade( 
			"+14 Damage Per Bullet", 
			12800,
			null,
			(u) => 
			{	
				AddFlatDamage(u, 14);
				
			}
		),		
		new Upgrade( 
			"+16 Damage Per Bullet", 
			25600,
			null,
			(u) => 
			{	
				AddFlatDamage(u, 16);
				
			}
		),		
		
		
		new Upgrade(
			"+5 Soul Capacity for Chambers",
			500,
			null,
			(u) =>
			{	
				BonusChamberCapacity(u, 5);
				
			}
		),
		new Upgrade(
			"+5 Soul Capacity for Chambers",
			5000,
			null, 
			(u) =>
			{
				BonusChamberCapacity(u, 5);
			}
		),
		new Upgrade(
			"+5 Soul Capacity for Chambers",
			50000,
			null,
			(u) =>
			{
				BonusChamberCapacity(u, 5);
			}
		),
		

		new Upgrade(
			"+100% Faster Soul Intake from Portal",
			100,
			null,
			(u) =>
			{	
				PortalSpeedBoost(u, 1);
				
			}
		),
		new Upgrade(
			"+100% Faster Soul Intake from Portal",
			2500,
			null, 
			(u) =>
			{	
				PortalSpeedBoost(u, 1);
				
			}
		),
		new Upgrade(
			"+100% Faster Soul Intake from Portal",
			20000,
			null,
			(u) =>
			{	
				PortalSpeedBoost(u, 1);
				
			}
		),
		new Upgrade(
			"+9001% Faster Soul Intake from Portal",
			1000000,
			null,
			(u) =>
			{	
				// Rather than changing a stat, this entry ends the run by loading the victory
				// scene.
				Application.LoadLevel("_SCENE_VICTORY_");
				
			}
		),


		new Upgrade(
			"+25% Turret Fire Rate",
			1000,
			null,
			(u) =>
			{
				AddTurretFireRate(u, 0.25f);
				
			}
		),
		new Upgrade(
			"+50% Turret Fire Rate",
			10000,
			null,
			(u) =>
			{
				AddTurretFireRate(u, 0.5f);
				
			}
		),
		new Upgrade(
			"+100% Turret Fire Rate",
			100000,
			null,
			(u) =>
			{
				AddTurretFireRate(u, 1f);
				
			}
		),

		
		new Upgrade(
			"Souls Generate 100% more money!",
			1000,
			null,
			(u) =>
			{
				BonusSoulIncome(u, 1);
				
			}
		),
		new Upgrade(
			"Souls Generate 100% more money!",
			25000,
			null,
			(u) =>
			{
				BonusSoulIncome(u, 1);
				
			}
		),
		new Upgrade(
			"Souls Generate 100% more money!",
			100000,
			null,
			(u) =>
			{
				BonusSoulIncome(u, 1);
				
			}
		),
		new Upgrade(
			"Souls Generate 100% more money!",
			250000,
			null,
			(u) =>
			{
				BonusSoulIncome(u, 1);
				
			}
		),

		new Upgrade(
			"+1 Range for Boost Towers",
			1000,
			null,
			(u) =>
			{
				AddBoostRange(u, 1);
				
			}
		),

		new Upgrade(
			"+1 Range for Boost Towers",
			50000,
			null,
			(u) =>
			{
				AddBoostRange(u, 1);
				
			}
		),

		new Upgrade(
			"+1 Range for Boost Towers",
			250000,
			null,
			(u) =>
			{
				AddBoostRange(u, 1);
				
			}
		),


		new Upgrade(
			"+25% Turret Range",
			300,
			null,
			(u) =>
			{
				AddTurretRange(u, 0.25f);
				
			}
		),

		new Upgrade(
			"+25% Turret Range",
			3000,
			null,
			(u) =>
			{
				AddTurretRange(u, 0.25f);
				
			}
		),

		new Upgrade(
			"+25% Turret Range",
			30000,
			null,
			(u) =>
			{
				AddTurretRange(u, 0.25f);
				
			}
		),
		new Upgrade(
			"+25% Turret Range",
			300000,
			null,
			(u) =>
			{
				AddTurretRange(u, 0.25f);
				
			}
		),
		new Upgrade(
			"+0.5 Portal Regeneration per 10secs",
			10000,
			null,
			(u) =>
			{
				// Writes the stat directly instead of going through a helper, so nothing is
				// logged.
				StatManager.current.portalRegen += 0.5f;
				
			}
		),
		new Upgrade(
			"+0.5 Portal Regeneration per 10secs",
			100000,
			null,
			(u) =>
			{
				StatManager.current.portalRegen += 0.5f;
				
			}
		)
	};

	// Use this for initialization
	void Start () 
	{
		// Each lambda captures its own u and btn, so a click acts only on the entry and button it
		// was made for.
		foreach( Upgrade u in upgrades )
		{		
			GameObject btn = Instantiate(upgradeButtonPrefab);
			// Passing false keeps the prefab's local layout under the panel instead of preserving
			// its world position.
			btn.transform.SetParent(transform, false);
			btn.GetComponent<Button>().onClick.AddListener( 
				() => 
				{
					ProcessUpgrade(btn, u);
				}
			);
			// n0 adds digit grouping with no decimals; a cost of 12800 shows as $12,800 under a
			// culture that groups with commas.
			btn.GetComponentInChildren<Text>().text = "<color=green>$"+string.Format("{0:n0}",u.cost)+"</color> "+ u.text;
			// Copied so UpgradeAvailable can compare costs without the upgrades array.
			btn.GetComponent<UpgradeButton>().myCost = u.cost;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// With totalMoney 250 and cost 200, the check passes and 50 remains. The effect is then
	/// applied and the button destroyed, so the entry cannot be bought twice. With 150, nothing
	/// changes.
	/// </summary>
	private void ProcessUpgrade(GameObject btn, Upgrade u)
	{
		Debug.Log("Processing upgrade: " + u.text);
		if(Game.current.totalMoney < u.cost)
		{
			Debug.Log("No monies!");
			return;
		}
		
		Game.current.totalMoney -= u.cost;
		// Money is deducted before the effect runs, including for the scene-changing entry.
		u.OnUnlock(u);
		Destroy(btn);
	}


	/// <summary>
	/// Returns true as soon as one remaining button's cost is within totalMoney; with no buttons
	/// left it returns false.
	/// </summary>
	public bool UpgradeAvailable()
	{
		
		foreach( UpgradeButton btn in transform.GetComponentsInChildren<UpgradeButton>() )
		{
			if( btn.myCost <= Game.current.totalMoney){ return true; }
		}

	
		return false;
	}

	private static void AddFlatDamage(Upgrade u, int amt)
	{
		Debug.Log("AddFlatDamage -- Unlocked by: " + u.text);
		StatManager.current.bonusFlatDamage += amt;
	}


	private static void AddTurretRange(Upgrade u, float amt)
	{
		Debug.Log("AddTurretRange -- Unlocked by: " + u.text);
		StatManager.current.bonusTurretRange += amt;
	}


	private static void AddBoostRange(Upgrade u, float amt)
	{
		Debug.Log("AddBoostRange -- Unlocked by: " + u.text);

		// Boosts are cleared before the range changes and reapplied afterwards, so they are
		// recalculated with the new bonusBoostRange.
		Booster.RemoveAllBoosts();
		StatManager.current.bonusBoostRange += amt;
		Booster.ApplyAllBoosts();
	}

	private static void AddTurretFireRate(Upgrade u, float amt)
	{
		Debug.Log("AddTurretFireRate -- Unlocked by: " + u.text);
		// Amounts are fractions matching the labels; the three tiers add 0.25 + 0.5 + 1 = 1.75 in
		// total.
		StatManager.current.bonusFireRate += amt;
	}

	private static void BonusSoulIncome(Upgrade u, float amt)
	{
		Debug.Log("BonusSoulIncome -- Unlocked by: " + u.text);
		StatManager.current.bonusSoulIncome += amt;
	}


	private static void BonusChamberCapacity(Upgrade u, int amt)
	{
		Debug.Log("BonusChamberCapacity -- Unlocked by: " + u.text);
		StatManager.current.bonusChamberCapacity += amt;
	}

	private static void PortalSpeedBoost(Upgrade u, float amt)
	{
		Debug.Log("PortalSpeedBoost -- Unlocked by: " + u.text);
		// Each portal tier adds 1, so three purchases give 3.
		StatManager.current.bonusPortalSpeed += amt;
	}
}
