/*
 * Drives the menu flow: the two puzzle buttons hide the main menu background and open their
 * selection panel, the settings panel is opened and closed, and two handlers open store links.
 * Reset returns a finished puzzle to its playable state by reaching into the BalloonController,
 * PuzzleCompleteButtonIntractive and PuzzleGameObjectManager singletons, which must exist when it
 * runs. The instance survives scene loads and is shared through _instance.
 */
using UnityEngine.UI;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    //--------------------MainMenu--------------
    public static MainMenu _instance;
    [Header("----- MAIN MENU -----")]
    
    public GameObject backGroundMainMenu;
    public GameObject selectSceneFirst;
    public GameObject selectSceneSecond;
    [Header("----- SELECTION MENU PANEL -----")]
    public GameObject carPuzzleFirst;
    public GameObject carPuzzleSecond;
    [Header("----- SETTING PANEL -----")]
    public GameObject settingButton;
    public GameObject settingPanel;
    public GameObject rateButton;
    public GameObject doneButton;
    //-------------GAME SCENE---------------
    [Header("----- GAME SCENE PANEL -----")]
    public GameObject gameScene;
    public GameObject backButtonGameSceneFirst;
    public GameObject backButtonGameSceneSecond;
    //------------Reset Logic----------------
    [Header("----- RESET PANEL -----")]
    public GameObject resetpanel;
    public GameObject resetpanel1;
    public GameObject[] starResetButton;
    public GameObject[] starResetButton1;
    public GameObject[] BaloonSpwan;
    public bool isVoice = true;
   
  // Use this for initialization
    
    void Awake()
    {
        // The first MainMenu becomes the shared instance; later copies destroy their own object.
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
    public void FirstCarPuzzleBtn()
    {
        backGroundMainMenu.SetActive(false);
        selectSceneFirst.SetActive(true);
        settingButton.SetActive(true);
    }
    public void SecondCarPuzzleBtn()
    {
        backGroundMainMenu.SetActive(false);
        selectSceneSecond.SetActive(true);
        settingButton.SetActive(true);
    }
    public void SettingButtonPanel()
    {
        settingPanel.SetActive(true);
    }
    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Welravex");
    }
    public void RateButton()
    {
     
        Application.OpenURL("market://details?id=com.robocarkidspuzzle.welravex");
    }

    public void DoneButton()
    {
        // Goes through _instance, which is this object when it is the surviving copy.
        _instance.settingPanel.SetActive(false);
    }

    //-----------------------------------------Reset Logic--------------------------------


    public void Reset()
    {
        // Turns off the balloons and disables the next, reset and back buttons of both puzzles,
        // which LockButton's OK handlers re-enable.
        BalloonController._instance.particleBallonFirst.SetActive(false);
        BalloonController._instance.particleBallonSecond.SetActive(false);
        BalloonController._instance.particleBallonThird.SetActive(false);
        PuzzleCompleteButtonIntractive._instance.nextButtonFirst.GetComponent<Button>().interactable = false;
        PuzzleCompleteButtonIntractive._instance.resetButtonFirst.GetComponent<Button>().interactable = false;
        PuzzleCompleteButtonIntractive._instance.backButtonFirst.GetComponent<Button>().interactable = false;

        PuzzleCompleteButtonIntractive._instance.nextButtonSecond.GetComponent<Button>().interactable = false;
        PuzzleCompleteButtonIntractive._instance.resetButtonSecond.GetComponent<Button>().interactable = false;
        PuzzleCompleteButtonIntractive._instance.backButtonSecond.GetComponent<Button>().interactable = false;

        PuzzleGameObjectManager._instance.upperPanelFirstPuzzle.SetActive(true);
        // The upper panel is shown again, its position tween is stopped, and then ResetToBeginning
        // is called on it.
        PuzzleGameObjectManager._instance.upperPanelFirstPuzzle.GetComponent<TweenPosition>().enabled = false;
        PuzzleGameObjectManager._instance.upperPanelFirstPuzzle.GetComponent<TweenPosition>().ResetToBeginning();

        _instance.resetpanel.SetActive(false);
        PuzzleGameObjectManager._instance.HornSOund.SetActive(false);

        _instance.resetpanel1.SetActive(false);
        PuzzleGameObjectManager._instance.startEngine.SetActive(false);

        // Only the back button of a car puzzle whose panel is itself active is shown; activeSelf
        // ignores parents, so a puzzle under an inactive parent still counts.
        if (_instance.carPuzzleFirst.activeSelf)
        {
            _instance.backButtonGameSceneFirst.SetActive(true);
        }
        if (_instance.carPuzzleSecond.activeSelf)
        {
            _instance.backButtonGameSceneSecond.SetActive(true);
        }

        // Loops over the length of gamePlayElements but indexes puzzleObject and bottomElemetns,
        // so both must be at least that long; each placed piece is hidden and its bottom
        // counterpart shown again.
        for (int i = 0; i < PuzzleGameObjectManager._instance.gamePlayElements.Length; i++)
        {
            PuzzleGameObjectManager._instance.puzzleObject[i].gameObject.SetActive(false);
            PuzzleGameObjectManager._instance.bottomElemetns[i].gameObject.SetActive(true);

        }

        // starResetButton1 is indexed with the length of starResetButton and must be at least as
        // long.
        for (int i = 0; i < starResetButton.Length; i++)
        {
            starResetButton[i].SetActive(false);
            starResetButton1[i].SetActive(false);
        }
    }

}
