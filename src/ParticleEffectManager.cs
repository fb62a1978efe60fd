/*
 * Loads particle effect definitions from an XML text asset on Start, pairs each with a prefab from
 * Resources, and hands out pooled effect instances. Three dictionaries keyed by effect id hold the
 * state: definitions, prefabs, and the controllers created so far. GetEffect reuses an inactive
 * pooled controller of the requested type or makes a new one through CreateEffect, and
 * AddWorldEffect and AddParentEffect then place, rotate, time and play it. AddEffect skips the
 * pool and instantiates a bare prefab on every call. Callers that reach Instance before Awake get
 * null, and requests made before Start find no definitions.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleEffectManager : MonoBehaviour
{
    public static ParticleEffectManager Instance;
    public TextAsset Asset_ParticleEffect;
    /// <summary>
    /// ParticleEffectType values are cast to int to look up this dictionary, so each enum value has
    /// to equal the id in the XML.
    /// </summary>
    private Dictionary<int, ParticleEffectEntity> particleEffectPool = new Dictionary<int, ParticleEffectEntity>();
    private Dictionary<int, GameObject> particleEffectObjPool = new Dictionary<int, GameObject>();
    /// <summary>
    /// Every controller CreateEffect has made, grouped by id; an inactive GameObject marks one as
    /// free for reuse. Single entries are never removed, and only ClearEffectPool empties it.
    /// </summary>
    private Dictionary<int, List<ParticleEffectEntityController>> effectPool = new Dictionary<int, List<ParticleEffectEntityController>>();
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        readXml();
    }
    private void readXml()
    {
        XMLParser xmlParser = new XMLParser();
        XMLNodeList nodeList = xmlParser.Parse(Asset_ParticleEffect.text).GetNodeList("ParticleEffects>0>ParticleEffect");
        for (int i = 0; i < nodeList.Count; i++)
        {
            ParticleEffectEntity particleEffectEntity = ParticleEffectEntity.Load(nodeList[i] as XMLNode);
            // When an id repeats, the first definition wins and later duplicates are skipped along
            // with their prefab load.
            if (particleEffectPool.ContainsKey(particleEffectEntity.id))
            {
                continue;
            }
            particleEffectPool[particleEffectEntity.id] = particleEffectEntity;
            // A prefab missing from Resources leaves the entity defined but with no prefab entry:
            // CreateEffect then returns null, while AddEffect indexes that dictionary directly and
            // throws KeyNotFoundException for such an id.
            GameObject prefab = Resources.Load("particles/new/" + particleEffectEntity.prefab) as GameObject;
            if (prefab != null && !particleEffectObjPool.ContainsKey(particleEffectEntity.id))
            {
                particleEffectObjPool[particleEffectEntity.id] = prefab;
            }
        }
    }

    public void ClearEffectPool()
    {
        // Only the controller lists are dropped; the instantiated GameObjects stay in the scene,
        // and later requests create fresh instances.
        effectPool.Clear();
    }

    public ParticleEffectEntity GetParticleEffectEntityById(int id)
    {
        if (particleEffectPool.ContainsKey(id))
        {
            return particleEffectPool[id];
        }
        return null;
    }

    public ParticleEffectEntity GetParticleEffectByType(ParticleEffectType type)
    {
        return GetParticleEffectEntityById((int)type);
    }
    public ParticleEffectEntityController CreateEffect(ParticleEffectEntity entity)
    {
        // An entity with no loaded prefab yields null, which GetEffect passes on to its callers.
        GameObject prefab = particleEffectObjPool.ContainsKey(entity.id) ? particleEffectObjPool[entity.id] : null;
        ParticleEffectEntityController controller = null;
        if (prefab != null)
        {
            // Each fresh instance gets its controller component and is registered in effectPool,
            // so GetEffect can reuse it once it has been deactivated.
            controller = Object.Instantiate(prefab).AddComponent<ParticleEffectEntityController>();
            controller.Init(entity);
            if (!effectPool.ContainsKey(entity.id))
            {
                effectPool.Add(entity.id, new List<ParticleEffectEntityController>());
            }
            effectPool[entity.id].Add(controller);
        }
        return controller;
    }

    public ParticleEffectEntityController AddWorldEffect(ParticleEffectType type, Vector3 pos, Quaternion quaternion, float scale, float liveTime = 0f)
    {
        ParticleEffectEntityController effect = GetEffect(type);
        if (effect == null)
        {
            return null;
        }
        // A pooled instance may still follow the parent it had as a parent effect.
        effect.SetParent(null, pos);
        effect.transform.position = pos;
        effect.SetRotate(quaternion);
        effect.SetLiveTime(liveTime);
        effect.Play(scale);
        return effect;
    }

    public ParticleEffectEntityController AddParentEffect(ParticleEffectType type, GameObject parent, Vector3 pos, Quaternion quaternion_rotate, float scale, float liveTime = 0f)
    {
        // A null parent falls back to the world-space path with the same arguments.
        if (parent == null)
        {
            return AddWorldEffect(type, pos, quaternion_rotate, scale, liveTime);
        }
        ParticleEffectEntityController effect = GetEffect(type);
        if (effect == null)
        {
            return null;
        }
        effect.SetParent(parent, pos);
        effect.SetRotate(quaternion_rotate);
        effect.SetLiveTime(liveTime);
        effect.Play(scale);
        return effect;
    }

    public GameObject AddEffect(ParticleEffectType type, GameObject parent, Vector3 pos, Vector3 rotation, float scale = 1f)
    {
        // The instance is neither pooled nor given a controller, so each call creates a new object
        // that the caller owns.
        GameObject effectObj = Object.Instantiate(particleEffectObjPool[(int)type]);
        if (parent != null)
        {
            effectObj.transform.parent = parent.transform;
        }
        // Position and rotation are local, so they are relative to the parent when there is one
        // and act as world values when there is not.
        effectObj.transform.localPosition = pos;
        effectObj.transform.localRotation = Quaternion.Euler(rotation);
        effectObj.transform.localScale = new Vector3(scale, scale, scale);
        effectObj.SetActive(true);
        return effectObj;
    }

    public ParticleEffectEntityController GetEffect(ParticleEffectType type)
    {
        ParticleEffectEntityController controller = null;
        if (effectPool.ContainsKey((int)type))
        {
            List<ParticleEffectEntityController> pooledControllers = effectPool[(int)type];
            // The scan takes the first inactive controller, since active ones are in use; with
            // three pooled and only the second inactive, the second is reused.
            for (int i = 0; i < pooledControllers.Count; i++)
            {
                if (!pooledControllers[i].gameObject.activeSelf)
                {
                    controller = pooledControllers[i];
                    break;
                }
            }
        }
        if (controller == null)
        {
            ParticleEffectEntity effectEntity = GetParticleEffectByType(type);
            if (effectEntity != null)
            {
                controller = CreateEffect(effectEntity);
            }
        }
        return controller;
    }

    /// <summary>
    /// Returns the pool's own list rather than a copy, so changes made by the caller change the
    /// pool; returns null when nothing has been created for that type yet.
    /// </summary>
    public List<ParticleEffectEntityController> GetEffectEntityCtrlsByType(ParticleEffectType type)
    {
        if (effectPool.ContainsKey((int)type))
        {
            return effectPool[(int)type];
        }
        return null;
    }
}
