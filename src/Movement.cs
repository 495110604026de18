/*
 * Makes a UI image a drag-and-drop puzzle piece. Pressing it resizes it and picks its snap target
 * by tag, and dragging keeps it under the mouse. On release, the static
 * CollisionDetection.isEnterCollision flag decides the outcome: either the piece glides onto its
 * target and counts toward the shared PuzzleGameObjectManager.countFilling, or it glides back
 * home. When the count reaches bottomElemetns.Length, a timed chain of Invoke calls runs the
 * completion sequence. This chain starts the engine and balloon, turns the lights on and off,
 * shows a reset panel, and lights five stars. OnEnable, OnDisable and Reset restore the pose
 * captured at enable time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Movement : MonoBehaviour
{


    /// <summary>
    /// The first instance to wake is stored here. Any later instance is not stored, and its object
    /// is kept across scene loads instead.
    /// </summary>
    public static Movement _instance;
    /// <summary>
    /// Position, scale and image size captured on enable. OnDisable, Reset and a failed drop
    /// restore these values.
    /// </summary>
    Vector3 myOriginalPos;
    Vector3 initscale;
    Vector2 initSizeDelta;
	public Transform target;
	public float speed;

    /// <summary>
    /// Set by OnMouseDown. MoveToLastPosition reads it without a null check, so a press must have
    /// found a tag match first.
    /// </summary>
    GameObject targetPuzzleObject;
    RectTransform rectTransform, rect;
     /// <summary>
     /// Index of the award word that is currently shown. It starts at 0, so the first invokstarfour
     /// hides entry 0 before picking a new one.
     /// </summary>
     int currentAwardWordIndex;
    void Awake()
    {
        if (_instance == null)
            _instance = this;
        else if (_instance != this)
            DontDestroyOnLoad(gameObject);
    }

    
    // Start is called before the first frame update
    void Start()
    {
        myOriginalPos=transform.position;
        initscale=transform.localScale;
        initSizeDelta= this.gameObject.GetComponent<Image>().rectTransform.sizeDelta;
    }


    /// <summary>
    /// OnEnable runs before Start on first activation, so the baseline is captured twice. The
    /// collider is added here because a placed piece loses its collider in OnMouseUp.
    /// </summary>
    private void OnEnable()
    {
        AddBoxcolliders();
        myOriginalPos = transform.position;
        initscale = transform.localScale;
        initSizeDelta = this.gameObject.GetComponent<Image>().rectTransform.sizeDelta;
    }



    /// <summary>
    /// This also runs when MoveToLastPosition deactivates a placed piece, so the piece goes back to
    /// its captured pose while hidden.
    /// </summary>
    private void OnDisable()
    {
        transform.localScale=initscale;
        gameObject.transform.position=myOriginalPos;
        this.gameObject.GetComponent<Image>().rectTransform.sizeDelta=initSizeDelta;
        AddBoxcolliders();
    }
    /// <summary>
    /// On press the piece takes the size of the gamePlayElements entry with the same tag and
    /// remembers the matching puzzleObject as its snap target. The loop runs to
    /// bottomElemetns.Length, so the other two arrays must be at least that long. With no tag
    /// match, targetPuzzleObject keeps its previous value.
    /// </summary>
    private void OnMouseDown()
    {

        for (int i = 0; i < PuzzleGameObjectManager._instance.bottomElemetns.Length; i++)
        {
            if (gameObject.tag == PuzzleGameObjectManager._instance.gamePlayElements[i].tag)
            {
                GetComponent<RectTransform>().sizeDelta = PuzzleGameObjectManager._instance.gamePlayElements[i].GetComponent<RectTransform>().sizeDelta;
                targetPuzzleObject = PuzzleGameObjectManager._instance.puzzleObject[i];
            }
        }

    }


    void OnMouseDrag()
    {	

        // The current screen depth is kept so the piece follows the mouse on its own plane rather
        // than jumping to the camera's near plane.
        Vector3 objectScreenPosition = Camera.main.WorldToScreenPoint(transform.position);
		transform.position = Camera.main.ScreenToWorldPoint(new Vector3 (Input.mousePosition.x, Input.mousePosition.y,objectScreenPosition.z));
    }

    private void OnMouseUp()
    {
        // The flag is shared by all pieces and cleared at the end of every release.
        if (CollisionDetection.isEnterCollision)
        {
            // StartCoroutine runs the coroutine up to its first yield at once. So countFilling is
            // incremented and the completion check runs before the loop below activates this
            // piece's puzzleObject.
            StartCoroutine(MoveToLastPosition());
            for (int i = 0; i < PuzzleGameObjectManager._instance.puzzleObject.Length; i++)
            {

                if (PuzzleGameObjectManager._instance.puzzleObject[i].tag == this.gameObject.tag)
                {
                    PuzzleGameObjectManager._instance.puzzleObject[i].SetActive(true);

                    if (MainMenu._instance.isVoice)
                    {
                        PuzzleGameObjectManager._instance.puzzleObject[i].GetComponent<AudioSource>().Play();
                    }

                    PuzzleGameObjectManager._instance.bottomElemetns[i].SetActive(false);
                }
            }

            // OnMouse callbacks need a collider, so removing it keeps the placed piece from being
            // picked up again.
            Destroy(GetComponent<BoxCollider2D>());
        }
        else
        {
            StartCoroutine(MoveToStartPosition());
            this.gameObject.transform.localScale=initscale;
            this.gameObject.GetComponent<Image>().rectTransform.sizeDelta= initSizeDelta;
        }

        CollisionDetection.isEnterCollision=false;

    }


    //return to original position 
    public IEnumerator MoveToStartPosition()
    {

        gameObject.GetComponent<BoxCollider2D>().isTrigger = true;

        // MoveTowards never overshoots, so the loop ends once the piece is within 0.01 units. At
        // 100 units per second and 60 fps, each step is about 1.67 units.
        float distance = Vector3.Distance(transform.position, myOriginalPos);
        float speed = 100;

        while (distance > 0.01f)
        {

            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, myOriginalPos, step);

            distance = Vector3.Distance(transform.position, myOriginalPos);

            // Within 0.1 units the collider stops being a trigger, a few frames before the loop
            // itself ends.
            if (distance < 0.1f)
            {
                gameObject.GetComponent<BoxCollider2D>().isTrigger = false;

            }
            yield return null;
        }
    }

    //on correct position move to there
    public IEnumerator MoveToLastPosition()
    {
        // This is the shared static counter of placed pieces. With five bottom elements, the fifth
        // successful drop raises it to 5.
        PuzzleGameObjectManager.countFilling = PuzzleGameObjectManager.countFilling + 1;

        gameObject.GetComponent<BoxCollider2D>().isTrigger = true;

        float distance = Vector3.Distance(transform.position, targetPuzzleObject.transform.position);
        float speed = 100;

        for (int i = 0; i < PuzzleGameObjectManager._instance.bottomElemetns.Length; i++)
        {

            // The completion block runs at most once per call. The first index whose puzzleObject
            // is already active triggers it, and resetting countFilling to 0 makes the test fail
            // for every later index.
            if (PuzzleGameObjectManager.countFilling == PuzzleGameObjectManager._instance.bottomElemetns.Length && PuzzleGameObjectManager._instance.puzzleObject[i].activeSelf == true)
            {
                MainMenu._instance.backButtonGameSceneFirst.SetActive(false);
                MainMenu._instance.backButtonGameSceneSecond.SetActive(false);

                // The six buttons are disabled only when both reset panels are active.
                // invokstarfour re-enables them at 4.8 s either way.
                if (MainMenu._instance.resetpanel.activeSelf == true && MainMenu._instance.resetpanel1.activeSelf == true)
                {
                    PuzzleCompleteButtonIntractive._instance.nextButtonFirst.GetComponent<Button>().interactable = false;
                    PuzzleCompleteButtonIntractive._instance.resetButtonFirst.GetComponent<Button>().interactable = false;
                    PuzzleCompleteButtonIntractive._instance.backButtonFirst.GetComponent<Button>().interactable = false;

                    PuzzleCompleteButtonIntractive._instance.nextButtonSecond.GetComponent<Button>().interactable = false;
                    PuzzleCompleteButtonIntractive._instance.resetButtonSecond.GetComponent<Button>().interactable = false;
                    PuzzleCompleteButtonIntractive._instance.backButtonSecond.GetComponent<Button>().interactable = false;
                }
                // Timeline after completion: engine at 1 s, lights and horn at 2 s, reset panel at
                // 4 s, then one star every 0.2 s from 4.2 s to 5.0 s.
                Invoke("LightWithSOund", 2.0f);
                Invoke("StartEngine", 1f);
                Invoke("invokeThis", 4.0f);
                Invoke("invokstarone", 4.2f);
                Invoke("invokstartwo", 4.4f);
                Invoke("invokstarthree", 4.6f);
                Invoke("invokstarfour", 4.8f);
                Invoke("invokstarfive", 5.0f);
                #region
                // The Invoke call is scheduled on the BalloonController instance itself, so UpGo
                // runs on that object after 1 s.
                BalloonController._instance.Invoke("UpGo", 1.0f);
                #endregion
                PuzzleGameObjectManager.countFilling = 0;
            }
        }

        while (distance > 0.01f)
        {

            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, targetPuzzleObject.transform.position, step);

            distance = Vector3.Distance(transform.position, targetPuzzleObject.transform.position);

            if (distance < 0.1f)
            {

                CollisionDetection.isEnterCollision = false;
                if (PuzzleGameObjectManager.countFilling == PuzzleGameObjectManager._instance.bottomElemetns.Length)
                {
                }

                // Deactivating the object stops this coroutine and triggers OnDisable.
                this.gameObject.SetActive(false);
            }
            yield return null;
        }
    }

    //add the boxcolliders on ovverride collision
    public void AddBoxcolliders()
    {
        // The collider is added only once. Its size matches the image's sizeDelta at the moment it
        // is added.
        if (this.gameObject.GetComponent<BoxCollider2D>() == null)
        {
            this.gameObject.AddComponent<BoxCollider2D>();
            this.gameObject.GetComponent<BoxCollider2D>().size = this.gameObject.GetComponent<Image>().rectTransform.sizeDelta;
        }
    }

    public void invokeThis()
    {
        // Only the panel of the car puzzle that is active is shown, and the other panel is hidden.
        // If neither car puzzle is active, both panels are left as they are.
        if (MainMenu._instance.carPuzzleFirst.activeSelf)
        {
            MainMenu._instance.resetpanel.SetActive(true);
            MainMenu._instance.resetpanel1.SetActive(false);
            Debug.Log("ResetPanel First True & ResetPanel Second False ");
        }
        else if (MainMenu._instance.carPuzzleSecond.activeSelf)
        {
            MainMenu._instance.resetpanel1.SetActive(true);
            MainMenu._instance.resetpanel.SetActive(false);
            Debug.Log("ResetPanel Second True & ResetPanel First False ");
        }


        // Turns off the lights that LightWithSOund switched on two seconds earlier.
        PuzzleGameObjectManager._instance.Lights1.SetActive(false);
        PuzzleGameObjectManager._instance.Light2.SetActive(false);    
    }


    public void LightWithSOund()
    {
        PuzzleGameObjectManager._instance.Lights1.SetActive(true);
        // The second light is switched on only when its tag is "1".
        if (PuzzleGameObjectManager._instance.Light2.tag == "1")
        {
            PuzzleGameObjectManager._instance.Light2.SetActive(true);
        }         
        PuzzleGameObjectManager._instance.HornSOund.SetActive(true);
    }

    public void StartEngine()
    {
        PuzzleGameObjectManager._instance.startEngine.SetActive(true);
        PuzzleGameObjectManager._instance.upperPanelFirstPuzzle.GetComponent<TweenPosition>().enabled = true;   // enable tween 
        // Requires giveAwardWords to hold at least five entries.
        SoundManager._instance.giveAwardWords[0].SetActive(false);
        SoundManager._instance.giveAwardWords[1].SetActive(false);
        SoundManager._instance.giveAwardWords[2].SetActive(false);
        SoundManager._instance.giveAwardWords[3].SetActive(false);
        SoundManager._instance.giveAwardWords[4].SetActive(false);
    }

    public void invokstarone()
    {
        // While the first reset panel is active, the star goes to the first panel's array, and
        // otherwise to the second. This applies to all five star methods, so both arrays need at
        // least five entries.
        if (MainMenu._instance.resetpanel.activeSelf == true)
        {
            MainMenu._instance.starResetButton[0].SetActive(true);
       }
        else
        {
            MainMenu._instance.starResetButton1[0].SetActive(true);
        }
    }

    public void invokstartwo()
    {

        if (MainMenu._instance.resetpanel.activeSelf == true)
        {
            MainMenu._instance.starResetButton[1].SetActive(true);
     }
        else
        {
            MainMenu._instance.starResetButton1[1].SetActive(true);
        }
    }

    public void invokstarthree()
    {

        if (MainMenu._instance.resetpanel.activeSelf == true)
        {
            MainMenu._instance.starResetButton[2].SetActive(true);
        }
        else
        {
            MainMenu._instance.starResetButton1[2].SetActive(true);
        }
    }

    public void invokstarfour()
    {

        if (MainMenu._instance.resetpanel.activeSelf == true)
        {
            MainMenu._instance.starResetButton[3].SetActive(true);
        }
        else
        {
            MainMenu._instance.starResetButton1[3].SetActive(true);
        }

        SoundManager._instance.giveAwardWords[currentAwardWordIndex].SetActive(false);
        // The integer Random.Range excludes its maximum, so the index is always a valid entry. It
        // can repeat the previous word.
        currentAwardWordIndex = Random.Range(0, SoundManager._instance.giveAwardWords.Length);
        SoundManager._instance.giveAwardWords[currentAwardWordIndex].SetActive(true);


        #region button active
        PuzzleCompleteButtonIntractive._instance.nextButtonFirst.GetComponent<Button>().interactable = true;
        PuzzleCompleteButtonIntractive._instance.resetButtonFirst.GetComponent<Button>().interactable = true;
        PuzzleCompleteButtonIntractive._instance.backButtonFirst.GetComponent<Button>().interactable = true;

        PuzzleCompleteButtonIntractive._instance.nextButtonSecond.GetComponent<Button>().interactable = true;
        PuzzleCompleteButtonIntractive._instance.resetButtonSecond.GetComponent<Button>().interactable = true;
        PuzzleCompleteButtonIntractive._instance.backButtonSecond.GetComponent<Button>().interactable = true;

        #endregion

    }

    public void invokstarfive()
    {

        if (MainMenu._instance.resetpanel.activeSelf == true)
        {
            MainMenu._instance.starResetButton[4].SetActive(true);
        }
        else
        {
            MainMenu._instance.starResetButton1[4].SetActive(true);
        }
        // Hides the upper panel after the fifth star. Reset shows it again.
        PuzzleGameObjectManager._instance.upperPanelFirstPuzzle.SetActive(false);

    }

    public void Reset()
    {

        gameObject.transform.position = myOriginalPos;

        for (int i = 0; i < PuzzleGameObjectManager._instance.bottomElemetns.Length; i++)
        {
            // Hides the first child of every bottom element. Each bottom element must have at
            // least one child.
            PuzzleGameObjectManager._instance.bottomElemetns[i].transform.GetChild(0).gameObject.SetActive(false);

        }
        transform.localScale = initscale;
        this.gameObject.GetComponent<Image>().rectTransform.sizeDelta = initSizeDelta;

        // Reactivation happens after the pose is restored, so the OnEnable that follows recaptures
        // the same baseline values.
        this.gameObject.SetActive(true);
        AddBoxcolliders();
        BalloonController._instance.particleBallonFirst.SetActive(false);
        BalloonController._instance.particleBallonSecond.SetActive(false);
        BalloonController._instance.particleBallonThird.SetActive(false);
        PuzzleGameObjectManager._instance.upperPanelFirstPuzzle.SetActive(true);
    }
}
