/*
 * Moves this object under the scene object named TriggerDad plus its channel number, then deletes
 * this component.
 */
using UnityEngine;

public class AddToTriggerDad : MonoBehaviour {
	
	[SerializeField] GameObject triggerDad;
	[SerializeField] int myChannel;
	public void Doit(){
		transform.parent = GameObject.Find("TriggerDad" + myChannel).transform;
		DestroyImmediate(this);
	}
}
