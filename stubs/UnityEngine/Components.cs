// Stand-in for the Unity engine, not Unity: the components that src/ calls. It renders nothing: what the engine would
// draw is kept only as data (line points, emitted particles, alpha, enabled).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// Unlike Unity, whose main camera is the first enabled camera tagged MainCamera, this stub
		/// takes the first enabled camera of any tag.
		/// </summary>
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true;
	}

	public class ParticleSystem : Component
	{
		public struct EmitParams
		{
			public Vector3 position;
			public float startSize;
			public Vector3 velocity;
			public float startLifetime;
			public Color startColor;
		}

		public List<EmitParams> particles = new List<EmitParams>();

		public void Emit(EmitParams emitParams, int count)
		{
			// Particles stay in this list for good, unlike Unity, where they die once their
			// lifetime ends.
			particles.AddRange(Enumerable.Repeat(emitParams, count));
		}
	}

	public class LineRenderer : Component
	{
		Vector3[] points = new Vector3[0];
		public float widthMultiplier = 1;

		public int positionCount
		{
			get => points.Length;
			set => Array.Resize(ref points, value);
		}

		public void SetPosition(int index, Vector3 position)
		{
			points[index] = position;
		}

		public void SetPositions(Vector3[] positions)
		{
			Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
		}

		public int GetPositions(Vector3[] positions)
		{
			int count = Math.Min(positions.Length, points.Length);
			Array.Copy(points, positions, count);
			return count;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Dropdown : Behaviour
	{
		public class OptionData
		{
			public string text;
		}

		public List<OptionData> options = new List<OptionData>();

		public void ClearOptions()
		{
			options.Clear();
		}
	}
}
