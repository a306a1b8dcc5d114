/*
 * Marks the crab as defending while it overlaps a mob-tagged trigger, also lighting that object's
 * Shield; Wave then skips its damage.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    public bool defend;
    public int HP = 3;

    void Start()
    {
    }
    void Update () {
	}

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "mob")
        {
            other.GetComponent<Shield>().isDefending = true;
            defend = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "mob")
        {
            other.GetComponent<Shield>().isDefending = false;
            defend = false;
        }
    }
}
