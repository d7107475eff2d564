/*
 * Runs a Demon Lord that keeps itself in a shared static list. Every suckRate seconds it takes one
 * soul from the nearest chamber that still has any, and sends a copy of soulOrbPrefab from that
 * chamber towards itself, coloured by the chamber's circle. Nothing here lowers lifeSpan; once it
 * is 0 or less, the lord destroys itself on its next Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class DemonLord : MonoBehaviour {
    public static List<DemonLord> allDemonLords = null;

    public float lifeSpan = 1000f;
    private float startLifeSpan;

    public float suckRate = 15f;
    private float suckCooldown;

    public GameObject soulOrbPrefab;

    void Start() {
        if (allDemonLords == null) {
            allDemonLords = new List<DemonLord>();
        }
        allDemonLords.Add(this);
        // Read at Start, so a lifeSpan set before then becomes the full mark: 25000 left of 100000
        // gives GetPerc 0.25.
        startLifeSpan = lifeSpan;
        suckCooldown = suckRate;
    }

    void OnDestroy() {
        allDemonLords.Remove(this);
    }

    public float GetPerc() {
        return lifeSpan / startLifeSpan;
    }

    void Update() {
        if (lifeSpan <= 0) {
            Destroy(gameObject);
            return;
        }

        suckCooldown -= Time.deltaTime;
        if (suckCooldown <= 0) {
            suckCooldown = suckRate;
            SuckSoul();
        }
    }

    void SuckSoul() {
        if (SoulChamber.allChambers == null) { return; }

        SoulChamber nearest = null;
        float minDist = Mathf.Infinity;
        foreach (SoulChamber sc in SoulChamber.allChambers) {
            float d = Vector2.Distance(sc.transform.position, transform.position);
            // Empty chambers are passed over even when they are closer, and on equal distance the
            // first in the list wins.
            if (sc.numSouls > 0 && d < minDist) {
                nearest = sc;
                minDist = d;
            }
        }
        if (nearest == null) { return; }

        nearest.numSouls -= 1;
        GameObject orb = Instantiate(soulOrbPrefab, nearest.transform.position, Quaternion.identity);
        orb.GetComponent<SoulOrb>().target = transform;
        orb.GetComponent<SoulOrb>().SetColor(SoulChamber.soulColors[nearest.circleNumber - 1]);
    }
}
