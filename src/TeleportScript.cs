/*
 * Moves the camera next to a satellite found by its oname, and sets every satellite's speed
 * multiplier from an integer string; pause passes "0".
 */
using UnityEngine;

public class TeleportScript : MonoBehaviour
{
    public GameObject playerCamera;
	
	public int speed = 1;
	
	

    public void onIDEntered(string input)
    {
        SatelliteScript[] satellites = FindObjectsOfType<SatelliteScript>();
        for (int i = 0; i < satellites.Length; i++)
        {
            if (satellites[i].data.oname == input)
            {
                print("Found: " + input);
                playerCamera.transform.position = satellites[i].transform.position;
                playerCamera.transform.LookAt(Vector3.zero);
                // Looks at the origin, then backs 15 units away from it, so the satellite sits in
                // view.
                playerCamera.transform.position += playerCamera.transform.forward * -15f;
                return;
            }
        }
    }
	
	
	
	public void changeSpeed(string input)
	{
		SatelliteScript[] satellites = FindObjectsOfType<SatelliteScript>();
		
		speed = int.Parse(input);
		
		for (int i = 0; i < satellites.Length; i++)
        {          
                satellites[i].speedMultiplier = speed;           
        }
	}
}
