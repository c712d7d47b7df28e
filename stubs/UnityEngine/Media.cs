// Stand-in for the Unity engine (UnityEngine): named animation clips with lengths, sounds that
// print their clip's name, the camera and renderers that are visible while inside its view.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		internal AnimationClip clip;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		[NonSerialized] List<AnimationState> states = new List<AnimationState>();
		[NonSerialized] AnimationState current;

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		// Null for a name that has no clip, as in Unity.
		public AnimationState this[string stateName] { get { return states.Find(s => s.name == stateName); } }

		public AnimationClip GetClip(string stateName)
		{
			AnimationState s = this[stateName];
			return s == null ? null : s.clip;
		}

		public bool Play(string stateName)
		{
			current = this[stateName] ?? current;
			return this[stateName] != null;
		}

		/// <summary>
		/// Switches to the state at once with no blend, whereas Unity's CrossFade fades from the
		/// current animation over a period of time.
		/// </summary>
		public void CrossFade(string stateName) { Play(stateName); }

		internal override void CopyTo(Component clone)
		{
			base.CopyTo(clone);
			foreach (AnimationState s in states)
				((Animation)clone).states.Add(new AnimationState { name = s.name, speed = s.speed, clip = s.clip });
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public bool loop;
		public float volume = 1f;
		public AudioRolloffMode rolloffMode;
		[NonSerialized] float playingUntil = -1;

		public bool isPlaying { get { return Time.time < playingUntil; } }

		public void Play() { Sound(clip); }
		public void PlayOneShot(AudioClip oneShot) { Sound(oneShot); }

		void Sound(AudioClip c)
		{
			if (c == null) return;
			Debug.Log("sound: " + c.name);
			// No audio plays: the clip name is logged and isPlaying stays true for one clip length
			// even when loop is set, whereas a looping Unity source keeps playing.
			playingUntil = Time.time + c.length;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[NonSerialized] internal bool visible;
		public bool isVisible { get { return visible; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float aspect = 16f / 9f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		// The enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.All<Camera>())
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		internal bool Sees(Vector3 worldPoint)
		{
			Vector3 p = transform.InverseTransformPoint(worldPoint);
			if (p.z < nearClipPlane || p.z > farClipPlane) return false;
			double halfHeight = Math.Tan(fieldOfView * Math.PI / 360) * p.z;
			return Math.Abs(p.y) <= halfHeight && Math.Abs(p.x) <= halfHeight * aspect;
		}
	}
}
