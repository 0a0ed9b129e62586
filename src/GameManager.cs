using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Holds the level's player, Alex and black fade image for the other scripts, applies the cursor and
/// the stored image effect and mouse options, and returns to the main menu once the exit fade is done.
/// </summary>
public class GameManager : MonoBehaviour {

	public GameObject player;
	public GameObject alex;
	public GameObject blackImage;
	public AudioSource introMusic;

	public static GameObject Player;
	public static GameObject Alex;
	public static GameObject black;
	public static bool hideMouse;
	public static bool phoneDown = true;
	public static bool haveSignal = true;
	public static bool inIntro;
	public static bool escape;

	static AudioSource music;
	static bool playedIntroMusic;

	void Awake () {
		Player = player;
		Alex = alex;
		black = blackImage;
		music = introMusic;
		playedIntroMusic = false;
		phoneDown = true;
		escape = false;
	}

	void Update () {
		Cursor.lockState = hideMouse ? CursorLockMode.Locked : CursorLockMode.None;
		Cursor.visible = !hideMouse;
		// playerView only starts the fade when the exit door is used; the level change is made here.
		if (escape && black.GetComponent<fadeinblack>().doneFading) {
			escape = false;
			Application.LoadLevel("mainMenu");
		}
	}

	/// <summary>
	/// Called every frame from second 9 of the intro; the music starts only the first time.
	/// </summary>
	public static void playIntroMusic() {
		if (!playedIntroMusic) {
			playedIntroMusic = true;
			music.Play();
		}
	}

	public static void updateBloomAndNoise() {
		Camera.main.GetComponent<Bloom>().enabled = PlayerPrefs.GetInt("bloom") == 1;
		Camera.main.GetComponent<NoiseAndGrain>().enabled = PlayerPrefs.GetInt("noiseEffect") == 1;
	}

	public static void setMouseSensitivity() {
		MouseLook mouseLook = Player.GetComponent<FirstPersonController>().m_MouseLook;
		mouseLook.XSensitivity = PlayerPrefs.GetInt("mouseSensitivity");
		mouseLook.YSensitivity = PlayerPrefs.GetInt("mouseSensitivity");
	}
}
