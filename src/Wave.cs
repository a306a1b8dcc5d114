/*
 * Runs the wave: setWave resets it to the origin facing angle and repeats after a random interval,
 * it drifts backward once the first interval ends, and each physics step it hurts crabs in its
 * box.
 */
using UnityEngine;

public class Wave : MonoBehaviour {
    
    public float angle;
    
    public float speed;
    public Vector2 timeRange;
    public float timeToWave = 20;
    public Vector3 boxColl;
    public float offset;

    bool startmov;

	// Use this for initialization
	void Start () {
        setWave();
        Invoke("setmove", timeToWave);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (startmov)
        {
            transform.position += transform.forward * -speed * Time.deltaTime;
        }
	}

    void FixedUpdate()
    {
        timeToWave -= Time.fixedDeltaTime;
        Collider[] impact = Physics.OverlapBox(transform.position + transform.forward  * offset, boxColl, transform.rotation);

        foreach (Collider obj in impact)
        {
            if (obj.tag == "crab")
            {
                // Each overlapping physics step costs one HP; at 1 HP the crab is deactivated
                // instead.
                if (!obj.GetComponent<Player>().defend)
                {
                    if(obj.GetComponent<Player>().HP > 1)
                    {
                        obj.GetComponent<Player>().HP--;
                    }
                    else
                    {
                        obj.gameObject.SetActive(false);
                    }
                }

            }
        }
    }

    void setmove()
    {
        startmov = true;
    }

    void setWave()
    {
        Debug.Log("as");
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.Euler(new Vector3(0, angle, 0));
        timeToWave = Random.Range(timeRange.x, timeRange.y);
        // Picking the angle 3 s in lets Biruta and Defenders turn toward the next reset's heading
        // early.
        Invoke("newAngle", 3f);
        Invoke("setWave", timeToWave);
    }

    void newAngle()
    {
        // Gives one of eight headings 45 degrees apart: 4997 % 8 = 5, times 45 gives 225.
        angle = Random.Range(0, 5000) % 8 * 45;
    }
}
