/*
 * Shows one of two sprites on this object's Image depending on whether button is interactable. The
 * check runs once at Start and again whenever any related button is clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TagImageAssistant : MonoBehaviour
{
	private Image image;

	public Button button;

	public Button[] buttonsRelation;

	public Sprite spriteAbled;

	public Sprite spriteDisabled;

	private void Awake()
	{
		// The Image is looked up only when none is already set.
		if (image == null)
		{
			image = base.transform.GetComponent<Image>();
		}
	}

	private void Start()
	{
		updateImageMsg();
		if (buttonsRelation != null && buttonsRelation.Length > 0)
		{
			for (int i = 0; i < buttonsRelation.Length; i++)
			{
				// Only these clicks trigger a refresh, so an interactable change made any other
				// way shows up only after the next such click.
				buttonsRelation[i].onClick.AddListener(delegate
				{
					updateImageMsg();
				});
			}
		}
	}

	private void updateImageMsg()
	{
		try
		{
			if (button.interactable)
			{
				image.sprite = spriteAbled;
			}
			else
			{
				image.sprite = spriteDisabled;
			}
		}
		catch (Exception ex)
		{
			// A missing button or Image is logged here, not rethrown.
			Debug.LogError("ImageAssistant Error:" + ex.ToString());
		}
	}
}
