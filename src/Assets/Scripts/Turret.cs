/*
 * Each turret rescans for the in-range DemonLord with the smallest lifeSpan and turns its gun
 * toward it. When the cooldown runs out, it fires bullets from its child shoot spots in turn.
 * UpdateBoosts resets the boost multipliers and lets every Booster reapply them. StatManager
 * bonuses also feed into the damage, fire-rate and range formulas. A Soulzooka fires only when
 * SoulToBullet returns a nonzero level, and its damage scales with that level.
 */
using UnityEngine;
using System.Collections.Generic;

public class Turret : MonoBehaviour {
    public static List<Turret> allTurrets = null;

    private float fireCooldown = 0;
    private float findCooldown = 0;

    private GameObject myTarget = null;

    public Transform gunTurret;
    List<Transform> shootSpots;
    int currShootSpot = 0;

    public GameObject bulletPrefab;

    public float range = 10f;
    public float rangeBoost = 1f;
    public float fireRate = 1f;
    public float fireRateBoost = 1;
    public float damage = 1f;
    public float damageBoost = 1;

    public string soundName = "Sniper";

    void Start() {
        if (allTurrets == null) {
            allTurrets = new List<Turret>();
        }
        allTurrets.Add(this);

        // GetComponentsInChildren includes gunTurret itself, so it is removed. Only its
        // descendants remain as shoot spots.
        shootSpots = new List<Transform>(gunTurret.GetComponentsInChildren<Transform>());
        shootSpots.Remove(gunTurret);

        UpdateBoosts();
    }

    public void UpdateBoosts() {
        // Boosts are reset to 1 before the boosters apply, so calling this more than once doesn't
        // stack them.
        rangeBoost = 1f;
        fireRateBoost = 1f;
        damageBoost = 1f;
        if (Booster.allBoosters != null) {
            foreach (Booster b in Booster.allBoosters)
            {
                b.TryApplyBoosts(this);
            }
        }
    }


    void OnDestroy() {
        allTurrets.Remove(this);
    }

    public float CurrentDamage() {
        return (damage + StatManager.current.bonusFlatDamage) * damageBoost;
    }

    public float CurrentDPS()
    {
        // fireRate is the number of seconds between shots, so damage 2 with an interval of 0.5
        // gives a DPS of 4.
        return CurrentDamage() / CurrentFireRate();
    }

    public float CurrentFireRate() {
        // Boosts shorten the interval: fireRate 1 with boost 1 and bonus 0.25 gives 0.8 seconds
        // between shots.
        return fireRate / (fireRateBoost + StatManager.current.bonusFireRate);
    }

    public float CurrentRange() {
        // For example, range 10 with rangeBoost 1 and bonus 0.2 gives 12.
        return range * (rangeBoost + StatManager.current.bonusTurretRange);
    }

    void Update() {
        fireCooldown -= Time.deltaTime;
        findCooldown -= Time.deltaTime;

        FindTarget();
        RotateToTarget();

        if (fireCooldown <= 0) {
            Fire();
        }
    }

    void FindTarget() {
        if (findCooldown > 0) { return; }
        if (DemonLord.allDemonLords == null) { return; }

        // The turret rescans every 0.1–0.3 seconds rather than every frame, and the random spacing
        // keeps turrets from scanning on the same frame.
        findCooldown = Random.Range(0.1f, 0.3f);
        // The target is cleared first, so if no demon is in range there is no target and Fire does
        // nothing.
        myTarget = null;
        float lastDist = Mathf.Infinity;

        foreach (DemonLord d in DemonLord.allDemonLords) {
            float d2 = Vector2.Distance(d.transform.position, transform.position);

            // Too far away
            if (d2 > CurrentRange()) { continue; }

            // How close are we to dying?
            d2 = d.lifeSpan;

            // Target demons almost dead
            if (myTarget == null || d2 < lastDist) {
                // lastDist holds a lifeSpan from here on, so the smallest lifeSpan wins: lifespans
                // of 5 and 2 pick the second demon.
                myTarget = d.gameObject;
                lastDist = d2;
            }
        }
    }

    void RotateToTarget() {
        if (myTarget == null) { return; }

        Vector3 dif = myTarget.transform.position - transform.position;
        // Atan2 gives the angle from the +x axis, which becomes a z rotation in 2D.
        float zRot = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
        gunTurret.rotation = Quaternion.Euler(0, 0, zRot);
    }

    void Fire() {
        if (myTarget == null) { return; }

        Soulzooka soulZooka = GetComponent<Soulzooka>();
        int soulLevel = 0;
        if (soulZooka != null) {
            soulLevel = soulZooka.SoulToBullet(myTarget);
            // Returning before the cooldown is set means the turret retries on the next frame.
            if (soulLevel == 0) { return; }
        }

        fireCooldown = CurrentFireRate();

        // The post-increment cycles through the spots, so with two spots the order is 0, 1, 0, 1.
        Transform tr = shootSpots[currShootSpot++ % shootSpots.Count];

        GameObject bulletGO = Instantiate(bulletPrefab, tr.position, tr.rotation);
        bulletGO.GetComponent<Bullet>().target = myTarget.transform;
        
        SoundManager.current.PlaySound(soundName);

        if (soulZooka == null) {
            bulletGO.GetComponent<Bullet>().damage = CurrentDamage();
        } else {
            bulletGO.GetComponent<Bullet>().soulDamage = true;
            // For example, soul level 3 gives 3 × 0.05 + 0.05 = 0.2 damage.
            bulletGO.GetComponent<Bullet>().damage = soulLevel * 0.05f + 0.05f;
        }
    }
}
