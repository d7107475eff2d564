/*
 * Every frame, the button's Image turns grey while its cost exceeds the player's money and white
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButton : MonoBehaviour {
    public int myCost = 0;

    void Update() {
        if (myCost > Game.current.totalMoney) {
            GetComponent<Image>().color = Color.gray;
        } else {
            GetComponent<Image>().color = Color.white;
        }
	}
}
