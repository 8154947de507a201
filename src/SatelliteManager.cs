using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class SatelliteManager : MonoBehaviour
{
    public GameObject satellite;
    public satellite[] satellites;
    private string fileContents;

    void Start()
    {
        StartCoroutine(getFile());
    }

 

    void createSatellite(int index)
    {
		
		
        GameObject temp = Instantiate(this.satellite, transform);
        SatelliteScript satelliteScript = temp.GetComponent<SatelliteScript>();
        satellite d = satellites[index];

        satelliteScript.applyData(d);
    }


    IEnumerator getFile()
    {			

			StreamReader sr2 = new StreamReader(Application.streamingAssetsPath + "/" + "starposA.json");
			fileContents = sr2.ReadToEnd();
			sr2.Close();
			
			var removeRef = fileContents.IndexOf('[');		
			var removeRef2 = fileContents.IndexOf(']');
			// Drops "[{" and "}]" around the array: two chars after '[' and one before ']'.
			var arrayRemoved = fileContents.Substring(removeRef+2,removeRef2-(removeRef+2)-1); //buffer to remove all but contents
			
			// Splitting on "},{" assumes flat objects without nested braces or that sequence
			// inside strings.
			string[] separators = { "},{" };
			
			
			var satellitesStrings = arrayRemoved.Split(separators, System.StringSplitOptions.None); //Split string by {}
			satellites = new satellite[satellitesStrings.Length]; //now its split, we know the length so we can init the array
		
		
			StreamReader sr = new StreamReader(Application.streamingAssetsPath + "/" + "starlink.txt"); //read tle from txt
			fileContents = sr.ReadToEnd();
			sr.Close();	
			var sourcesTLE = fileContents.Split('\n');
			

			for(int i = 0; i < sourcesTLE.Length; i++)
			{
				sourcesTLE[i] = sourcesTLE[i].Trim();
			}

			//For each satellite
			for(int i = 0; i < satellites.Length; i++)
			{
				string s = "{" + satellitesStrings[i] + "}";
				satellites[i] = JsonUtility.FromJson<satellite>(s); //Unity throws warning if variable inside loop without declaring new ref

				// The TLE file is searched for a line equal to the object name; the next two lines
				// are taken as the element lines.
				int found = System.Array.IndexOf(sourcesTLE, satellites[i].oname);
				

				if(found != -1) //if found
				{
					satellites[i].tle0 = sourcesTLE[found];
					// A name on one of the last two lines would read past the array and throw.
					satellites[i].tle1 = sourcesTLE[found+1];
					satellites[i].tle2 = sourcesTLE[found+2];
				}
				
				createSatellite(i);
			}		

	   
        yield return null;
    }
}
