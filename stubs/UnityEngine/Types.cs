// Stand-in for the Unity engine, not its code: audio state, sphere physics and the math types that the
// game's scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length;

		/// <summary>
		/// This stub ignores channels and stream and keeps no sample data; only the name and the
		/// length in seconds are stored.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	/// <summary>Plays from Play until Stop, until another clip is set, or until a clip that does not loop has run out.</summary>
	public class AudioSource : Behaviour {
		AudioClip current;
		float level = 1, pan, playedAt;
		bool on;
		/// <summary>
		/// In this stub, playOnAwake is stored but never acted on, so a source only plays after
		/// Play. In Unity, a source with playOnAwake set starts its clip when it is enabled.
		/// </summary>
		public bool loop, playOnAwake = true;
		/// <summary>
		/// In this stub, these spatial settings are stored but never change volume or pan. Unity
		/// attenuates and pans 3D sources by distance with them.
		/// </summary>
		public float spatialBlend, dopplerLevel = 1, minDistance = 1, maxDistance = 500;

		public AudioClip clip {
			get => current;
			set {
				on &= value == current;
				current = value;
			}
		}

		public float volume { get => level; set => level = Mathf.Clamp(value, 0f, 1f); }
		public float panStereo { get => pan; set => pan = Mathf.Clamp(value, -1f, 1f); }
		public bool isPlaying => on && current != null && (loop || Time.time - playedAt < current.length);

		public void Play() {
			on = true;
			playedAt = Time.time;
		}

		public void Stop() {
			on = false;
		}
	}

	public static class AudioListener {
		public static float volume = 1;
		public static bool pause;
	}

	public class AudioLowPassFilter : Behaviour {
		public float cutoffFrequency = 5000;
	}

	public class AudioReverbFilter : Behaviour {
		public float dryLevel, room, roomHF, roomLF, decayTime, decayHFRatio, reflectionsLevel, reflectionsDelay,
			reverbLevel, reverbDelay, hfReference, lfReference, diffusion, density;
	}

	/// <summary>Every collider is a sphere around its object's position.</summary>
	public class Collider : Component {
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class SphereCollider : Collider { }

	public class CharacterController : Collider {
		/// <summary>
		/// This stub always reports grounded. Unity reports whether the last Move touched the
		/// ground.
		/// </summary>
		public bool isGrounded => true;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		/// <summary>The nearest solid collider that the ray enters within maxDistance, skipping any that holds the origin.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default;
			direction = direction / direction.magnitude;
			foreach (Collider c in Solid()) {
				Vector3 toCentre = c.transform.position - origin;
				float along = Vector3.Dot(toCentre, direction);
				float inside = c.radius * c.radius - (Vector3.Dot(toCentre, toCentre) - along * along);
				float enter = along - (float)Math.Sqrt(Math.Max(inside, 0));
				if (toCentre.magnitude > c.radius && along > 0 && inside >= 0 && enter <= maxDistance) {
					maxDistance = enter;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>Whether a solid collider that holds neither end crosses the segment.</summary>
		public static bool Linecast(Vector3 start, Vector3 end) {
			Vector3 segment = end - start;
			float length = segment.magnitude;
			return Solid().Any(c => {
				Vector3 centre = c.transform.position;
				float t = length == 0 ? 0 : Mathf.Clamp(Vector3.Dot(centre - start, segment) / (length * length), 0f, 1f);
				return Vector3.Distance(centre, start) > c.radius && Vector3.Distance(centre, end) > c.radius
					&& Vector3.Distance(start + segment * t, centre) < c.radius;
			});
		}

		static IEnumerable<Collider> Solid() => Engine.Colliders().Where(c => !c.isTrigger);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => (float)Math.Sqrt(Dot(this, this));
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0f, 1f);
		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		/// <summary>Turns the direction along the arc between the two and moves the length in a line.</summary>
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp(t, 0f, 1f);
			float lengthA = a.magnitude, lengthB = b.magnitude;
			if (lengthA == 0 || lengthB == 0) {
				return Lerp(a, b, t);
			}
			Vector3 from = a / lengthA, to = b / lengthB;
			float angle = (float)Math.Acos(Mathf.Clamp(Dot(from, to), -1f, 1f));
			Vector3 direction = angle < 1e-4f ? Lerp(from, to, t)
				: (from * (float)Math.Sin((1 - t) * angle) + to * (float)Math.Sin(t * angle)) / (float)Math.Sin(angle);
			return direction / direction.magnitude * (lengthA + (lengthB - lengthA) * t);
		}

		public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public void Normalize() {
			float length = (float)Math.Sqrt(x * x + y * y);
			if (length > 0) {
				x /= length;
				y /= length;
			}
		}

		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public override string ToString() => $"({x:0.###}, {y:0.###})";
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
		public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Sin(float f) => (float)Math.Sin(f);
		public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);
		public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
		public static float InverseLerp(float a, float b, float value) => a == b ? 0 : Clamp((value - a) / (b - a), 0f, 1f);
	}

	public static class Random {
		static System.Random generator = new System.Random();

		public static void InitState(int seed) {
			generator = new System.Random(seed);
		}

		/// <summary>The maximum is excluded.</summary>
		public static int Range(int min, int max) => generator.Next(min, max);
		public static float value => (float)generator.NextDouble();

		public static Vector2 insideUnitCircle {
			get {
				double angle = generator.NextDouble() * 2 * Math.PI, distance = Math.Sqrt(generator.NextDouble());
				return new Vector2((float)(distance * Math.Cos(angle)), (float)(distance * Math.Sin(angle)));
			}
		}
	}
}
