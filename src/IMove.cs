/*
 * Contract for one Move call taking a velocity vector and time.
 */
using UnityEngine;

public interface IMove {

	void Move(Vector3 velocity, float time);
}
