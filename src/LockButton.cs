/*
 * Controls two sets of locked level buttons and the panel that asks to unlock them, keeping each
 * set's state in PlayerPrefs. Start restores each set from its stored value. The unlock panel
 * shows one of two OK buttons depending on which puzzle's menu is open. The OK handlers save the
 * unlocked value, open the set, re-enable the puzzle-complete buttons of both puzzles and show an
 * interstitial ad. Other scripts reach the single instance through _instance.
 */
using UnityEngine.UI;
using UnityEngine;

public class LockButton : MonoBehaviour
{

    public static LockButton _instance;
    /// <summary>
    /// Paired by index with interctableButtonFirst; LockReleseRequest indexes both up to this
    /// array's length, so that array must be at least as long.
    /// </summary>
    public GameObject[] lockButtonFirst;
    public GameObject[] interctableButtonFirst;

    public GameObject[] lockButtonSecond;
    public GameObject[] interctableButtonSecond;

    public GameObject unlockPanelReuest;
    public GameObject[] okButton;
    public bool isUnlocked;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        // First set: 0 means locked and 1 unlocked, and a missing key is written as 0. Any other
        // stored value matches neither branch and leaves the buttons as the scene set them.
        if (!PlayerPrefs.HasKey("LevelsUnlocked"))
        {
            PlayerPrefs.SetInt("LevelsUnlocked", 0);
        }
        Debug.Log("PlayerPrefs.GetInt(LevelsUnlocked) = " + PlayerPrefs.GetInt("LevelsUnlocked"));
        if (PlayerPrefs.GetInt("LevelsUnlocked") == 0)
        {
            LockReleseRequest(false);
        }
        else if (PlayerPrefs.GetInt("LevelsUnlocked") == 1)
        {
            LockReleseRequest(true);
        }

        // The second set uses 2 for locked and 3 for unlocked, and a missing key is written as 2.
        if (!PlayerPrefs.HasKey("LevelSecondUnlocked"))
        {
            PlayerPrefs.SetInt("LevelSecondUnlocked", 2);
        }
        Debug.Log("PlayerPrefs.GetInt(LevelSecondUnlocked) = " + PlayerPrefs.GetInt("LevelSecondUnlocked"));
        if (PlayerPrefs.GetInt("LevelSecondUnlocked") == 2)
        {
            LockReleseRequestSecond(false);
        }
        else if (PlayerPrefs.GetInt("LevelSecondUnlocked") == 3)
        {
            LockReleseRequestSecond(true);
        }
        


    }
    /// <summary>
    /// Saving before updating the UI means the next Start restores the first set unlocked.
    /// </summary>
    public void ClickOkay()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 1);
        unlockPanelReuest.SetActive(false);
        LockReleseRequest(true);
        PuzzleCompleteButtonIntractive._instance.nextButtonFirst.GetComponent<Button>().interactable = true;
        PuzzleCompleteButtonIntractive._instance.resetButtonFirst.GetComponent<Button>().interactable = true;
        PuzzleCompleteButtonIntractive._instance.backButtonFirst.GetComponent<Button>().interactable = true;

        PuzzleCompleteButtonIntractive._instance.nextButtonSecond.GetComponent<Button>().interactable = true;
        PuzzleCompleteButtonIntractive._instance.resetButtonSecond.GetComponent<Button>().interactable = true;
        PuzzleCompleteButtonIntractive._instance.backButtonSecond.GetComponent<Button>().interactable = true;
        AppLovin.ShowInterstitial();

        
    }
  public void CkickOkaySecond()
    {
        PlayerPrefs.SetInt("LevelSecondUnlocked", 3);
        unlockPanelReuest.SetActive(false);
        LockReleseRequestSecond(true);
        PuzzleCompleteButtonIntractive._instance.nextButtonFirst.GetComponent<Button>().interactable = true;
        PuzzleCompleteButtonIntractive._instance.resetButtonFirst.GetComponent<Button>().interactable = true;
        PuzzleCompleteButtonIntractive._instance.backButtonFirst.GetComponent<Button>().interactable = true;

        PuzzleCompleteButtonIntractive._instance.nextButtonSecond.GetComponent<Button>().interactable = true;
        PuzzleCompleteButtonIntractive._instance.resetButtonSecond.GetComponent<Button>().interactable = true;
        PuzzleCompleteButtonIntractive._instance.backButtonSecond.GetComponent<Button>().interactable = true;
        AppLovin.ShowInterstitial();


    }

    /// <summary>
    /// Each lock overlay is shown when locked, and its paired button is interactable only when
    /// unlocked; for example, false shows every overlay and disables every button.
    /// </summary>
    public void LockReleseRequest(bool unlocked)
    {
        for (int i = 0; i < lockButtonFirst.Length; i++)
        {
            lockButtonFirst[i].SetActive(!unlocked);
            interctableButtonFirst[i].GetComponent<Button>().interactable = unlocked;
            isUnlocked = unlocked;
        }

    }

    public void LockReleseRequestSecond(bool unlocked)
    {
        for (int i = 0; i < lockButtonSecond.Length; i++)
        {
            lockButtonSecond[i].SetActive(!unlocked);
            interctableButtonSecond[i].GetComponent<Button>().interactable = unlocked;
        }

    }

    /// <summary>
    /// Needs at least two OK buttons; index 0 is shown while the first puzzle's selection or car
    /// puzzle panel is active, otherwise index 1.
    /// </summary>
    public void UnlockPanelRequest()
    {
        if (MainMenu._instance.carPuzzleFirst.activeInHierarchy || MainMenu._instance.selectSceneFirst.activeInHierarchy)
        {
            okButton[0].SetActive(true);
            okButton[1].SetActive(false);
        }
        else
        {
            okButton[1].SetActive(true);
            okButton[0].SetActive(false);
        }
        unlockPanelReuest.SetActive(true);
    }

    public void Cross()
    {
        unlockPanelReuest.SetActive(false);
    }
}
