/*
 * Copies this frame's Q, E, Tab and Escape key-down presses into static flags that other scripts
 * read.
 */
using UnityEngine;

public class playerInput : MonoBehaviour {

	public static bool Call;
	public static bool Cancel;
	public static bool Tab;
	public static bool Escape;

	void Start () {
	
	}
	
	void Update () {
		Call = Input.GetKeyDown(KeyCode.Q);
		Cancel = Input.GetKeyDown(KeyCode.E);
		Tab = Input.GetKeyDown(KeyCode.Tab);
		Escape = Input.GetKeyDown(KeyCode.Escape);
	}
}
