/*
 * A soul orb flies at 7 units per second toward its target and is destroyed if the target
 * disappears. On first reaching the target, it turns black and retargets to the object named
 * "Portal". On reaching that object, it takes 1 from the Portal's hps and destroys itself.
 */
using UnityEngine;

public class SoulOrb : MonoBehaviour
{
    public Transform target;
    private float speed = 7;

    private bool isDeathMode = false;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.current.PlaySound("Soul Suck");
    }

    // Update is called once per frame
    void Update()
    {
        if(target == null)
        {
            Destroy(this.gameObject);
            return;
        }
        Vector2 diff = target.position - transform.position;

        // Arrival means coming within 0.2 units, and the same check serves both the first target
        // and the Portal.
        if(diff.magnitude <= 0.2f)
        {
            if (!isDeathMode)
                StartDeathMode();
            else
            {
                // The second target must carry a Portal component.
                target.GetComponent<Portal>().hps -= 1;
                SoundManager.current.PlaySound("Portal Damage");
                Destroy(this.gameObject);
            }                
        }
        else
        {
            transform.Translate(diff.normalized * speed * Time.deltaTime);
        }
    }

    private void StartDeathMode()
    {
        isDeathMode = true;
        target = GameObject.Find("Portal").transform;
        SetColor(new Color32(0, 0, 0, 255));
    }

    public void SetColor(Color32 c)
    {
        GetComponent<SpriteRenderer>().color = c;
        // The channel bytes add up as int, so 765 is the largest sum; dark colors such as the
        // death-mode black give the trail a grey tint of 55, 55, 55 while the sprite keeps the
        // original color.
        if (c.r + c.g + c.b < 100)
        {
            c = new Color32(55, 55, 55, 255);
        }
        GetComponentInChildren<TrailRenderer>().material.SetColor("_TintColor", c);
    }
}
