/*
 * Two shared range indicators, one for turrets and one for boosters, are registered in static
 * slots. Start places each one by whether its object name contains "Turret" or "Booster". LockTo
 * then scales, shows and attaches one of them to a target, and it follows that target until the
 * target is destroyed.
 */
using UnityEngine;

public class RangeCircle : MonoBehaviour
{
    private static RangeCircle booster;
    private static RangeCircle turret;

    private Transform target;


    // Start is called before the first frame update
    void Start()
    {
        // Both slots must be filled by Start before LockTo or TurnOff runs, because those methods
        // dereference them.
        if(this.gameObject.name.Contains("Turret")){
            turret = this;
        }
        if (this.gameObject.name.Contains("Booster"))
        {
            booster = this;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (target == null)
        {
            // Hides both circles, not only this one.
            TurnOff();
            return;
        }

        // Follows the target, shifted slightly toward negative z.
        transform.position = target.position + new Vector3(0, 0, -0.1f);

    }

    public static void LockTo(Transform t, float radius, bool isBooster)
    {
        if (isBooster)
        {
            booster.target = t;
            // The radius becomes the x and y scale, so the circle's drawn size depends on its
            // sprite being one unit across.
            booster.transform.localScale = new Vector3(radius, radius, 1);
            booster.gameObject.SetActive(true);
        } else
        {
            turret.target = t;
            turret.transform.localScale = new Vector3(radius, radius, 1);
            turret.gameObject.SetActive(true);
        }
        
    }

    public static void TurnOff()
    {
        booster.gameObject.SetActive(false);
        turret.gameObject.SetActive(false);
    }
}
