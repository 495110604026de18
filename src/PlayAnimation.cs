using UnityEngine.UI;
using UnityEngine;

public class PlayAnimation : MonoBehaviour 
{
	/// <summary>
	/// Animator assigned in the Inspector for this object.
	/// </summary>
	public Animator ani;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	void press()
	{
	}
}
