/*
 * Holds the next, reset and back buttons of both reset panels. Movement disables their Button
 * components when a puzzle completes and enables them again in invokstarfour.
 */
using UnityEngine;

public class PuzzleCompleteButtonIntractive : MonoBehaviour
{
    public static PuzzleCompleteButtonIntractive _instance;


    [Header("----- FIRST RESET PANEL -----")]
    public GameObject nextButtonFirst;
    public GameObject resetButtonFirst;
    public GameObject backButtonFirst;

    [Header("----- SECOND RESET PANEL -----")]
    public GameObject nextButtonSecond;
    public GameObject resetButtonSecond;
    public GameObject backButtonSecond;

    /// <summary>
    /// The first instance is kept, and any later duplicate object is destroyed.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
            _instance = this;
        else if (_instance != this)
            Destroy(gameObject);
    }
}
