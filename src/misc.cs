/*
 * Small scene helpers. One ramps the global listener volume up after each level load. One returns
 * to the menu or quits after a delay. One fades a UI image's alpha. Two react to the "Player" tag
 * entering or leaving a trigger: one hides objects, the other swaps the main camera's far clip
 * plane.
 */
using UnityEngine;
using UnityEngine.UI;

public class audiolistenervolume : MonoBehaviour {

	bool enteringLevel = true;

	void OnLevelWasLoaded() {
		enteringLevel = true;
	}
	
	void Update () {
		if (enteringLevel) {
			AudioListener.pause = false;
			// At 0.4 per second, a ramp from silence takes 2.5 seconds.
			AudioListener.volume += Time.deltaTime * 0.4f;
			if (AudioListener.volume >= 1f) {
				enteringLevel = false;
			}
		}		
	}
}
public class changeLevelInSeconds : MonoBehaviour {
	public float timeLimit = 0;
	float timer = 0;
	public bool exitGame = false;

	void Update () {
		timer += Time.deltaTime;
		if (timer > timeLimit) {
			if (!exitGame) {	
				Application.LoadLevel("mainMenu");
				timer = 0;
			} else {
				Application.Quit();
			}
		}	
	}
}

public class fadeinblack : MonoBehaviour {
	public bool fadeIn = false;
	public float fadeTime = 0;
	public bool doneFading = false;

	void Update () {
		if (!doneFading) {
			if (!fadeIn) {
				// Alpha moves by 1/fadeTime per second, so a fadeTime of 0.15 completes the fade
				// in 0.15 seconds.
				Color toAdd = new Color(0f, 0f, 0f, Time.deltaTime / fadeTime);
				GetComponent<Image>().color -= toAdd;
				if ( GetComponent<Image>().color.a <= 0) {
					doneFading = true;
				}
			} else {
				Color toAdd = new Color(0f, 0f, 0f, Time.deltaTime / fadeTime);
				GetComponent<Image>().color += toAdd;
				if ( GetComponent<Image>().color.a >= 1) {
					doneFading = true;
				}
			}
		}	
	}

	/// <summary>
	/// Rearms the fade, which Update then runs until alpha reaches 0 or 1.
	/// </summary>
	public void startFade( bool fadingIn, float fTime) {
		fadeIn = fadingIn;
		fadeTime = fTime;
		doneFading = false;
	}
}

public class occlusionTrigger : MonoBehaviour {
	public GameObject[] stuffToNotRender;


	/// <summary>
	/// Runs on every physics step while the player stays inside, so the objects are disabled again
	/// each step.
	/// </summary>
	void OnTriggerStay( Collider other) {
		if ( other.gameObject.tag == "Player" ) {
			hideStuff(true);
		}
	}	
	void OnTriggerExit( Collider other) {
		if ( other.gameObject.tag == "Player" ) {
			hideStuff(false);
		}	
	}

	void hideStuff( bool shouldHide ) {
		foreach( GameObject stuff in stuffToNotRender ) {

			if (shouldHide) {
				stuff.SetActive(false);
			} else {
				stuff.SetActive(true);
			}
		}
	}
}

public class triggerClippingPlane : MonoBehaviour {

	public int changeClippingPlaneTo = 10000;
	/// <summary>
	/// The plane restored on exit is always this fixed 150, not whatever value the camera had
	/// before entering.
	/// </summary>
	int oldClippingPlane = 150;

	void Start () {
	}
	
	void Update () {
	}

	void OnTriggerEnter( Collider other ) {
		if ( other.gameObject.tag == "Player") {
			Camera.main.farClipPlane = changeClippingPlaneTo;
		}
	}

	void OnTriggerExit( Collider other ) {
		if ( other.gameObject.tag == "Player") {
			Camera.main.farClipPlane = oldClippingPlane;
		}
	}
}
