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
			Assert.Equal(7, route.endIndex);
			Host.Run("CityScript DropdownCitySelectEnd 1");
			Host.Run("CityScript DynamicCityDropdownSetupStart 1");
			Host.Run("CityScript DropdownCitySelectStart 2");
		});

		Assert.Equal(8, route.endIndex);
		Assert.Equal(new[] { "Paris", "Lyon", "Marseille" }, Texts(route.startDropdown));
		Assert.Equal(4, route.startIndex);
		Assert.Equal("foundEnd\nfoundEnd\nfoundStart\nfoundStart\n", printed);
	}
}
