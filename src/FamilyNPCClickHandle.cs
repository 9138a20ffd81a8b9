/*
 * Passes clicks on this object to the family map manager's NPC click handler.
 */
using UnityEngine;
using Assets.Scripts.Common;

/// 用于NPC建造或者点击的点击
public class FamilyNPCClickHandle : MonoBehaviour {

	void OnClick () {
        MonoSingleton<FamilyMapManager>.GetInstance().OnClickNPC(gameObject);
	}
}
