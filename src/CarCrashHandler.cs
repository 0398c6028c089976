using UnityEngine;

public class CarCrashHandler : MonoBehaviour {
    public string endMsg;
    public bool isCrash;
    public AudioClip crash;

	// Use this for initialization
	void Start () {
        endMsg = "The car crashed!";
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider col) {
        Debug.Log(col.gameObject.name);
        // Every trigger except one named BodyCollider counts as a crash. GameEngine checks isCrash
        // every frame.
        if (col.gameObject.name != "BodyCollider") {
            isCrash = true;
            audio.PlayOneShot(crash);
        }
    }
}
