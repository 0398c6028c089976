/*
 * Turns on-screen touches into driving input: a pedal pad on the right sets currentSpeed, a wheel
 * pad in the lower left sets currentRotation, and horizontal drags on the area above them turn the
 * cam object in 3-degree steps. Start sizes and places the three GUITexture pads from the screen
 * size and caches the centers that Update measures touches from. Update recomputes both values
 * every frame and sets each to zero when its pad has no held touch, so other code can read them as
 * live input. Setting isEnd from outside holds both values at zero and ignores all touches.
 */
using UnityEngine;

public class Controller : MonoBehaviour {
    public GUITexture AccController;
    public GUITexture WheelController;
    public GUITexture CameraController;
    float wheelSize;
    float accSize;
    public float currentSpeed;
    public float currentRotation;
    float accCenter;
    float wheelCenter;
    float prevCamTouch;
    float camTouchWidth;
    public GameObject cam;
    int lookAngle;
    public bool isEnd;

	// Use this for initialization
	void Start () {
        isEnd = false;
        // Screen.height is an int, so these divisions truncate before the result becomes a float.
        wheelSize = Screen.height/3;
        accSize = Screen.height/5;

        Rect wheelPos = new Rect(0, 0, wheelSize, wheelSize);
        WheelController.pixelInset = wheelPos;
        WheelController.transform.localPosition = new Vector3(0.05f, 0.05f, 0);

        Rect accPos = new Rect(-1*accSize, 0, accSize, accSize * 2);
        AccController.pixelInset = accPos;
        AccController.transform.localPosition = new Vector3(0.95f, 0.05f, 0);

        // Speed is (y - accCenter) / accSize. At height 720, accCenter is 180, so the pedal top
        // (y=324) gives 1 and the pedal bottom (y=36) gives -1.
        accCenter = accSize + Screen.height * 0.05f;
        // Rotation is (x - wheelCenter) / (wheelSize / 2). At 1280x720, wheelSize is 240 and
        // wheelCenter is 184, so x=304 gives 1 and x=64 gives -1.
        wheelCenter = wheelSize / 2 + Screen.width * 0.05f;

        Rect camPos = new Rect(0, (Screen.height - (wheelSize + Screen.width * 0.05f))*-1, Screen.width - (Screen.width * 0.05f + accSize), Screen.height - (wheelSize + Screen.width * 0.05f));
        CameraController.pixelInset = camPos;
        CameraController.transform.localPosition = new Vector3(0, 1, 0);

        // Width of the camera drag area; half of it is the reference point a fresh drag is
        // compared against.
        camTouchWidth = (Screen.width - (Screen.width * 0.05f + accSize));
        prevCamTouch = camTouchWidth/2;
        lookAngle = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (isEnd) {
            currentSpeed = 0;
            currentRotation = 0;
            return;
        }
        bool isAccKeyDown = false;
        bool isWheelKeyDown = false;
        bool isCamKeyDown = false;
        if (Input.touches.Length > 0) {
            for (int i = 0; i < Input.touchCount; ++i) {
                if (AccController.HitTest(Input.GetTouch(i).position)) {
                    // Only held touches count, so a Began or Ended touch leaves the flag false and
                    // speed drops to zero that frame.
                    if (Input.GetTouch(i).phase == TouchPhase.Stationary || Input.GetTouch(i).phase == TouchPhase.Moved) {
                        isAccKeyDown = true;
                        currentSpeed = (Input.GetTouch(i).position.y - accCenter) / accSize;
                    }
                }
                if (WheelController.HitTest(Input.GetTouch(i).position)) {
                    if (Input.GetTouch(i).phase == TouchPhase.Stationary || Input.GetTouch(i).phase == TouchPhase.Moved) {
                        isWheelKeyDown = true;
                        currentRotation = (Input.GetTouch(i).position.x - wheelCenter) / (wheelSize / 2);
                    }
                }
                if (CameraController.HitTest(Input.GetTouch(i).position)) {
                    if (Input.GetTouch(i).phase == TouchPhase.Moved) {
                        isCamKeyDown = true;
                        // The limit is checked before the change, so steps of 3 from 0 stop at
                        // -141 or 141.
                        if (prevCamTouch > Input.GetTouch(i).position.x && lookAngle > -140) {
                            prevCamTouch = Input.GetTouch(i).position.x;
                            cam.transform.Rotate(Vector3.up, -3);
                            lookAngle -= 3;
                        }
                        else if (prevCamTouch < Input.GetTouch(i).position.x && lookAngle < 140) {
                            prevCamTouch = Input.GetTouch(i).position.x;
                            cam.transform.Rotate(Vector3.up, 3);
                            lookAngle += 3;
                        }
                    }
                }
            }
        }
        if (!isAccKeyDown) {
            currentSpeed = 0;
        }
        if (!isWheelKeyDown) {
            currentRotation = 0;
        }
        // Resetting to the middle means the first move of a new drag turns the camera toward the
        // side of center it lies on.
        if (!isCamKeyDown) {
            prevCamTouch = camTouchWidth/2;
        }
    }
}
