/*
 * Moves one crab from its own numbered input axes: the left axes set horizontal velocity, the
 * right axes set its facing, and falling below height costs an HP and respawns it at a fixed
 * point, or deactivates it on its last HP.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class PlayerMovement : MonoBehaviour {

    public int playerNo;
    public float velocity = 2f;
    [Range(10, 200)]
    public float velocityMultiplier = 100f;
    public Animator anim;

    [HideInInspector]
    public Rigidbody rBody;
    float hor;
    float ver;
    float hRot;
    float vRot;
    Vector3 rot;
    Player pl;
    public bool hit;
    public GameObject stunFX;
    public float height;
    
    string sHorizontal = "Horizontal";
    string sVertical = "Vertical";
    string sRotHorizontal = "RotHorizontal";
    string sRotVertical = "RotVertical";

    void Start () {
        rBody = GetComponent<Rigidbody>();
        pl = GetComponent<Player>();
        rot = transform.rotation.eulerAngles;
        
        // Suffixes make per-player axis names, so playerNo 2 reads Horizontal2.
        sHorizontal = sHorizontal + playerNo;
        sVertical = sVertical + playerNo;
        sRotHorizontal = sRotHorizontal + playerNo;
        sRotVertical = sRotVertical + playerNo;
    }
	
    void FixedUpdate () {
        if(transform.position.y < height)
        {
            if(pl.HP > 1)
            {
                pl.HP--;
                transform.position = new Vector3(0f, 1, -8f);
            }
            else
            {
                transform.gameObject.SetActive(false);
            }
        }
        GameInput();
        Movement();
    }

    void Movement()
    {
        Vector3 mov = new Vector3(hor, 0, ver);
        // Vertical velocity is preserved so gravity still acts while horizontal speed is set
        // directly.
        // While stunned, velocity is not overwritten, so the knockback force carries the crab.
        if (!hit)
        {
            // With hor 1, velocity 2, fixedDeltaTime 0.02 and multiplier 100, the crab moves
            // sideways at 4 units per second.
            rBody.velocity = mov * velocity * Time.fixedDeltaTime * velocityMultiplier + Vector3.up * rBody.velocity.y;
        }

        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rot), Time.fixedDeltaTime * 10f);
    }

    public void getHit(float stunTime)
    {
        stunFX.SetActive(true);
        hit = true;
        // A second hit before unHit runs schedules another call but doesn't extend the stun; the
        // first pending unHit still clears it.
        Invoke("unHit", stunTime);
    }
    void unHit()
    {
        stunFX.SetActive(false);
        hit = false;
    }

    void GameInput()
    {
        hor = Input.GetAxis(sHorizontal);
        ver = Input.GetAxis(sVertical);
        hRot = Input.GetAxis(sRotHorizontal);
        vRot = Input.GetAxis(sRotVertical);
        
        if (hor != 0 || ver != 0)
        {
            anim.SetBool("Walk", true);
        }
        else
        {
            anim.SetBool("Walk", false);
        }
        // Inside the 0.1 dead zone the previous target heading is kept, so the crab keeps facing
        // where it last aimed.
        if (hRot > 0.1 || hRot < -0.1 || vRot > 0.1 || vRot < -0.1)
        {
            // Atan2(hRot, vRot) turns the stick into a yaw: full right (1, 0) gives 90 degrees,
            // full up (0, 1) gives 0.
            rot = new Vector3(transform.eulerAngles.x, Mathf.Atan2(hRot, vRot) * Mathf.Rad2Deg, transform.eulerAngles.z);
        }
        

    }
}
