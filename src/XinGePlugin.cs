/*
 * Declares a parameterless, void-returning delegate type, CommonVoidEvent, at global scope.
 */
using UnityEngine;

public delegate void CommonVoidEvent();
