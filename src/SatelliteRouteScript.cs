using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class SatelliteRouteScript : MonoBehaviour
{
    public int startIndex;
	public int endIndex;

    public Dropdown startCountry;
	public Dropdown startDropdown;
    public Dropdown endCountry;
	public Dropdown endDropdown;
	
	public LineRenderer LineRenderTo;
	public LineRenderer LineRenderFrom;
	public LineRenderer LineRenderGCP;
	public Text buttonText;
	float time;
	bool toggleEnabled = false;
	public List<city> groundStations = new List<city>();
	private bool calculateReturn = false;
	
	float lengthGCP;
	
	float timeSinceButton;

	public float minimumDistanceKM;
	public float updateRate = 1f;
	private int nClosest = 5;

    public void dropdownGo()
    {
		toggleEnabled = !toggleEnabled;
		 
		if(toggleEnabled)
		{
			buttonText.text = "Finding Route...";
			//find route using start and end
			city c = groundStations[startIndex];
			city d = groundStations[endIndex];
			
			timeSinceButton = 0.0f; //to record time takens ouput to csv
		}
		else
		{
			buttonText.text = "Find Route?";
		}
    }
	
	//setters
	public void setUpdateRate(string input)
	{
		updateRate = float.Parse(input);
	}
	public void setN(string input)
	{
		nClosest = int.Parse(input);
	}
	
	private float calcAngle(Vector3 start, Vector3 point, Vector3 end)
	{
		Vector3 vectA = (end-start);
		Vector3 vectB = (point-start); 
		
		float angle = Vector3.Angle(vectA, vectB);
		
		Debug.DrawLine(start, start + Vector3.Normalize(vectA)*5, Color.blue, 2f);
		Debug.DrawLine(start, start + Vector3.Normalize(vectB)*5, Color.red, 2f);
		//the angle to some point from a start point relative to the angle of direction of end point
		return angle; 
	}
	
	
	//FindRoute Function - Manages Route Drawing
	private void findRoute()
	{
		city c = groundStations[startIndex];
		city d = groundStations[endIndex];
			
		
		StartCoroutine(pathFinding(c,d,LineRenderTo));
		
		if(calculateReturn)
		{
			StartCoroutine(pathFinding(d,c,LineRenderFrom));
		}
	}
	
	
	
	public void drawGCP()
	{
		city c = groundStations[startIndex];
		city d = groundStations[endIndex];
		
		lengthGCP = 0;
		
		LineRenderGCP.positionCount = 200;
		
		float increments = 1.0f/LineRenderGCP.positionCount;
		float t = 0;
		
		Vector3 nextPoint = c.location;
		
		for(int i = 0; i < LineRenderGCP.positionCount-1; i++)
		{	
			Vector3 position = Vector3.Slerp(c.location, d.location, t);
			lengthGCP += Vector3.Distance(nextPoint, position);
			nextPoint = position;
			LineRenderGCP.SetPosition(i, position);
			t += increments;
		}
		
		// The last point is set explicitly because t stops short of 1 after 199 steps.
		LineRenderGCP.SetPosition(199, d.location);
		lengthGCP += Vector3.Distance(nextPoint, d.location);
	}
	
	
	private float customDistanceMask(Vector3 source, Vector3 destination)
	{
        float distanceToCheck = Vector3.Distance(source, destination);
		

        if (distanceToCheck < minimumDistanceKM)
        {
            // Satellites closer than minimumDistanceKM are pushed to the end of the ordering so
            // they are never picked first.
            return float.PositiveInfinity; //dumb way of doing it but throws distance to infinity
        }		
		
		return distanceToCheck;
	}

    private IEnumerator pathFinding(city start, city end, LineRenderer lr)
	{
		yield return null;
				
		List<SatelliteScript> satellitePoints = new List<SatelliteScript>();
		
		List<SatelliteScript> totalSatellites = FindObjectsOfType<SatelliteScript>().ToList();

		// The first hop is the nearest satellite to the start city outside the minimum distance;
		// an empty satellite list throws here.
		SatelliteScript currentSatellite = totalSatellites.OrderBy(t => customDistanceMask(t.transform.position, start.location)).ToArray()[0]; //override distance with higher number if distance sat contains is not wanted
		
		totalSatellites.Remove(currentSatellite); //search responded, prevent it going back to a previous sat
		
		SatelliteScript[] satellitesToCheck = (totalSatellites.OrderBy(t => customDistanceMask(t.transform.position, currentSatellite.transform.position))).Take(nClosest).ToArray(); //get all sats in that radius including itself.
		// Among the nClosest neighbours, the one whose direction deviates least from the line to
		// the destination is chosen.
		SatelliteScript nextSatellite = (satellitesToCheck.OrderBy(t => calcAngle(currentSatellite.transform.position, t.transform.position, end.location))).ToArray()[0]; //sort by the lowest angle relative to destination, top will be selected as its move towards destination
				
		// Maximum reach is alt/10 divided by sin 40°, about 1.556 × altitude in units; for alt 550
		// that is 55 / 0.643 ≈ 85.6 units.
		float maxDistanceConnectable = Mathf.Abs(currentSatellite.data.alt / 10 / Mathf.Sin((40*(Mathf.PI/180))));  //Trig to get the maximum theoretical distance between orbit at the current altitude, 40 giving the highest supported connection angle



		float distanceToEnd = Vector3.Distance(currentSatellite.transform.position, end.location);
		
		// Greedy hops continue until the current satellite is within reach of the destination;
		// each pass yields one frame.
		while(distanceToEnd > maxDistanceConnectable)
		{
			//for each loop, we need to reinitialise search of the next satellite to connect to
			//we then need to check if that new satellite becomes to close for the equation above and repeat
			yield return null;

			satellitePoints.Add(currentSatellite);
			// Visited satellites are removed so that the route cannot revisit them.
			totalSatellites.Remove(nextSatellite);
			
			currentSatellite = nextSatellite; //new sat
			
			satellitesToCheck = (totalSatellites.OrderBy(t => customDistanceMask(t.transform.position, currentSatellite.transform.position))).Take(nClosest).ToArray(); //get all sats in that radius.
			nextSatellite = (satellitesToCheck.OrderBy(t => calcAngle(currentSatellite.transform.position, t.transform.position, end.location))).ToArray()[0]; //add the angle check for next loop
			
			maxDistanceConnectable = Mathf.Abs(currentSatellite.data.alt / 10 / Mathf.Sin((40*(Mathf.PI/180)))); //recalc for next
			distanceToEnd = Vector3.Distance(currentSatellite.transform.position, end.location); //and again
		}
		
		//Once we exit loop, distanceToEnd < maxDistance from intended destination, we need to make one more connection and jump meets conditions to end the connection loop
		satellitePoints.Add(currentSatellite);
		if(satellitePoints.Count > 0)
		{
			renderPath(start, end, satellitePoints, lr);
		}
        
    }

	public void returnRoute(bool value)
	{
		calculateReturn = value;
	}

    public void renderPath(city start, city end, List<SatelliteScript> satellitePoints, LineRenderer lr)
    {
		List<Vector3> pointsToRender = new List<Vector3>();
		pointsToRender.Add(start.location);
		
		for(int i = 0; i < satellitePoints.Count; i++)
		{
			pointsToRender.Add(satellitePoints[i].transform.position);
		}
		
		pointsToRender.Add(end.location);
		
        lr.positionCount = pointsToRender.Count;
        lr.SetPositions(pointsToRender.ToArray());	//compress to raw array and set to linerenderer to show.
		
		writeOutput(start, end, lr);
		satellitePoints.Clear(); //clear satellites to save memory		
	}
	

    // Update is called once per frame
    void Update()
    {
		time += Time.deltaTime; //add frame time
		timeSinceButton += Time.deltaTime; //these are seperate as one starts as the program, one when start btn is clikd
		
		// Routes are recomputed every updateRate seconds while searching is toggled on.
		if(time >= updateRate)
		{
			time = 0.0f; //reset tracking time
			if(toggleEnabled)
			{
				findRoute();
			}
		}
    }
	
	private void Start()
	{
		updateRendererWidths(125.0f); //base 125 multiplier
	}
	
	
	//HANDLE
	public void updateRendererWidths(float widthInput)
	{
		LineRenderTo.widthMultiplier = widthInput;
		LineRenderFrom.widthMultiplier = widthInput;
		LineRenderGCP.widthMultiplier = widthInput;
	}
	
	
	
	
	//OUTPUT
	private void writeOutput(city start, city end, LineRenderer lr)
	{
		
		float totalDistance = 0;
		List<Vector3> satellitePoints = new List<Vector3>();
	
		Vector3[] positionArray = new Vector3[lr.positionCount];
		
		lr.GetPositions(positionArray);
		
		for (int i = 0; i < positionArray.Length; i++)
		{
			satellitePoints.Add(positionArray[i]);
		}
		
		for(int i = 0; i < satellitePoints.Count-1; i++)
		{
			totalDistance += Vector3.Distance(satellitePoints[i],satellitePoints[i+1]);
		}

		string fileName = Application.streamingAssetsPath + "/" + "output.csv";
		
		// The first call creates the header before its row is appended.
		if(!(File.Exists(fileName)))
		{
			StreamWriter w = new StreamWriter(fileName, false);
			w.WriteLine("Time Since Program Start(s),Time Since Search Start(s),Start Location,SLong,SLat,End Location,ELong,ELat,Hop Count,GCP Distance(km),Route Distance(km),Time Taken(ms)"); //write new header
			w.Close();	
		}
		
		
		TextWriter tsw = new StreamWriter(fileName,true);
		//time after start, time after button, start location, start long, start lat, end location, end long, end lat, hop count, gcp distance, route distance, time taken      
		
		int routeDistance = Mathf.RoundToInt(totalDistance*10);
		int gcpDistance = Mathf.RoundToInt(lengthGCP*10);
		
		// Delay in ms = km / 299792.45 km/s × 1000; for 10000 km it gives about 33.4.
		float timeTaken = ((float)routeDistance/299792450*1000000);
		
		tsw.WriteLine(Time.timeSinceLevelLoad.ToString(CultureInfo.InvariantCulture) + "," + timeSinceButton.ToString(CultureInfo.InvariantCulture) + "," + start.country+" "+start.name + "," + start.lng.ToString(CultureInfo.InvariantCulture) + "," + start.lat.ToString(CultureInfo.InvariantCulture) + "," + end.country+" "+end.name + "," + end.lng.ToString(CultureInfo.InvariantCulture) + "," + end.lat.ToString(CultureInfo.InvariantCulture) + "," + (satellitePoints.Count-1).ToString() + "," + gcpDistance + "," + routeDistance + "," + timeTaken.ToString(CultureInfo.InvariantCulture));//write below header
		tsw.Close();
		
	}
	
}
