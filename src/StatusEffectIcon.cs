/*
 * Fades a sprite icon in from transparent to white on start, and on FadeOut fades it back, then
 * destroys its parent object.
 */
using UnityEngine;

public class StatusEffectIcon : MonoBehaviour {

	SpriteRenderer spriteRenderer;
	Color colorOff = new Color( 1, 1, 1, 0 );
	float fadeTime = 1.0f;

	void Start() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		FadeIn();
	}

	public void FadeIn() {
		spriteRenderer.color = colorOff;
		LeanTween.color( gameObject, Color.white, fadeTime ).setIgnoreTimeScale( true );
	}

	public void FadeOut() {
		// Stops a running fade-in so the two tweens do not fight.
		LeanTween.cancel( gameObject );
		LeanTween.color( gameObject, colorOff, fadeTime ).setIgnoreTimeScale( true ).setOnComplete( DestroyObject );
	}

	public void DestroyObject() {
		Destroy( transform.parent.gameObject );
	}
}
