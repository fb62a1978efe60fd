/*
 * Drives a two-part gate and a red hit flash. Open and close tween both halves over 2 seconds to
 * fixed local targets picked by category: C, B and A turn on local Y, while S slides the halves 3
 * units along X. MakeMaterial tints two renderers red and starts a fade coroutine held in one
 * field, so a new hit restarts it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GateAnimationController : MonoBehaviour
{
    /// <summary>
    /// Selects the open and close motion; B and A share one.
    /// </summary>
    public enum GateCategory { C,B,A,S }
    public GateCategory category;
    public GameObject GateLeft;
    public GameObject GateRight;
    /// <summary>
    /// The last entry of each renderer's materials array gets the flash color.
    /// </summary>
    public MeshRenderer leftRedHitMat;
    public MeshRenderer RightRedHitMet;
    // Use this for initialization
    void Awake()
    {
    }

    public void SetGateVisable(bool visible)
    {
        // Nothing happens unless both halves are assigned.
        if(GateLeft!=null && GateRight != null)
        {
            GateLeft.SetActive(visible);
            GateRight.SetActive(visible);
        }        
    }

    public void GateOpenAnim()
    {
        if (GateLeft != null && GateRight != null)
        {
            // Targets are absolute, so repeated calls tween toward the same pose and don't add
            // further turns.
            switch (category)
            {
                case GateCategory.C:
                    {
                        LeanTween.rotateLocal(GateLeft, new Vector3(-90, -90, 0), 2);
                        LeanTween.rotateLocal(GateRight, new Vector3(-90, 90, 0), 2);
                        break;
                    }
                case GateCategory.B:
                case GateCategory.A:
                    {
                        LeanTween.rotateLocal(GateLeft, new Vector3(0, -90, 0), 2);
                        LeanTween.rotateLocal(GateRight, new Vector3(0, 90, 0), 2);
                        break;
                    }
                case GateCategory.S:
                    {
                        LeanTween.moveLocal(GateLeft, new Vector3(3, 0, 0), 2);
                        LeanTween.moveLocal(GateRight, new Vector3(-3, 0, 0), 2);
                        break;
                    }
                default:
                    break;
            }
        }
    }

    public void GateCloseAnim()
    {
        if (GateLeft != null && GateRight != null)
        {
            switch (category)
            {
                case GateCategory.C:
                    {
                        LeanTween.rotateLocal(GateLeft, new Vector3(-90, 0, 0), 2);
                        LeanTween.rotateLocal(GateRight, new Vector3(-90, 0, 0), 2);
                        break;
                    }
                case GateCategory.B:
                case GateCategory.A:
                    {
                        LeanTween.rotateLocal(GateLeft, new Vector3(0, 0, 0), 2);
                        LeanTween.rotateLocal(GateRight, new Vector3(0, 0, 0), 2);
                        break;
                    }
                case GateCategory.S:
                    {
                        // S gates close by returning both halves to local (0,0,0).
                        LeanTween.moveLocal(GateLeft, new Vector3(0, 0, 0), 2);
                        LeanTween.moveLocal(GateRight, new Vector3(0, 0, 0), 2);
                        break;
                    }
                default:
                    break;
            }
        }
    }

    public void MakeMaterial()
    {
        leftRedHitMat.materials[leftRedHitMat.materials.Length - 1].color = new Color(190 / 255f, 0, 0, 1);
        RightRedHitMet.materials[RightRedHitMet.materials.Length - 1].color = new Color(190 / 255f, 0, 0, 1);
        // Stopping a running fade first means rapid hits restart the fade instead of two
        // coroutines writing the same color.
        if (fadeInred != null)
        {
            StopCoroutine(fadeInred);
            fadeInred = null;
        }

        if (fadeInred == null)
        {
            fadeInred = FadeInRed();
            StartCoroutine(fadeInred);
        }
    }
    IEnumerator fadeInred;
    IEnumerator FadeInRed()
    {
        yield return new WaitForSeconds(0.1f);
        // Alpha goes 255, 155, 55, then -45 at 0.1 s steps, so the flash lasts about 0.4 s with
        // the first wait.
        int fadeAlpha = 255;
        while (fadeAlpha > 0)
        {
            fadeAlpha -= 100;
            leftRedHitMat.materials[leftRedHitMat.materials.Length - 1].color = new Color(190 / 255f, 0, 0, fadeAlpha / 255f);
            RightRedHitMet.materials[RightRedHitMet.materials.Length - 1].color = new Color(190 / 255f, 0, 0, fadeAlpha / 255f);            
            yield return new WaitForSeconds(0.1f);
        }
        // The last step leaves -45, so this writes an alpha of exactly 0.
        if(fadeAlpha < 0)
        {
            leftRedHitMat.materials[leftRedHitMat.materials.Length - 1].color = new Color(190 / 255f, 0, 0, 0);
            RightRedHitMet.materials[RightRedHitMet.materials.Length - 1].color = new Color(190 / 255f, 0, 0, 0);
        }

        // Cleared so MakeMaterial sees no fade running.
        fadeInred = null;
    }
}
