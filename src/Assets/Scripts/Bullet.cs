/*
 * Moves a bullet towards its target at 10 units per second. Within 0.2 units it takes life from
 * the target's DemonLord and destroys itself, and losing its target destroys it at once.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
    public Transform target;
    public float damage = 1f;
    public bool soulDamage = false;

    private float speed = 10;

    void Update() {
        if (target == null) {
            Destroy(gameObject);
            return;
        }

        Vector2 diff = target.position - transform.position;
        if (diff.magnitude <= 0.2f) {
            Hit(target.GetComponent<DemonLord>());
            Destroy(gameObject);
            return;
        }

        transform.position = transform.position + (Vector3)(diff.normalized * speed * Time.deltaTime);
    }

    // A soul bullet takes its share of the life the Demon Lord has left
    void Hit(DemonLord d) {
        if (soulDamage) {
            // Damage 0.1 with 500 life left takes 50.
            d.lifeSpan -= d.lifeSpan * damage;
        } else {
            d.lifeSpan -= damage;
        }
    }
}
