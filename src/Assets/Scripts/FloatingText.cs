/*
 * Floats a text upward at speed units per second for floatTime seconds, then puts it back and
 * hides it.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour {
    public float floatTime = 1f;
    public float speed = 1f;

    private float timeLeft = 0;
    private Vector3 startPosition;

    public void StartFloat(string s) {
        // Only a start from rest records the position, so restarting mid-float returns to the
        // first start instead of climbing higher.
        if (timeLeft <= 0) {
            startPosition = transform.localPosition;
        }
        transform.localPosition = startPosition;
        timeLeft = floatTime;
        GetComponent<TextMesh>().text = s;
        gameObject.SetActive(true);
    }

    void Update() {
        timeLeft -= Time.deltaTime;
        transform.localPosition = transform.localPosition + new Vector3(0, speed * Time.deltaTime, 0);
        if (timeLeft <= 0) {
            transform.localPosition = startPosition;
            gameObject.SetActive(false);
        }
    }
}
