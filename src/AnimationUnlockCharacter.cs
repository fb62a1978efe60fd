/*
 * Shows the portrait and name of a newly unlocked hero or mercenary, then closes the top UI layer
 * after three unscaled seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationUnlockCharacter : MonoBehaviour 
{
    public ArmyType unlockType;
    public Text textName;
    public Image imagePortrait;

    public Sprite[] spriteHeroes;
    public Sprite[] spriteMercenaries;

    private float timeToDestroy = 3f;

    private UILayersController uiLayersController;

    private int characterIndex;
    /// <summary>
    /// Must be called to start the display, and characterIndex must be within the sprite array for
    /// the unlock type. Hero names come from the localization key suffixed with the index,
    /// mercenary names from ConfigPrefsController. Any other unlockType leaves both fields
    /// untouched but still schedules the close.
    /// </summary>
    public void Initialize(int characterIndex)
    {
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        this.characterIndex = characterIndex;
        if (unlockType == ArmyType.Heroe)
        {
            imagePortrait.sprite = spriteHeroes[this.characterIndex];
            textName.text = I2.Loc.ScriptLocalization.Get("MAP/invasion_unit_hero"+this.characterIndex.ToString());
        }
        else if (unlockType == ArmyType.Mercenary)
        {
            imagePortrait.sprite = spriteMercenaries[this.characterIndex];
            textName.text = ConfigPrefsController.GetMercenaryName(this.characterIndex);
        }

        LeanTween.delayedCall(timeToDestroy, CloseLayer).setIgnoreTimeScale(true);
    }

    private void CloseLayer()
    {
        uiLayersController.CloseLastLayer(true, CanvasName.None, true);
    }
}
