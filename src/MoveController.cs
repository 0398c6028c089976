/*
 * Turns and moves a car each frame from a Controller's rotation and speed, then keeps this object
 * 1.2 units above it.
 */
using UnityEngine;

public class MoveController : MonoBehaviour {
	
	public float maxSpeed;
	public float maxRotate;
	
	private Controller controllScript;
	
	public GameObject controller;
	public GameObject genericCar;
	
	// Use this for initialization
	void Start () {
		controllScript = controller.GetComponent<Controller>();
		
	}
	
	// Update is called once per frame
	void Update () {
		genericCar.transform.Rotate (Vector3.up, controllScript.currentRotation * maxRotate * Time.deltaTime);
		// Scaling by deltaTime makes maxSpeed and maxRotate per-second rates.
		genericCar.transform.Translate (Vector3.forward * controllScript.currentSpeed * maxSpeed * Time.deltaTime);
		transform.localPosition = new Vector3 (
			genericCar.transform.localPosition.x,
			genericCar.transform.localPosition.y + 1.2f,
			genericCar.transform.localPosition.z);
		// Pitch is dropped and yaw shifted by 90, so car yaw 90 gives yaw 0.
		transform.localRotation = Quaternion.Euler (
			0.0f, 
			genericCar.transform.localRotation.eulerAngles.y - 90,
			genericCar.transform.localRotation.eulerAngles.z);
	}
}
