/*
 * Collects souls and pays money for them on a timer. Every chamber registers itself in two static
 * registries, one keyed by circleNumber and one flat, which souls search and which OnDestroy
 * cleans up. The numSouls setter keeps Game.totalSouls in step with every change. Each frame,
 * Update shows progress and fullness, and while the chamber holds souls it pays out every
 * cooldownRate seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoulChamber : MonoBehaviour
{
    /// <summary>
    /// Created by the first chamber's Start, and shared by every chamber and every soul.
    /// </summary>
    public static Dictionary<int, List<SoulChamber>> chambers;

    public static List<SoulChamber> allChambers;


    public static Color32[] soulColors = new Color32[] { new Color32(255,255,255,255), 
                                                         new Color32(249,66,244,255),
                                                         new Color32(0,255,44,255),
                                                         new Color32(255,142,0,255),
                                                         new Color32(255,0,0,255),
                                                         new Color32(255,255,0,255),
                                                         new Color32(0,255,234,255),
                                                         new Color32(19,0,255,255),
                                                         new Color32(0,0,0,255) };

    /// <summary>
    /// Capacity is a base of 10 plus the global bonus, so it changes as soon as the bonus does.
    /// </summary>
    public int capacity { get { return _base_capacity + StatManager.current.bonusChamberCapacity; } }

    private int _numSouls = 0;
    /// <summary>
    /// Adds only the difference to the global total: going from 3 to 5 souls adds 2, and going from
    /// 5 to 0 subtracts 5.
    /// </summary>
    public int numSouls { get { return _numSouls; } set { Game.current.totalSouls += value-_numSouls; _numSouls = value; } }


    public FloatingText floatingText;

    public MeshRenderer progressWheel;

    public GameObject fullness;


    public int circleNumber = 1;

    private int _base_capacity = 10;

    private float cooldownRate = 5;
    private float cooldown = 5;



    // Start is called before the first frame update
    void Start()
    {
        if(chambers == null)
        {
            chambers = new Dictionary<int, List<SoulChamber>>();
            allChambers = new List<SoulChamber>();
        }
        if (!chambers.ContainsKey(circleNumber))
        {
            chambers[circleNumber] = new List<SoulChamber>();
        }

        chambers[circleNumber].Add(this);
        allChambers.Add(this);

        // Replaces whatever fullness was assigned in the Inspector with the child named
        // "Fullness".
        fullness = transform.Find("Fullness").gameObject;

    }

    private void OnDestroy()
    {
        // Going through the setter takes this chamber's souls off Game.totalSouls before it is
        // removed from the registries.
        numSouls = 0;
        if (chambers != null && chambers.ContainsKey(circleNumber))
        {
            chambers[circleNumber].Remove(this);
        }
        if (allChambers != null)
        {
            allChambers.Remove(this);
        }
    }

    // Update is called once per frame
    void Update()
    {

        // The wheel's cutoff runs from 1 down toward 0 as the cooldown runs out, and it is clamped
        // at 0.01 so it never reaches zero.
        progressWheel.material.SetFloat("_Cutoff", Mathf.Max(0.01f, cooldown / cooldownRate));

        // Integer division after the multiply by 100: 7 souls in a capacity of 12 gives 700 / 12,
        // which shows as 58%.
        fullness.GetComponent<TextMesh>().text = Mathf.FloorToInt(100f * numSouls / capacity) + "%";

        // While the chamber is empty the cooldown stops, so payouts resume where the countdown
        // left off.
        if(numSouls == 0)
        {
            return;
        }

        cooldown -= Time.deltaTime;
        if(cooldown < 0)
        {
            cooldown = cooldownRate;
            // The result is truncated: 4 souls in circle 3 with a 0.25 income bonus gives 4 * 3 *
            // 1.25 = 15.
            int amt = (int) (numSouls * circleNumber * (1+StatManager.current.bonusSoulIncome));
            Game.current.totalMoney += amt;
            floatingText.StartFloat("$" + amt);
        }
    }

    private void OnMouseDown()
    {
        cooldown -= 0.25f;
    }


}
