/*
 * Runs one level. It counts down from time and ends the level on a crash reported by the car's
 * CarCrashHandler, on a timeout, or on a win reported by the parking place's ParkingPlaceHandler,
 * and it shows the result in msgText. Once the level has ended, it sets Controller.isEnd to stop
 * driving input, waits five seconds, may unlock the next level in PlayerPrefs, and returns to the
 * main menu.
 */
using UnityEngine;

public class GameEngine : MonoBehaviour {
    bool isMute;
    bool isWin;
    bool isGameOver;

    public GUIText msgText;
    public GUIText timeText;
    public GUIText taskText;
    public string taskMessage;
    public float time;
    public int levelNumber;

    public GameObject cam;
    public GameObject controller;
    public GameObject parkingPlace;
    public GameObject carBody;

    float timer;
    string goMsg;
    float endTimer;

	// Use this for initialization
	void Start () {
        // The menu stores Mute as the string form of a bool; when it is set, the camera's
        // AudioListener is disabled.
        if (PlayerPrefs.HasKey("Mute")) {
            isMute = bool.Parse(PlayerPrefs.GetString("Mute"));
        }
        else {
            isMute = false;
        }

        isWin = false;
        isGameOver = false;

        if (isMute) {
            cam.GetComponent<AudioListener>().enabled = false;
        }
        

        taskText.text = taskMessage;
        msgText.text = string.Empty;
        goMsg = string.Empty;

        

        // This is an absolute deadline in Time.time units; Update shows the remaining seconds
        // truncated toward zero.
        timer = Time.time + time;

        endTimer = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("MainMenu");
        }

        if (carBody.GetComponent<CarCrashHandler>().isCrash) {
            isGameOver = true;
            goMsg = carBody.GetComponent<CarCrashHandler>().endMsg;
        }
        
        if (!isWin && !isGameOver) {
            timeText.text = "Time " + ((int)(timer - Time.time)).ToString();
            if (timer < Time.time) {
                timeText.text = "Time 0";
                isGameOver = true;
                goMsg = "Time Over";
            }
        }

        if (isGameOver || isWin) {
            controller.GetComponent<Controller>().isEnd = true;
            // Zero marks that no wait has started, so the first ended frame sets a deadline five
            // seconds ahead.
            if (endTimer == 0) {
                endTimer = Time.time + 5;
            }
            else if(endTimer < Time.time){
                int bestLevel = PlayerPrefs.GetInt("BestLevel");
                // Only winning the highest unlocked level raises BestLevel, and never past 10.
                if (isWin && levelNumber == bestLevel && levelNumber < 10) {
                    bestLevel += 1;

                    PlayerPrefs.SetInt("BestLevel", bestLevel);
                    PlayerPrefs.Save();
                }
                
                Application.LoadLevel("MainMenu");
            }
            
        }
                
        // The win is read after the end check, so its five-second wait starts on the next frame.
        if (!isWin && !isGameOver && parkingPlace.GetComponent<ParkingPlaceHandler>().isOK) {
            isWin = true;
        }

        if (isWin && !isGameOver) {
            msgText.color = Color.green;
            msgText.text = "Level Completed!";
        }
        else if(isGameOver && !isWin) {
            msgText.color = Color.red;
            msgText.text = goMsg;
        }
	}
}
