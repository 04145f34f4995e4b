// Stand-in for the Unity engine's assets and plain components. Nothing is drawn or heard: these hold
// what the scripts set, a renderer its on/off, an animator its triggers, an audio source what it played.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>A blank placeholder: the host makes one with a name.</summary>
	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class Texture : Object { }

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture {
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public class Material : Object {
		public Texture mainTexture;
		internal Material() { }
		public Material(Material source) { mainTexture = source.mainTexture; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Animator : Behaviour {
		/// <summary>Host-only: the triggers set, in order.</summary>
		[NonSerialized] public List<string> triggers = new List<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour {
		/// <summary>Host-only: the clips played, in order.</summary>
		[NonSerialized] public List<AudioClip> played = new List<AudioClip>();
		public void PlayOneShot(AudioClip clip) {
			if (AudioListener.volume > 0) played.Add(clip);
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1f;
		internal bool resting;
	}

	public class Collider2D : Behaviour { }

	public class Collision2D {
		public Collider2D collider;
	}
}
