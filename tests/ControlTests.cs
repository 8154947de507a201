/*
 * Plays input through Host.Run: press holds a button for one 0.05 s frame, wait plays seconds/0.05
 * frames, and axis and mouse only set input that later frames read. The checks cover pausing, the
 * search button's menu toggle, both camera schemes, the quit button and the confirmation's timing.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ControlTests
{
	/// <summary>
	/// The only CanvasGroup that BuildScene puts under the route manager is its Menu child.
	/// </summary>
	static CanvasGroup Menu() => Play.Find<SatelliteRouteScript>().GetComponentInChildren<CanvasGroup>();

	[Fact]
	public void PauseFreezesAndResumesAtTheSavedSpeed()
	{
		Play.Start();
		SatelliteScript satellite = Play.Find<SatelliteScript>();
		Host.Run("TeleportScript changeSpeed 2");
		Host.Run("CityScript DynamicCityDropdownSetupEnd 3");
		Host.Run("SatelliteRouteScript dropdownGo");

		Host.Run("press Pause");
		Vector3 frozen = satellite.transform.position;
		Host.Run("wait 3");

		Assert.True(Play.Find<pausePopup>().notify.activeSelf);
		Assert.Equal(0, satellite.speedMultiplier);
		Play.Near(frozen, satellite.transform.position);
		// The search started by dropdownGo is expected to log nothing over the 60 paused frames.
		Assert.False(File.Exists(Path.Combine(Play.Folder, "output.csv")));

		Host.Run("press Pause");
		Host.Run("wait 3");

		Assert.False(Play.Find<pausePopup>().notify.activeSelf);
		Assert.All(UnityEngine.Object.FindObjectsOfType<SatelliteScript>(), s => Assert.Equal(2, s.speedMultiplier));
		Assert.True(Play.Output().Length > 1);
	}

	[Fact]
	public void SearchButtonHidesAndShowsTheMenu()
	{
		Play.Start();

		Host.Run("press Search");
		Assert.Equal(0, Menu().alpha);
		Assert.False(Menu().interactable);

		Host.Run("press Search");
		Assert.Equal(1, Menu().alpha);
		Assert.True(Menu().interactable);
	}

	[Fact]
	public void OrbitSchemeDragsAndZoomsOnlyWithTheMenuHidden()
	{
		Play.Start();
		Transform camera = Camera.main.transform;
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Host.Run("axis Mouse X 1");
		Host.Run("mouse 1");
		Host.Run("wait 0.5");
		Play.Near(new Vector3(0, 0, -1920), camera.position);

		Host.Run("press Search");
		Host.Run("wait 0.5");
		// Ten drag frames with the menu hidden should orbit the camera toward negative x, at its
		// 1920 distance and still facing the origin.
		Assert.True(camera.position.x < -100);
		Assert.Equal(1920, camera.position.magnitude, 0);
		Play.Near(Vector3.Normalize(-camera.position), camera.forward, 0.001f);

		Host.Run("mouse 0");
		Host.Run("axis Mouse ScrollWheel 1");
		Host.Run("wait 0.5");
		Host.Run("axis Mouse ScrollWheel 0");
		// One more frame is played with the wheel at rest before the zoomed distance of 661 is
		// read.
		Host.Run("wait 0.05");
		Assert.Equal(661, camera.position.magnitude, 0);
	}

	[Fact]
	public void FirstPersonSchemeLocksCursorAndMovesWithTheMenuHidden()
	{
		Play.Start("1");
		Transform camera = Camera.main.transform;
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Host.Run("axis Vertical 1");
		Host.Run("wait 0.5");
		Play.Near(new Vector3(0, 0, -1920), camera.position);

		Host.Run("press Search");
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible);
		Host.Run("wait 0.5");
		// Ten frames of Vertical 1 move the camera 20 units toward the origin, which is 40 units a
		// second.
		Play.Near(new Vector3(0, 0, -1900), camera.position);

		Host.Run("press Search");
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.True(Cursor.visible);
	}

	[Fact]
	public void QuitButtonEndsTheProgram()
	{
		Play.Start();
		// Host.Main rebuilds the scene from Play.Folder and plays a frame before it reads input.
		// The line after press Quit must not run, because the loop checks quitRequested before
		// each read.
		Console.SetIn(new StringReader("CityScript DropdownCitySelectEnd 1\npress Quit\nCityScript DropdownCitySelectStart 1\n"));

		string printed = Play.Printed(() => Host.Main(new[] { Play.Folder }));

		Assert.Equal("foundStart\nfoundEnd\nfoundEnd\n", printed);
	}

	[Fact]
	public void ConfirmationShowsForOneSecondFromTheLastCall()
	{
		Play.Start();
		CanvasGroup notice = Play.Find<ConfirmPopup>().cv.GetComponent<CanvasGroup>();

		Host.Run("ConfirmPopup appear");
		Host.Run("wait 0.6");
		Host.Run("ConfirmPopup appear");
		Host.Run("wait 0.6");
		Assert.Equal(1, notice.alpha);

		// The second appear at 0.6 s restarts the one-second timer. So 1.2 s after the first call
		// the notice still shows, and 1.1 s after the second it is hidden.
		Host.Run("wait 0.5");
		Assert.Equal(0, notice.alpha);
	}
}
