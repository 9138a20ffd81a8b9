using UnityEngine;

/// <summary>
/// The root object of the battle UI, handed to UIBattleManagerRegister.RegisterUIControler.
/// </summary>
public class UIBattleRoot : MonoBehaviour
{
}
