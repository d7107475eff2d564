/*
 * Keeps money and soul totals on a static instance set at Start, writes them to a label every
 * frame, and opens the game-over window on loss.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour {
    public static Game current;

    public int totalMoney = 0;
    public int totalSouls = 0;
    public MouseMode mouseMode = MouseMode.NORMAL;

    public Window gameOverWindow;
    public Text moneyLabel;

    void Start() {
        current = this;
    }

    void Update() {
        moneyLabel.text = "$" + string.Format("{0:n0}", totalMoney) + "   Souls: " + totalSouls;
    }

    public void Game_Lost() {
        gameOverWindow.Open(true);
    }
}
