/*
 * Spawns the crystal-reward canvas prefab from Resources and hands it the reward list; the static
 * instance exposes the last-awakened RewardManager to other code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardManager : MonoBehaviour
{
	public static RewardManager instance;

	private void Awake()
	{
		instance = this;
	}

	public void CreateReward(List<RewardData> datas)
	{
		CanvasName canvasName = CanvasName.None;
		GameObject rewardCanvas = null;
		rewardCanvas = (UnityEngine.Object.Instantiate(Resources.Load("UIWindows/CanvasCrystalReward")) as GameObject);
		canvasName = CanvasName.CanvasCrystalReward;
		if (rewardCanvas != null)
		{
			RewardAnimation rewardAnimation = rewardCanvas.GetComponent<RewardAnimation>();
			if (rewardAnimation != null)
			{
				// If the prefab lacks a RewardAnimation, the canvas is still spawned but never
				// receives the data.
				rewardAnimation.name = canvasName;
				rewardAnimation.SetData(datas);
			}
		}
	}
}
