using UnityEngine;

public class otherworldPhone : MonoBehaviour {

    public GameObject otherworldMusic;
    public GameObject black;
    public AudioClip retrySound;
    private float upTimer = 0.0f;
    private float earTimer = 0.0f;
    private float timer = 0.0f;
    private bool restarting;

    private Vector3 upPos = new Vector3(0.465f, -0.25f, 0.753f);
    private Vector3 earPos = new Vector3(0.579f, 0.307f, -0.27f);

    /// <summary>
    /// Defaults to phoneDown, the enum's first member, and nothing in this class moves it out of
    /// that state, so the sequence starts only when it is set to phoneUp from outside.
    /// </summary>
    public states phoneState;

    void Start() {
        // Looks the fade object up by name, which replaces whatever was assigned in the inspector.
        black = GameObject.Find("black");
    }
    void Update() {

        switch (phoneState) {
            case states.phoneDown:

            break;

            case states.phoneUp:
                upTimer += Time.deltaTime * 0.5f;
                movePhone(upPos, new Vector3(270, 270, 0));
                // upTimer grows at half speed, so the switch to the ear stage comes about 3
                // seconds after the raise begins.
                if (upTimer > 1.5f) {
                    phoneState = states.phoneToEar;
                    upTimer = 0.0f;
                }
            break;
            
            case states.phoneToEar:
                earTimer += Time.deltaTime * 0.05f;
                upTimer += Time.deltaTime;
                movePhoneToEar(earPos, new Vector3(282, 126, 247));
                // upTimer restarts at 0 and counts real seconds here; after 2.5 s it is set to 9,
                // outside the range, so this block runs only once.
                if (upTimer > 2.5f && upTimer < 8) {
                    upTimer = 9;
                    otherworldMusic.GetComponent<Soundscape>().enabled = false;
                    restarting = true;
                    GetComponent<AudioSource>().Play();
                    black.GetComponent<fadeinblack>().startFade(true, 5.5f);
                    Audio.PlaySound(retrySound, 1.0f);
                }
            break;
        }

        if (restarting) {
            timer += Time.deltaTime;
            otherworldMusic.GetComponent<AudioSource>().volume -= Time.deltaTime * 0.1f;
            // From 8 s the phone audio stops and overall volume falls by 0.5 per second; at 11 s
            // volume is reset to 1, because AudioListener.volume carries into the reloaded scene.
            if (timer > 8) {
                GetComponent<AudioSource>().Stop();
                AudioListener.volume -= Time.deltaTime * 0.5f;
            }
            if (timer > 11) {
                AudioListener.volume = 1;
                Application.LoadLevel("testscene01");
            }
        }


    }
    void movePhone(Vector3 locPos, Vector3 locRot) {
        // The Lerp factor is the growing timer, so each frame closes a larger share of the
        // remaining gap, e.g. 0.5 moves halfway; at 1 or more the phone lands on the target.
        transform.localPosition = Vector3.Lerp(transform.localPosition, locPos, upTimer);
        transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, locRot, upTimer);

        float distance = Vector3.Distance(transform.localPosition, locPos);
        if (distance < 0.05f) {
            transform.localPosition = locPos;
            transform.localEulerAngles = locRot;
        }




    }

     void movePhoneToEar(Vector3 locPos, Vector3 locRot) {
        transform.localPosition = Vector3.Lerp(transform.localPosition, locPos, earTimer);
        transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, locRot, earTimer);

        float distance = Vector3.Distance(transform.localPosition, locPos);
        if (distance < 0.05f) {
            transform.localPosition = locPos;
            transform.localEulerAngles = locRot;
        }




    }

    public enum states {
        phoneDown, phoneUp, phoneToEar


    }
}
