using UnityEngine;

public class ZoomToDemon : MonoBehaviour {
	
	public static ZoomToDemon current;
	// Use this for initialization
	void Start () {
		current = this;
		// current is set before deactivating, so other code can still reach it.
		gameObject.SetActive(false);
	}
}
