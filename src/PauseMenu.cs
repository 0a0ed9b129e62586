/*
 * Runs the in-game pause menu and its own copy of the options panel, which reads and writes the
 * same PlayerPrefs keys as the main menu. Pausing freezes the game by setting Time.timeScale to 0
 * and pausing audio, and resuming reverses both. Edits in the options panel change only the fields
 * and labels until backToPauseMenu saves them. Saving applies the texture and antialiasing
 * settings and calls GameManager for bloom, noise and mouse sensitivity. Exiting restores time and
 * audio, and Update then switches to the main menu scene once it has streamed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu: MonoBehaviour {
		public GameObject pauseMenuUI;
		public GameObject optionsMenuUI;
		/// <summary>
		/// True while pauseMenu has the game frozen; Update reads it to decide whether Escape
		/// pauses or resumes.
		/// </summary>
		private bool paused = false;

		private bool loading = false;
		private string levelToLoad = string.Empty;

		public GameObject texResText;
		private int textureResolution;

		public GameObject aaText;
		private int antiAliasing = 2;

        public GameObject bloomText;
        private bool bloomOn = true;

        public GameObject noiseText;
        private bool noiseOn = true;

		public GameObject mouseSensText;
		private int mouseSensitivity = 2;

		/// <summary>
		/// Options stored by the main menu are loaded and applied; only a first run takes the
		/// default branch.
		/// </summary>
		void Start() {
			// Same first-run check as the main menu: the texture key alone decides whether all
			// five option keys are read or written fresh.
			if (PlayerPrefs.HasKey("textureResolution")) {
				loadOptions();
				saveOptions();
			} else {
				defaultOptions();
			} 

		}

		void Update() {
			// Escape toggles pause. resumeGame clears the paused flag too, so after the Resume
			// button the next Escape pauses again.
			if (playerInput.Escape) {
				if (!paused) {
					pauseMenu();
					paused = true;
				} else {
					resumeGame();
					paused = false;
				}
			}

			// Time scale and audio were restored by exitToMenu. Listener volume is reset before the
			// switch because the phone sequence in this scene lowers it.
			if (loading) {
				if (Application.GetStreamProgressForLevel(levelToLoad) == 1) {
					AudioListener.volume = 1;
					Application.LoadLevel(levelToLoad);

				}
			}
		}
		public void pauseMenu() {
			GameManager.hideMouse = false;
			AudioListener.pause = true;
			// Update still runs at timeScale 0, which is why Escape can close the menu while the
			// game is frozen.
			Time.timeScale = 0;
			pauseMenuUI.SetActive(true);
		}

		public void backToPauseMenu() {
			saveOptions();
			optionsMenuUI.SetActive(false);
			pauseMenuUI.SetActive(true);

		}

		public void optionsMenu() {
			// Reloads the stored values first so the fields and labels match PlayerPrefs when the
			// panel opens.
			loadOptions();
			optionsMenuUI.SetActive(true);
			pauseMenuUI.SetActive(false);

		}
		public void resumeGame() {
			// Undoes each change pauseMenu makes and hides the pause panel.
			GameManager.hideMouse = true;
			AudioListener.pause = false;
			Time.timeScale = 1;
			pauseMenuUI.SetActive(false);
			paused = false;

		}

		public void exitToMenu() {
			GameManager.hideMouse = false;
			levelToLoad = "mainMenu";
			// timeScale and the audio pause are global and outlast a scene change, so both are
			// reset before the main menu loads.
			Time.timeScale = 1;
			AudioListener.pause = false;
			loading = true;

		}

		public void texRes(bool up) {
			Text texText = texResText.GetComponent<Text>();
			if (up) {
				// Up lowers the index because a smaller texture limit means higher resolution; the
				// clamp keeps it in 0 to 2.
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
				// Steps are 0, 2, 4, 8: from 4 up goes to 8, from 8 down goes to 4, and the clamp
				// pulls 10 or -2 back to 8 or 0.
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

		public void mouseSens(bool up) {
			Text sensText = mouseSensText.GetComponent<Text>();
			if (up) {
				mouseSensitivity++;
			} else {
				mouseSensitivity--;
			}
			// Clamping after the step keeps sensitivity in 1 to 5; up at 5 stays at 5.
			mouseSensitivity = Mathf.Clamp(mouseSensitivity, 1, 5);
			sensText.text = "" + mouseSensitivity;
		}

		void loadOptions() {
			Text texText = texResText.GetComponent<Text>();
			Text aaValue = aaText.GetComponent<Text>();
            Text bloomValue = bloomText.GetComponent<Text>();
            Text noiseValue = noiseText.GetComponent<Text>();
			Text sensText = mouseSensText.GetComponent<Text>();

			// GetInt returns 0 for any key that is absent; Start calls this only when the texture
			// key exists.
			textureResolution = PlayerPrefs.GetInt("textureResolution");
			antiAliasing = PlayerPrefs.GetInt("antiAliasing");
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

		void defaultOptions() {
			// These defaults use Full textures (0) where the main menu's use Half (1); on a fresh
			// install, whichever of the two runs first writes the stored value.
			textureResolution = 0;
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

        void saveOptions() {
			PlayerPrefs.SetInt("textureResolution", textureResolution);
			PlayerPrefs.SetInt("antiAliasing", antiAliasing);
            PlayerPrefs.SetInt("bloom", (bloomOn) ? 1 : 0);
            PlayerPrefs.SetInt("noiseEffect", (noiseOn) ? 1 : 0);
			PlayerPrefs.SetInt("mouseSensitivity", mouseSensitivity);

			QualitySettings.masterTextureLimit = textureResolution;
			QualitySettings.antiAliasing = antiAliasing;

			// These calls come after PlayerPrefs hold the new values and pass the bloom, noise and
			// sensitivity changes on to GameManager.
			GameManager.updateBloomAndNoise();
			GameManager.setMouseSensitivity();

		}
}
