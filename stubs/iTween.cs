// Stand-in for iTween: the two tweens that the game's scripts call, run as coroutines on a component
// added to the target, as iTween itself does.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public static Hashtable Hash(params object[] args) {
		Hashtable ht = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) ht[args[i]] = args[i + 1];
		return ht;
	}

	/// <summary>Shakes the object sideways by up to "x", fading out over a second, then puts it back.</summary>
	public static void ShakePosition(GameObject target, Hashtable args) {
		target.AddComponent<iTween>().StartCoroutine(shake(target.transform, (float)args["x"]));
	}
	static IEnumerator shake(Transform tr, float fX) {
		Vector3 v3Start = tr.localPosition;
		for (float t = 0f; t < 1f; t += Time.deltaTime) {
			tr.localPosition = v3Start + new Vector3(Random.Range(-fX, fX) * (1f - t), 0f, 0f);
			yield return null;
		}
		tr.localPosition = v3Start;
	}

	/// <summary>Fades the object's AudioSource volume to volume over time seconds.</summary>
	public static void AudioTo(GameObject target, float volume, float pitch, float time) {
		Debug.Log("♪ " + target.name + ": volume to " + volume + " over " + time + " s");
		target.AddComponent<iTween>().StartCoroutine(fade(target.GetComponent<AudioSource>(), volume, time));
	}
	static IEnumerator fade(AudioSource asObj, float fTo, float fTime) {
		float fFrom = asObj.volume;
		for (float t = 0f; t < fTime; t += Time.deltaTime) {
			asObj.volume = fFrom + (fTo - fFrom) * t / fTime;
			yield return null;
		}
		asObj.volume = fTo;
	}
}
