/*
 * At scene start, places the joined players at random free spawn points and removes the join
 * tracker; afterwards it deactivates any player that falls below deathLine.
 */
using UnityEngine;

public class PLayersManager : MonoBehaviour {

    public int qtdPlayers;
    public Transform[] spawnPoints;
    public GameObject[] players;
    public float deathLine;

	// Use this for initialization
	void Start () {
        qtdPlayers = ActivePlayers.instance.GetPlayerCount(); 

        for(int i = 0; i < qtdPlayers; i++)
        {
            bool anyPointActive = false;
            for (int k = 0; k < spawnPoints.Length; k++)
            {
                if (spawnPoints[k].gameObject.active)
                {
                    anyPointActive = true;
                }
            }
            // Random picks repeat until an active point turns up; using a point disables it, so no
            // two players share one, and a player keeps its position when no point is left.
            while (anyPointActive)
            {
                int randNumber = Random.Range(0, spawnPoints.Length);
                if (spawnPoints[randNumber].gameObject.active)
                {
                    players[i].transform.position = spawnPoints[randNumber].transform.position;
                    spawnPoints[randNumber].gameObject.SetActive(false);
                    break;
                }
            }
        }
        DestroyObject(ActivePlayers.instance.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
        foreach (GameObject go in players)
        {
            if (go.transform.position.y < deathLine)
            {
                go.SetActive(false);
            }
        }
	}
}
