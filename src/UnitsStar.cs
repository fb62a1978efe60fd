using UnityEngine;

/// <summary>
/// The stars on a unit's portrait in the units window: one lit star for each level bought in its tier.
/// </summary>
public class UnitsStar : MonoBehaviour
{
    public GameObject[] stars;

    public void SetContent(int level)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < level);
        }
    }
}
