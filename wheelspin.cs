/*
 * Spins wheelTransform about its local z axis to match the rpm of this object's WheelCollider,
 * fetched in Start.
 */
using UnityEngine;

public class wheelspin : MonoBehaviour {
 
  public Transform wheelTransform;
  public WheelCollider wheelCollider;
	public virtual void  Start (){
		wheelCollider = gameObject.GetComponent<WheelCollider>();
	}

  	public virtual void  Update (){
    	// rpm/60 gives turns per second. For example, 120 rpm over 0.02 s gives -14.4 degrees.
    	wheelTransform.Rotate(0, 0, wheelCollider.rpm/60*-360*Time.deltaTime);
  	}
}
