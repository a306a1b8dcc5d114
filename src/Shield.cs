/*
 * Each frame shows the on sprite while isDefending, set by Player, is true, and the off sprite
 * otherwise.
 */
using UnityEngine;

public class Shield : MonoBehaviour {

    public bool isDefending;
    public Sprite off; 
    public Sprite on;
    SpriteRenderer sprt;

    void Start()
    {
        sprt = transform.GetComponent<SpriteRenderer>();
    }

    void Update () {
	    if(isDefending)
        {
            sprt.sprite = on;
        }
        else
        {
            sprt.sprite = off;
        }
	}
}
