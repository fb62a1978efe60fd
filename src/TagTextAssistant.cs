/*
 * Styles this object's Text to mirror whether button is interactable. It uses the _1 colour and
 * outline settings when the button is interactable and the _2 settings when it is not. The style
 * is applied at Start and again after any click on a related button. An Outline component is
 * created only when a state asks for one, and it is later disabled rather than removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TagTextAssistant : MonoBehaviour
{
	private Text text;

	public Button button;

	public Button[] buttonsRelation;

	[Header("Abled")]
	public Color color_text_1;

	public bool outline_1;

	public Color color_outline_1;

	[Header("Disabled")]
	public Color color_text_2;

	public bool outline_2;

	public Color color_outline_2;

	public List<Button> list = new List<Button>();

	private void Awake()
	{
		if (text == null)
		{
			text = base.transform.GetComponent<Text>();
		}
	}

	private void Start()
	{
		updateTextMsg();
		if (buttonsRelation != null && buttonsRelation.Length > 0)
		{
			for (int i = 0; i < buttonsRelation.Length; i++)
			{
				buttonsRelation[i].onClick.AddListener(delegate
				{
					updateTextMsg();
				});
			}
		}
	}

	private void updateTextMsg()
	{
		try
		{
			// The Outline is looked up on every refresh, so one added by an earlier call is reused
			// rather than added again.
			Outline outline = base.transform.GetComponent<Outline>();
			if (button.interactable)
			{
				text.color = color_text_1;
				if (outline_1)
				{
					if (outline == null)
					{
						outline = base.gameObject.AddComponent<Outline>();
					}
					outline.effectColor = color_outline_1;
					// Both states use the same fixed distance of 0.7 on each axis; only the colour
					// differs.
					outline.effectDistance = new Vector2(0.7f, 0.7f);
					outline.enabled = true;
				}
				else if (outline != null)
				{
					// This branch is reached when the active state wants no outline but one was
					// added earlier.
					outline.enabled = false;
				}
			}
			else
			{
				text.color = color_text_2;
				if (outline_2)
				{
					if (outline == null)
					{
						outline = base.gameObject.AddComponent<Outline>();
					}
					outline.effectColor = color_outline_2;
					outline.effectDistance = new Vector2(0.7f, 0.7f);
					outline.enabled = true;
				}
				else if (outline != null)
				{
					outline.enabled = false;
				}
			}
		}
		catch (Exception ex)
		{
			// Logging instead of throwing keeps the click listeners working if button or Text is
			// unassigned.
			Debug.LogError("TextAssistant Error:" + ex.ToString());
		}
	}
}
