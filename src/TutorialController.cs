using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

/// <summary>
/// The main game's guided tutorial; its steps are saved in PlayerPrefsController.tutorialSteps.
/// A step shows a tutorial template (mask, guider and text), a finger on what to touch, and lifts
/// the objects that may be touched above the mask.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public static TutorialController Instance;

    public const string TEMPLATE_PATH = "Tutorial/CanvasTutorial";
    public const string FINGER_PATH = "Tutorial/TutorialFinger";

    private UITutorialTemplate currentTutorial;
    private Transform limitArea;
    // Each object lifted above the mask, with the parent it goes back to.
    private readonly List<KeyValuePair<GameObject, Transform>> limitedObjects = new List<KeyValuePair<GameObject, Transform>>();
    /// <summary>The button that glows to guide the player; -1 when none does.</summary>
    public int glowIndex = -1;

    void Awake()
    {
        Instance = this;
        StationInjector.the.SetObject<TutorialController>(this);
    }

    /// <summary>
    /// The first step not yet done; the step count once all are done.
    /// </summary>
    public int GetActualIndex()
    {
        bool[] steps = PlayerPrefsController.tutorialSteps;
        for (int i = 0; i < steps.Length; i++)
        {
            if (!steps[i])
            {
                return i;
            }
        }
        return steps.Length;
    }

    /// <summary>
    /// The steps before this one are done and saved; the finished step's template and finger go.
    /// </summary>
    public void ActivateStep(int step)
    {
        for (int i = 0; i < step; i++)
        {
            PlayerPrefs.SetInt(PlayerPrefsController.TUTORIAL_STEP_PREFIX + i, 1);
        }
        PlayerPrefs.Save();
        DestroyCurrentTutorial();
        ClearFinger();
    }

    /// <summary>
    /// The step's text, from the I2 term "TUTORIAL/step_N".
    /// </summary>
    public void CreateTutorial(int index)
    {
        CreateTutorial(UITutorialTemplate.GuiderDir.Right, Vector3.zero, UITutorialTemplate.AlertDir.Down, Vector3.zero, ScriptLocalization.Get("TUTORIAL/step_" + index));
    }

    public void CreateTutorial(UITutorialTemplate.GuiderDir guiderDir, Vector3 guiderPos, UITutorialTemplate.AlertDir alertDir, Vector3 alertPos, string content)
    {
        InstantiateTemplate().SetUp(guiderDir, guiderPos, alertDir, alertPos, content);
    }

    /// <summary>
    /// The mask alone, without guider or text.
    /// </summary>
    public void CreateTutorialOnlyMask()
    {
        InstantiateTemplate().SetUp();
    }

    UITutorialTemplate InstantiateTemplate()
    {
        DestroyCurrentTutorial();
        GameObject template = Instantiate(Resources.Load(TEMPLATE_PATH)) as GameObject;
        template.transform.SetParent(UIManager.Instance.uiRoot, false);
        currentTutorial = template.GetComponent<UITutorialTemplate>();
        return currentTutorial;
    }

    /// <summary>
    /// Shows the text in the current template, or in a new one when none is shown.
    /// </summary>
    public void UpdateTutorialText(string content)
    {
        if (currentTutorial == null)
        {
            CreateTutorial(UITutorialTemplate.GuiderDir.Right, Vector3.zero, UITutorialTemplate.AlertDir.Down, Vector3.zero, content);
            return;
        }
        currentTutorial.BlockText.SetActive(true);
        currentTutorial.textContent.text = content;
    }

    public void DestroyCurrentTutorial()
    {
        if (currentTutorial != null)
        {
            Destroy(currentTutorial.gameObject);
        }
        currentTutorial = null;
    }

    /// <summary>
    /// The finger points at the object from this offset, at this scale.
    /// </summary>
    public void CreateFinger(GameObject target, Vector2 offset, float scale)
    {
        if (TutorialFingerController.Instance == null)
        {
            GameObject finger = Instantiate(Resources.Load(FINGER_PATH)) as GameObject;
            finger.transform.SetParent(UIManager.Instance.uiRoot, false);
        }
        TutorialFingerController.Instance.ShowFinger(target, scale);
        TutorialFingerController.Instance.root.transform.position += new Vector3(offset.x, offset.y, 0);
    }

    public void ClearFinger()
    {
        if (TutorialFingerController.Instance != null)
        {
            TutorialFingerController.Instance.HideFinger();
        }
    }

    /// <summary>
    /// Lifts the object above the tutorial mask, where it alone can be touched.
    /// </summary>
    public void LimitTutorialArea_Create(GameObject area)
    {
        if (limitArea == null)
        {
            limitArea = new GameObject("TutorialLimitArea", typeof(RectTransform)).transform;
            limitArea.SetParent(UIManager.Instance.uiRoot, false);
        }
        limitedObjects.Add(new KeyValuePair<GameObject, Transform>(area, area.transform.parent));
        area.transform.SetParent(limitArea, true);
    }

    /// <summary>
    /// Puts the lifted object back in its place; without one, all of them.
    /// </summary>
    public void LimitTutorialArea_Restore(GameObject area = null)
    {
        for (int i = limitedObjects.Count - 1; i >= 0; i--)
        {
            if (area == null || limitedObjects[i].Key == area)
            {
                if (limitedObjects[i].Key != null)
                {
                    limitedObjects[i].Key.transform.SetParent(limitedObjects[i].Value, true);
                }
                limitedObjects.RemoveAt(i);
            }
        }
    }

    public void SetGlow(int index)
    {
        glowIndex = index;
    }

    public void ClearGlow()
    {
        glowIndex = -1;
    }
}
