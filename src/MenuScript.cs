/*
 * Drives the main menu: touch buttons toggle sound, step the chosen level between 1 and the
 * unlocked best, and start the game. Start writes default Mute and BestLevel values when they are
 * missing, so later reads find them. Play stores the scene name in the Level key and loads
 * LoadingScene, which reads it.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour {
    public GUIText mute;
    public GUIText play;
    public GUIText left;
    public GUIText right;
    public GUIText level;

    bool isMute;
    int bestLevel;
    int currentLevel;
	
	// Use this for initialization
	void Start () {
        if(PlayerPrefs.HasKey("Mute")) {
            isMute = bool.Parse(PlayerPrefs.GetString("Mute"));
        }else {
            isMute = false;
            // Saved as True or False, the form that bool.Parse reads back here and in GameEngine.
            PlayerPrefs.SetString("Mute", isMute.ToString());
            PlayerPrefs.Save();
        }
        currentLevel = 1;
        if(PlayerPrefs.HasKey("BestLevel")) {
            bestLevel = PlayerPrefs.GetInt("BestLevel");
        }else {
            bestLevel = 1;
            PlayerPrefs.SetInt("BestLevel", bestLevel);
            PlayerPrefs.Save();
        }

        if (isMute) {
            mute.color = Color.green;
            mute.text = "Mute ON";
        }
        else {
            mute.color = Color.red;
            mute.text = "Mute OFF";
        }

        // The selection restarts at level 1 each time the menu opens.
        level.text = "Level 1";
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (Input.touches.Length > 0) {
            for (int i = 0;  i < Input.touchCount; ++i) {
                if (mute.HitTest(Input.GetTouch(i).position)) {
                    // Only Began touches act, so a held finger toggles once rather than every
                    // frame.
                    if (Input.GetTouch(i).phase == TouchPhase.Began) {
                        if (isMute) {
                            mute.color = Color.red;
                            mute.text = "Mute OFF";
                            isMute = false;
                        }
                        else {
                            mute.color = Color.green;
                            mute.text = "Mute ON";
                            isMute = true;
                        }
                        PlayerPrefs.SetString("Mute", isMute.ToString());
                        PlayerPrefs.Save();
                    }

                }
                if (play.HitTest(Input.GetTouch(i).position)) {
                    if (Input.GetTouch(i).phase == TouchPhase.Began) {
                        // Scene names have no space: currentLevel 3 gives Level3, while the
                        // on-screen label reads Level 3.
                        string levelString = "Level" + currentLevel.ToString();
                        PlayerPrefs.SetString("Level", levelString);
                        PlayerPrefs.Save();
                        Application.LoadLevel("LoadingScene");
                    }
                }
                if (left.HitTest(Input.GetTouch(i).position)) {
                    if (Input.GetTouch(i).phase == TouchPhase.Began) {
                        if (currentLevel > 1) {
                            currentLevel -= 1;
                            level.text = "Level " + currentLevel.ToString();
                        }
                    }
                }
                if (right.HitTest(Input.GetTouch(i).position)) {
                    if (Input.GetTouch(i).phase == TouchPhase.Began) {
                        // BestLevel caps the selection, so higher levels stay locked until
                        // GameEngine raises it.
                        if (currentLevel < bestLevel) {
                            currentLevel += 1;
                            level.text = "Level " + currentLevel.ToString();
                        }
                    }
                }
            }
            
        }
	}
}
