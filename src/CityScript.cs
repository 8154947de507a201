/*
 * Loads ground-station cities and feeds them to the route finder's dropdowns. Start reads
 * config.txt, passes the control mode to InputController and a distance threshold to
 * SatelliteRouteScript, then reads the city file that config names. The coroutine parses that file
 * into city structs, marks each city with a particle, and builds countriesDD and citiesDD as
 * parallel lists, where citiesDD[i] holds the names for countriesDD[i]. The dropdown callbacks
 * turn a country index and a city index back into an index into cities, which is stored as
 * startIndex or endIndex on the route script.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;
using System.Globalization;
using UnityEngine.UI;

public class CityScript : MonoBehaviour
{
    public string source;
    public GameObject world;
    public ParticleSystem ps;
	
	public GameObject satelliteRouteManager;
	private SatelliteRouteScript satRouteScript;

	/// <summary>
	/// The country currently chosen in each country dropdown; the city lookup methods read it, so
	/// it must be set before they run.
	/// </summary>
	private int countryIndexStart;
	private int countryIndexEnd;
	
	public InputController ic;
	
	
    public List<city> cities = new List<city>();
    public List<string> countriesDD = new List<string>();
    public List<List<string>> citiesDD = new List<List<string>>();
    
	private string fileContents;
	
	

    void Start()
    {
		StreamReader sr2 = new StreamReader(Application.streamingAssetsPath + "/" + "config.txt");
			fileContents = sr2.ReadToEnd();
			sr2.Close();
			
			var configs = fileContents.Split('\n');			
			var citySource = configs[0].Split(':')[1].Trim();
			
			// Integer division truncates, so 5505 gives 550; int.Parse accepts surrounding
			// whitespace, including a trailing carriage return.
			var distanceSetting = (int.Parse(configs[1].Split(':')[1]))/10; //alt/10 = old km to 2x radius, KM KEPT in new file in metres
			var controlSetting = (int.Parse(configs[2].Split(':')[1]));
			
			ic.configToUse = controlSetting;
							
			satRouteScript = satelliteRouteManager.GetComponentInChildren<SatelliteRouteScript>();
			
			satRouteScript.minimumDistanceKM = distanceSetting; //convert m to raw unity distances
			
		
			StreamReader sr = new StreamReader(Application.streamingAssetsPath + "/" + citySource);
			fileContents = sr.ReadToEnd();
			sr.Close();
			StartCoroutine(getFileOffline());
    }
	
	void InitialCountryDropdownSetup()
	{ 
		
		List<Dropdown.OptionData> dataCountry = new List<Dropdown.OptionData>();
		
		// Shares the list by reference, so indexes written by the select methods address the same
		// cities that the route script reads.
		satRouteScript.groundStations = cities;
		
		satRouteScript.startCountry.ClearOptions();
		satRouteScript.endCountry.ClearOptions();
		
		for(int i = 0; i < countriesDD.Count; i++)
		{
			Dropdown.OptionData country = new Dropdown.OptionData();
			country.text = countriesDD[i];
			dataCountry.Add(country);
		}
		
		satRouteScript.startCountry.options = dataCountry;
		satRouteScript.endCountry.options = dataCountry;	
		
		
		// Index 0 fills the city dropdowns and route indexes for the first country before the user
		// picks anything.
		DynamicCityDropdownSetupStart(0);
		DynamicCityDropdownSetupEnd(0);
	}
	
	public void DynamicCityDropdownSetupStart(int inputIndex)
	{
		countryIndexStart = inputIndex;
		
		List<Dropdown.OptionData> dataCity = new List<Dropdown.OptionData>();
		
		satRouteScript.startDropdown.ClearOptions();
		
		for(int i = 0; i < citiesDD[inputIndex].Count; i++)
		{
			Dropdown.OptionData city = new Dropdown.OptionData();
			city.text = citiesDD[inputIndex][i];
			dataCity.Add(city);
		}
		// Replacing the options resets the shown selection to the first city, and the call below
		// keeps startIndex in step with it.
		satRouteScript.startDropdown.options = dataCity;
		
		DropdownCitySelectStart(0); //repeat call
		
	}
	
	public void DynamicCityDropdownSetupEnd(int inputIndex)
	{
		countryIndexEnd = inputIndex;
		
		List<Dropdown.OptionData> dataCity = new List<Dropdown.OptionData>();
		
		satRouteScript.endDropdown.ClearOptions();
		
		for(int i = 0; i < citiesDD[inputIndex].Count; i++)
		{
			Dropdown.OptionData city = new Dropdown.OptionData();
			city.text = citiesDD[inputIndex][i];
			dataCity.Add(city);
		}
		satRouteScript.endDropdown.options = dataCity;
		
		DropdownCitySelectEnd(0); //repeat call
		
	}
	
	
	
	public void DropdownCitySelectStart(int inputIndex)
	{	
		for( int i = 0; i < cities.Count; i++)
		{ 
			city t = cities[i];
			
			// Matches on both country and city name. The first match wins, and if nothing matches,
			// startIndex keeps its old value.
			if(t.full == countriesDD[countryIndexStart] && t.name == citiesDD[countryIndexStart][inputIndex])
			{
				satRouteScript.startIndex = i;
				
				print("foundStart");
				return; //break out
			}
		}
		
	}
	
	public void DropdownCitySelectEnd(int inputIndex)
	{	
		for( int i = 0; i < cities.Count; i++)
		{ 
			city t = cities[i];
			
			if(t.full == countriesDD[countryIndexEnd] && t.name == citiesDD[countryIndexEnd][inputIndex])
			{
				satRouteScript.endIndex = i;
				
				print("foundEnd");
				return; //break out
			}
		}
		
	}
	
    IEnumerator getFileOffline()
    {
			
		string[] fullLines = fileContents.Split('\n'); //Split text into array of lines
		string[][] splitLines = new string[fullLines.Length-1][]; //New array of arrays, last line dropped
		for(int i = 0; i < fullLines.Length-1; i++)
		{
			string[] seperator = { "\",\"" }; //Prepare for removal of seperators
			// Example: "A","1.5","2","X","Y" loses its outer quotes and splits on "," into A, 1.5,
			// 2, X and Y.
			string[] line = fullLines[i].Trim('"').Split(seperator, System.StringSplitOptions.None); //Actual spliting off commas using substring
			splitLines[i] = line;//Place into new jagged array
		}
		 
		for (int i = 0; i < splitLines.Length; i++)
		{
			string[] csvdata = splitLines[i];
			city c = new city();
			c.name = csvdata[0];
			c.lat = float.Parse(csvdata[1], CultureInfo.InvariantCulture);
			c.lng = float.Parse(csvdata[2], CultureInfo.InvariantCulture);
			c.country = csvdata[3];
			c.full = csvdata[4];
			
			// Every city lies on a sphere of radius 640 around the origin, the same base radius
			// that satellites and the orbit camera use.
			c.location = Quaternion.AngleAxis(c.lng, -Vector3.up) * Quaternion.AngleAxis(c.lat, -Vector3.right) * new Vector3(0,0,640); //get real 2x radius
			cities.Add(c);
			
			ParticleSystem.EmitParams tempEmitParams = new ParticleSystem.EmitParams();
			tempEmitParams.position = c.location;
			tempEmitParams.startSize = 1;
			tempEmitParams.velocity = Vector3.zero;
			tempEmitParams.startLifetime = float.MaxValue;
			tempEmitParams.startColor = Color.cyan;
			ps.Emit(tempEmitParams, 1);
			
			// The first appearance of a country appends it and an empty name list at the same
			// index; rows A/Y, B/Z, C/Y give [Y, Z] and [[A, C], [B]].
			if(!(countriesDD.Contains(c.full)))
			{
				countriesDD.Add(c.full);
				citiesDD.Add(new List<string>());
				
				var index = countriesDD.IndexOf(c.full);

				citiesDD[index].Add(c.name);
			}
			else
			{
				citiesDD[countriesDD.IndexOf(c.full)].Add(c.name);
			}
		}
		
		// Runs only after every row is parsed, because the setup reads citiesDD[0].
		InitialCountryDropdownSetup();
		
		yield return null;
    }

}
