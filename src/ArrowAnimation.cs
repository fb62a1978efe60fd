/*
 * Bobs an object back and forth between its position at Start and that position plus
 * movePlusVector, looping forever and ignoring time scale.
 */
using UnityEngine;

public class ArrowAnimation : MonoBehaviour
{
    public Vector3 movePlusVector;
    public float moveTime;
    public LeanTweenType moveEase;

    private Transform myTransform;

    private void Awake()
    {
        myTransform = gameObject.GetComponent<Transform>();
    }

    private void Start()
    {
        LeanTween.move(gameObject, myTransform.position + movePlusVector, moveTime).setEase(moveEase).setLoopPingPong().setIgnoreTimeScale(true); 
    }
}
