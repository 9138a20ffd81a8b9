/*
 * Declares an empty OnClick handler, so clicking this object does nothing.
 */
using UnityEngine;

public class TeamPveNPCClickHandle : MonoBehaviour
{
	void OnClick() {
		
	}
	
}
