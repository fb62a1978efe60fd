/*
 * Publishes itself through a static instance on Awake, and can rebuild, starting from an empty
 * list each time, a list of the CityIcon components found on it and its children, skipping the
 * Human faction.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapAssistants : MonoBehaviour
{
	/// <summary>
	/// Set by every Awake, so the most recently awoken MapAssistants replaces any earlier one.
	/// </summary>
	public static MapAssistants instance;

	public Sprite spriteFlagAttack;

	private List<CityIcon> lstCitysIcon = new List<CityIcon>();

	private void Awake()
	{
		instance = this;
	}

	private void initTransformCitys()
	{
		lstCitysIcon.Clear();
		CityIcon[] cityIcons = GetComponentsInChildren<CityIcon>();
		if (cityIcons != null && cityIcons.Length > 0)
		{
			for (int i = 0; i < cityIcons.Length; i++)
			{
				// Markers of the player's own cities (Human) are never collected.
				if (cityIcons[i].cityFaction != Faction.Human)
				{
					lstCitysIcon.Add(cityIcons[i]);
				}
			}
		}
	}
}
