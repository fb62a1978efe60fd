using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardManager : MonoBehaviour
{
	public static RewardManager instance;

	private void Awake()
	{
		// The last Awake wins: a second manager replaces the static reference.
		instance = this;
	}

	public void CreateReward(List<RewardData> datas)
	{
		CanvasName name = CanvasName.None;
		GameObject gameObject = null;
		// Only the crystal reward canvas is created, whatever the reward data holds.
		gameObject = (UnityEngine.Object.Instantiate(Resources.Load("UIWindows/CanvasCrystalReward")) as GameObject);
		name = CanvasName.CanvasCrystalReward;
		if (gameObject != null)
		{
			RewardAnimation component = gameObject.GetComponent<RewardAnimation>();
			if (component != null)
			{
				component.name = name;
				component.SetData(datas);
			}
		}
	}
}
