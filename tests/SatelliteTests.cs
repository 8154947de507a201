/*
 * Drives the satellite scene through Play.Start, Host.Run commands and direct calls, then checks
 * satellite positions, orbit speed, camera teleport and label visibility. Each test restarts the
 * scene and finds satellites by their data name.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SatelliteTests
{
	/// <summary>
	/// Single throws unless exactly one satellite carries the name, so these names must be unique.
	/// </summary>
	static SatelliteScript Satellite(string name) => UnityEngine.Object.FindObjectsOfType<SatelliteScript>().Single(s => s.data.oname == name);

	[Fact]
	public void FirstFrameLoadsSatellitesWithAndWithoutOrbitData()
	{
		Play.Start();
		SatelliteScript[] satellites = UnityEngine.Object.FindObjectsOfType<SatelliteScript>();
		SatelliteScript withTle = Satellite("STARLINK-1001");
		SatelliteScript withoutTle = Satellite("STARLINK-1002");

		Assert.Equal(48, satellites.Length);
		// Every satellite sits at radius 695, with or without orbit data.
		Assert.All(satellites, s => Assert.Equal(695, s.transform.position.magnitude, 1));
		// The satellite with orbit data starts at height 695·sin(35°) ≈ 398.6.
		Assert.Equal(695 * Math.Sin(35 * Math.PI / 180), withTle.transform.position.y, 0.1);
		// A near-zero dot product puts pos2 in the plane normal to upVectorOfOrbit.
		Assert.Equal(0, (withTle.upVectorOfOrbit.x * withTle.pos2.x + withTle.upVectorOfOrbit.y * withTle.pos2.y + withTle.upVectorOfOrbit.z * withTle.pos2.z), 2);
		// 15.064 / 240 ≈ 0.06277, while the satellite without orbit data uses 15 / 240 = 0.0625.
		Assert.Equal(15.064f / 240, withTle.speed, 5);
		Assert.Equal("STARLINK-1001\n550km\nOrbit data available: True", withTle.GetComponentInChildren<UnityEngine.UI.Text>().text);
		Assert.Equal(15f / 240, withoutTle.speed, 5);
		Assert.EndsWith("Orbit data available: False", withoutTle.GetComponentInChildren<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void SatellitesOrbitAtSpeedTimesMultiplier()
	{
		Play.Start();
		SatelliteScript satellite = Satellite("STARLINK-1010");
		Host.Run("TeleportScript changeSpeed 10");
		Vector3 before = satellite.transform.position;

		Host.Run("wait 2");

		Vector3 after = satellite.transform.position;
		Assert.Equal(695, after.magnitude, 1);
		// With multiplier 10 over 2 seconds, the swept angle is speed·20, about 1.26 degrees for
		// 0.0628.
		Assert.Equal(satellite.speed * 10 * 2, Vector3.Angle(before, after), 0.01);
		// Getting closer to pos2 shows which way along the orbit the satellite moves.
		Assert.True(Vector3.Distance(after, satellite.pos2) < Vector3.Distance(before, satellite.pos2));
	}

	[Fact]
	public void TeleportPutsCameraOutsideTheNamedSatelliteOnly()
	{
		Play.Start();
		Transform camera = Camera.main.transform;
		SatelliteScript satellite = Satellite("STARLINK-1010");

		Host.Run("TeleportScript onIDEntered NO-SUCH-SATELLITE");
		// An unknown name leaves the camera at its starting point.
		Play.Near(new Vector3(0, 0, -1920), camera.position);
		Host.Run("TeleportScript onIDEntered STARLINK-1010");

		// The camera lands on the satellite's ray, scaled from radius 695 out to 710.
		Play.Near(satellite.transform.position * (710f / 695), camera.position);
		Play.Near(Vector3.Normalize(-camera.position), camera.forward, 0.001f);
	}

	[Fact]
	public void SpeedTakesWholeNumbersOnly()
	{
		Play.Start();
		TeleportScript teleport = Play.Find<TeleportScript>();

		teleport.changeSpeed("3");
		// The throw leaves the earlier value 3 in place.
		Assert.Throws<FormatException>(() => teleport.changeSpeed("2.5"));

		Assert.Equal(3, teleport.speed);
		Assert.All(UnityEngine.Object.FindObjectsOfType<SatelliteScript>(), s => Assert.Equal(3, s.speedMultiplier));
	}

	[Fact]
	public void LabelsFaceTheCameraWithin500Units()
	{
		Play.Start();
		Canvas near = Satellite("STARLINK-1010").GetComponentInChildren<Canvas>();
		Assert.Same(Camera.main, near.worldCamera);
		Assert.All(UnityEngine.Object.FindObjectsOfType<SatelliteScript>(), s => Assert.False(s.GetComponentInChildren<Canvas>().enabled));

		Host.Run("TeleportScript onIDEntered STARLINK-1010");
		Host.Run("wait 0.05");

		// Each label is enabled exactly when its satellite is under 500 units from the camera.
		Assert.All(UnityEngine.Object.FindObjectsOfType<SatelliteScript>(), s => Assert.Equal(Vector3.Distance(s.transform.position, Camera.main.transform.position) < 500, s.GetComponentInChildren<Canvas>().enabled));
		Play.Near(Vector3.Normalize(Camera.main.transform.position - near.transform.position), near.transform.forward, 0.001f);
	}
}
