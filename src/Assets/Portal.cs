/*
 * Spawns souls from this object on a repeating timer, lets the range of soul levels grow over
 * time, and writes arrival messages into a scrolling five-line chat. Each frame, Update drains the
 * spawn cooldown, spawns and posts a message when it runs out, refreshes the health label, calls
 * Game_Lost while health is at or below zero, and regenerates health up to 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class Portal : MonoBehaviour
{
    public GameObject[] soulPrefabs;

    public float cooldownRate = 3;

    private float cooldown = 1;

    public float hps = 100;

    private int maxSpawnIndex = 0;

    private float maxIndexCooldown = 10;

    private Text portalHPLabel;

    public Text[] chatboxes;

    // Start is called before the first frame update
    void Start()
    {
        portalHPLabel = GameObject.Find("Portal HPs").GetComponent<Text>();
        foreach (Text t in chatboxes)
        {
            t.text = string.Empty;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The cooldown drains faster with bonusPortalSpeed: at 0.5 it drains 1.5 per second, so a
        // cooldownRate of 3 spawns every 2 seconds.
        cooldown -= Time.deltaTime * (1 + StatManager.current.bonusPortalSpeed);
        UpdateMaxSpawnIndex();

        if (cooldown <= 0)
        {
            cooldown = cooldownRate;
            // The integer Random.Range excludes its upper bound, hence the +1; soulPrefabs needs
            // at least maxSpawnIndex + 1 entries, up to nine.
            int index = Random.Range(0, maxSpawnIndex + 1);
            Instantiate(soulPrefabs[index], transform.position, Quaternion.identity);
            AddText("Level " + (index+1) + " Sinner <b>" + GetName() + "</b> has arrived.");
        }

        portalHPLabel.text = "Portal Health: " + Mathf.FloorToInt(hps) + "%";
        if (hps <= 0)
        {
            Game.current.Game_Lost();
        }

        // Regeneration is portalRegen / 10 per second: a portalRegen of 5 heals 0.5 per second.
        hps = Mathf.Min(100f, hps + Time.deltaTime * StatManager.current.portalRegen/10f);
    }

    private void UpdateMaxSpawnIndex()
    {
        maxIndexCooldown -= Time.deltaTime;
        if (maxIndexCooldown <= 0)
        {
            maxIndexCooldown = 15f;
            // The first raise comes after 10 seconds and then one every 15, so the cap of 8 is
            // reached after 10 + 7 * 15 = 115 seconds.
            maxSpawnIndex = Mathf.Clamp(maxSpawnIndex + 1, 0, 8);
        }
    }

    private string GetName()
    {
        return SubscriberNames.names[Random.Range(0, SubscriberNames.names.Length)];
    }

    private void AddText(string s)
    {
        // Shifts every line up one box and puts the new line in the last box, so chatboxes needs
        // at least five entries.
        for (int i = 0; i < 4; i++)
        {
            chatboxes[i].text = chatboxes[i+1].text;
        }
        chatboxes[4].text = s;
    }

    private void OnMouseDown()
    {
        // Each click brings the next spawn half a second closer.
        cooldown -= 0.5f;
    }
}
