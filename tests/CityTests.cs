/*
 * Rebuilds the scene over the sample data with Play.Start in each of three checks: the first
 * frame's markers and menu, the menu's city calls, and numbers under a decimal-comma culture.
 * Host.Run invokes the named method on the first active component of that type and converts the
 * rest of the line to the method's parameter type.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class CityTests
{
	static string[] Texts(UnityEngine.UI.Dropdown dropdown) => dropdown.options.Select(o => o.text).ToArray();

	[Fact]
	public void FirstFrameLoadsConfigAndCities()
	{
		Play.Start();
		SatelliteRouteScript route = Play.Find<SatelliteRouteScript>();
		ParticleSystem markers = Play.Find<CityScript>().ps;

		Assert.Equal(11, markers.particles.Count);
		Assert.All(markers.particles, p => Assert.Equal(Color.cyan, p.startColor));
		Assert.Equal(640, markers.particles[0].position.magnitude, 2);
		string[] countries = { "United Kingdom", "France", "Germany", "Spain", "Italy" };
		Assert.Equal(countries, Texts(route.startCountry));
		Assert.Equal(countries, Texts(route.endCountry));
		Assert.Equal(new[] { "London", "Manchester" }, Texts(route.startDropdown));
		Assert.Equal(new[] { "London", "Manchester" }, Texts(route.endDropdown));
		Assert.Equal(0, route.startIndex);
		Assert.Equal(0, route.endIndex);
		// Play.Start writes minimumDistance:300 into config.txt, yet this field is expected to
		// hold 30.
		Assert.Equal(30, route.minimumDistanceKM);
		Assert.Equal(2, Play.Find<InputController>().configToUse);
	}

	[Fact]
	public void MenuChoosesStartAndEndCities()
	{
		Play.Start();
		SatelliteRouteScript route = Play.Find<SatelliteRouteScript>();

		string printed = Play.Printed(() =>
		{
			Host.Run("CityScript DynamicCityDropdownSetupEnd 3");
			Assert.Equal(new[] { "Madrid", "Barcelona" }, Texts(route.endDropdown));
			// Indices count cities across all countries in list order: United Kingdom holds 0–1,
			// France 2–4 and Germany 5–6, so Spain's Madrid is 7 and Barcelona 8.
			Assert.Equal(7, route.endIndex);
			Host.Run("CityScript DropdownCitySelectEnd 1");
			Host.Run("CityScript DynamicCityDropdownSetupStart 1");
			Host.Run("CityScript DropdownCitySelectStart 2");
		});

		Assert.Equal(8, route.endIndex);
		Assert.Equal(new[] { "Paris", "Lyon", "Marseille" }, Texts(route.startDropdown));
		Assert.Equal(4, route.startIndex);
		// Each of the four calls prints one notice, the setups included, in call order.
		Assert.Equal("foundEnd\nfoundEnd\nfoundStart\nfoundStart\n", printed);
	}

	[Fact]
	public void NumbersAreReadAndLoggedAlikeWhereTheLocaleUsesADecimalComma()
	{
		CultureInfo before = CultureInfo.CurrentCulture;
		// Comma and dot trade places, so any number parsed or formatted with the current culture
		// would come out differently.
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			Play.Start();
			Assert.Equal(15.064f / 240, UnityEngine.Object.FindObjectsOfType<SatelliteScript>().Single(s => s.data.oname == "STARLINK-1001").speed, 5);
			Host.Run("CityScript DynamicCityDropdownSetupEnd 3");
			Host.Run("SatelliteRouteScript dropdownGo");
			Host.Run("wait 1.5");
		}
		finally
		{
			CultureInfo.CurrentCulture = before;
		}

		Assert.Equal(51.5074f, Play.Find<SatelliteRouteScript>().groundStations[0].lat);
		// A number formatted with a comma would add fields to the row, so the count has to stay at
		// 12.
		Assert.Equal(12, Play.Output()[1].Split(',').Length);
		Assert.Contains(",GB London,-0.1278,51.5074,ES Madrid,-3.7038,40.4168,", Play.Output()[1]);
	}
}
