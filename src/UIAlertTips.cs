/*
 * A timed tip that destroys its own object once unscaled time reaches the stay time set by SetUp.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAlertTips : MonoBehaviour {
	public static UIAlertTips Instance;
	public Text textTips;
	float stayTime = 0;
	float timer = 0;

	void Awake(){
		Instance = this;
	}
	// Use this for initialization
	public void SetUp (string content,float time) {
		// Empty content leaves stayTime at 0, so the tip is destroyed on its first Update.
		if (!string.IsNullOrEmpty (content)) {
			if (textTips != null) {
				textTips.text = content;
			}
			stayTime = time;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Unscaled time lets the tip expire even while Time.timeScale is 0.
		timer += Time.unscaledDeltaTime;
		if (timer >= stayTime) {
			timer = 0;
			DestroyImmediate (this.gameObject);
		}
	}
}
