/*
 * Each instance turns nearby soul chambers into ammunition. It looks for the chamber with the
 * highest circleNumber that holds souls within radius, using a 2D circle overlap on colliders.
 * SoulToBullet then removes one soul from that chamber and returns its circle as the bullet level.
 * A single static cooldown is shared by all instances.
 */
using UnityEngine;

public class Soulzooka : MonoBehaviour
{
    public float radius = 5;

    private static float globalCooldown = 0;

    // Update is called once per frame
    void Update()
    {
        // Every active instance subtracts deltaTime from the shared cooldown, so with two
        // instances it runs down at twice real time.
        globalCooldown -= Time.deltaTime;
    }

    public int CurrentSoulLevel()
    {
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, radius);
        SoulChamber maxFilled = null;

        foreach(Collider2D col in cols)
        {
            SoulChamber sc = col.GetComponent<SoulChamber>();
            if(sc == null)
            {
                continue;
            }

            if(sc.numSouls > 0)
            {
                // Chambers need a collider to be found, and on a tie in circleNumber the first one
                // found is kept.
                if(maxFilled == null || sc.circleNumber > maxFilled.circleNumber)
                {
                    maxFilled = sc;
                }
            }
        }

        if(maxFilled == null)
        {
            // 0 means no chamber in range holds any souls.
            return 0;
        } else
        {
            return maxFilled.circleNumber;
        }
    }

    public int SoulToBullet(GameObject target)
    {
        if(globalCooldown > 0)
        {
            return 0;
        }
        // The 5-second cooldown starts before the checks below, so a call that returns 0 for a
        // weak target or no souls still uses up the cooldown.
        globalCooldown = 5;

        // The target must have a DemonLord component, and 0 is returned when its GetPerc value is
        // 0.1 or less.
        if(target.GetComponent<DemonLord>().GetPerc() <= 0.1f)
        {
            return 0;
        }

        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, radius);
        SoulChamber maxFilled = null;

        foreach (Collider2D col in cols)
        {
            SoulChamber sc = col.GetComponent<SoulChamber>();
            if (sc == null)
            {
                continue;
            }

            if (sc.numSouls > 0)
            {
                if (maxFilled == null || sc.circleNumber > maxFilled.circleNumber)
                {
                    maxFilled = sc;
                }
            }
        }

        if (maxFilled == null)
        {
            return 0;
        }


        // Going through the setter also lowers Game.totalSouls by one.
        maxFilled.numSouls -= 1;

        return maxFilled.circleNumber;
    }
}
