/*
 * Each physics step turns this object a little toward the wave's current angle minus 90 degrees
 * about the Y axis.
 */
using UnityEngine;

public class Biruta : MonoBehaviour {

    public Transform wave;
    public Wave wv;

	void Start () {
        wv = wave.GetComponent<Wave>();
	}
	
	void FixedUpdate () {
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, (wv.angle - 90), 0), Time.fixedDeltaTime * 1f);
    }
}
