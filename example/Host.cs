// The host's part, done here in place of the Unity editor and player: builds the scene that the editor would load,
// plays its frames, and turns typed commands into the button presses and menu calls that the engine would make.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
	public const float FrameTime = 0.05f;

	static T Add<T>(string name, GameObject parent) where T : Component, new()
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent?.transform;
		return gameObject.AddComponent<T>();
	}

	// The scene, as the editor's would be. The city object comes before the camera, so that the control scheme is set
	// before InputController.Start reads it.
	public static void BuildScene(string streamingAssets)
	{
		Engine.Reset();
		Application.streamingAssetsPath = streamingAssets;

		CityScript cities = Add<CityScript>("Cities", null);
		cities.ps = cities.gameObject.AddComponent<ParticleSystem>();

		InputController input = Add<InputController>("Main Camera", null);
		GameObject camera = input.gameObject;
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -1920);
		camera.transform.LookAt(Vector3.zero);
		cities.ic = input;

		SatelliteScript satellite = Add<SatelliteScript>("Satellite", null);
		satellite.gameObject.AddComponent<SatelliteLabelling>();
		Add<Canvas>("Label", satellite.gameObject).gameObject.AddComponent<Text>();
		Engine.RemoveFromScene(satellite.gameObject);
		Add<SatelliteManager>("Satellites", null).satellite = satellite.gameObject;

		SatelliteRouteScript route = Add<SatelliteRouteScript>("Route Manager", null);
		GameObject menu = Add<CanvasGroup>("Menu", route.gameObject).gameObject;
		menu.AddComponent<Canvas>();
		route.startCountry = Add<Dropdown>("Start Country", menu);
		route.startDropdown = Add<Dropdown>("Start City", menu);
		route.endCountry = Add<Dropdown>("End Country", menu);
		route.endDropdown = Add<Dropdown>("End City", menu);
		route.buttonText = Add<Text>("Find Route Text", menu);
		route.LineRenderTo = Add<LineRenderer>("Route To", route.gameObject);
		route.LineRenderFrom = Add<LineRenderer>("Route From", route.gameObject);
		route.LineRenderGCP = Add<LineRenderer>("Great Circle Path", route.gameObject);
		cities.satelliteRouteManager = input.satelliteRouteManager = route.gameObject;
		input.srs = route;

		input.ts = Add<TeleportScript>("Teleport", null);
		input.ts.playerCamera = camera;

		input.pp = Add<pausePopup>("Pause Popup", null);
		input.pp.notify = new GameObject("Paused");
		input.pp.notify.transform.parent = input.pp.transform;

		ConfirmPopup confirm = Add<ConfirmPopup>("Confirm Popup", null);
		confirm.cv = confirm.gameObject.AddComponent<Canvas>();
		confirm.gameObject.AddComponent<CanvasGroup>().alpha = 0;
	}

	// One typed command: wait SECONDS, press BUTTON, axis NAME VALUE, mouse 1|0, or TYPE METHOD [ARGUMENT].
	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		switch (words[0])
		{
			case "wait":
				for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); frames > 0 && !Application.quitRequested; frames--)
				{
					Engine.Frame(FrameTime);
				}
				break;
			case "press":
				Input.buttonsDown.Add(words[1]);
				Engine.Frame(FrameTime);
				break;
			case "axis":
				Input.axes[string.Join(" ", words[1..^1])] = float.Parse(words[^1], CultureInfo.InvariantCulture);
				break;
			case "mouse":
				if (words[1] == "1") Input.mouseButtons.Add(0); else Input.mouseButtons.Remove(0);
				break;
			default:
				// A menu control, as the editor binds it: the method on the scene's component of that type.
				Object target = Object.FindObjectsOfType(typeof(Host).Assembly.GetType(words[0], true)).First();
				MethodInfo method = target.GetType().GetMethod(words[1]);
				ParameterInfo[] parameters = method.GetParameters();
				string argument = string.Join(" ", words.Skip(2));
				method.Invoke(target, parameters.Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
				break;
		}
	}

	public static void Main(string[] args)
	{
		BuildScene(args.Length > 0 ? args[0] : "StreamingAssets");
		Engine.Frame(FrameTime);
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			Engine.Guard(() => Run(line));
		}
	}
}
