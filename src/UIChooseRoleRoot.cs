/*
 * Holds a prefab reference set in the inspector, with no behaviour.
 */
using UnityEngine;

public class UIChooseRoleRoot : MonoBehaviour
{
    public GameObject avtCustomControlPrefab;
}
