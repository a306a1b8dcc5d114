/*
 * Tracks menu joins: CanMove(true) shows the join buttons, and each player's Submit press hides
 * that player's button and adds one to a count that outlives scene loads.
 */
using UnityEngine;

public class ActivePlayers : MonoBehaviour {

    public static ActivePlayers instance;
    public int MaxPlayers = 4;
    private int numberOfPlayers; 
    public GameObject[] buttons;
    private bool canMove;
    private bool move;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
		// Only the first copy becomes instance; later copies are still kept across loads but never
		// referenced here.
		if(instance == null)
        {
            instance = this;
        }
	}
	
	void Update () {
        GameInput();
    }

    private void GameInput()
    {
        if (canMove)
        {
            // Players are numbered from 1 (Submit1 to Submit4 when MaxPlayers is 4) while buttons
            // is indexed from 0, so buttons needs MaxPlayers entries.
            for (int i = 1; i < (MaxPlayers + 1); i++)
            {
                // A press that hides button i is player i joining, counted once.
                if (Input.GetButtonDown("Submit" + i) && buttons[i-1].activeSelf)
                {
                    buttons[i-1].SetActive(false);
                    numberOfPlayers++;
                }
            }
        }
    }

    public int GetPlayerCount()
    {
        return numberOfPlayers;
    }

    public void CanMove(bool move)
    {
        this.move = move;
        numberOfPlayers = 0;
        // The count resets at once, but canMove only takes the new value 0.1 s later, so Submit
        // presses in that window are ignored.
        Invoke("setMove", 0.1f);
        if (move)
        {
            for (int i = 0; i < MaxPlayers; i++)
            {
                buttons[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < MaxPlayers; i++)
            {
                buttons[i].SetActive(false);
            }
        }
    }

    private void setMove()
    {
        canMove = move; 
    }
}
