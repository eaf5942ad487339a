// A plain stand-in for the SmoothFollow camera script from outside the project: its object keeps
// a fixed offset behind and above the target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 10;
	public float height = 5;

	void LateUpdate() {
		if (target != null)
			transform.position = target.position + new Vector3(0, height, -distance);
	}
}
