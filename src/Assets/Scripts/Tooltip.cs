/*
 * Shows this object's text and cost in the shared tooltip panel on hover, but only while the mouse
 * mode is NORMAL. It handles UI elements through pointer events and world colliders through mouse
 * events. For world objects it also locks the range circle to a turret's range or a booster's
 * radius.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Tooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Multiline]
    public string text;
    public int cost;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Game.current.mouseMode == MouseMode.NORMAL) {
            TooltipPanel.Show(this);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipPanel.Hide(this);
    }

    public void OnMouseEnter() {
        if (Game.current.mouseMode == MouseMode.NORMAL) {
            TooltipPanel.Show(this);

            if (GetComponent<Turret>() != null) {
                RangeCircle.LockTo(transform, GetComponent<Turret>().CurrentRange(), false);
            } else if (GetComponent<Booster>() != null) {
                RangeCircle.LockTo(transform, GetComponent<Booster>().CurrentRadius(), true);
            }
        }
    }

    /// <summary>
    /// Hide is called in every mouse mode, but the panel closes only if this tooltip is the one on
    /// display.
    /// </summary>
    public void OnMouseExit() {
        TooltipPanel.Hide(this);

        if (Game.current.mouseMode == MouseMode.NORMAL) {
            RangeCircle.TurnOff();
        }
    }
}
