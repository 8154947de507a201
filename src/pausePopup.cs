using UnityEngine;

public class pausePopup : MonoBehaviour
{
	public GameObject notify;


    // Start is called before the first frame update
    void Start()
    {
		// The popup starts hidden, so the first toggle shows it in step with InputController's
		// paused flag.
		notify.SetActive(false);
    }

 
	public void toggleVisibility()
	{
		
		if (!notify.activeSelf)
		{
			notify.SetActive(true);
		}
		else
		{
			notify.SetActive(false);
		}
		
	}
			


}
