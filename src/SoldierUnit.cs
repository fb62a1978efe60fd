/*
 * Holds one soldier unit definition read from an XML element's attributes, used by the
 * configuration loader's filtered lookups. Load converts the integer fields directly and reads
 * scale with the invariant culture. It treats isHero as true only for the exact text "1", and
 * fills up to three health bar positions from the healthBarPos attribute.
 */
using System;
using UnityEngine;

public class SoldierUnit
{
    public System.Int32 level;

    public string name;
    public System.Int32 faction;
    public System.Int32 cohortType;
    public System.Int32 subType;
    public bool isHero;
    public string prefab;
    public float scale;

    public Vector3 healthBarPos;
    public Vector3 healthBarPos_left;// Hero - for healthbar
    public Vector3 healthBarPos_right;

    public static SoldierUnit Load(XMLNode node)
    {
        SoldierUnit ret = new SoldierUnit();

        ret.level = System.Convert.ToInt32(node.GetValue("@level"));
        ret.name = node.GetValue("@name");
        ret.faction = System.Convert.ToInt32(node.GetValue("@faction"));
        ret.cohortType = System.Convert.ToInt32(node.GetValue("@cohortType"));
        ret.subType = System.Convert.ToInt32(node.GetValue("@subType"));
        ret.isHero = node.GetValue("@isHero") == "1" ? true : false;
        ret.prefab = node.GetValue("@prefab");
        ret.scale = (float)System.Convert.ToDouble(node.GetValue("@scale"), System.Globalization.CultureInfo.InvariantCulture);

        // Comma-separated x,y,z, so "0,1.5,0" gives (0, 1.5, 0).
        string[] posHpBar = node.GetValue("@healthBarPos").Split(',');
        ret.healthBarPos = new Vector3(
                                        GameUtils.ToFloat(posHpBar[0]),
                                        GameUtils.ToFloat(posHpBar[1]),
                                        GameUtils.ToFloat(posHpBar[2])
        );

        // Hero - for healthbar
        string[] posHpBarLeft = node.GetValue("@healthBarPos").Split('|');
        // A hero value may hold two triples separated by '|', so "-1,2,0|1,2,0" gives left
        // (-1,2,0) and right (1,2,0). With no '|', left is set from the single triple and right
        // stays at zero.
        if (posHpBarLeft != null && posHpBarLeft.Length >= 1)
        {
            string[] posHpBarLeftStr = posHpBarLeft[0].Split(',');

            ret.healthBarPos_left = new Vector3(
                                            GameUtils.ToFloat(posHpBarLeftStr[0]),
                                            GameUtils.ToFloat(posHpBarLeftStr[1]),
                                            GameUtils.ToFloat(posHpBarLeftStr[2])
            );

            if (posHpBarLeft.Length == 2)
            {
                string[] posHpBarRightStr = posHpBarLeft[1].Split(',');
                ret.healthBarPos_right = new Vector3(
                                            GameUtils.ToFloat(posHpBarRightStr[0]),
                                            GameUtils.ToFloat(posHpBarRightStr[1]),
                                            GameUtils.ToFloat(posHpBarRightStr[2])
                );
            }
        }

        return ret;
    }
}
