using UnityEngine;

/// <summary>
/// Empty MonoBehaviour that has no effect at runtime.
/// </summary>
public class CheckActive : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

    void OnEnable()
    {
    }

	void OnDisable()
	{
	}
}
