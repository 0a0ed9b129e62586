/*
 * Drives the game headlessly through Engine and Program, with one xUnit fact per job and further
 * facts for the rules the jobs rest on. Each test starts from Load, or AfterIntro which calls it,
 * and then moves the clock with Program.Wait or Listen. Input goes through Program.Press,
 * Program.Click and the Engine.held key set. Results are read back through GameObject.Find, static
 * flags, PlayerPrefs and the audio sources that are playing. Because all of this is static and
 * shared, every test must begin with a fresh Load, and the assembly attribute below keeps tests
 * from running side by side.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/jobs.md, run through the example's levels as the program joins them, then
/// the rules that the jobs rest on.
/// </summary>
public class JobTests {

	/// <summary>A fresh start of the program: nothing stored, normal time and sound, no key held.</summary>
	static void Load(string level) {
		// Stored preferences are wiped first so options saved by an earlier test, such as Job02's,
		// cannot change the labels a later test expects.
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		AudioListener.volume = 1;
		AudioListener.pause = false;
		// Signal on and quit off are the starting values the phone and quit tests rely on; the
		// no-signal test flips the signal flag itself after loading.
		GameManager.haveSignal = true;
		Engine.quit = false;
		Engine.held.Clear();
		// A fixed seed makes anything drawn from UnityEngine.Random repeat from run to run, so
		// clip counts and timings stay stable.
		UnityEngine.Random.InitState(1);
		Levels.Register();
		Engine.Load(level);
	}

	/// <summary>The intro ended as a player can end it: phone out, then E.</summary>
	static void AfterIntro() {
		// Tab then E ends the intro without waiting out the call, leaving the phone ready for Q.
		Load("testscene01");
		Program.Press(KeyCode.Tab);
		Program.Press(KeyCode.E);
	}

	/// <summary>
	/// When GameObject.Find returns null, which several tests expect for hidden objects, this
	/// throws instead of returning a default component.
	/// </summary>
	static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	/// <summary>
	/// The order follows the option rows (texture resolution, anti-aliasing, bloom, noise, mouse
	/// sensitivity), and tests index labels by that order.
	/// </summary>
	static string[] OptionLabels() => new[] { "texResText", "aaText", "bloomText", "noiseText", "mouseSensText" }.Select(n => Find<Text>(n).text).ToArray();
	static phone Phone => Find<phone>("phone");
	/// <summary>
	/// Only the horizontal offset is read, and it stands for the phone screen shown: 0 while
	/// ringing, 0.25 while calling, 0.5 with no signal and 0.75 after a call ends.
	/// </summary>
	static float ScreenOffset => Find<Renderer>("screen").material.GetTextureOffset("_MainTex").x;
	/// <summary>
	/// Sources on inactive objects are skipped, so a clip on a hidden object never counts as
	/// playing.
	/// </summary>
	static IEnumerable<AudioSource> Playing() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<AudioSource>()).Where(s => s.isPlaying);
	static bool Plays(string clip) => Playing().Any(s => s.clip.name == clip);

	static string Hint() {
		Text text = Find<Text>("screenText");
		// A fully transparent hint counts as empty, even if the text still holds its last words.
		return text.color.a > 0 ? text.text : "";
	}

	/// <summary>Runs frames for that long and lists each clip that starts playing: when, which, how loud.</summary>
	static List<(float time, string clip, AudioSource source)> Listen(float seconds) {
		// Pairs already playing before the first frame are seeded into seen, so only clips that
		// start inside the window are listed.
		var heard = new List<(float, string, AudioSource)>();
		var seen = new HashSet<(AudioSource, string)>(Playing().Select(s => (s, s.clip.name)));
		// The frame count is rounded rather than truncated, so a window that is not a whole number
		// of frames gets the nearest count.
		for (int i = 0; i < Math.Round(seconds / Program.frameTime); i++) {
			Engine.Frame(Program.frameTime);
			// seen is never cleared, so a clip restarting later on the same source is not listed a
			// second time, while a source that switches to a new clip is listed again.
			foreach (AudioSource source in Playing().Where(s => seen.Add((s, s.clip.name)))) {
				// The time recorded is Time.time after the frame in which the clip was first found
				// playing.
				heard.Add((Time.time, source.clip.name, source));
			}
		}
		return heard;
	}

	[Fact]
	public void Job01_StartTheGameFromTheMainMenu() {
		Load("mainMenu");
		Program.Click("startGame");
		// The loading text appears on the click itself, but the level only changes after frames
		// run.
		Assert.NotNull(GameObject.Find("loadingText"));
		Program.Wait(0.04f);
		Assert.Equal("testscene01", Application.loadedLevelName);
		Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
	}

	[Fact]
	public void Job02_MainMenuOptions() {
		Load("mainMenu");
		Program.Click("mainOptions");
		Assert.Equal(new[] { "Half", "2x", "On", "On", "2" }, OptionLabels());
		// The second argument gives the direction, with "true" stepping up and "false" stepping
		// down or turning a toggle off; after four clicks up, anti-aliasing ends at 8x and
		// sensitivity at 5.
		Program.Click("texRes", "true");
		Program.Click("texRes", "true");
		for (int i = 0; i < 4; i++) {
			Program.Click("antiAlias", "true");
			Program.Click("mouseSens", "true");
		}
		Program.Click("bloom", "false");
		Assert.Equal(new[] { "Full", "8x", "Off", "On", "5" }, OptionLabels());
		Program.Click("backToMenu");
		// Settings take effect on leaving the menu; a texture limit of 0 is Unity's full
		// resolution.
		Assert.Equal((0, 8), (QualitySettings.masterTextureLimit, QualitySettings.antiAliasing));
		// The saved ints match the labels: bloom 0 for Off, noise 1 for On, sensitivity 5.
		Assert.Equal(new[] { 0, 8, 0, 1, 5 }, new[] { "textureResolution", "antiAliasing", "bloom", "noiseEffect", "mouseSensitivity" }.Select(PlayerPrefs.GetInt));
		// Engine.Load without Load keeps PlayerPrefs, so the reopened menu must rebuild its labels
		// from the saved values.
		Engine.Load("mainMenu");
		Program.Click("mainOptions");
		Assert.Equal(new[] { "Full", "8x", "Off", "On", "5" }, OptionLabels());
	}

	[Fact]
	public void OptionsStepDownPastSixAndStopAtTheLowEnds() {
		Load("mainMenu");
		Program.Click("mainOptions");
		// Two steps up put anti-aliasing at 8x; stepping down then reads 4x, 2x, Off and Off
		// again, so it never shows 6x and holds at Off, while texture stops at Quarter and
		// sensitivity at 1.
		Program.Click("antiAlias", "true");
		Program.Click("antiAlias", "true");
		var steps = new List<string>();
		for (int i = 0; i < 4; i++) {
			Program.Click("antiAlias", "false");
			Program.Click("texRes", "false");
			Program.Click("mouseSens", "false");
			steps.Add(OptionLabels()[1]);
		}
		Assert.Equal(new[] { "4x", "2x", "Off", "Off" }, steps);
		string[] labels = OptionLabels();
		Assert.Equal(("Quarter", "1"), (labels[0], labels[4]));
	}

	[Fact]
	public void Job03_QuitFromTheMainMenu() {
		Load("mainMenu");
		TextWriter console = Console.Out;
		var output = new StringWriter();
		// The console loop gets an exit click and then "show"; the empty output means nothing was
		// printed after quitting.
		Console.SetIn(new StringReader("click exitGame\nshow\n"));
		Console.SetOut(output);
		try {
			Program.Main(new string[0]);
		} finally {
			Console.SetOut(console);
		}
		Assert.True(Engine.quit);
		Assert.Equal("", output.ToString());
	}

	[Fact]
	public void Job04_PauseAndResume() {
		Load("testscene01");
		Program.Press(KeyCode.Escape);
		// Opening the pause menu needs a short wait, while the following presses close and reopen
		// it at once.
		Program.Wait(0.02f);
		Assert.NotNull(GameObject.Find("pauseMenuUI"));
		Assert.Equal((0f, true), (Time.timeScale, AudioListener.pause));
		Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
		Program.Press(KeyCode.Escape);
		Assert.Null(GameObject.Find("pauseMenuUI"));
		Assert.Equal((1f, false), (Time.timeScale, AudioListener.pause));
		// Resuming with the button must restore time just as Escape does, and pausing again must
		// still work afterwards.
		Program.Press(KeyCode.Escape);
		Program.Click("resumeGame");
		Assert.Equal(1f, Time.timeScale);
		Program.Press(KeyCode.Escape);
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(GameObject.Find("pauseMenuUI"));
	}

	[Fact]
	public void Job05_InGameOptions() {
		Load("testscene01");
		Program.Press(KeyCode.Escape);
		Program.Click("optionsMenu");
		Assert.Equal(new[] { "Full", "2x", "On", "On", "2" }, OptionLabels());
		Program.Click("bloom", "false");
		// One step up from 2 gives 3, which the mouse look takes for both axes once back at the
		// pause menu.
		Program.Click("mouseSens", "true");
		Program.Click("backToPauseMenu");
		Assert.NotNull(GameObject.Find("pauseMenuUI"));
		// Bloom off disables the player's Bloom component, while noise stays enabled.
		Assert.Equal((false, true), (Find<Bloom>("Player").enabled, Find<NoiseAndGrain>("Player").enabled));
		MouseLook look = Find<FirstPersonController>("Player").m_MouseLook;
		Assert.Equal((3f, 3f), (look.XSensitivity, look.YSensitivity));
	}

	[Fact]
	public void Job06_ExitToTheMainMenu() {
		Load("testscene01");
		Program.Press(KeyCode.Escape);
		// Volume is lowered on purpose so the assertions show that leaving to the menu sets it
		// back to 1 and clears the pause.
		AudioListener.volume = 0.3f;
		Program.Click("exitToMenu");
		Assert.Equal(1f, Time.timeScale);
		Program.Wait(0.02f);
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Assert.Equal((1f, false), (AudioListener.volume, AudioListener.pause));
	}

	[Fact]
	public void Job07_IntroCall() {
		Load("testscene01");
		// The ring must start between 2.4 and 3.1 seconds into the level.
		Program.Wait(2.4f);
		Assert.False(Plays("ring"));
		Program.Wait(0.7f);
		Assert.True(Plays("ring"));
		Assert.StartsWith("Tab", Hint());
		Program.Wait(1f);
		// The Tab hint stays up until the phone comes out; after that the Q hint follows.
		Assert.StartsWith("Tab", Hint());
		Program.Press(KeyCode.Tab);
		Program.Wait(1f);
		Assert.StartsWith("Q", Hint());
		Program.Press(KeyCode.Q);
		Assert.Equal(phone.states.ANSWEREDPHONE, Phone.phoneState);
		Assert.True(Plays("alexInitialCall"));
		var heard = Listen(7.5f);
		float music = heard.Single(h => h.clip == "introMusic").time;
		// The hangup must come 2.75 to 2.85 seconds after the intro music starts, inside the 7.5
		// seconds heard.
		Assert.InRange(heard.Single(h => h.clip == "hangup").time - music, 2.75f, 2.85f);
		Assert.Equal(phone.states.CALLENDED, Phone.phoneState);
		Assert.Equal(0.75f, ScreenOffset);
		Program.Wait(2f);
		// Two seconds after the call ends, the phone waits for the next call and the intro flag is
		// off.
		Assert.Equal(phone.states.GOINGTOCALL, Phone.phoneState);
		Assert.False(Phone.inIntro);
	}

	[Fact]
	public void Job08_PhoneOutAndAway() {
		Load("testscene01");
		FirstPersonController walker = Find<FirstPersonController>("Player");
		Program.Press(KeyCode.Tab);
		// With the phone out, walk speed is 4.5; putting it away restores 6 and sets phoneDown.
		Assert.Equal((4.5f, false), (walker.m_WalkSpeed, GameManager.phoneDown));
		Program.Press(KeyCode.Q);
		// The Q beep pans 0.3 here, while the hang-up beep in Job09 pans 0.5.
		Assert.Equal(0.3f, Playing().Single(s => s.clip.name == "beep").panStereo);
		Program.Press(KeyCode.Tab);
		Assert.Equal((6f, true), (walker.m_WalkSpeed, GameManager.phoneDown));
	}

	[Fact]
	public void TabIsIgnoredWhileCalling() {
		AfterIntro();
		Program.Press(KeyCode.Q);
		// Tab during an outgoing call must leave both the call and the phone's position unchanged.
		Program.Press(KeyCode.Tab);
		Assert.Equal(phone.states.CALLING, Phone.phoneState);
		Assert.False(GameManager.phoneDown);
	}

	[Fact]
	public void Job09_CallAlex() {
		AfterIntro();
		Program.Press(KeyCode.Q);
		float calledAt = Time.time;
		Assert.True(phoneSystem.playerCalling);
		// Only the phone object's sources are kept, so other scene sounds cannot break the
		// two-clip sequence.
		var heard = Listen(6.1f).Where(h => h.source.gameObject.name == "phone").ToList();
		Assert.Equal(0.25f, ScreenOffset);
		Assert.Equal(new[] { "ringOutgoing", "breathe" }, heard.Select(h => h.clip));
		// The outgoing ring starts 0.6 to 0.65 s after Q, and breathing starts 6 to 6.05 s after
		// Q.
		Assert.InRange(heard[0].time - calledAt, 0.6f, 0.65f);
		Assert.InRange(heard[1].time - calledAt, 6f, 6.05f);
		// E hangs up, which plays a centre-panned beep, shows the ended screen after a frame and
		// returns to waiting 2.5 seconds later.
		Program.Press(KeyCode.E);
		Assert.Contains(Playing(), s => s.clip.name == "beep" && s.panStereo == 0.5f);
		Program.Wait(0.02f);
		Assert.Equal(0.75f, ScreenOffset);
		Program.Wait(2.5f);
		Assert.Equal(phone.states.GOINGTOCALL, Phone.phoneState);
	}

	[Fact]
	public void CallingWithoutSignalShowsNoSignalThenIdles() {
		AfterIntro();
		GameManager.haveSignal = false;
		Program.Press(KeyCode.Q);
		Program.Wait(0.02f);
		// Without signal the screen shows 0.5, and the calling flag is never set.
		Assert.Equal((phone.states.NOSIGNAL, 0.5f), (Phone.phoneState, ScreenOffset));
		Assert.False(phoneSystem.playerCalling);
		Program.Wait(2.5f);
		Assert.Equal(phone.states.GOINGTOCALL, Phone.phoneState);
	}

	[Fact]
	public void AlexHangsUpAtHangUpTime() {
		AfterIntro();
		Program.Press(KeyCode.Q);
		// The call is still live at 14.9 s and ends with a hangup within the next 0.2 s, which
		// pins the hang-up time between them.
		Program.Wait(14.9f);
		Assert.Equal(phone.states.CALLING, Phone.phoneState);
		Assert.Contains(Listen(0.2f), h => h.clip == "hangup");
		Assert.Equal(phone.states.CALLENDED, Phone.phoneState);
		Assert.False(phoneSystem.playerCalling);
	}

	[Fact]
	public void Job10_AlexCallsThePlayer() {
		AfterIntro();
		// The incoming call is due between 44.9 and 45.1 seconds after the intro.
		Program.Wait(44.9f);
		Assert.Equal(phone.states.GOINGTOCALL, Phone.phoneState);
		Program.Wait(0.2f);
		Assert.Equal(phone.states.BEINGCALLED, Phone.phoneState);
		Assert.True(Plays("ring"));
		Assert.Equal(0f, ScreenOffset);
		// The radius is compared to two decimal places.
		Assert.Equal(200f, Ring.radius, 2);
		// Q does not answer at once; the state changes to answered within a second.
		Program.Press(KeyCode.Q);
		Assert.Equal(phone.states.BEINGCALLED, Phone.phoneState);
		Program.Wait(1f);
		Assert.Equal(phone.states.ANSWEREDPHONE, Phone.phoneState);
		Assert.True(Plays("breathe"));
	}

	[Fact]
	public void IgnoredCallEndsAndUnansweredCallRingsOut() {
		AfterIntro();
		// A shorter gap between calls brings the next call sooner, and with the caller moved far
		// away the ring radius reads 400, against 200 in Job10.
		Find<phoneSystem>("GameManager").timeBetweenCalls = 1;
		GameManager.Alex.transform.position = new Vector3(0, 0, -5000);
		Program.Wait(2.2f);
		Assert.Equal(400f, Ring.radius);
		// E declines the ring, which returns the phone to waiting with the ring stopped, and a new
		// call arrives within 1.2 s.
		Program.Press(KeyCode.E);
		Assert.Equal(phone.states.GOINGTOCALL, Phone.phoneState);
		Assert.False(Plays("ring"));
		Program.Wait(1.2f);
		Assert.Equal(phone.states.BEINGCALLED, Phone.phoneState);
		// Left unanswered, that call ends by itself within 15.2 s and its ring stops.
		Program.Wait(15.2f);
		Assert.Equal(phone.states.CALLENDED, Phone.phoneState);
		Assert.False(Plays("ring"));
	}

	[Fact]
	public void Job11_LookAndInteract() {
		Load("testscene01");
		Program.Wait(0.1f);
		GameObject[] lights = Find<playerView>("Player").Lights;
		// The first light starts on and the second off.
		Assert.Equal((true, false), (lights[0].activeSelf, lights[1].activeSelf));
		GameManager.Player.transform.position = new Vector3(0, 0, 5);
		Program.Wait(0.2f);
		Assert.Equal("Left Click - Knock", Hint());
		AudioSource knock = Find<AudioSource>("Door");
		Program.Press(KeyCode.Mouse0);
		Assert.True(knock.isPlaying);
		// A click straight after a knock does not knock again even though the sound was stopped by
		// hand; after a second's wait it does.
		knock.Stop();
		Program.Press(KeyCode.Mouse0);
		Assert.False(knock.isPlaying);
		Program.Wait(1f);
		Program.Press(KeyCode.Mouse0);
		Assert.True(knock.isPlaying);
		GameManager.Player.transform.position = new Vector3(0, 0, 42);
		Program.Wait(1.1f);
		Assert.Equal("Left Click - Leave", Hint());
		// Leave keeps the current level on the click itself and loads the main menu within 0.2 s.
		Program.Press(KeyCode.Mouse0);
		Assert.Equal("testscene01", Application.loadedLevelName);
		Program.Wait(0.2f);
		Assert.Equal("mainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void HintClearsOnAnUntaggedHitOrOnNothing() {
		Load("testscene01");
		var hints = new List<string>();
		// The second and fourth positions leave the hint empty, and returning in front of the door
		// brings the knock hint back.
		foreach (Vector3 at in new[] { new Vector3(0, 0, 5), new Vector3(-20, 0, -5), new Vector3(0, 0, 5), new Vector3(0, 0, 60) }) {
			GameManager.Player.transform.position = at;
			Program.Wait(0.2f);
			hints.Add(Hint());
		}
		Assert.Equal(new[] { "Left Click - Knock", "", "Left Click - Knock", "" }, hints);
	}

	[Fact]
	public void Job12_TheOtherworldPhone() {
		Load("otherworld");
		Program.Wait(0.2f);
		Assert.Equal("Left Click - Take phone", Hint());
		Program.Press(KeyCode.Mouse0);
		Assert.Null(GameObject.Find("phonePickup"));
		otherworldPhone phone = Find<otherworldPhone>("otherworld_phone_player");
		Assert.Equal(otherworldPhone.states.phoneUp, phone.phoneState);
		// Whisper clips are left out so only the call and retry sounds are compared, in that
		// order.
		var heard = Listen(6f).Where(h => !h.clip.StartsWith("whisper"));
		Assert.Equal(otherworldPhone.states.phoneToEar, phone.phoneState);
		Assert.Equal(new[] { "otherworldCall", "retrySound" }, heard.Select(h => h.clip));
		Assert.False(Find<Soundscape>("otherworldMusic").enabled);
		Assert.True(Find<AudioSource>("otherworldMusic").volume < 1);
		Assert.True(Find<fadeinblack>("black").fadeIn);
		// The level stays for 10 more seconds, then returns to testscene01 within another 0.6 s
		// with volume back near 1.
		Program.Wait(10f);
		Assert.Equal("otherworld", Application.loadedLevelName);
		Program.Wait(0.6f);
		Assert.Equal("testscene01", Application.loadedLevelName);
		Assert.InRange(AudioListener.volume, 1f, 1.01f);
	}

	[Fact]
	public void Job13_Footsteps() {
		Load("testscene01");
		// Adding W to the held set walks without any press event.
		Engine.held.Add(KeyCode.W);
		Func<(float time, string clip, AudioSource source), bool> step = h => h.clip.StartsWith("footstep") || h.clip.StartsWith("concrete");
		var steps = Listen(4f).Where(step).ToList();
		Program.Press(KeyCode.Tab);
		var slowSteps = Listen(2f).Where(step).ToList();
		// Steps fall 0.54 to 0.58 s apart, and slow to 0.62 to 0.66 s with the phone out.
		Assert.All(steps.Zip(steps.Skip(1), (a, b) => b.time - a.time), gap => Assert.InRange(gap, 0.54f, 0.58f));
		Assert.All(slowSteps.Zip(slowSteps.Skip(1), (a, b) => b.time - a.time), gap => Assert.InRange(gap, 0.62f, 0.66f));
		// The first four steps use four different footstep clips, while the last step of the run
		// is a concrete clip.
		Assert.Equal(4, steps.Take(4).Select(h => h.clip).Where(c => c.StartsWith("footstep")).Distinct().Count());
		Assert.StartsWith("concrete", steps.Last().clip);
		footstepSounds player = Find<footstepSounds>("Player");
		player.footsteps = player.footsteps.Take(1).ToArray();
		// Listening runs on another task with at most ten seconds of waiting, so the test fails
		// instead of hanging if stepping with one clip never returns; at least three steps are
		// expected.
		var oneClip = System.Threading.Tasks.Task.Run(() => Listen(2f).Where(step).Count());
		Assert.True(oneClip.Wait(10000) && oneClip.Result >= 3);
	}

	[Fact]
	public void Job14_FadeInASound() {
		Load("testscene01");
		AudioSource radio = Find<AudioSource>("radio");
		Program.Wait(1f);
		// Radio volume is about half after one second and full by 2.1 seconds.
		Assert.InRange(radio.volume, 0.49f, 0.51f);
		Program.Wait(1.1f);
		Assert.Equal(1f, radio.volume);
	}

	[Fact]
	public void Job15_DistanceAndWallsMuffleASound() {
		Load("testscene01");
		AudioLowPassFilter filter = Find<AudioLowPassFilter>("radio");
		AudioReverbFilter reverb = Find<AudioReverbFilter>("radio");
		float Cutoff(Vector3 at) {
			GameManager.Player.transform.position = at;
			Program.Wait(0.02f);
			return filter.cutoffFrequency;
		}
		// 22000 Hz means no muffling; both other points give 6400 to 6500, and the farthest gives
		// 1500.
		Assert.Equal(22000f, Cutoff(new Vector3(-40, 0, 0)));
		Assert.InRange(Cutoff(new Vector3(-40, 0, 40)), 6400f, 6500f);
		float open = reverb.dryLevel;
		Assert.InRange(Cutoff(Vector3.zero), 6400f, 6500f);
		// At the origin the reverb's dry level is exactly 600 below its value at the earlier
		// point.
		Assert.Equal(open - 600, reverb.dryLevel);
		Assert.Equal(1500f, Cutoff(new Vector3(-40, 0, 80)));
	}

	[Fact]
	public void Job16_AmbientSoundscape() {
		Load("testscene01");
		GameManager.Player.transform.position = new Vector3(6, 0, 0);
		var sounds = Listen(21.1f).Where(h => h.clip.StartsWith("ambience")).ToList();
		// Gaps are rounded to 0.1 s: over 21.1 s, three distinct ambience clips start 7 s apart.
		Assert.Equal(new[] { 7f, 7f }, sounds.Zip(sounds.Skip(1), (a, b) => (float)Math.Round(b.time - a.time, 1)));
		Assert.Equal(3, sounds.Select(h => h.clip).Distinct().Count());
		// Each ambience clip plays at a volume between 0.1 and 0.5.
		Assert.All(sounds, h => Assert.InRange(h.source.volume, 0.1f, 0.5f));
	}

	[Fact]
	public void SoundscapeIsSilentOutsideItsRadiusUnlessGlobal() {
		Load("testscene01");
		GameManager.Player.transform.position = new Vector3(0, 0, 20);
		Assert.DoesNotContain(Listen(8f), h => h.clip.StartsWith("ambience"));
		Find<Soundscape>("ambience").global = true;
		// Once global is set, a clip starts within about one 7-second gap even outside the radius.
		Assert.Contains(Listen(7.1f), h => h.clip.StartsWith("ambience"));
	}

	[Fact]
	public void Job17_LevelHelpers() {
		Load("testscene01");
		AudioListener.volume = 0;
		// Starting from 0, volume reaches about 0.4 after one second while the black image is half
		// faded.
		Program.Wait(1f);
		Assert.InRange(AudioListener.volume, 0.39f, 0.41f);
		Assert.InRange(Find<Image>("black").color.a, 0.49f, 0.51f);
		Program.Wait(1.1f);
		Assert.True(Find<fadeinblack>("black").doneFading);
		// The far room loads between z 25 and 32 and the far clip opens to 10000; at z 50 it drops
		// to 150.
		GameManager.Player.transform.position = new Vector3(0, 0, 25);
		Program.Wait(0.04f);
		Assert.Null(GameObject.Find("farRoom"));
		GameManager.Player.transform.position = new Vector3(0, 0, 32);
		Program.Wait(0.04f);
		Assert.NotNull(GameObject.Find("farRoom"));
		Assert.Equal(10000f, Camera.main.farClipPlane);
		GameManager.Player.transform.position = new Vector3(0, 0, 50);
		Program.Wait(0.04f);
		Assert.Equal(150f, Camera.main.farClipPlane);
		// A one-second timer loads the main menu; a second timer with exitGame set and timeLimit
		// left at its default sets the quit flag within 0.04 s.
		new GameObject("timer").AddComponent<changeLevelInSeconds>().timeLimit = 1;
		Program.Wait(1.1f);
		Assert.Equal("mainMenu", Application.loadedLevelName);
		changeLevelInSeconds quitter = new GameObject("timer").AddComponent<changeLevelInSeconds>();
		quitter.exitGame = true;
		Program.Wait(0.04f);
		Assert.True(Engine.quit);
	}
}
