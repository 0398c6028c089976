/*
 * Reports a parking place as OK only while all four ParkingCollider triggers report an overlap.
 */
using UnityEngine;

public class ParkingPlaceHandler : MonoBehaviour {
	public bool isOK = false;
	public GameObject frontCol1;
	public GameObject frontCol2;
	public GameObject backCol1;
	public GameObject backCol2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Recomputed every frame, so isOK drops as soon as any one trigger clears.
		if( frontCol1.GetComponent<ParkingCollider>().isColl &&
		   backCol1.GetComponent<ParkingCollider>().isColl &&
		   frontCol2.GetComponent<ParkingCollider>().isColl &&
		   backCol2.GetComponent<ParkingCollider>().isColl){
				isOK = true;
		}else{
				isOK = false;
		}
	}
}
