// Stand-in for Unity's Standard Assets, not their code: the first person controller and the two image
// effects that the game's scripts use, with only the members that they call.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson {
	public class FirstPersonController : MonoBehaviour {
		public float m_WalkSpeed = 5f;
		public MouseLook m_MouseLook = new MouseLook();

		/// <summary>Walks forward while W is held.</summary>
		void Update() {
			if (Input.GetKey(KeyCode.W)) {
				transform.position += transform.TransformDirection(Vector3.forward) * m_WalkSpeed * Time.deltaTime;
			}
		}
	}

	public class MouseLook {
		public float XSensitivity = 2f;
		public float YSensitivity = 2f;
	}
}

namespace UnityStandardAssets.ImageEffects {
	public class Bloom : MonoBehaviour { }

	public class NoiseAndGrain : MonoBehaviour { }
}
