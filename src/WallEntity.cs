/*
 * Holds one wall's settings read from XML: level, faction, altitudes, archer position, prefab name
 * and transform. Load fills a new instance attribute by attribute, and any parse exception
 * propagates out of it.
 */
using System;
using UnityEngine;

public class WallEntity
{
	public int level;

	public Faction faction;

	public float wallAltitude;

	public float cameraAltitude;

	public Vector3 wallArchersPos;

	public string wallLevel;

	public string prefab;

	public Vector3 position;

	public Vector3 rotation;

	public float scale;

	public static WallEntity Load(XMLNode node)
	{
		WallEntity wallEntity = new WallEntity();
		wallEntity.level = Convert.ToInt32(node.GetValue("@level"));
		// The integer is cast to Faction as is, without checking that it names a defined member.
		wallEntity.faction = (Faction)Convert.ToInt32(node.GetValue("@faction"));
		// Invariant culture makes "2.5" parse the same under any system locale.
		wallEntity.wallAltitude = (float)Convert.ToDouble(node.GetValue("@wallAltitude"), System.Globalization.CultureInfo.InvariantCulture);
		wallEntity.cameraAltitude = (float)Convert.ToDouble(node.GetValue("@cameraAltitude"), System.Globalization.CultureInfo.InvariantCulture);
		// Expects "x,y,z", so "1,2.5,0" gives (1, 2.5, 0); fewer than three parts throws, and
		// extra parts are ignored.
		string[] wallArchersPosParts = node.GetValue("@wallArchersPos").Split(new char[]
		{
			','
		});
		wallEntity.wallArchersPos = new Vector3(GameUtils.ToFloat(wallArchersPosParts[0]), GameUtils.ToFloat(wallArchersPosParts[1]), GameUtils.ToFloat(wallArchersPosParts[2]));
		wallEntity.wallLevel = node.GetValue("@wallLevel");
		wallEntity.prefab = node.GetValue("@prefab");
		string[] positionParts = node.GetValue("@position").Split(new char[]
		{
			','
		});
		wallEntity.position = new Vector3(GameUtils.ToFloat(positionParts[0]), GameUtils.ToFloat(positionParts[1]), GameUtils.ToFloat(positionParts[2]));
		string[] rotationParts = node.GetValue("@rotation").Split(new char[]
		{
			','
		});
		// Each rotation part goes through Convert.ToInt64, so it must be a whole number like "90";
		// "90.5" throws FormatException.
		wallEntity.rotation = new Vector3(Convert.ToInt64(rotationParts[0]), Convert.ToInt64(rotationParts[1]), Convert.ToInt64(rotationParts[2]));
		wallEntity.scale = (float)Convert.ToDouble(node.GetValue("@scale"), System.Globalization.CultureInfo.InvariantCulture);
		return wallEntity;
	}
}
