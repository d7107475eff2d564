/*
 * A soul heads for the nearest soul chamber of its own circleNumber that still has room, and
 * enters it on arrival. While it has no such chamber, it shows a question mark and drifts in a
 * fixed random direction. If it stays without a chamber for 10 seconds, it dies with an effect. It
 * reads and updates the static SoulChamber registry and each chamber's numSouls.
 */
using UnityEngine;

public class Soul : MonoBehaviour
{
    private SoulChamber myChamber;
    public int circleNumber = 1;

    private float speed = 2;
    /// <summary>
    /// Counts down only while the soul has no chamber, so time spent travelling does not use it up.
    /// </summary>
    private float lifeSpan = 10;
    private Vector2 wanderDir;

    private Transform questionMark;

    public GameObject deathPrefab;

    // Start is called before the first frame update
    void Start()
    {
        wanderDir = Random.insideUnitCircle.normalized;

        questionMark = transform.Find("?");
        questionMark.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // A chosen chamber can fill up while the soul is on its way; the soul then drops it and
        // searches again in the same frame.
        if(myChamber != null && myChamber.numSouls >= myChamber.capacity)
        {
            myChamber = null;
        }

        if(myChamber == null)
        {
            FindSoulChamber();
        }

        if(myChamber != null)
        {
            questionMark.gameObject.SetActive(false);
            MoveToSoulChamber();
        } else
        {
            questionMark.gameObject.SetActive(true);
            lifeSpan -= Time.deltaTime;
            if(lifeSpan < 0)
            {
                Poof();
                return;
            }

            // The drift speed is a third of a unit per second, much slower than the speed of 2
            // used toward a chamber.
            transform.Translate(wanderDir / 3f * Time.deltaTime);
        }
    }

    private void Poof()
    {
        SoundManager.current.PlaySound("Soul Fail");
        Instantiate(deathPrefab, transform.position, Quaternion.Euler(0,0,Random.Range(0, 360)));
        Destroy(this.gameObject);
    }

    private void FindSoulChamber()
    {
        if(myChamber != null)
        {
            return;
        }

        // The registry stays null until some chamber's Start runs, and a circle has no key until a
        // chamber of that circle registers.
        if (SoulChamber.chambers == null || !SoulChamber.chambers.ContainsKey(circleNumber))
        {
            return;
        }

        float minDist = float.PositiveInfinity;

        foreach (SoulChamber sc in SoulChamber.chambers[circleNumber])
        {
            float d = Vector2.Distance(sc.transform.position, transform.position);
            // Full chambers are skipped, and of the ones with room the closest wins.
            if (sc.numSouls < sc.capacity)
            {
                if (myChamber == null || d < minDist)
                {
                    myChamber = sc;
                    minDist = d;
                }
            }
        }


    }

    private void MoveToSoulChamber()
    {
        if(myChamber == null)
        {
            return;
        }

        Vector2 diff = myChamber.transform.position - transform.position;
        // Within half a unit, the soul counts as arrived. It adds itself through the numSouls
        // setter, which also raises Game.totalSouls, and is then destroyed.
        if(diff.magnitude <= 0.5f)
        {
            myChamber.numSouls += 1;
            SoundManager.current.PlaySound("Soul Pop");
            Destroy(this.gameObject);
            return;
        }

        transform.Translate(diff.normalized * speed * Time.deltaTime);

    }


}
