/*
 * Each frame this disables lights farther than 150 units from this object. Outside the
 * "otherworld" level it runs a timed sequence of control hints. It fades the on-screen text in or
 * out and casts a 4-unit ray from the main camera; the tag of whatever the ray hits decides the
 * prompt and what a left click does.
 */
using UnityEngine;
using UnityEngine.UI;

public class playerView : MonoBehaviour {
	string doorKnockText = "Left Click - Knock";
	string otherworldPhoneText = "Left Click - Take phone";
	bool canInteract = true;

	float introTimer = 0;
	Camera cam;
	string textToDisplay = "";
	bool displayText = false;
	float textAlpha = 0;
	public GameObject screenTextObject;
	Text screenText;
	float interactDelayTimer = 0;

	bool inIntro;

	public GameObject[] Lights;
	float OccludeDist = 150f;

	void Start () {
		cam = Camera.main;
		screenText = screenTextObject.GetComponent<Text>();
		if (Application.loadedLevelName != "otherworld") {
			inIntro = true;
		}
	}

	void OnLevelWasLoaded() {
		if (Application.loadedLevelName != "otherworld") {
			inIntro = true;
		}
	}
	
	void Update () {
		foreach (GameObject light in Lights) {
			if (Vector3.Distance(transform.position, light.transform.position) > OccludeDist) {
				light.SetActive(false);
			} else {
				light.SetActive(true);
			}
		}


		if (inIntro) {
			introTimer += Time.deltaTime;
			// The timer is pinned at 3 so the Tab hint stays until Tab is pressed, which jumps it
			// to 4.1 and hides the hint.
			if (introTimer > 3f && introTimer < 4f) {
				doText("Tab - Get phone out / Put phone away");
				introTimer = 3;
				if ( playerInput.Tab) {
					introTimer = 4.1f;
				}
			}

			if (introTimer > 4.1f) {
				displayText = false;
			}

			// Each later hint shows from its start time until the next hide threshold: the Q hint
			// from 4.5 to 10 s, and the E hint from 14 to 20 s.
			if (introTimer > 4.5f) {
				doText("Q - Answer phone / Call");
			}

			if (introTimer > 10f) {
				displayText = false;
			}

			if (introTimer > 14f) {
				doText("E - Ignore call / Hang up");
			}

			if ( introTimer > 20.0f) {
				displayText = false;
			}

			if ( introTimer > 20.6f) {
				doText ("You move slower with your phone out");
			}

			if ( introTimer > 25f ) {
				displayText = false;
				inIntro = false;
			}
		}

		// After a knock or an exit click, interaction stays locked for one second.
		if (!canInteract) {
			interactDelayTimer += Time.deltaTime;
			if (interactDelayTimer > 1f) {
				canInteract = true;
				interactDelayTimer = 0;
			}
		}

		// displayText is read here, after the intro code sets it and before the raycast can clear
		// it, so intro hints stay visible even when the ray hits nothing.
		if (displayText) {
			screenText.text = textToDisplay;
			// At 10 per second, a full fade in or out takes 0.1 seconds.
			textAlpha += Time.deltaTime * 10;
		} else {
			textAlpha -= Time.deltaTime * 10;
		}
		textAlpha = Mathf.Clamp(textAlpha, 0, 1);

		screenText.color = new Color(1, 1, 1, textAlpha);

		Vector3 forward = cam.transform.TransformDirection(Vector3.forward);
		RaycastHit hit;
		if ( Physics.Raycast(cam.transform.position, forward, out hit, 4f)) {

			switch(hit.collider.gameObject.tag) {
			case "Door":
				doText(doorKnockText);
				if ( Input.GetMouseButtonDown(0) && canInteract ) {
					canInteract = false;
					hit.collider.gameObject.GetComponent<Door>().Knock();
				}
				break;
			case "OtherworldPhone":
				doText(otherworldPhoneText);
				// Taking the phone removes the scene object and raises the player's otherworld
				// phone by setting its state.
				if (Input.GetMouseButtonDown(0)) {
					Destroy(hit.collider.gameObject);
					otherworldPhone player = GameObject.Find("otherworld_phone_player").GetComponent<otherworldPhone>();

					player.phoneState = otherworldPhone.states.phoneUp;
				}
				break;
			case "ExitDoor":
				doText("Left Click - Leave");
				if ( Input.GetMouseButtonDown(0) && canInteract ) {
					GameManager.escape = true;
					// Leaving sets the global escape flag and fades the screen to black over 0.15
					// seconds.
					GameManager.black.GetComponent<fadeinblack>().startFade(true, 0.15f);
				}
				break;

			default:
				displayText = false;
				break;
			}

		} else {
			displayText = false;
		}


	}
	void doText( string text) {
		textToDisplay = text;
		displayText = true;
	}
}
