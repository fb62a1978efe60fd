/*
 * On start, shifts each listed RectTransform by one shared offset, only when the UI adapter
 * reports an iPhone X.
 */
using UnityEngine;

public class AdaptRectTransforms : MonoBehaviour {
		
	public Vector2 anchoredPosition;

	public RectTransform[] objectsTransform;

	private void Start()
	{
		if (UIAdapter.instance.IsIPhoneX())
		{
			for (int i = 0; i < objectsTransform.Length; i++)
			{
				objectsTransform[i].anchoredPosition += anchoredPosition;
			}
		}
	}
}
