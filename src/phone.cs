/*
 * Runs the player's handheld phone as a per-frame state machine driven by the playerInput flags.
 * Tab toggles the phone between away and out. A scripted intro call runs off introTimer.
 * phoneState moves through idle, ringing, answered, calling, no signal and ended, and each change
 * sets static flags on phoneSystem, Ring and GameManager for other scripts to react to. Each
 * frame, in this order, the code handles input, runs the intro, applies the away or held pose and
 * audio, clamps the audio, runs the state logic, applies the ear pose, and finally publishes
 * phoneDown and the screen texture offset.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class phone : MonoBehaviour {

	private AudioSource asource;
	public bool inIntro = true;
	bool phoneDown = true;
	public AudioClip alexInitialCall;
	public AudioClip beep;
	public AudioClip ring;
	public AudioClip ringOutgoing;
	public AudioClip breathe;
	public AudioClip hangup;

	bool playedSound = false;

	public GameObject screen;
	
	public enum states 
	{
		GOINGTOCALL,
		BEINGCALLED,
		ANSWEREDPHONE,
		NOSIGNAL,
		CALLING,
		HUNGUPON,
		CALLENDED,
	}

	public states phoneState;

	/// <summary>
	/// These hold a Q or E press made during the first second of ringing, so that the press is
	/// applied once beingCalledTimer reaches 1.
	/// </summary>
	bool bufferIgnore = false;
	bool bufferAnswer = false;
	
	float beingCalledTimer = 0;

	float messageDisplayTimer = 0;

	/// <summary>
	/// Selects the screen image by horizontal texture offset: 0 while ringing, 0.25 when idle or
	/// calling, 0.5 for no signal, 0.75 for call ended.
	/// </summary>
	float screenTexOffset = 0;

	public bool phoneToEar = false;

	Renderer rend;

	void Start () {
		asource = GetComponent<AudioSource>();
		rend = screen.GetComponent<Renderer>();
	}

	/// <summary>
	/// Clears the ear pose and the ringing timer and stops audio, leaving phoneState unchanged.
	/// </summary>
	public void reset() {
		phoneToEar = false;
		beingCalledTimer = 0f;
		asource.Stop ();
	}

	/// <summary>
	/// Called every frame, so walk speed is 4.5 whenever the phone is out and 6 when it is away.
	/// </summary>
	void makePlayerSlow(bool slow) {
		FirstPersonController player = GameManager.Player.GetComponent<FirstPersonController>();
		if (slow) {
			player.m_WalkSpeed = 4.5f;
		} else {
			player.m_WalkSpeed = 6f;
		}
	}

	float introTimer = 0;
	
	void Update () {
		GameManager.inIntro = inIntro;

		// Tab is ignored during an answered or outgoing call, so the phone stays out for the whole
		// call.
		if( phoneState != states.ANSWEREDPHONE 
		   && phoneState != states.CALLING && playerInput.Tab ) {
			phoneDown = !phoneDown;
		}


		if (inIntro) {
			introTimer += Time.deltaTime;
			// Between 2.5 and 4 seconds, the state is forced to ringing on each frame.
			if (introTimer > 2.5f && introTimer < 4.0f) {
				phoneState = states.BEINGCALLED;
				asource.panStereo = 0f;
			}
			if (introTimer > 9f) {
				GameManager.playIntroMusic();
			}
			// While ringing, the intro timer is held near 4.9, so this scripted hang-up at 11.8
			// seconds only comes about 7 seconds after the intro call is answered.
			if (introTimer > 11.8f) {
				phoneSystem.alexHungUp = true;
				phoneState = states.HUNGUPON;
				inIntro = false;
			}
			if ( !phoneDown && playerInput.Cancel ) {
				inIntro = false;
			}
		} else {
			// Pinning the timer at 100 after the intro lets the introTimer > 4.8 gate for
			// answering always pass for ordinary calls.
			introTimer = 100;
		}

		if ( phoneDown ) {
			makePlayerSlow(false);
			// Volume and pan fall while the phone is away, but the clamps below keep volume within
			// 0.2–0.4 and pan within 0–0.84.
			asource.volume -= Time.deltaTime;
			asource.panStereo -= Time.deltaTime;
			phoneToEar = false;
			transform.localPosition = Vector3.Slerp(transform.localPosition, new Vector3(0.901f, -1.18f, 0.037f), Time.deltaTime*3);
			transform.localEulerAngles = Vector3.Slerp(transform.localEulerAngles, new Vector3(0, 90f, 10f), Time.deltaTime*3);
			float dist =  Vector3.Distance(transform.localPosition, new Vector3(0.901f, -1.18f, 0.037f));
			// The Slerp only approaches the pocket pose, so the phone is snapped to it once it is
			// within 0.05.
			if (dist < 0.05f) {
				transform.localPosition = new Vector3(0.901f, -1.18f, 0.037f);
				transform.localEulerAngles = new Vector3(0, 90f, 10f);
			}
		} else {
			asource.volume += Time.deltaTime;
			makePlayerSlow(true);
			if ( playerInput.Call || playerInput.Cancel ) {
				Audio.PlaySound(beep, 0.6f, 0.3f);
			}
		}

		asource.panStereo = Mathf.Clamp(asource.panStereo, 0f, 0.84f);
		asource.volume = Mathf.Clamp(asource.volume, 0.2f, 0.4f);

		switch( phoneState ) {
		// Idle state: it clears the per-call flags on every frame, so each new call starts fresh.
		case states.GOINGTOCALL:
			Ring.haveRang = false;
			Ring.ringing = false;
			phoneToEar = false;
			messageDisplayTimer = 0;
			screenTexOffset = 0.25f;

			playedSound = false;
			bufferIgnore = false;
			bufferAnswer = false;
			
			// Q places a call only with the phone out and outside the intro; without signal it
			// goes to the no-signal screen instead.
			if( !inIntro && !phoneDown && playerInput.Call ) {
				if ( GameManager.haveSignal ) {
					phoneSystem.playerCalling = true;
					phoneState = states.CALLING;
				} else {
					phoneState = states.NOSIGNAL;
				}
			}
			break;	
		case states.BEINGCALLED:
			if( !inIntro ) {
				Ring.ringing = true;
			}
			messageDisplayTimer = 0;
			screenTexOffset = 0;
			beingCalledTimer += Time.deltaTime;

			if( !playedSound ) {
				playedSound = true;
				asource.clip = ring;
				asource.loop = true;
				asource.Play();
			}
			// Undoes this frame's increment, so the intro cannot advance past about 4.9 seconds
			// until the call is answered or ignored.
			if ( inIntro && introTimer > 4.9f ){
				introTimer -= Time.deltaTime;
			}

			if( introTimer > 4.8f && !phoneDown ) 
			{
				if( beingCalledTimer < 1f ) {
					if ( playerInput.Cancel ) {
						bufferIgnore = true;
						bufferAnswer = false;
					}
					if ( playerInput.Call ) {
						bufferIgnore = false;
						bufferAnswer = true;
					}
				}
				
				// After the first second, a live Q or a buffered answer picks up. In the intro
				// this plays the scripted call once instead of the breathing loop.
				if( beingCalledTimer >= 1f ) {
					if ( (!bufferIgnore && playerInput.Call) || bufferAnswer ) {
						if( !inIntro ) {
							asource.clip = breathe;
							asource.Play ();
							phoneSystem.playerPickedUp = true;
							phoneState = states.ANSWEREDPHONE;
							bufferAnswer = false;
							beingCalledTimer = 0f;
						} else {
							asource.clip = alexInitialCall;
							asource.loop = false;
							asource.Play ();
							phoneState = states.ANSWEREDPHONE;
							bufferAnswer = false;
							beingCalledTimer = 0f;
						}
					}
					
					// Ignoring the call returns to idle and also ends the intro early.
					if( playerInput.Cancel || bufferIgnore ) {
						asource.Stop();
						beingCalledTimer = 0f;
						phoneState = states.GOINGTOCALL;
						phoneSystem.playerIgnoredCall = true;
						inIntro = false;
					}
				}
			}
			break;
		case states.ANSWEREDPHONE:			
			Ring.ringing = false;
			bufferAnswer = false;
			playedSound = false;
			phoneToEar = true;
			beingCalledTimer = 0f;
			if ( playerInput.Cancel ) {
				asource.Stop();
				phoneState = states.CALLENDED;
				phoneSystem.alexCalling = false;
				phoneSystem.playerHungUp = true;
			}
			break;
		case states.NOSIGNAL:
			asource.Stop ();
			phoneToEar = false;

			// The no-signal image shows for 2.5 seconds, then the phone returns to idle.
			messageDisplayTimer += Time.deltaTime;
			if (messageDisplayTimer < 2.5f) {
				screenTexOffset = 0.5f;
			} else {
				phoneState = states.GOINGTOCALL;
			}
			break;
		case states.CALLING:
			messageDisplayTimer = 0;
			screenTexOffset = 0.25f;
			phoneToEar = true;
			asource.loop = true;
			if (phoneSystem.alexPickedUp) {
				asource.clip = breathe;
			} else {
				asource.clip = ringOutgoing;
			}
			screenTexOffset = 0.25f;
			// The outgoing audio waits until phoneSystem's callTimer passes 0.6. After that, the
			// clip in use is breathing once the other side picks up and ringing until then.
			if( !asource.isPlaying && phoneSystem.callTimer > 0.6f ) {
				asource.Play();
			}
			if ( playerInput.Cancel ) {
				asource.Stop();
				phoneSystem.playerCalling = false;
				phoneSystem.playerHungUp = true;
				phoneState = states.CALLENDED;
				Audio.PlaySound(beep, 1f, 0.5f);
			}
			// Losing signal mid-call drops straight into the no-signal screen without the hang-up
			// flag.
			if ( !GameManager.haveSignal ) {
				asource.Stop();
				phoneSystem.playerCalling = false;
				phoneState = states.NOSIGNAL;
			}
			break;
		case states.HUNGUPON:
			Ring.haveRang = false;
			asource.Stop();
			// playedSound, left set by the ring until the call is answered, is cleared again right
			// after, so the hang-up sound plays once per entry into this state; a call that rings
			// out ends without it.
			if( !playedSound ) {
				playedSound = true;
				Audio.PlaySound(hangup, 1f, 0.5f);
			}
			playedSound = false;
			phoneState = states.CALLENDED;
			break;
		case states.CALLENDED:
			Ring.haveRang = false;
			messageDisplayTimer += Time.deltaTime;
			phoneToEar = false;
			// The call-ended image shows for 2.5 seconds, then the phone returns to idle.
			if (messageDisplayTimer < 2.5f) {
				screenTexOffset = 0.75f;
			} else {
				phoneState = states.GOINGTOCALL;
			}
			break;
		default:
			break;
		}
		if ( !phoneDown ) {
			if( phoneToEar ) {
				asource.panStereo += Time.deltaTime;
				// The ear pose raises the phone and pans the audio toward one side as it rises.
				transform.localPosition = Vector3.Slerp(transform.localPosition, new Vector3(0.901f, -0.59f, 0.037f), Time.deltaTime * 3);
				transform.localEulerAngles = Vector3.Slerp(transform.localEulerAngles, new Vector3(0f, 90f, 10f), Time.deltaTime * 3);
				float dist = Vector3.Distance(transform.localPosition, new Vector3(0.901f, -0.59f, 0.037f));
				if (dist < 0.05f) {
					transform.localPosition = new Vector3(0.901f, -0.59f, 0.037f);
					transform.localEulerAngles = new Vector3(0f, 90f, 10f);
				}
			} else {
				// The held pose uses Lerp and a tighter 0.001 snap distance than the other poses.
				transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0.37f, -0.59f, 0.58f), Time.deltaTime * 3);
				transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(0, 0, 0), Time.deltaTime * 3);

				float dist = Vector3.Distance(transform.localPosition, new Vector3(0.37f, -0.59f, 0.58f));
				if (dist < 0.001f) {
					transform.localPosition = new Vector3(0.37f, -0.59f, 0.58f);
					transform.localEulerAngles = new Vector3(0, 0, 0);
				}
			}
		}

		GameManager.phoneDown = phoneDown;

		// Applies the chosen screen image by shifting the material's main texture.
		rend.material.SetTextureOffset ("_MainTex", new Vector2(screenTexOffset, 0));
	}
}
