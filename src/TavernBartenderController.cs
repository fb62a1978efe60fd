/*
 * Toggles the Animator's "isDefault" bool on a timer, so the bartender shows the default state for
 * 20 seconds and the variation for 3, then repeats.
 */
using UnityEngine;

public class TavernBartenderController : MonoBehaviour
{
    private Animator anim;

    private bool isDefault = true;

    private float timer;

    private float timeToChangeDefault = 20;

    private float timeToChangeVariation = 3;
    private float timeToChange;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        timer = 0;
        timeToChange = timeToChangeDefault;
    }

    private void Update()
    {
        // Unscaled time keeps the cycle running even when Time.timeScale is 0.
        timer += Time.unscaledDeltaTime;

        if (timer >= timeToChange)
        {
            isDefault = !isDefault;
            anim.SetBool("isDefault", isDefault);
            timeToChange = isDefault ? timeToChangeDefault : timeToChangeVariation;
            timer = 0;
        }
    }
}
