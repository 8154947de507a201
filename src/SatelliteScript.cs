/*
 * Places a satellite at radius alt/10 + 640 from its lat and lng, then circles it around the
 * origin. Its orbit plane is set by the origin, the current point and a second point built from
 * lat2 and lng2.
 */
using UnityEngine;
using UnityEngine.UI;

public class SatelliteScript : MonoBehaviour
{
    public satellite data;
	public float speedMultiplier = 1;
    public Vector3 pos2;

    public Vector3 upVectorOfOrbit;
    public string[] tle2;  
    public float speed;

    public void applyData(satellite data_in)
    {
        data = data_in;

        transform.position = Quaternion.AngleAxis(data.lng, -Vector3.up) * Quaternion.AngleAxis(data.lat, -Vector3.right) * new Vector3(0, 0, (data.alt / 10) + 640);
        pos2 = Quaternion.AngleAxis(data.lng2, -Vector3.up) * Quaternion.AngleAxis(data.lat2, -Vector3.right) * new Vector3(0, 0, (data.alt / 10) + 640);
        Vector3 p1 = Vector3.zero;
        Vector3 p2 = transform.position;
        Vector3 p3 = pos2;
        //calculate using eqn of plane
        Vector3 v1 = p2 - p1;
        Vector3 v2 = p3 - p1;
        Vector3 v3 = Vector3.Cross(v1, v2);
        // The unit normal of that plane is the axis that Update rotates about.
        upVectorOfOrbit = v3 / v3.magnitude;
		
		
		float meanMotion = 15.0f; //revolutions per day, roughly that of a low orbit
		
		bool tle_found = false;
		
		if(data.tle2 != null)
		{
			tle2 = data.tle2.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			
			// Mean motion is the eighth whitespace-separated field of the TLE's second line.
			meanMotion = float.Parse(tle2[7], System.Globalization.CultureInfo.InvariantCulture);
			tle_found = true;
		}
		
		// Degrees per second, scaled by speedMultiplier; the default of 15 gives 0.0625.
		speed = meanMotion / 240;//for 25,200 it gets like 4.84 - satsec/(40.684330*2PI)
		GetComponentInChildren<Text>().text = data.oname + "\n" + data.alt.ToString() + "km\n" + "Orbit data available: " + tle_found.ToString();
    }

    // Update is called once per frame
    void Update()
    {		
        transform.RotateAround(Vector3.zero, upVectorOfOrbit, speed*speedMultiplier * Time.deltaTime);
    }
}
