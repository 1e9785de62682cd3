using UnityEngine;

public class ResetGameManager : MonoBehaviour
{
	int counter;

	/// <summary>
	/// Destroys the root of every other object except the two named ones, so that a reload starts
	/// from an empty scene.
	/// </summary>
	void Awake()
	{
	GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach(var gameObject in gameObjects)
        {
            if(gameObject != this.gameObject)
            {
                if(gameObject.name != "ParseInitializeBehaviour" && gameObject.transform.root.gameObject.name != "prime[31]") Destroy(gameObject.transform.root.gameObject);
            }
        }
	}

    // Use this for initialization
    void Start()
    {
        // Undoes any pause or slow motion left from the previous session.
        Time.timeScale = 1.0f;
		
    }

    // Update is called once per frame
    void Update()
    {
    	// Loads on the third Update (counter 0, 1, 2), after the Destroy calls have taken effect.
    	if(counter == 2)
    	{
			Application.LoadLevel("Analytics_Final");
		}
		counter ++;
    }
}
