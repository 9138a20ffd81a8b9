/*
 * Switches one star between dark and lit by toggling two child objects; Awake hides both until a
 * state is set.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class UIFWingUpgradeStar : MonoBehaviour
{
    public GameObject darkStar;
    public GameObject lightStar;

    void Awake()
    {
        Hide();
    }

    public void Hide()
    {
        darkStar.SetActive(false);
        lightStar.SetActive(false);
    }

    public void SetToLight()
    {
        darkStar.SetActive(false);
        lightStar.SetActive(true);
    }

    public void SetToDark()
    {
        darkStar.SetActive(true);
        lightStar.SetActive(false);
    }
}
