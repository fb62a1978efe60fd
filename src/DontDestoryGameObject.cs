using UnityEngine;

public class DontDestoryGameObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Runs in Awake so the object survives scene loads from the very first frame.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);   
    }
}
