/*
 * Makes a defender wander to random NavMesh points while facing the wave's angle; once the wave's
 * timeToWave is 10 or below it stops and shows its shield, then resumes and hides it 3 s after the
 * countdown is back above 10.
 */
using UnityEngine;

public class Defenders : MonoBehaviour {
    public Transform wave;
    public float walkRadius = 3f;
    public GameObject shield;
    Wave wv;
    NavMeshAgent agent;
    
	// Use this for initialization

	void Start () {
        agent = GetComponent<NavMeshAgent>();
        FindNewPoint();
        wv = wave.GetComponent<Wave>();
        if(shield.activeSelf)
        {
            shield.SetActive(false);
        }
	}
	void FixedUpdate () {
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, wv.angle, 0), Time.fixedDeltaTime * 10f);
        if (wv.timeToWave > 10 && shield.activeSelf)
        {
            Invoke("dropShield", 3f);
        }
        if (wv.timeToWave > 10)
        {
            // Picks a new point only after arriving and either losing the path or standing still.
            if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
            {
                if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
                {
                    FindNewPoint();
                }
            }
        }
        else
        {
            agent.Stop();
            shield.SetActive(true);
        }
        
    }

    private void FindNewPoint()
    {
        Vector3 finalPosition = Random.insideUnitSphere * walkRadius;
        finalPosition += transform.position;
        NavMeshHit hit;
        // The random spot inside walkRadius is snapped to the nearest NavMesh point within
        // walkRadius, using area mask 1.
        NavMesh.SamplePosition(finalPosition, out hit, walkRadius, 1);
        agent.destination = hit.position;
    }
    

    void dropShield()
    {
        agent.Resume();
        shield.SetActive(false);
    }
}
