/*
 * Each frame this object moves to the player; on the first frame of ringing, radius becomes Alex's
 * distance from the previous frame's position over 3.5, capped at 400.
 */
using UnityEngine;

public class Ring : MonoBehaviour {

	public static bool haveRang;
	public static float radius;
	public static Vector3 position;
	public static bool ringing;

	void Start () {
	
	}
	
	void Update () {
		transform.position = GameManager.Player.transform.position;
		if (ringing) {
			float distance = Vector3.Distance(GameManager.Alex.transform.position, position);
			if (!haveRang) {
				// For example, a distance of 700 gives a radius of 200, and 2000 gives 571, which
				// is capped to 400.
				radius = distance / 3.5f;
				radius = Mathf.Clamp(radius, 0f, 400f);
				haveRang = true;
			}
		}
		position = transform.position;

	}
}
