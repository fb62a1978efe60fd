/*
 * Pops a crystal in at a random spot and grows it with an elastic ease. It then shrinks the
 * crystal while flying it to a scene-specific position, refreshes that scene's gem display and
 * destroys itself. Only BaseScene and MapScene are handled; in any other scene the crystal flies
 * to the center and no gem display is updated.
 */
using I2.Loc;
using UnityEngine;

public class AnimationVictoryMap : MonoBehaviour 
{
    public RectTransform transformCrystal;

	private void Awake () 
    {
        // Starting near zero scale keeps the crystal almost invisible until the grow tween runs.
        transformCrystal.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        transformCrystal.anchoredPosition = new Vector2(Random.Range(-100f, 100f), Random.Range(-100f, 100f));
	}

    private void Start()
    {
        AnimationGrow();
    }

    private void AnimationGrow()
    {
        float t_duration = 0.8f;
        // The elastic ease overshoots the 2x scale before AnimationShrinkAndMove shrinks the crystal.
        LeanTween.scale(transformCrystal, new Vector3(2.0f,2.0f,2.0f), t_duration).setEase(LeanTweenType.easeOutElastic).setOnComplete(AnimationShrinkAndMove);
    }

    private void AnimationShrinkAndMove()
    {
        float t_duration = 0.5f;
        LeanTween.scale(transformCrystal, new Vector3(0.5f,0.5f,0.5f), t_duration).setEase(LeanTweenType.easeOutSine).setOnComplete(FinishAnimation);

        // BaseScene and MapScene send the crystal to mirrored points on opposite sides, (400,220)
        // and (-400,220).
        Vector2 t_targetPosition = Vector2.zero;
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "BaseScene")
        {
            t_targetPosition = new Vector2(400, 220);
        }
        else if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MapScene")
        {
            t_targetPosition = new Vector2(-400, 220);
        }
        LeanTween.move(transformCrystal, t_targetPosition, t_duration).setEase(LeanTweenType.easeOutSine);
    }

    private void FinishAnimation()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "BaseScene")
        {
            StationInjector.the.InjectInstance<UIController>().UpdateUIGems(true);
        }
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MapScene")
        {
            StationInjector.the.InjectInstance<UIMapController>().UpdateUIGems(true);
        }

        Destroy(this.gameObject);
    }
}
