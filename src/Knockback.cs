/*
 * Gives a crab its attack: on its numbered Atack button, unless stunned, it triggers the Hit
 * animation and checks a box in front of it, stunning and pushing every other crab inside.
 */
using UnityEngine;

public class Knockback : MonoBehaviour {

    PlayerMovement PM;
    public float radius = 5f;
    public float power = 10f;
    public float stunTime = 1f;
    public float distance;
    Vector3 pos;
    public Vector3 boxColl;
    Quaternion rot;
    public Animator anim;
    string sAtack = "Atack";

    void Start(){
        PM = transform.GetComponent<PlayerMovement>();
        sAtack = sAtack + PM.playerNo;
    }

	void Update () {
        if (Input.GetButtonDown(sAtack) && !PM.hit)
        {
            anim.SetTrigger("Hit");
            KnockbackFX();
        }
    }

    void KnockbackFX()
    {
        // The box centre sits distance units ahead, with half extents boxColl, and is turned only
        // by the crab's yaw so tilt doesn't skew it.
        pos = transform.position + transform.forward * distance;
        rot = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
        Collider[] impact = Physics.OverlapBox(pos, boxColl, rot);

        foreach (Collider obj in impact)
        {
            // Objects are skipped by name, so any object sharing this crab's name escapes too.
            if(obj.name != transform.name)
            {
                if (obj.tag == "crab")
                {
                    obj.GetComponent<PlayerMovement>().getHit(stunTime);
                    Debug.Log("obj" + obj.name);
                    Rigidbody rb = obj.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        rb.AddForce(transform.forward * power, ForceMode.Acceleration);
                    }
                }
            }
            
            
        }
    }

    void stunEnemy()
    {
    }
}
