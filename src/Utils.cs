using UnityEngine;
using UnityEngine.Audio;

public static class Utils {

	public static T GetRandom<T>(this T[] items) {
		if (items == null || items.Length == 0) {
			return default(T);
		}
		return items[Random.Range(0, items.Length)];
	}

	// A 3D sound source on the Default group of the Main mixer, as the player's own.
	public static AudioSource AddPositionalAudioSource(GameObject gameObject) {
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.spatialBlend = 1f;
		AudioMixer mixer = Resources.Load("Main") as AudioMixer;
		if (mixer != null) {
			source.outputAudioMixerGroup = mixer.FindMatchingGroups("Default")[0];
		}
		return source;
	}

	// The point where the line through a1 and a2 crosses the line through b1 and b2; a1 when they
	// are parallel.
	public static Vector2 LineIntersectionPoint(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2) {
		Vector2 a = a2 - a1;
		Vector2 b = b2 - b1;
		float cross = a.x * b.y - a.y * b.x;
		if (Mathf.Approximately(cross, 0f)) {
			return a1;
		}
		float t = ((b1.x - a1.x) * b.y - (b1.y - a1.y) * b.x) / cross;
		return a1 + a * t;
	}
}
