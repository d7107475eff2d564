/*
 * Gives turrets within reach of a booster its range, fire-rate and damage bonuses, added on top of
 * factors that RemoveAllBoosts sets back to 1. Boosters keep themselves in a shared static list.
 * Each booster's arrival or removal calls UpdateBoosts on every turret in Turret.allTurrets.
 */
using UnityEngine;
using System.Collections.Generic;

public class Booster : MonoBehaviour {
    public static List<Booster> allBoosters = null;

    public float radius = 3f;
    public float rangeBoost = 0f;
    public float fireRateBoost = 0f;
    public float damageBoost = 0f;

    void Start() {
        if (allBoosters == null) {
            allBoosters = new List<Booster>();
        }
        allBoosters.Add(this);
        ApplyAllBoosts();
    }

    void OnDestroy() {
        allBoosters.Remove(this);
        ApplyAllBoosts();
    }

    public float CurrentRadius() {
        return radius + StatManager.current.bonusBoostRange;
    }

    public void TryApplyBoosts(Turret t) {
        // Reach is the x-y distance compared with radius plus StatManager's bonus range, so a
        // turret exactly on the edge still takes the boosts.
        if (Vector2.Distance(t.transform.position, transform.position) > CurrentRadius()) { return; }

        t.rangeBoost += rangeBoost;
        t.fireRateBoost += fireRateBoost;
        t.damageBoost += damageBoost;
    }

    public static void RemoveAllBoosts() {
        if (Turret.allTurrets == null) { return; }
        foreach (Turret t in Turret.allTurrets) {
            t.rangeBoost = 1f;
            t.fireRateBoost = 1f;
            t.damageBoost = 1f;
        }
    }

    // Each turret starts again from no boost and takes every booster's
    public static void ApplyAllBoosts() {
        if (Turret.allTurrets == null) { return; }
        foreach (Turret t in Turret.allTurrets) {
            t.UpdateBoosts();
        }
    }
}
