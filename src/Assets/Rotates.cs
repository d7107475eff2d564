using UnityEngine;

public class Rotates : MonoBehaviour
{
    public Vector3 rot = new Vector3(0f, 0f, 45f);

    // Update is called once per frame
    void Update()
    {
        // Applied every frame without deltaTime, so spin speed depends on frame rate.
        transform.Rotate(rot);
    }
}
