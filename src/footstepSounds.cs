using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays a random footstep clip at a fixed interval while the controller is grounded and moving. It
/// avoids repeats until every clip in the set has played.
/// </summary>
public class footstepSounds : MonoBehaviour {
    
    public AudioClip[] footsteps;
    private int stepNum = 0;
    private float timer = 0.0f;
    private bool bMoving;
    private Vector3 oldPos;
    private CharacterController charControl;
    public float minVolume = 0.05f;
    public float maxVolume = 0.23f;
    public List<int> alreadyPlayed = new List<int>();
    public float stepFrequency = 0.54f;
    bool phoneDown = true;

	void Awake () {
        charControl = GetComponent<CharacterController>();
    }
    /// <summary>
    /// Interval is 0.54 s with the phone down and 0.62 s with it raised, so steps are slower while
    /// the phone is in use.
    /// </summary>
    void FixedUpdate(){
        phoneDown = GameManager.phoneDown;
        if (phoneDown) {
            stepFrequency = 0.54f;
        } else {
            stepFrequency = 0.62f;
        }
        float dist = Vector3.Distance(oldPos, this.gameObject.transform.position);
        // Movement means a change of more than 0.001 units since the previous physics step.
        bMoving = dist > 0.001f;
        oldPos = this.gameObject.transform.position;
        if (charControl.isGrounded && bMoving) {
            timer += Time.deltaTime;
            if (timer > stepFrequency) {
                footstep(footsteps);
                timer = 0.0f;
            }
        }
    }
    void footstep(AudioClip[] stepArray) {

        // Once every index has been used, the history resets but keeps the last clip, so the next
        // step cannot repeat it. A single clip is drawn once and repeats; an empty array fails on
        // indexing.
        if (alreadyPlayed.Count > stepArray.Length - 1) {
            int lastPlayed = alreadyPlayed[alreadyPlayed.Count - 1];
            alreadyPlayed.Clear();
            alreadyPlayed.Add(lastPlayed);
        }
        while (alreadyPlayed.Contains(stepNum)) {
            stepNum = Random.Range(0, stepArray.Length);
            if (stepArray.Length == 1) break;
        }
        Audio.PlaySound(stepArray[stepNum], maxVolume);
        alreadyPlayed.Add(stepNum);
    }
}
