using UnityEngine;

public class StunFX : MonoBehaviour {
    public float rotation;
	// Update is called once per frame
	void Update () {
        // rotation is in degrees per second about its own up axis, so the spin is independent of
        // frame rate.
        transform.Rotate(Vector3.up * rotation * Time.deltaTime);
	}
}
