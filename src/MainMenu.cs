/*
 * Drives the main menu screens and the options panel, keeping option values in fields, on-screen
 * labels and PlayerPrefs in step. At startup the stored options are read and applied to
 * QualitySettings, or defaults are written on a first run. The option buttons change only the
 * fields and labels. Opening the panel reloads the stored values, and backToMenu saves and applies
 * them. Starting the game sets a level name and a loading flag, and Update polls that flag until
 * the level has streamed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu: MonoBehaviour {
		public GameObject mainMenuUI;
		public GameObject optionsMenuUI;
		public GameObject winMenuUI;

		public GameObject loadingText;
		private bool loading = false;
		private string levelToLoad;

		public GameObject texResText;
		/// <summary>
		/// Index passed to masterTextureLimit: 0 is full resolution, 1 half and 2 quarter, so a
		/// lower number means sharper textures.
		/// </summary>
		private int textureResolution;

		public GameObject aaText;
		/// <summary>
		/// Multisample count that antiAlias steps through 0, 2, 4 and 8; 0 is shown as Off.
		/// </summary>
		private int antiAliasing = 2;

        public GameObject bloomText;
        private bool bloomOn = true;

        public GameObject noiseText;
        private bool noiseOn = true;

		public GameObject mouseSensText;
		/// <summary>
		/// Kept between 1 and 5 by mouseSens; defaultOptions leaves it alone, so a first run stores
		/// this 2.
		/// </summary>
		private int mouseSensitivity = 2;

		/// <summary>
		/// Loading then saving reapplies stored values to QualitySettings, and a first run writes
		/// defaults.
		/// </summary>
		void Awake() {
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			if (PlayerPrefs.HasKey("textureResolution")) {
				loadOptions();
				saveOptions();
			} else {
				defaultOptions();
			} 

		}

		void Update() {
			if (loading) {
				loadingText.SetActive(true);
				// Switches scenes only once the level's data is fully available (progress 1);
				// until then the loading text stays shown.
				if (Application.GetStreamProgressForLevel(levelToLoad) == 1) {
					Application.LoadLevel(levelToLoad);

				}
			} else if (!loading) {
				loadingText.SetActive(false);
			}
		}

		public void exitGame() {
			Application.Quit();

		}

		public void startGame() {
			GameManager.hideMouse = true;
			mainMenuUI.SetActive(false);
			loadingText.SetActive(true);
			// Only queues the load; Update performs it once streaming completes.
			levelToLoad = "testscene01";
			loading = true;

		}

		public void mainOptions() {
			// Reloads from PlayerPrefs so the fields and labels match the stored values when the
			// panel opens.
			loadOptions();
			mainMenuUI.SetActive(false);
			optionsMenuUI.SetActive(true);

		}

		public void mouseSens(bool up) {
			Text sensText = mouseSensText.GetComponent<Text>();
			if (up) {
				mouseSensitivity++;
			} else {
				mouseSensitivity--;
			}
			// Clamping after the step means up at 5 gives 6 and then 5 again, and down at 1 stays
			// at 1.
			mouseSensitivity = Mathf.Clamp(mouseSensitivity, 1, 5);
			sensText.text = "" + mouseSensitivity;
		}

		public void backToMenu() {
			saveOptions();
			mainMenuUI.SetActive(true);
			optionsMenuUI.SetActive(false);

		}
    
		public void texRes(bool up) {
			Text texText = texResText.GetComponent<Text>();
			if (up) {
				// Up lowers the index because a smaller texture limit means higher resolution:
				// Half (1) up gives Full (0), and up at 0 clamps back to 0.
				textureResolution -= 1;
			} else {
				textureResolution += 1;
			}
			textureResolution = Mathf.Clamp(textureResolution, 0, 2);
			if (textureResolution == 0) {
				texText.text = "Full";
			} else if (textureResolution == 1) {
				texText.text = "Half";
			} else {
				texText.text = "Quarter";
			}

		}

		public void antiAlias(bool up) {
			Text aaValue = aaText.GetComponent<Text>();
			if (up) {
				// From 4, up jumps by 4 to 8, and from 8, down drops by 4 to 4; every other step
				// is 2. Results outside the range, such as 10 or -2, clamp to 8 or 0.
				if (antiAliasing == 4) antiAliasing += 4;
				else antiAliasing += 2;
			} else {
				if (antiAliasing == 8) antiAliasing -= 4;
				else antiAliasing -= 2;
			}
			antiAliasing = Mathf.Clamp(antiAliasing, 0, 8);
			if (antiAliasing == 0) {
				aaValue.text = "Off";

			} else {
				aaValue.text = antiAliasing + "x";
			}

		}

        public void bloom(bool up) {
            Text bloomValue = bloomText.GetComponent<Text>();
            // The argument sets the state directly instead of toggling it.
            if (up) {
                bloomValue.text = "On";
                bloomOn = true;
            } else {
                bloomValue.text = "Off";
                bloomOn = false;
            }

        }

        public void noise(bool up) {
            Text noiseValue = noiseText.GetComponent<Text>();
            if (up) {
                noiseValue.text = "On";
                noiseOn = true;
            } else {
                noiseValue.text = "Off";
                noiseOn = false;
            }

        }

		void loadOptions() {
			Text texText = texResText.GetComponent<Text>();
			Text aaValue = aaText.GetComponent<Text>();
            Text bloomValue = bloomText.GetComponent<Text>();
            Text noiseValue = noiseText.GetComponent<Text>();
			Text sensText = mouseSensText.GetComponent<Text>();

			// Awake calls this only when the textureResolution key exists; GetInt returns 0 for
			// any key that is absent.
			textureResolution = PlayerPrefs.GetInt("textureResolution");
			antiAliasing = PlayerPrefs.GetInt("antiAliasing");
            // Stored as 1 for on and 0 for off, so any other stored number reads as off.
            bloomOn = PlayerPrefs.GetInt("bloom") == 1;
            noiseOn = PlayerPrefs.GetInt("noiseEffect") == 1;
			mouseSensitivity = PlayerPrefs.GetInt("mouseSensitivity");

			if (textureResolution == 0) {
				texText.text = "Full";
			} else if (textureResolution == 1) {
				texText.text = "Half";
			} else {
				texText.text = "Quarter";
			}

			if (antiAliasing == 0) {
				aaValue.text = "Off";

			} else {
				aaValue.text = antiAliasing + "x";
			}

            if (bloomOn) {
                bloomValue.text = "On";
            } else {
                bloomValue.text = "Off";
            }

            if (noiseOn) {
                noiseValue.text = "On";
            } else {
                noiseValue.text = "Off";
            }

			sensText.text = "" + mouseSensitivity;

		}

		void saveOptions() {
			// Only texture limit and antialiasing go to QualitySettings here; bloom, noise and
			// sensitivity are only stored.
			QualitySettings.masterTextureLimit = textureResolution;
			QualitySettings.antiAliasing = antiAliasing;

			PlayerPrefs.SetInt("textureResolution", textureResolution);
			PlayerPrefs.SetInt("antiAliasing", antiAliasing);
            PlayerPrefs.SetInt("bloom", (bloomOn) ? 1 : 0);
            PlayerPrefs.SetInt("noiseEffect", (noiseOn) ? 1 : 0);
			PlayerPrefs.SetInt("mouseSensitivity", mouseSensitivity);

		}

		void defaultOptions() {
			// First-run defaults are Half textures, 2x antialiasing, and bloom and noise on.
			textureResolution = 1;
			antiAliasing = 2;
            noiseOn = true;
            bloomOn = true;
			QualitySettings.masterTextureLimit = textureResolution;
			QualitySettings.antiAliasing = antiAliasing;

			PlayerPrefs.SetInt("textureResolution", textureResolution);
			PlayerPrefs.SetInt("antiAliasing", antiAliasing);
            PlayerPrefs.SetInt("bloom", (bloomOn) ? 1 : 0);
            PlayerPrefs.SetInt("noiseEffect", (noiseOn) ? 1 : 0);
			PlayerPrefs.SetInt("mouseSensitivity", mouseSensitivity);

			Text texText = texResText.GetComponent<Text>();
			Text aaValue = aaText.GetComponent<Text>();
            Text bloomValue = bloomText.GetComponent<Text>();
            Text noiseValue = noiseText.GetComponent<Text>();
			Text sensText = mouseSensText.GetComponent<Text>();

			if (textureResolution == 0) {
				texText.text = "Full";
			} else if (textureResolution == 1) {
				texText.text = "Half";
			} else {
				texText.text = "Quarter";
			}

			if (antiAliasing == 0) {
				aaValue.text = "Off";

			} else {
				aaValue.text = antiAliasing + "x";
			}

            if (bloomOn) {
                bloomValue.text = "On";
            } else {
                bloomValue.text = "Off";
            }

            if (noiseOn) {
                noiseValue.text = "On";
            } else {
                noiseValue.text = "Off";
            }

			sensText.text = "" + mouseSensitivity;

		}

}
