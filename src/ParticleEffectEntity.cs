/*
 * Holds one particle effect record built from an XML node's id, name and prefab attributes, with
 * id parsed through Convert.ToInt32.
 */
using System;
using UnityEngine;

public class ParticleEffectEntity
{
    public int id;
    public string name;
    public string prefab;

    public static ParticleEffectEntity Load(XMLNode node)
    {
        return new ParticleEffectEntity
        {
            id = Convert.ToInt32(node.GetValue("@id")),
            name = node.GetValue("@name"),
            prefab = node.GetValue("@prefab")
        };
    }
}
