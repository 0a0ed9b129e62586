using UnityEngine;

/// <summary>
/// Alex's end of the line: picks up and hangs up on the player's calls, and calls the player after a
/// quiet time. phone reads and writes the static call flags.
/// </summary>
public class phoneSystem : MonoBehaviour {

	public static bool alexCalling;
	public static bool playerCalling;
	public static bool alexPickedUp;
	public static bool playerPickedUp;
	public static bool alexHungUp;
	public static bool playerHungUp;
	public static bool playerIgnoredCall;
	public static float callTimer;

	public phone playerPhone;
	public float timeBetweenCalls = 45f;
	public float pickUpTime = 6f;
	public float hangUpTime = 15f;

	float quietTimer = 0;

	void Start () {
		alexCalling = false;
		playerCalling = false;
		alexPickedUp = false;
		playerPickedUp = false;
		alexHungUp = false;
		playerHungUp = false;
		playerIgnoredCall = false;
		callTimer = 0;
	}

	void Update () {
		// However the call ended, Alex's side is over and the quiet time starts again.
		if (playerIgnoredCall || playerHungUp || alexHungUp) {
			playerIgnoredCall = false;
			playerHungUp = false;
			alexHungUp = false;
			playerPickedUp = false;
			alexCalling = false;
			quietTimer = 0;
		}

		if (playerCalling || alexCalling) {
			callTimer += Time.deltaTime;
			if (playerCalling && callTimer > pickUpTime) {
				alexPickedUp = true;
			}
			// Alex hangs up on any call at hangUpTime, answered or not.
			if (callTimer > hangUpTime) {
				playerCalling = false;
				alexHungUp = true;
				playerPhone.phoneState = phone.states.HUNGUPON;
			}
		} else {
			callTimer = 0;
			alexPickedUp = false;
			if (playerPhone.phoneState == phone.states.GOINGTOCALL && !GameManager.inIntro) {
				quietTimer += Time.deltaTime;
				if (quietTimer > timeBetweenCalls) {
					quietTimer = 0;
					alexCalling = true;
					playerPhone.reset();
					playerPhone.phoneState = phone.states.BEINGCALLED;
				}
			}
		}
	}
}
