using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene registry of puzzle objects. The three arrays are matched by index: slot bottomElemetns[i],
/// result puzzleObject[i], and size source gamePlayElements[i].
/// </summary>
public class PuzzleGameObjectManager : MonoBehaviour
{
    public static PuzzleGameObjectManager _instance;

    /// <summary>
    /// Hi This is Here to define the List that represent the Puzzle elements
    /// </summary>
    public GameObject[] gamePlayElements;
    /// <summary>
    /// Hi This is Here to define the List that represent the Puzzle Solve elements
    /// </summary>
    public GameObject[] bottomElemetns;
    /// <summary>
    /// Hi This is Here to define the List that represent the Result Puzzle elements
    /// </summary>
    public GameObject[] puzzleObject;

    /// <summary>
    /// Hi This is Here to Studio Light 
    /// </summary>
    public GameObject Lights1;
    /// <summary>
    /// Hi This is Here to PoliceLight Light 
    /// </summary>
    public GameObject Light2;

    /// <summary>
    /// Hi This is Here to EngicelHorn Sound 
    /// </summary>
    public GameObject HornSOund;

    /// <summary>
    /// Hi This is Here to Start Engine Sound 
    /// </summary>
    public GameObject startEngine;

    /// <summary>
    /// Hi This is Here to Upper Panel Used to Enable TweenPosition on Puzzle 1
    /// </summary>
    public GameObject upperPanelFirstPuzzle;

    //For Fetch Rectansform
    RectTransform thiz;
    private void Awake()
    {
        // Only the first instance registers. Duplicates are left alive.
        if (_instance == null)
            _instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Reads MainMenu._instance, so MainMenu must already be awake. This object's AudioSource
        // plays only when voice is on.
        SetSound(MainMenu._instance.isVoice);
        if (MainMenu._instance.isVoice)
        {
            GetComponent<AudioSource>().Play();
        }

    }

    public void SetSound(bool isVoice)
    {
        if (isVoice)
        {
        }
    }



    /// <summary>
    /// Pieces placed since the last completion. Being static, it is shared by every piece and
    /// survives scene loads. It resets to 0 on reaching bottomElemetns.Length.
    /// </summary>
    public static int countFilling;
}
