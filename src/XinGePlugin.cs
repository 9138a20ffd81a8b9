using UnityEngine;
using Assets.Scripts.GameLogic;

/// <summary>
/// Parameterless event handler with no return value.
/// </summary>
public delegate void CommonVoidEvent();
