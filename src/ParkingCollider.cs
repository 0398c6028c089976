/*
 * Flags whether a trigger currently overlaps a collider named FrontCollider (when isFront is set)
 * or BackCollider otherwise.
 */
using UnityEngine;

public class ParkingCollider : MonoBehaviour {
	public bool isColl=false;
	public bool isFront=false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerStay( Collider hit ){
		if(isFront){
			if(hit.gameObject.name == "FrontCollider") isColl=true;
		}else{
			if(hit.gameObject.name == "BackCollider") isColl=true;
		}
	}
	/// <summary>
	/// Exit clears the flag; if another matching collider still overlaps, OnTriggerStay sets it
	/// again.
	/// </summary>
	void OnTriggerExit( Collider hit ){
		if(isFront){
			if(hit.gameObject.name == "FrontCollider") isColl=false;
		}else{
			if(hit.gameObject.name == "BackCollider") isColl=false;
		}
	}
}
