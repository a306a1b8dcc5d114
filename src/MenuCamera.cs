/*
 * Drives the menu camera: it eases toward the position and look-at target of the selected named
 * location, GoToLocation switches locations, and Cancel returns to the first location and closes
 * player joining.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuCamera : MonoBehaviour {

    [Header("Crie um emptyGameobject no mundo, e coloque aqui")]
    public Transform looker;
    [Header("Defina o numero de lugares que a camera poderá se posicionar")]
    public CameraLocation[] camLocations;
    [Header("Define a velocidade de scroll")]
    [Range(0.1f, 10)]
    public float velocity = 1;
    CameraLocation location;

	void Start ()
    {
	    if(camLocations != null)
        {
            location = camLocations[0];
        }
        else
        { Debug.LogError("Camera has no focus position"); }
	}

    public void ChangeScene(string scene)
    {
        SceneManager.LoadScene(scene);
    }
	
	void Update () {
        if (location != null)
        {
            // Lerp by velocity * deltaTime closes a fixed fraction of the remaining gap each
            // frame, about 1/60 per frame at velocity 1 and 60 fps, so motion slows as it arrives.
            transform.position = Vector3.Lerp(transform.position, location.focusLocation.position, velocity * Time.deltaTime);
            looker.position = Vector3.Lerp(looker.position, location.focusLookAt.position, velocity * Time.deltaTime);

            // The camera aims at the eased looker rather than the target point, so the view turns
            // smoothly too.
            transform.LookAt(looker);
        }
        else { Debug.LogError("Camera has no focus position"); }
        if (Input.GetButtonDown("Cancel"))
        {
            GoToLocation(camLocations[0].Name);
            ActivePlayers.instance.CanMove(false);
        }
            
    }

    public void GoToLocation(string focus)
    {
        for (int i = 0; i < camLocations.Length;i++)
        {
            if (camLocations[i].Name == focus)
            {
                location = camLocations[i];
                return;
            }
        }
        // An unknown name logs an error and falls back to the first location.
        Debug.LogError("Camera has no focus position");
        location = camLocations[0];
    }
}

[System.Serializable]
public class CameraLocation
{
    [Header("O nome do local. Você vai usar ele para trocar a posição da camera")]
    public string Name;
    [Header("A posição que a camera deverá se posicionar")]
    public Transform focusLocation;
    [Header("O ponto que a camerá devera olhar")]
    public Transform focusLookAt;
    public CameraLocation()
    {}
}
