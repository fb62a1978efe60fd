using UnityEngine;

/// <summary>
/// An archer on a city wall; its shooting animation calls SpawnArrow (WallArcherArrowSpawn).
/// </summary>
public class WallArcher : MonoBehaviour
{
    public Faction faction;
    public GameObject arrowPrefab;
    public Transform arrowSpawn;
    public AudioSource audioSource;

    public void SpawnArrow()
    {
        Instantiate(arrowPrefab, arrowSpawn.position, arrowSpawn.rotation);
        SfxBattleController.Instance.Play(audioSource, SfxBattleController.Instance.GetClipWallArcherAttack(faction));
    }
}
