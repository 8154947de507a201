/*
 * Searches from London to Madrid, the first city of country 3, and checks the hop lines drawn both
 * ways and the rows logged to output.csv. It also checks the 200-point great circle, how update
 * rate and neighbour count change logging and hop count, and the width slider.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RouteTests
{
	/// <summary>
	/// A LineRenderer hands out its points only by copying them into an array sized from
	/// positionCount.
	/// </summary>
	static Vector3[] Points(LineRenderer line)
	{
		Vector3[] points = new Vector3[line.positionCount];
		line.GetPositions(points);
		return points;
	}

	[Fact]
	public void SearchDrawsRoutesBothWaysAndLogsThem()
	{
		Play.Start(minimumDistance: "0");
		SatelliteRouteScript route = Play.Find<SatelliteRouteScript>();
		Vector3 london = route.groundStations[0].location;
		Host.Run("CityScript DynamicCityDropdownSetupEnd 3");
		Vector3 madrid = route.groundStations[7].location;
		Host.Run("SatelliteRouteScript drawGCP");
		Host.Run("SatelliteRouteScript returnRoute true");

		Host.Run("SatelliteRouteScript dropdownGo");
		Assert.Equal("Finding Route...", route.buttonText.text);
		Host.Run("wait 3.5");
		// A second dropdownGo stops the search and restores the caption.
		Host.Run("SatelliteRouteScript dropdownGo");
		Assert.Equal("Find Route?", route.buttonText.text);
		Host.Run("wait 1");

		Vector3[] to = Points(route.LineRenderTo);
		Play.Near(london, to[0]);
		Play.Near(madrid, to[^1]);
		// Inner points sit at radius 695, which is 55 above the 640 of the stations at each end.
		Assert.All(to[1..^1], p => Assert.Equal(695, p.magnitude, 0));
		Assert.Equal(to.Length, to.Distinct().Count());
		// The final hop is bounded by 55 / sin 40°, about 85.6.
		Assert.True(Vector3.Distance(to[^2], madrid) < 55 / Mathf.Sin(40 * Mathf.PI / 180));
		Vector3[] from = Points(route.LineRenderFrom);
		Play.Near(madrid, from[0]);
		Play.Near(london, from[^1]);
		string[] output = Play.Output();
		Assert.StartsWith("Time Since Program Start(s),", output[0]);
		// A header plus six rows.
		Assert.Equal(7, output.Length);
		Assert.All(output.Skip(1), row => Assert.Contains(",1269,", row));
		// The field after the two cities is the hop count, which is the line's points minus one.
		Assert.Contains(output, row => row.Contains(",GB London,-0.1278,51.5074,ES Madrid,-3.7038,40.4168," + (to.Length - 1) + ","));
		Assert.Contains(output, row => row.Contains(",ES Madrid,-3.7038,40.4168,GB London,-0.1278,51.5074,"));
	}

	[Fact]
	public void GreatCirclePathRunsOverTheGlobe()
	{
		Play.Start();
		SatelliteRouteScript route = Play.Find<SatelliteRouteScript>();
		Host.Run("CityScript DynamicCityDropdownSetupEnd 3");

		Host.Run("SatelliteRouteScript drawGCP");

		Vector3[] path = Points(route.LineRenderGCP);
		Assert.Equal(200, path.Length);
		Play.Near(route.groundStations[0].location, path[0]);
		Play.Near(route.groundStations[7].location, path[199]);
		Assert.All(path, p => Assert.Equal(640, p.magnitude, 1));
		// Here p is path[i+1], so each step from the second through the 198th must equal the first
		// to two decimals.
		Assert.All(path.Skip(1).Take(197), (p, i) => Assert.Equal(Vector3.Distance(path[0], path[1]), Vector3.Distance(path[i], p), 2));
	}

	[Fact]
	public void UpdateRateAndNeighbourCountSteerTheSearch()
	{
		Play.Start();
		SatelliteRouteScript route = Play.Find<SatelliteRouteScript>();
		Host.Run("CityScript DynamicCityDropdownSetupEnd 3");
		Host.Run("SatelliteRouteScript setUpdateRate 2");
		Host.Run("SatelliteRouteScript dropdownGo");
		Host.Run("wait 4.5");
		// After setUpdateRate 2, 90 frames are expected to log two rows under the header.
		Assert.Equal(3, Play.Output().Length);
		int hopsOverFive = route.LineRenderTo.positionCount;

		Host.Run("SatelliteRouteScript setN 2");
		Host.Run("wait 2.5");

		Assert.Equal(4, Play.Output().Length);
		// Fewer neighbours are expected to lengthen the route.
		Assert.True(route.LineRenderTo.positionCount > hopsOverFive);
	}

	[Fact]
	public void SliderSetsAllLineWidths()
	{
		Play.Start();
		SatelliteRouteScript route = Play.Find<SatelliteRouteScript>();
		// Widths start at 125 before the slider is touched.
		Assert.Equal(125, route.LineRenderGCP.widthMultiplier);

		Host.Run("SatelliteRouteScript updateRendererWidths 3.5");

		Assert.All(new[] { route.LineRenderTo, route.LineRenderFrom, route.LineRenderGCP }, l => Assert.Equal(3.5f, l.widthMultiplier));
	}
}
