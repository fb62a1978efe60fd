/*
 * Moves a tutorial pointer to a local or world position and toggles its root object on and off.
 * Awake publishes the component through the static Instance, so calls made before Awake find it
 * null. The most recent Awake wins.
 */
using UnityEngine;

public class TutorialFingerController : MonoBehaviour {

	public static TutorialFingerController Instance;

	public GameObject root;

	public GameObject fingerPrefab;

	public GameObject CurFinger;
    public float scale=1;

    void Awake(){

		Instance = this;

	}

	// Use this for initialization
	void Start () {
		
	}

	public void ShowFinger(Vector3 pos, float scale=1){
		
		root.transform.localPosition = pos;
        this.scale = scale;
        root.SetActive (true);

	}

	/// <summary>
	/// Sets a world position copied from the target, while the Vector3 overload sets a local
	/// position relative to root's parent.
	/// </summary>
	public void ShowFinger(GameObject target, float scale = 1){

		root.transform.position = target.transform.position;
        this.scale = scale;
        root.SetActive (true);

	}

	public void HideFinger(){

		root.SetActive (false);

	}
}
