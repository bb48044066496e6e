// Stand-in for the Unity engine: the built-in components and assets. Nothing is drawn or heard:
// each keeps the state that the game sets and reads (textures, texts, clips playing for their length).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		internal override object Copy() { var r = (Renderer)base.Copy(); if (mat != null) r.mat = (Material)mat.Copy(); return r; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1;
		public Color color = Color.white;
		public Font font;
	}

	public class AudioListener : Behaviour { }

	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, depth, aspect = 16 / 9f;
		public int cullingMask = -1;
		// A perspective projection onto the screen, pixels from the bottom left, z the distance.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3(Screen.width / 2f + v.x * f / v.z, Screen.height / 2f + v.y * f / v.z, v.z);
		}
	}

	public class Font : Object { }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	// Keeps PNG bytes; its size is read from the PNG header.
	public class Texture2D : Texture
	{
		byte[] png;
		public Texture2D() : this(64, 64) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public bool LoadImage(byte[] data)
		{
			// Only a PNG signature passes, and no pixels are decoded: width and height are read
			// from the IHDR fields; Unity's LoadImage also takes JPG data and decodes the pixels.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			png = data;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
		/// <summary>
		/// Returns the loaded bytes unchanged, or a black PNG of the current size; Unity encodes
		/// the texture's current pixels instead.
		/// </summary>
		public byte[] EncodeToPNG() { return png ?? (png = BlankPng(width, height)); }

		// A blank (black) greyscale PNG of the given size.
		static byte[] BlankPng(int w, int h)
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
				for (int y = 0; y < h; y++) { z.WriteByte(0); z.Write(new byte[w].AsSpan()); }
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 0, 0, 0, 0 });
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			uint crc = 0xffffffff;
			foreach (byte b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1; }
			Write(s, (uint)data.Length); s.Write(body, 0, body.Length); Write(s, ~crc);
		}
		static void Write(Stream s, uint v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4); }
	}

	public enum TextureFormat { ARGB32, RGB24, RGBA32, Alpha8, DXT1, DXT5 }

	public class AudioClip : Object { public float length; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, time;
		public bool loop;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; time = 0; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		internal override void Tick(float dt)
		{
			if (!playing) return;
			time += dt;
			// A looping source plays until stopped, even a blank clip.
			if (clip == null || time >= clip.length) { if (loop && clip != null) time = clip.length > 0 ? time % clip.length : 0; else playing = false; }
		}
	}

	public class AnimationClip : Object { public float length = 1; public WrapMode wrapMode; }

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time, speed = 1, weight;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public static implicit operator bool(AnimationState s) { return s != null; }
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	// Every clip that the code names is there, blank, one second long.
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationClip defaultClip;
		public WrapMode wrapMode;
		public AnimationClip clip { get { return defaultClip ?? (defaultClip = this["Take 001"].clip); } set { defaultClip = value; } }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				// Unity's indexer gives null for a name with no clip; here a one-second blank
				// state is made and kept.
				if (s == null) states.Add(s = new AnimationState { name = name, clip = new AnimationClip { name = name } });
				return s;
			}
		}
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
		public int GetClipCount() { return clip != null ? states.Count : 0; }
		public void AddClip(AnimationClip c, string name) { AnimationState s = this[name]; s.clip = c; }
		public void RemoveClip(AnimationClip c) { states.RemoveAll(s => s.clip == c); }
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = states.Find(x => x.name == name); return s != null && s.enabled; }
		public bool Play() { return Play(clip.name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			foreach (AnimationState o in states) if (o.layer == s.layer) o.enabled = false;
			s.enabled = true; s.time = 0;
			return true;
		}
		/// <summary>
		/// The fade time is ignored and the clip starts at once; Unity blends toward it over that
		/// many seconds.
		/// </summary>
		public void CrossFade(string name, float fade) { Play(name); }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; s.enabled = false; s.time = 0; }
		internal override object Copy()
		{
			var a = (Animation)base.Copy();
			a.states = states.ConvertAll(s => new AnimationState { name = s.name, clip = s.clip, speed = s.speed, layer = s.layer, wrapMode = s.wrapMode });
			return a;
		}
		internal override void Tick(float dt)
		{
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (s.time >= s.length && w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever) { s.time = s.length; s.enabled = false; }
			}
		}
	}
}
