using UnityEngine;

/// <summary>
/// Update calls PoliceLight every frame while Light2 is active, and each call puts the one pending
/// FalseLight 2 s later. policeLight therefore goes off about 2 s after Light2 does.
/// </summary>
public class PoliceLightOnOff : MonoBehaviour
{
    public static PoliceLightOnOff _instance;
    public GameObject policeLight;

    void Awake()
    {
        if (_instance == null)
            _instance = this;
        else if (_instance != null)
            Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (PuzzleGameObjectManager._instance.Light2.activeSelf)
        {
            PoliceLight();
        }
    }

    public void PoliceLight()
    {
        if (PuzzleGameObjectManager._instance.Light2.activeSelf)
        {
            policeLight.SetActive(true);

            Debug.Log("Light2" + PuzzleGameObjectManager._instance.Light2.activeSelf);
        }
        CancelInvoke("FalseLight");
        Invoke("FalseLight", 2.0f);
        
    }

    public void FalseLight()
    {
        policeLight.SetActive(false);
        Debug.Log("HI this is alex Here to Check WOrking that part or not : " + policeLight.activeSelf);
    }
}
