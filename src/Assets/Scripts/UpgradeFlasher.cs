/*
 * The Image pulses with a green tint while the upgrade panel reports that an upgrade is available.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeFlasher : MonoBehaviour {
    UpgradePanel upgradePanel;
    float flashAmount = 0f;

    Image img;

	// Use this for initialization
	void Start () {
        upgradePanel = FindObjectOfType<UpgradePanel>();
        img = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
        flashAmount -= Time.deltaTime;
        // When flashAmount drops to 0.25 it refills to 0.5, so the color cycles between
        // (0.5,1,0.5) and (0.75,1,0.75).
        if (flashAmount <= 0.25f)
        {
            if (upgradePanel.UpgradeAvailable())
            {
                flashAmount = 0.5f;
            }
            else {
                flashAmount = 0f;
            }
        }

        if (flashAmount > 0f)
        {
            img.color = new Color(1f - flashAmount, 1f, 1f - flashAmount);
        }
        else {
            img.color = Color.white;
        }
	}
}
