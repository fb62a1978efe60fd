/*
 * Builds and registers the tavern window and the archer challenge's prefabs: pause and lose
 * screens, hit particles, the arrow, and soldier, mounted, siege and dummy enemies. Enemy lays out
 * the shared body: a root collider on the IgnoreRaycast layer, hit-zone children made by Part,
 * animators, a health bar and a hidden broken shield. Siege and Dummy call Enemy first and then
 * adjust the result, adding critical points or removing the barrier receiver. The arrow is not
 * registered by path; it is kept in challengeArrow.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tavern window and the archer challenge's prefabs: enemies, dummies, arrow, particles, pause and
/// lose screens.
/// </summary>
public static partial class GamePrefabs
{
    /// <summary>The arrow the archer fires (an inspector reference, not loaded by path).</summary>
    public static GameObject challengeArrow;

    public static void RegisterTavern()
    {
        // The tavern window is registered under the path that TavernUIIcon names.
        EngineHost.RegisterPrefab(TavernUIIcon.TAVERN_WINDOW_PATH, TavernWindow());
        EngineHost.RegisterPrefab("UIWindows/ProgressBarSeparator", EngineHost.CreatePrefab("ProgressBarSeparator", go => go.AddComponent<Image>()));
        EngineHost.RegisterPrefab("UIWindows/CanvasCrystalIAP", EngineHost.CreatePrefab("CanvasCrystalIAP", go =>
        {
            GameObject crystal = new GameObject("Crystal", typeof(Image));
            crystal.transform.SetParent(go.transform);
            go.AddComponent<AnimationCrystalIAP>().transformCrystal = (RectTransform)crystal.transform;
        }));
        // The pause and lose paths are built from CanvasName values, so they follow those
        // constants.
        EngineHost.RegisterPrefab("UIWindows/" + CanvasName.CanvasChallengePause, Prefab<ChallengeUIPause>("CanvasChallengePause"));
        EngineHost.RegisterPrefab("UIWindows/" + CanvasName.CanvasChallengeLose, Prefab<ChallengeLose>("CanvasChallengeLose"));
        EngineHost.RegisterPrefab(ChallengeArrowBehaviour.particleHitHeadPath, Particle("HeadHitParticle"));
        EngineHost.RegisterPrefab(ChallengeArrowBehaviour.particleHitShieldPath, Particle("ShieldHitParticle"));

        // The arrow prefab is held in the static challengeArrow field rather than a Resources
        // path. That field stays null until RegisterTavern has run.
        challengeArrow = EngineHost.CreatePrefab("ChallengeArrow", go =>
        {
            ChallengeArrowBehaviour arrow = go.AddComponent<ChallengeArrowBehaviour>();
            // A thin box, 0.6 long along X and 0.05 across, shaped like an arrow's shaft.
            go.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.05f, 0.05f);
            go.AddComponent<Rigidbody>();
            arrow.trailLineRenderer = go.AddComponent<LineRenderer>();
            // The mask covers every layer except IgnoreRaycast. Enemy roots are put on that layer,
            // so arrows pass through their body-sized root box and hit only the part colliders,
            // which stay on the default layer 0.
            arrow.hitLayerMask = ~(1 << GameScenes.IgnoreRaycastLayer);
            arrow.timeToDestroy = 3f;
            arrow.sfxArrowFire = Sounds("ArrowFire");
            arrow.sfxHitWood = Sounds("HitWood");
            arrow.sfxHitFlesh = Sounds("HitFlesh");
            arrow.sfxHitSomething = Sounds("HitSomething");
        });

        // The soldier and mounted bases differ only in the extra Horse animator that Enemy adds
        // when mounted is true.
        EngineHost.RegisterPrefab("Challenge/ChallengeEnemySoldierBase", EngineHost.CreatePrefab("ChallengeEnemySoldierBase", go => Enemy(go, false)));
        EngineHost.RegisterPrefab("Challenge/ChallengeEnemyMountedBase", EngineHost.CreatePrefab("ChallengeEnemyMountedBase", go => Enemy(go, true)));
        string[] factionFolders = { "Italian", "Gaul", "Iberian", "Carthaginian" };
        // The folder index is the enum value minus one, so the loop relies on Italian to
        // Carthaginian being four consecutive values starting at 1. The path key uses the number,
        // as in ChallengeEnemySiege1, while the prefab name uses the enum name.
        for (Faction faction = Faction.Italian; faction <= Faction.Carthaginian; faction++)
        {
            // dataPath is declared inside the loop body, so each iteration's lambda captures its
            // own faction's path.
            string dataPath = "Challenge/SoldierData/" + factionFolders[(int)faction - 1] + "/Basic/Siege";
            EngineHost.RegisterPrefab("Challenge/ChallengeEnemySiege" + (int)faction, EngineHost.CreatePrefab("ChallengeEnemySiege" + faction, go => Siege(go, dataPath)));
        }
        // The simple dummy gets shield health 0 and the shield dummy gets 1; Dummy uses that value
        // to decide whether the shield collider is among the spawn's colliders.
        EngineHost.RegisterPrefab("Challenge/ChallengeEnemyTargetDummySimple", EngineHost.CreatePrefab("ChallengeEnemyTargetDummySimple", go => Dummy(go, 0)));
        EngineHost.RegisterPrefab("Challenge/ChallengeEnemyTargetDummyShield", EngineHost.CreatePrefab("ChallengeEnemyTargetDummyShield", go => Dummy(go, 1)));
    }

    /// <summary>A sound pool with one blank clip.</summary>
    public static SoundPool Sounds(string name)
    {
        // A fresh SoundPool on every call, so no two prefabs share a pool.
        SoundPool pool = ScriptableObject.CreateInstance<SoundPool>();
        pool.name = name;
        pool.sounds = new[] { new AudioClip() };
        return pool;
    }

    static GameObject TavernWindow()
    {
        return EngineHost.CreatePrefab("CanvasTavern", go =>
        {
            TavernUIController window = go.AddComponent<TavernUIController>();
            // Every daily slot gets glows and a challenge slot, but the reward objects, chest
            // images and gem texts number one fewer. With 7 dailies, for example, there are 7
            // glows and 6 rewards.
            int days = ConfigPrefsController.maxAmountOfDailies;
            window.rewardGlow = Objects(go, "RewardGlow", days);
            window.rewardGlowSilver = Objects(go, "RewardGlowSilver", days);
            window.rewardGlowGold = Objects(go, "RewardGlowGold", days);
            window.rewardObject = Objects(go, "Reward", days - 1);
            window.currentChallengeGlow = Objects(go, "CurrentChallengeGlow", days);
            window.challengeSlotsFill = Widgets<Image>(go, "ChallengeSlot", days);
            window.rewardChestsImage = Widgets<Image>(go, "RewardChest", days - 1);
            window.gemRewardText = Widgets<Text>(go, "GemReward", days - 1);
            // Blanks runs after the arrays are set and before the progress bar is sized. An unset
            // weeklyProgressBarFill therefore already has a child created with a RectTransform, so
            // the cast succeeds.
            Blanks(window);
            ((RectTransform)window.weeklyProgressBarFill.transform).sizeDelta = new Vector2(420, 30);
        });
    }

    /// <summary>A siege engine: it takes all the lives at the barrier, and critical points take its health.</summary>
    static void Siege(GameObject go, string dataPath)
    {
        // Enemy must run first, because it adds the ChallengeBarrierReceiver that the next line
        // configures.
        ChallengeEnemyBehaviour enemy = Enemy(go, false);
        go.GetComponent<ChallengeBarrierReceiver>().removeAllLives = true;
        ChallengeSiegeCriticalSetup critical = go.AddComponent<ChallengeSiegeCriticalSetup>();
        critical.enemyData = Resources.Load<ChallengeEnemyData>(dataPath);
        // Three critical points at x -0.45 and heights 0.6, 1.1 and 1.6 (0.6 plus 0.5 per index).
        // Each is a capsule of radius 0.15 along Z (direction 2), tagged ArrowReceiver, whose
        // receiver points back at the enemy.
        critical.criticalPoints = new GameObject[3];
        for (int i = 0; i < critical.criticalPoints.Length; i++)
        {
            GameObject point = new GameObject("CriticalPoint" + i, typeof(MeshRenderer)) { tag = "ArrowReceiver" };
            point.transform.SetParent(go.transform);
            point.transform.localPosition = new Vector3(-0.45f, 0.6f + 0.5f * i, 0);
            CapsuleCollider capsule = point.AddComponent<CapsuleCollider>();
            capsule.radius = 0.15f;
            capsule.direction = 2;
            ChallengeArrowReciever reciever = point.AddComponent<ChallengeArrowReciever>();
            reciever.challengeEnemyBehaviour = enemy;
            reciever.bodyPart = ChallengeEnemyPart.CriticalHitpoint;
            critical.criticalPoints[i] = point;
        }
    }

    /// <summary>
    /// This overload takes a GameObject parent and is the one TavernWindow uses; the Component
    /// overload in the store file builds the same names through Child.
    /// </summary>
    static GameObject[] Objects(GameObject parent, string name, int count)
    {
        var objects = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            objects[i] = new GameObject(name + i, typeof(RectTransform));
            objects[i].transform.SetParent(parent.transform);
        }
        return objects;
    }

    /// <summary>
    /// Like Objects, but each child also gets a T, returned in index order.
    /// </summary>
    static T[] Widgets<T>(GameObject parent, string name, int count) where T : Component
    {
        var widgets = new T[count];
        for (int i = 0; i < count; i++)
        {
            GameObject widget = new GameObject(name + i, typeof(RectTransform));
            widget.transform.SetParent(parent.transform);
            widgets[i] = widget.AddComponent<T>();
        }
        return widgets;
    }

    static ChallengeEnemyBehaviour Enemy(GameObject go, bool mounted)
    {
        // The root goes on the IgnoreRaycast layer so the arrow's mask skips this root box.
        go.layer = GameScenes.IgnoreRaycastLayer;
        BoxCollider root = go.AddComponent<BoxCollider>();
        root.center = new Vector3(0, 1, 0);
        // The root box spans heights 0 to 2, the same range the three part colliders split between
        // them.
        root.size = new Vector3(0.8f, 2, 0.8f);
        go.AddComponent<AudioSource>();
        go.AddComponent<ChallengeBarrierReceiver>();
        ChallengeEnemyBehaviour enemy = go.AddComponent<ChallengeEnemyBehaviour>();
        enemy.normalStopTime = 0.3f;
        enemy.longStopTime = 0.8f;
        enemy.sfxDeath = Sounds("Death");
        enemy.animator = new GameObject("Soldier", typeof(Animator)).GetComponent<Animator>();
        enemy.animator.transform.SetParent(go.transform);
        if (mounted)
        {
            enemy.horseAnimator = new GameObject("Horse", typeof(Animator)).GetComponent<Animator>();
            enemy.horseAnimator.transform.SetParent(go.transform);
        }
        enemy.healthBar = new GameObject("HealthBar");
        enemy.healthBar.transform.SetParent(go.transform);
        // The parts tile the height without gaps: legs 0 to 0.6 at half damage, body 0.6 to 1.5 at
        // normal damage, head 1.5 to 2.0 at double damage. All are 2 deep along Z, and Dummy
        // relies on this three-entry order.
        enemy.bodyColliders = new Collider[]
        {
            Part(go, enemy, "Head", ChallengeEnemyPart.Head, new Vector3(0, 1.75f, 0), new Vector3(0.5f, 0.5f, 2f), 2f),
            Part(go, enemy, "Body", ChallengeEnemyPart.Body, new Vector3(0, 1.05f, 0), new Vector3(0.8f, 0.9f, 2f), 1f),
            Part(go, enemy, "Legs", ChallengeEnemyPart.Legs, new Vector3(0, 0.3f, 0), new Vector3(0.8f, 0.6f, 2f), 0.5f)
        };
        // The shield sits left of the body, spanning x -0.65 to -0.45 and heights 0.2 to 1.8,
        // outside the body's -0.4 to 0.4.
        enemy.shieldCollider = Part(go, enemy, "Shield", ChallengeEnemyPart.Shield, new Vector3(-0.55f, 1f, 0), new Vector3(0.2f, 1.6f, 2f), 1f);
        GameObject brokenShield = new GameObject("BrokenShield", typeof(Animator));
        brokenShield.transform.SetParent(go.transform);
        // The broken shield starts inactive; only its Animator is kept on the behaviour.
        brokenShield.SetActive(false);
        enemy.shieldAnimator = brokenShield.GetComponent<Animator>();
        return enemy;
    }

    static Collider Part(GameObject enemyObject, ChallengeEnemyBehaviour enemy, string name, ChallengeEnemyPart part, Vector3 center, Vector3 size, float multiplier)
    {
        // Every part is tagged ArrowReceiver and stays on layer 0, so the arrow's mask can hit it.
        // Its receiver points back at the enemy with the given damage multiplier.
        GameObject go = new GameObject(name) { tag = "ArrowReceiver" };
        go.transform.SetParent(enemyObject.transform);
        BoxCollider collider = go.AddComponent<BoxCollider>();
        collider.center = center;
        collider.size = size;
        ChallengeArrowReciever reciever = go.AddComponent<ChallengeArrowReciever>();
        reciever.challengeEnemyBehaviour = enemy;
        reciever.bodyPart = part;
        reciever.hitDamageMultiplier = multiplier;
        reciever.arrowCanStuck = true;
        return collider;
    }

    /// <summary>A target dummy of the tutorial: it does not move and fades in before it can be hit.</summary>
    static void Dummy(GameObject go, float shieldHealth)
    {
        ChallengeEnemyBehaviour enemy = Enemy(go, false);
        // DestroyImmediate removes the barrier receiver at once, while the prefab is being built,
        // so the dummy is built without one.
        Object.DestroyImmediate(go.GetComponent<ChallengeBarrierReceiver>());
        // A new data asset per dummy: speed 0, the given shield health, and a shield size matching
        // the 0.2 by 1.6 shield collider.
        ChallengeEnemyData data = ScriptableObject.CreateInstance<ChallengeEnemyData>();
        data.speed = 0;
        data.shieldMaxHealth = shieldHealth;
        data.shieldSize = new Vector2(0.2f, 1.6f);
        enemy.enemyData = data;
        ChallengeTargetDummySpawn spawn = go.AddComponent<ChallengeTargetDummySpawn>();
        spawn.sprite = new GameObject("Sprite", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        spawn.sprite.transform.SetParent(go.transform);
        // With a shield, the spawn gets four colliders: the three body parts plus the shield.
        // Without one, it reuses the enemy's own bodyColliders array.
        spawn.colliders = shieldHealth > 0 ? new[] { enemy.bodyColliders[0], enemy.bodyColliders[1], enemy.bodyColliders[2], enemy.shieldCollider } : enemy.bodyColliders;
    }
}
