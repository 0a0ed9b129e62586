// The example's levels: the objects that the scripts look up, wired as the Unity editor would hold them.
// Clips are named after their field and hold no sound data.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;

public static class Levels {

	/// <summary>
	/// Each level name maps to the builder that Engine.LoadPending runs for it. Program passes a
	/// name from the command line, and the scripts name a level through Application.LoadLevel. A
	/// name that is not in the dictionary makes the builder lookup fail.
	/// </summary>
	public static void Register() {
		Engine.levels["mainMenu"] = MainMenuLevel;
		Engine.levels["testscene01"] = TestScene;
		Engine.levels["otherworld"] = Otherworld;
	}

	/// <summary>
	/// Of the three panels, only mainMenuUI starts active, so Program.Click finds MainMenu's
	/// methods while the options and win panels stay hidden.
	/// </summary>
	static void MainMenuLevel() {
		MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
		// The strings after the active flag come in pairs. For example, "startGame", "Start game"
		// makes a child label named startGame whose text is "Start game".
		menu.mainMenuUI = Panel("mainMenuUI", true, "startGame", "Start game", "mainOptions", "Options", "exitGame", "Exit");
		menu.optionsMenuUI = Panel("optionsMenuUI", false, "backToMenu", "Back");
		menu.winMenuUI = Panel("winMenuUI", false);
		menu.loadingText = Label("loadingText", null, "Loading...");
		// Label has no active parameter, so the loading text is built active and then switched off
		// here.
		menu.loadingText.SetActive(false);
		OptionLabels(menu, menu.optionsMenuUI);
	}

	/// <summary>
	/// Engine.Added does not wake a behaviour while a level is being built. Fields assigned after
	/// AddComponent in this builder are therefore already set when Awake runs.
	/// </summary>
	static void TestScene() {
		GameManager gameManager = Game();
		GameObject player = gameManager.player;
		phoneSystem phoneLine = gameManager.gameObject.AddComponent<phoneSystem>();
		// The intro music source is built stopped. GameManager.playIntroMusic starts it later
		// through the static field that Awake copies it into.
		gameManager.introMusic = Sound(gameManager.gameObject, "introMusic", 60f);
		player.AddComponent<CharacterController>();
		player.AddComponent<FirstPersonController>();
		player.AddComponent<Bloom>();
		player.AddComponent<NoiseAndGrain>();
		footstepSounds steps = player.AddComponent<footstepSounds>();
		// Clips("footstep", 4) gives footstep1 to footstep4, each 0.4 s long.
		steps.footsteps = Clips("footstep", 4);

		// The phone is a child of the player at local origin. Transform.position adds the parent's
		// position, so the phone always sits where the player is.
		GameObject phoneObject = Make("phone", default, player);
		// A null clip name leaves the phone's AudioSource with no clip, and it is not playing.
		Sound(phoneObject, null, 0);
		phone playerPhone = phoneObject.AddComponent<phone>();
		playerPhone.alexInitialCall = Clip("alexInitialCall", 8f);
		playerPhone.beep = Clip("beep", 0.2f);
		playerPhone.ring = Clip("ring", 2f);
		playerPhone.ringOutgoing = Clip("ringOutgoing", 2f);
		playerPhone.breathe = Clip("breathe", 3f);
		playerPhone.hangup = Clip("hangup", 1f);
		// The screen gets a Renderer whose Material records texture offsets by name.
		playerPhone.screen = Make("screen", default, phoneObject);
		playerPhone.screen.AddComponent<Renderer>();
		phoneLine.playerPhone = playerPhone;
		new GameObject("Ring").AddComponent<Ring>();
		// Alex is placed 700 units behind the player's start, on -z.
		gameManager.alex = Make("Alex", new Vector3(0, 0, -700));

		PauseMenu pause = new GameObject("PauseMenu").AddComponent<PauseMenu>();
		pause.pauseMenuUI = Panel("pauseMenuUI", false, "resumeGame", "Resume", "optionsMenu", "Options", "exitToMenu", "Exit to menu");
		pause.optionsMenuUI = Panel("optionsMenuUI", false, "backToPauseMenu", "Back");
		OptionLabels(pause, pause.optionsMenuUI);

		// Ahead of the player on +z: the door, the zones on the way, and the exit door.
		GameObject door = Solid("Door", new Vector3(0, 0, 8), 0.5f, "Door");
		// This is the door's single AudioSource, with a 1 s knock clip that Door.Knock plays.
		Sound(door, "knock", 1f);
		door.AddComponent<Door>();
		// The zone is a trigger of radius 2 at z = 18, and the player's CharacterController has
		// radius 0.5. They overlap once the player passes z = 15.5. At the stub walk speed of 5
		// units per second, that is about 3.1 s of holding W from z = 0.
		footstepVolume concrete = Zone("concreteFloor", 18).AddComponent<footstepVolume>();
		// defaultFootsteps holds the same array object as the player's footstep list, not a copy.
		concrete.defaultFootsteps = steps.footsteps;
		concrete.newFootsteps = Clips("concrete", 4);
		// farRoom, 100 units ahead, is the single object that the occlusion zone at z = 25 lists.
		Zone("occlusionZone", 25).AddComponent<occlusionTrigger>().stuffToNotRender = new[] { Make("farRoom", new Vector3(0, 0, 100)) };
		Zone("clippingZone", 32).AddComponent<triggerClippingPlane>();
		Solid("ExitDoor", new Vector3(0, 0, 45), 0.5f, "ExitDoor");
		// This replaces the empty array that Game() set. farLight at z = 200 lies beyond the
		// camera's far clip plane of 150.
		player.GetComponent<playerView>().Lights = new[] { Make("nearLight", new Vector3(0, 3, 5)), Make("farLight", new Vector3(0, 3, 200)) };

		Make("ambience").AddComponent<Soundscape>().ambientClips = Clips("ambience", 3);
		GameObject radio = Make("radio", new Vector3(-40, 0, 0));
		// The radio music loops and starts playing while the level is built.
		Sound(radio, "radioMusic", 60f, true);
		radio.AddComponent<FadeInSound>().fadeLength = 2;
		radio.AddComponent<soundRealFilter>();
		// The wall of radius 2 at x = -20 sits between the start and the radio. A Physics.Linecast
		// from (0,0,0) to (-40,0,0) passes through its centre, 20 units from both ends, and so
		// reports a hit.
		Solid("wall", new Vector3(-20, 0, 0), 2f);
	}

	static void Otherworld() {
		GameManager gameManager = Game();
		// A ray from the origin along +z enters this radius-0.3 sphere at z = 1.7.
		Solid("phonePickup", new Vector3(0, 0, 2), 0.3f, "OtherworldPhone");
		GameObject phoneObject = Make("otherworld_phone_player", default, gameManager.player);
		otherworldPhone phone = phoneObject.AddComponent<otherworldPhone>();
		Sound(phoneObject, "otherworldCall", 10f);
		phone.retrySound = Clip("retrySound", 3f);
		phone.otherworldMusic = Make("otherworldMusic");
		// Only the otherworld music source plays, looping; the call sound on the phone object
		// starts stopped.
		Sound(phone.otherworldMusic, "otherworldMusic", 60f, true);
		Soundscape whispers = phone.otherworldMusic.AddComponent<Soundscape>();
		whispers.global = true;
		whispers.ambientClips = Clips("whisper", 3);
	}

	/// <summary>
	/// What both game levels hold: the input reader, the GameManager, the player's view, its hint text
	/// and the black image that fades out over 2 s.
	/// </summary>
	static GameManager Game() {
		// Both game levels create the input reader first, so it comes first in object and
		// behaviour order each frame.
		new GameObject("playerInput").AddComponent<playerInput>();
		GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
		// The player is a root object at the origin tagged "Player". Its Camera is the only one
		// built, so Camera.main finds it.
		gameManager.player = Make("Player", default, null, "Player");
		gameManager.player.AddComponent<Camera>().farClipPlane = 150;
		playerView view = gameManager.player.AddComponent<playerView>();
		// Starting with an empty array means Lights is set in Otherworld, which assigns no lights
		// of its own.
		view.Lights = new GameObject[0];
		gameManager.player.AddComponent<audiolistenervolume>();
		view.screenTextObject = Label("screenText", null);
		gameManager.blackImage = Make("black");
		// The image starts fully opaque black (alpha 1).
		gameManager.blackImage.AddComponent<Image>().color = new Color(0, 0, 0, 1);
		gameManager.blackImage.AddComponent<fadeinblack>().fadeTime = 2;
		return gameManager;
	}

	static GameObject Make(string name, Vector3 position = default, GameObject parent = null, string tag = "Untagged") {
		GameObject made = new GameObject(name);
		made.tag = tag;
		// A null parent leaves the object at the root, where its local position is also its world
		// position.
		made.transform.parent = parent?.transform;
		made.transform.localPosition = position;
		return made;
	}

	static GameObject Solid(string name, Vector3 position, float radius, string tag = "Untagged") {
		GameObject solid = Make(name, position, null, tag);
		solid.AddComponent<SphereCollider>().radius = radius;
		return solid;
	}

	/// <summary>
	/// Trigger messages are only sent for pairs of one trigger and one solid collider. Two zones
	/// never signal each other.
	/// </summary>
	static GameObject Zone(string name, float z) {
		GameObject zone = Solid(name, new Vector3(0, 0, z), 2f);
		zone.GetComponent<SphereCollider>().isTrigger = true;
		return zone;
	}

	/// <summary>
	/// The sample count is the seconds times 44100, truncated. AudioClip.Create divides it back by
	/// 44100, so Clip("beep", 0.2f) has 8820 samples and a length of 0.2 s. That length decides how
	/// long a non-looping source reports isPlaying.
	/// </summary>
	static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	static AudioClip[] Clips(string name, int count) => Enumerable.Range(1, count).Select(i => Clip(name + i, 0.4f)).ToArray();

	/// <summary>An AudioSource with the named clip; a playing one loops, as the level's background sounds do.</summary>
	static AudioSource Sound(GameObject on, string clip, float seconds, bool playing = false) {
		AudioSource source = on.AddComponent<AudioSource>();
		// A null clip name leaves the source without a clip, so it never counts as playing.
		source.clip = clip == null ? null : Clip(clip, seconds);
		if (playing) {
			source.loop = true;
			source.Play();
		}
		return source;
	}

	static GameObject Label(string name, GameObject parent, string text = "") {
		GameObject label = Make(name, default, parent);
		label.AddComponent<Text>().text = text;
		return label;
	}

	/// <summary>A menu panel with a label for each button: the method it calls, then its caption.</summary>
	static GameObject Panel(string name, bool active, params string[] buttons) {
		GameObject panel = Make(name);
		panel.SetActive(active);
		// Buttons are read two at a time: the label name at i and its caption at i + 1.
		for (int i = 0; i < buttons.Length; i += 2) {
			Label(buttons[i], panel, buttons[i + 1]);
		}
		return panel;
	}

	/// <summary>The five option labels that MainMenu and PauseMenu both write, as children of the options panel.</summary>
	static void OptionLabels(MonoBehaviour menu, GameObject panel) {
		foreach (string field in new[] { "texResText", "aaText", "bloomText", "noiseText", "mouseSensText" }) {
			// Each menu type must declare these five as public instance fields, because they are
			// found by name through reflection.
			menu.GetType().GetField(field).SetValue(menu, Label(field, panel));
		}
	}
}
