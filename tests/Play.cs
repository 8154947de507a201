/*
 * Each Start gives a run its own folder, its own config.txt and a freshly built scene with one
 * frame played. Find, Output, Printed and Near then read the scene, that folder's output.csv,
 * captured console text and how close two vectors are. Folder and the engine's scene are static,
 * which is why parallel runs are turned off.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program's scene over a copy of the sample StreamingAssets in a temporary folder, so that output.csv
// stays out of the repository.
static class Play
{
	public static string Folder;

	public static void Start(string controls = "2", string minimumDistance = "300")
	{
		Folder = Directory.CreateTempSubdirectory("satellites").FullName;
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "StreamingAssets")))
		{
			File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
		}
		// This is written after the copy, so it replaces any sample config.txt.
		File.WriteAllText(Path.Combine(Folder, "config.txt"), "cities:cities.csv\nminimumDistance:" + minimumDistance + "\ncontrols:" + controls + "\n");
		Host.BuildScene(Folder);
		Engine.Frame(Host.FrameTime);
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectsOfType<T>()[0];
	}

	public static string[] Output()
	{
		return File.ReadAllLines(Path.Combine(Folder, "output.csv"));
	}

	public static string Printed(Action action)
	{
		TextWriter before = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(before);
		}
		return printed.ToString();
	}

	public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		// The tolerance bounds the straight-line distance between the vectors, not each
		// coordinate.
		Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected.x} {expected.y} {expected.z}, got {actual.x} {actual.y} {actual.z}");
	}
}
