using UnityEngine;

/// <summary>
/// Holds the award words that Movement hides when the engine starts and picks one of at the fourth
/// star.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager _instance;
    public GameObject[] giveAwardWords;

    void Awake()
    {
        if (_instance == null)
            _instance = this;
        else if (_instance != this)
            Destroy(gameObject);
    }
}
