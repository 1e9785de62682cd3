/*
 * Pressing Space sets the Animator's flip trigger each time; the first instance to wake becomes
 * Instance.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour
{	
	public Animator anim;
	public Transform leftShoeMesh, rightShoeMesh;
	
	int flipHash = Animator.StringToHash("flipTrigger");
	
	private static AnimationManager _instance = null;
	public static AnimationManager Instance{get{return _instance;}}
	public void StartJumpAnim()
	{
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			Debug.Log("should flip");
			anim.SetTrigger(flipHash);
		}	
	}
	
	void Awake ()
	{
		// Later instances leave Instance unchanged, so it keeps pointing at the first.
		if(_instance == null) _instance = this;
	}
}
