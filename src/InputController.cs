/*
 * Drives the camera each frame in one of two modes that CityScript sets from config: mode 1 locks
 * the cursor for first-person flying, and mode 2 orbits the origin while the mouse button is held.
 * Search flips toggleFind, which both shows or hides the route menu and blocks or allows camera
 * movement. Pause toggles the pause popup, disables the route script and stops satellites through
 * TeleportScript. It then restores the saved speed on the next press.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
    float x;
    float y;
    float fwd;
    float rgt;
    public int configToUse;
    public GameObject groundStation;
    public GameObject satelliteRouteManager;
    public SatelliteRouteScript srs;
    public TeleportScript ts;
    /// <summary>
    /// Starts true, so the camera stays still until Search is first pressed.
    /// </summary>
    private bool toggleFind = true;
    private float speedMultiplier;
    private bool toggle;

    

    public pausePopup pp;

    void Start()
    {
        //CONFIG 1 = LOCKED CURSOR AND FIRST PERSON MOVEMENT
        //CONFIG 2 = FREE CURSOR AND ROTATION ON DRAG
        if (configToUse == 1)
        {
			Cursor.lockState = CursorLockMode.Locked;
        }
        if (configToUse == 2)
        {
			Cursor.lockState = CursorLockMode.None;
        }
    }
    

	private void pauseFunc()
	{
			pp.toggleVisibility();
			
			toggle = !toggle; //trigger toggle
			
		
			if(toggle) { 
				srs.enabled = false;
				// The integer speed is saved before zeroing; changeSpeed parses it back from its
				// string form on resume.
				speedMultiplier = ts.speed;
				
				ts.changeSpeed("0");
			}
			else
			{
				srs.enabled = true;
				ts.changeSpeed(speedMultiplier.ToString());
				
			}
	}

    // Update is called once per frame
    void Update()
    {
		//Pause Code
		if(Input.GetButtonDown("Pause"))
		{
			pauseFunc();
		}
		
        //FirstPerson Controls
        if (configToUse == 1)
        {
            // Mode 1 accumulates mouse motion into absolute yaw and pitch, while mode 2 below uses
            // only this frame's delta.
            x += Input.GetAxis("Mouse X");
            y -= Input.GetAxis("Mouse Y");

            fwd = Input.GetAxis("Vertical");
            rgt = Input.GetAxis("Horizontal");
			
            if (!toggleFind)
            {
                transform.rotation = Quaternion.Euler(y, x, 0);

                // Moves 2 units per axis unit each frame, in the camera's own facing.
                transform.position += transform.rotation * new Vector3(rgt * 2, 0, fwd * 2);
            }
        }

        //OrbitView Controls
        if (configToUse == 2)
        {
            x = Input.GetAxis("Mouse X");
            y = Input.GetAxis("Mouse Y");
            bool down = Input.GetMouseButton(0);

            if (!toggleFind)
            {
                transform.LookAt(Vector3.zero);

                float scroll = Input.GetAxisRaw("Mouse ScrollWheel");
                // posDif is the camera's height above the 640-radius city sphere. Drag speed
                // scales with height/1280, so a camera 1280 from the origin turns at half the base
                // rate.
                float posDif = Vector3.Distance(Vector3.Normalize(transform.position) * 640, transform.position);
                float posCurr = Vector3.Distance(Vector3.zero, transform.position);
				print(posCurr);


                // Scrolling moves along forward, which points at the origin after LookAt. At or
                // below 660 the camera is pushed out to 661, so zoom works again on the next
                // frame.
                if (posCurr > 660)
                {
                    transform.position += transform.forward * scroll * 200;
                }
                else
				{
                    transform.position = Vector3.Normalize(transform.position) * 661;
                }
				
				
                if (down)
                {             
                    transform.RotateAround(Vector3.zero, transform.up, x * (posDif / (1280)) * (100 * Time.deltaTime));
                    transform.RotateAround(Vector3.zero, transform.right, -y * (posDif / (1280)) * (100 * Time.deltaTime));
                }
            }
        }

        if (Input.GetButtonDown("Search"))
        {
            if (toggleFind == false)
            {
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;
				
                toggleFind = true;
				
                //trigger input menu to pop up here
                satelliteRouteManager.SetActive(true);
                satelliteRouteManager.GetComponentInChildren<CanvasGroup>().alpha = 1;
                satelliteRouteManager.GetComponentInChildren<CanvasGroup>().interactable = true;
            }
            else
            {
                // Leaving search relocks and hides the cursor only in mode 1.
                if (configToUse == 1)
                {
                    Cursor.lockState = CursorLockMode.Locked;
					Cursor.visible = false;
				}
                toggleFind = false;
                //toggle input menu off
                satelliteRouteManager.GetComponentInChildren<CanvasGroup>().alpha = 0;
                satelliteRouteManager.GetComponentInChildren<CanvasGroup>().interactable = false;
            }
        }   

        if (Input.GetButtonDown("Quit"))
        {
            Application.Quit();
        }
    }
}
