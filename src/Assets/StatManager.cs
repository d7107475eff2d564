/*
 * Keeps global upgrade bonuses that other scripts read through the static current. Every frame, it
 * updates each building button's tooltip cost and price label from BuildingCost. The label turns
 * red when the price is more than Game.totalMoney.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatManager : MonoBehaviour
{
    public static StatManager current;


    public GameObject[] buildingButtons;



    public float bonusFlatDamage = 0;
    public float bonusTurretRange = 0;
    public float bonusFireRate = 0;
    public int bonusChamberCapacity = 0;
    public float bonusPortalSpeed = 0;
    public float bonusSoulIncome = 0;
    public float bonusBoostRange = 0;
    public float portalRegen = 0;


    // Start is called before the first frame update
    void Start()
    {
        current = this;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateBuildingButtons();
    }

    private void UpdateBuildingButtons()
    {
        for (int i = 0; i < buildingButtons.Length; i++)
        {
            buildingButtons[i].GetComponent<Tooltip>().cost = BuildingCost(i);
            // Each button needs a Tooltip component and a child named "Cost" with a Text
            // component.
            Text t = buildingButtons[i].transform.Find("Cost").GetComponent<Text>();
            // The n0 format adds digit grouping and drops decimals: with US culture settings, 2560
            // shows as "$2,560".
            t.text = "$" + string.Format("{0:n0}", BuildingCost(i));
            if(BuildingCost(i) > Game.current.totalMoney)
            {
                t.color = Color.red;
            } else
            {
                t.color = new Color(0.2f, 0.2f, 0.2f);
            }
        }               
    }

    public static int BuildingCost(int buildingIndex)
    {
        if (buildingIndex < 9)
        {
            // Building indexes 0 to 8 double in price from 10: index 3 costs 80 and index 8 costs
            // 2560.
            return (int) (Mathf.Pow(2, buildingIndex) * 10);
        }



        switch (buildingIndex)
        {
            case 9:
                return 100;
            case 10:
                return 300;
            case 11:
                return 2500;
            case 12:
                return 500;
            case 13:
                return 500;
            case 14:
                return 500;
        }

        // Any index with no listed price gets this value.
        return 999999;
    }
}
