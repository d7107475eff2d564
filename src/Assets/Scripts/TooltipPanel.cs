/*
 * One panel shows whichever Tooltip was last passed to Show, and Hide closes it only if the caller
 * is still the one shown. Start stores the panel in a static field, which the static methods use.
 * While active, Update moves the panel to the mouse by converting its screen position into the
 * parent canvas's local space. Update also rewrites the text each frame so live stats like DPS or
 * soul level stay current.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipPanel : MonoBehaviour {

    static TooltipPanel current;

    Tooltip displaying;
    Text text;
    Text cost;

	void Start () {
        current = this;
        text = transform.Find("Text").GetComponent<Text>();
        cost = transform.Find("Cost").GetComponent<Text>();
        // The panel starts hidden until Show activates it.
        current.gameObject.SetActive(false);
	}
    
    void Update() {
        // This is Unity's null check, so it is also true once the displayed object has been
        // destroyed. The panel then hides itself.
        if (displaying == null) {
            gameObject.SetActive(false);
            return;
        }

        Canvas canvas = GetComponentInParent<Canvas>();
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out localPoint);

        // Set the parent panel to the mouse position
        transform.position = canvas.transform.TransformPoint(localPoint);

        UpdateText();
    }

    void UpdateText() {
        current.text.text = displaying.text;
        // A Soulzooka reports its soul level instead of DPS, even though it also carries a Turret.
        if (displaying.GetComponent<Soulzooka>()) {
            current.text.text += "\nCurrent Soul Level: " + displaying.GetComponent<Soulzooka>().CurrentSoulLevel();
        }
        else if (displaying.GetComponent<Turret>()) {
            current.text.text += "\nCurrent DPS: " + displaying.GetComponent<Turret>().CurrentDPS();
        }
        // The cost label is hidden when cost is zero or negative.
        if (displaying.cost > 0)
        {
            // "{0:n0}" adds group separators and drops decimals, so 12500 becomes "$12,500" under
            // an English culture.
            current.cost.text = "$" + string.Format("{0:n0}", displaying.cost);
            current.cost.gameObject.SetActive(true);
        }
        else {
            current.cost.gameObject.SetActive(false);
        }
    }

    public static void Show(Tooltip t) {
        current.gameObject.SetActive(true);
        current.displaying = t;
        current.UpdateText();
    }

    public static void Hide(Tooltip t) {
        if (current.displaying == t) {
            current.gameObject.SetActive(false);
        }
    }
}
