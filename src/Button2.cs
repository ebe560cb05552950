/*
 * Plays a single-play frame animation on the attached GUIQuadObj at start, and logs the object's
 * name for onGUIDown and onGUIUp.
 */
using UnityEngine;

public class Button2 : MonoBehaviour {
	GUIQuadObj thisObj;
	float pTimer = 0;
	
	void Awake(){
		thisObj = (GUIQuadObj)this.gameObject.GetComponent(typeof(GUIQuadObj));
	}
	// Use this for initialization
	void Start () {
		thisObj.StartFPS(1, 13, 10, GUIQuadObj.FrameMode.SinglePlay);
	}
	
	void onGUIDown(Touch pTouch){
		Debug.Log (this.gameObject.name + " Down");
	}
	
	void onGUIUp(Touch pTouch){
		Debug.Log (this.gameObject.name + " Up");
	}
}
