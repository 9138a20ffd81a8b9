/*
 * Contract for components given a Vector3 target through SetTarget.
 */
using UnityEngine;

public interface IAutoMove {
	
	void SetTarget(Vector3 target);
}
