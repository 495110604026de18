/*
 * Keeps a single shared instance, reached through _instance, whose UpGo switches on three balloon
 * particle objects; MainMenu.Reset switches them back off.
 */
using UnityEngine.UI;
using UnityEngine;

public class BalloonController : MonoBehaviour 
{
	public GameObject particleBallonFirst;
	public GameObject particleBallonSecond;
	public GameObject particleBallonThird;
	public static BalloonController _instance;
	void Awake()
	{

		if (_instance == null)
		{
			_instance = this;
		}
		else if(_instance != this)
		{
			Destroy(gameObject);
		}
	}
	
	public void UpGo()
	{
		particleBallonFirst.SetActive(true);
		particleBallonSecond.SetActive(true);
		particleBallonThird.SetActive(true);
	}
}
