/*
 * Fades the dummy sprite in from transparent over spawnTime while its colliders' objects stay
 * inactive, then activates them and removes only this component.
 */
using UnityEngine;

public class ChallengeTargetDummySpawn : MonoBehaviour
{
    public SpriteRenderer sprite;
    public Collider[] colliders;

    public float spawnTime = 1.0f;
    Color colorOff = new Color(1f, 1f, 1f, 0f);
    private Color originalColor;

    void Start()
    {
        SetColliderActive(false);
        originalColor = sprite.color;
        sprite.color = colorOff;
        // This tween follows scaled time, so freezing or slowing the game also holds back the
        // spawn.
        LeanTween.color(sprite.gameObject, originalColor, spawnTime).setOnComplete(SpawnCompleted).setIgnoreTimeScale(false);
    }

    private void SetColliderActive(bool value)
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].gameObject.SetActive(value);
        }
    }

    private void SpawnCompleted()
    {
        SetColliderActive(true);
        // Only this script is destroyed; the dummy and its colliders remain.
        Object.Destroy(this);
    }
}
