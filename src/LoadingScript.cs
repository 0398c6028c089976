/*
 * Shows a loading screen for five seconds, then loads the scene named by the Level key that the
 * menu stored; touching the background in the meantime opens a URL.
 */
using UnityEngine;

public class LoadingScript : MonoBehaviour {
    string levelString;
    float timer;
    public GUITexture bg;

	// Use this for initialization
	void Start () {
        timer = Time.time + 5;
        // Read once; the Play button writes this key just before loading this scene.
        levelString = PlayerPrefs.GetString("Level");
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.touches.Length > 0) {
            for (int i = 0; i < Input.touchCount; ++i) {
                if (bg.HitTest(Input.GetTouch(i).position)) {
                    if (Input.GetTouch(i).phase == TouchPhase.Began) {
                        Application.OpenURL("market://search?q=pub:Fennorex");
                        
                    }
                }
            }
        }

        if (Time.time > timer) {
            Application.LoadLevel(levelString);
        }
	}
}
