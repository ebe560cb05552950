/*
 * Logs the object's name whenever onGUIDown or onGUIUp is called with a touch.
 */
using UnityEngine;

public class Button4 : MonoBehaviour {
	
	void Awake(){
	}
	// Use this for initialization
	void Start () {
		
	}
	
	void onGUIDown(Touch pTouch){
		Debug.Log (this.gameObject.name + " Down");
	}
	
	void onGUIUp(Touch pTouch){
		Debug.Log (this.gameObject.name + " Up");
	}
}
