using UnityEngine;

public class SatelliteLabelling : MonoBehaviour
{
    private Canvas label;
    // Start is called before the first frame update
    void Start()
    {
        label = GetComponentInChildren<Canvas>();
        label.worldCamera = Camera.main;
    }

    private void OnWillRenderObject()
    {
        // Facing the camera just before render keeps text readable from any angle.
        label.transform.LookAt(Camera.main.transform);
    }

    // Update is called once per frame
    void Update()
    {
        float distance = Vector3.Distance(Camera.main.transform.position, transform.position);
        // Labels are only shown within 500 scene units of the camera to reduce clutter.
        label.enabled = distance < 500;
        
    }
}
