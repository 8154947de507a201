/*
 * Value types shared between scripts: city holds a row of the city file and its scene position,
 * and satellite holds per-satellite JSON fields plus three TLE lines.
 */
using UnityEngine;

public struct city
{
	public string country;
	public string name;
	public string full;
	public float lat;
	public float lng;
	public float population;

	public Vector3 location;
}

public struct satellite
{
	public string name;
	public string oname;
    public float id;
    public float time;
    public float lat;
    public float lng;
    public float epoch;
    public float alt;
    public float periapsis;
	public float latd;
	public float longd;
	public float lat2;
	public float lng2;
	public float illum;
	public float raan;
	public float age;
	public string tle0;
	public string tle1;
	public string tle2;
	
} 
