/*
 * Keeps the player's card state in one place: random card draws, the browsable card list, the
 * equip slots and the ten static power multipliers. It works directly on the shared arrays and
 * lists held by PlayerPrefsController: the owned inventory (cardEffectArray and cardGradeArray,
 * kept index-aligned) and the equip slots (cardEffectActivated and cardGradeActivated). Awake
 * empties every slot, rebuilds the visible list and registers the instance with StationInjector.
 * Start then fetches the analytics engine, which DeleteActiveCards needs before it can consume
 * equipped cards. SetActivatedPowers turns the equipped slots into multipliers. DeleteActiveCards
 * removes the equipped cards from the inventory and saves it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardsController : MonoBehaviour
{
    /// <summary>
    /// Static, so one set of multipliers is shared by all code in the running game. 1 is the
    /// neutral value, and SetActivatedPowers adds card bonuses on top of it.
    /// </summary>
    public static float Power_Attack_DamageHero = 1;
    public static float Power_Attack_DamageMelee = 1;
    public static float Power_Attack_DamageJavaline = 1;
    public static float Power_Attack_DamageSpear = 1;
    public static float Power_Attack_DamageCavalry = 1;

    public static float Power_Defence_DamageArcher = 1;
    public static float Power_Defence_DamageTower = 1;
    public static float Power_Defence_DamageCatapult = 1;

    public static float Power_Defence_SkillCooldown = 1;
    public static float Power_Defence_WallLife = 1;

    /// <summary>
    /// Rebuilt from scratch by UpdateCards. It holds the owned cards that are not equipped.
    /// </summary>
    private List<CardBase> cardsArray = new List<CardBase>();

    /// <summary>
    /// Returns the live list itself, not a copy, so callers see each rebuild and share the same
    /// instance.
    /// </summary>
    public List<CardBase> CardsArray { get => cardsArray; }

    /// <summary>
    /// The pool of effects that both random draws pick from, with equal weight per entry. It must
    /// not be empty: Random.Range(0, 0) returns 0, and list[0] would then throw.
    /// </summary>
    public List<CardEffect> list = new List<CardEffect>();

    StationEngineFirebase stationEngineFirebase;

    private void Awake()
    {
        // Every multiplier goes back to 1 first, so values left from an earlier session or scene
        // do not carry over.
        ResetActivatedPowers();

        // Puts every slot into the empty state (None with Bronze). ClearSelectedCards uses the
        // same state.
        for (int i = 0; i < PlayerPrefsController.cardEffectActivated.Length; i++)
        {
            ActivateCard(CardEffect.None, CardGrade.Bronze, i);
        }


        // Runs after the slots are emptied, so no inventory card is held back as equipped and all
        // owned cards are listed.
        UpdateCards();

        // Registers this instance so other components can fetch it with InjectInstance.
        // CardsMixAnimation does this in Initialize.
        StationInjector.the.SetObject<CardsController>(this);
    }
    // Start is called before the first frame update
    void Start()
    {
        // Fetched in Start rather than Awake. DeleteActiveCards dereferences this field, so
        // calling it before Start has run fails when an equipped card matches.
        stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
    }

    /// <summary>
    /// Maps the chest grade to a card grade, then picks a uniform random effect from list. The
    /// final cast relies on ChestGrade and CardGrade sharing integer values. Tin gives Iron 70% of
    /// the time and Tin 30%. Silver always gives Bronze. Gold gives Silver 90% of the time and Gold
    /// 10%.
    /// </summary>
    public CardBase DrawCard(ChestGrade chestGrade)
    {
        if (chestGrade==ChestGrade.Tin)
        {
            // The integer overload of Random.Range excludes its maximum, so it returns 0 to 99.
            // Values 0 to 69 (70 of the 100) become Iron.
            if (UnityEngine.Random.Range(0, 100) < 70)
            {
                chestGrade = ChestGrade.Iron;
            }
            else
            {
                chestGrade = ChestGrade.Tin;
            }   
        }
        else if (chestGrade == ChestGrade.Silver)
        {
            chestGrade = ChestGrade.Bronze;
        }
        else if (chestGrade == ChestGrade.Gold)
        {
            // Values 0 to 89 (90 of the 100) become Silver, and the remaining 10 keep Gold.
            if (UnityEngine.Random.Range(0, 100) < 90)
            {
                chestGrade = ChestGrade.Silver;
            }
            else
            {
                chestGrade = ChestGrade.Gold;
            }
        }
        else
        {
            // For any other chest grade an error is logged, but execution continues and chestGrade
            // is cast unchanged.
            Debug.LogError("不对");
        }


        return new CardBase(list[UnityEngine.Random.Range(0, list.Count)],(CardGrade)chestGrade);
    }

    /// <summary>
    /// Rolls a reward card with a uniform effect from list and a weighted grade.
    /// </summary>
    public CardBase UpdateTheAward()
    {
        CardEffect cardEffect = list[UnityEngine.Random.Range(0, list.Count)];

        // The integer overload yields a whole number from 0 to 99, stored as a float. The buckets
        // below split it into Iron 50%, Tin 30%, Bronze 19% (80 to 98) and Silver 1% (99 only).
        // Because 100 is never returned, the None default is never kept.
        float random = UnityEngine.Random.Range(0, 100);
        CardGrade cardGrade = CardGrade.None;

        if (random >= 0 && random < 50)
        {
            cardGrade = CardGrade.Iron;
        }
        else if (random >= 50 && random < 80)
        {
            cardGrade = CardGrade.Tin;
        }
        else if (random >= 80 && random < 99)
        {
            cardGrade = CardGrade.Bronze;
        }
        else if (random >= 99 && random < 100)
        {
            cardGrade = CardGrade.Silver;
        }

        return new CardBase(cardEffect, cardGrade);
    }

    /// <summary>
    /// Builds the card from the given values with no randomness and no check of the inputs.
    /// </summary>
    public CardBase DrawCard(CardEffect cardEffect, CardGrade cardGrade)
    {
        return new CardBase(cardEffect, cardGrade);
    }

    /// <summary>
    /// Both arguments are ignored. Every effect and grade loads the same prefab path, and the
    /// prefab's CardUI.Initialize call then sets what the card shows.
    /// </summary>
    public string GetCardPath(CardEffect cardEffect, CardGrade cardGrade)
    {
        return "UIWindows/Card_Default";
    }

    /// <summary>
    /// Funcion que crea cartas para mostrar al usuario
    /// </summary>
    public void UpdateCards()
    {
        // Rebuilds the list in full on each call, so it always mirrors the current inventory and
        // slots.
        if (cardsArray.Count > 0)
        {
            cardsArray.Clear();
        }

        // One flag per equip slot. This marks slots that have already hidden an inventory card, so
        // each equipped card hides exactly one owned copy. The loop reads slots 0 to 2 only, so
        // cardEffectActivated needs at least three entries.
        bool[] isEquipped = new bool[3]; //cartas equipadas?

        for (int i = 0; i < PlayerPrefsController.cardEffectArray.Count; i++)
        {
            bool shown = true;
            // Example: the inventory is [A/Bronze, A/Bronze, B/Iron] and slot 0 holds A/Bronze.
            // The first A hides itself and sets flag 0. The second A finds flag 0 already set, so
            // it stays shown. The result is [A/Bronze, B/Iron].
            for (int j = 0; j < isEquipped.Length; j++)
            {
                // A match needs both effect and grade to be equal. A slot whose flag is already
                // set is skipped, so duplicates are counted correctly.
                if (isEquipped[j] == false&&PlayerPrefsController.cardEffectActivated[j] == PlayerPrefsController.cardEffectArray[i] && PlayerPrefsController.cardGradeActivated[j] == PlayerPrefsController.cardGradeArray[i])
                {
                    isEquipped[j] = true;
                    shown = false;
                    break;
                }
            }

           
            if (shown)
            {
                cardsArray.Add(new CardBase(PlayerPrefsController.cardEffectArray[i], PlayerPrefsController.cardGradeArray[i]));
            }
        }
    }

    /// <summary>
    /// Writes the slot directly, with no check that the card is owned. An index outside the slot
    /// array throws IndexOutOfRangeException. Changes show up in the list only after UpdateCards is
    /// called, and in the multipliers only after SetActivatedPowers.
    /// </summary>
    public void ActivateCard(CardEffect cardEffect, CardGrade cardGrade, int slotIndex)
    {
        PlayerPrefsController.cardEffectActivated[slotIndex] = cardEffect;
        PlayerPrefsController.cardGradeActivated[slotIndex] = cardGrade;
    }

    /// <summary>
    /// Empties every slot using the same None/Bronze state as Awake. The multipliers and the
    /// visible list are left unchanged.
    /// </summary>
    public void ClearSelectedCards()
    {
        for (int i = 0; i < PlayerPrefsController.cardEffectActivated.Length; i++)
        {
            PlayerPrefsController.cardEffectActivated[i] = CardEffect.None;
            PlayerPrefsController.cardGradeActivated[i] = CardGrade.Bronze;
        }
    }

    /// <summary>
    /// Consumes equipped cards. For each non-empty slot it removes the first inventory entry with
    /// the same effect and grade. Two slots holding identical cards therefore remove two copies.
    /// The slots themselves are not cleared.
    /// </summary>
    public void DeleteActiveCards()
    {
        for (int i = 0; i < PlayerPrefsController.cardEffectActivated.Length; i++)
        {
            if (PlayerPrefsController.cardEffectActivated[i] != CardEffect.None)
            {
                // Each slot starts a fresh scan, so the indexes that shifted after an earlier
                // removal cause no harm.
                for (int j = 0; j < PlayerPrefsController.cardEffectArray.Count; j++)
                {
                    if (PlayerPrefsController.cardEffectArray[j] == PlayerPrefsController.cardEffectActivated[i] && PlayerPrefsController.cardGradeArray[j] == PlayerPrefsController.cardGradeActivated[i])
                    {
                        //Delete
                        stationEngineFirebase.SendCustomAnalitic("consumeCard", new string[] { "currentWave", "cardName" }, new string[] { PlayerPrefsController.playerWave.ToString(),
                        PlayerPrefsController.cardGradeArray[j].ToString()+PlayerPrefsController.cardEffectArray[j].ToString()});

                        // Both lists are removed at the same index to keep effect and grade
                        // paired. The break that follows stops the scan before any shifted index
                        // is read.
                        PlayerPrefsController.cardEffectArray.RemoveAt(j);
                        PlayerPrefsController.cardGradeArray.RemoveAt(j);

                        break;
                    }
                }
            }
        }

        // Saves once, after every slot has been processed, so all removals are stored together.
        PlayerPrefsController.SaveCards();
    }

    /// <summary>
    /// Recomputes every multiplier from the equipped slots. Resetting first means repeated calls do
    /// not pile up. Each equipped card adds its configured percentage divided by 100. Example: two
    /// slots with HeroesDamage cards worth 15 and 10 in their grade tables give 1 + 0.15 + 0.10 =
    /// 1.25.
    /// </summary>
    public void SetActivatedPowers()
    {
        ResetActivatedPowers();
        for (int i = 0; i < PlayerPrefsController.cardEffectActivated.Length; i++)
        {
            if (PlayerPrefsController.cardEffectActivated[i] != CardEffect.None)
            {
                // Any effect without a case below, and any grade outside these five, adds nothing.
                switch (PlayerPrefsController.cardEffectActivated[i])
                {
                    // The tables are indexed by the effect's enum value minus one, so the effect
                    // whose value is 1 reads entry 0. The grade chooses which of the five
                    // ConfigPrefsController tables is used.
                    case CardEffect.HeroesDamage:
                        switch (PlayerPrefsController.cardGradeActivated[i])
                        {
                            case CardGrade.Bronze:
                                Power_Attack_DamageHero += ConfigPrefsController.cardsEffectBronze[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Silver:
                                Power_Attack_DamageHero += ConfigPrefsController.cardsEffectSilver[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Gold:
                                Power_Attack_DamageHero += ConfigPrefsController.cardsEffectGold[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Iron:
                                Power_Attack_DamageHero += ConfigPrefsController.cardsEffectIron[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Tin:
                                Power_Attack_DamageHero += ConfigPrefsController.cardsEffectTin[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                        }
                        break;
                    case CardEffect.MeleeDamage:
                        switch (PlayerPrefsController.cardGradeActivated[i])
                        {
                            case CardGrade.Bronze:
                                Power_Attack_DamageMelee += ConfigPrefsController.cardsEffectBronze[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Silver:
                                Power_Attack_DamageMelee += ConfigPrefsController.cardsEffectSilver[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Gold:
                                Power_Attack_DamageMelee += ConfigPrefsController.cardsEffectGold[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Iron:
                                Power_Attack_DamageMelee += ConfigPrefsController.cardsEffectIron[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Tin:
                                Power_Attack_DamageMelee += ConfigPrefsController.cardsEffectTin[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                        }
                        break;
                    case CardEffect.JavalineDamage:
                        switch (PlayerPrefsController.cardGradeActivated[i])
                        {
                            case CardGrade.Bronze:
                                Power_Attack_DamageJavaline += ConfigPrefsController.cardsEffectBronze[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Silver:
                                Power_Attack_DamageJavaline += ConfigPrefsController.cardsEffectSilver[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Gold:
                                Power_Attack_DamageJavaline += ConfigPrefsController.cardsEffectGold[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Iron:
                                Power_Attack_DamageJavaline += ConfigPrefsController.cardsEffectIron[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Tin:
                                Power_Attack_DamageJavaline += ConfigPrefsController.cardsEffectTin[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                        }
                        break;
                    case CardEffect.SpearDamage:
                        switch (PlayerPrefsController.cardGradeActivated[i])
                        {
                            case CardGrade.Bronze:
                                Power_Attack_DamageSpear += ConfigPrefsController.cardsEffectBronze[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Silver:
                                Power_Attack_DamageSpear += ConfigPrefsController.cardsEffectSilver[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Gold:
                                Power_Attack_DamageSpear += ConfigPrefsController.cardsEffectGold[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Iron:
                                Power_Attack_DamageSpear += ConfigPrefsController.cardsEffectIron[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Tin:
                                Power_Attack_DamageSpear += ConfigPrefsController.cardsEffectTin[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                        }
                        break;
                    case CardEffect.CavalryDamage:
                        switch (PlayerPrefsController.cardGradeActivated[i])
                        {
                            case CardGrade.Bronze:
                                Power_Attack_DamageCavalry += ConfigPrefsController.cardsEffectBronze[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Silver:
                                Power_Attack_DamageCavalry += ConfigPrefsController.cardsEffectSilver[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Gold:
                                Power_Attack_DamageCavalry += ConfigPrefsController.cardsEffectGold[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Iron:
                                Power_Attack_DamageCavalry += ConfigPrefsController.cardsEffectIron[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Tin:
                                Power_Attack_DamageCavalry += ConfigPrefsController.cardsEffectTin[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                        }
                        break;
                    // From this case on, the same lookup feeds the defence multipliers.
                    case CardEffect.ArcherDamage:
                        switch (PlayerPrefsController.cardGradeActivated[i])
                        {
                            case CardGrade.Bronze:
                                Power_Defence_DamageArcher += ConfigPrefsController.cardsEffectBronze[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Silver:
                                Power_Defence_DamageArcher += ConfigPrefsController.cardsEffectSilver[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Gold:
                                Power_Defence_DamageArcher += ConfigPrefsController.cardsEffectGold[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Iron:
                                Power_Defence_DamageArcher += ConfigPrefsController.cardsEffectIron[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Tin:
                                Power_Defence_DamageArcher += ConfigPrefsController.cardsEffectTin[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                        }
                        break;
                    case CardEffect.TowerDamage:
                        switch (PlayerPrefsController.cardGradeActivated[i])
                        {
                            case CardGrade.Bronze:
                                Power_Defence_DamageTower += ConfigPrefsController.cardsEffectBronze[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Silver:
                                Power_Defence_DamageTower += ConfigPrefsController.cardsEffectSilver[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Gold:
                                Power_Defence_DamageTower += ConfigPrefsController.cardsEffectGold[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Iron:
                                Power_Defence_DamageTower += ConfigPrefsController.cardsEffectIron[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Tin:
                                Power_Defence_DamageTower += ConfigPrefsController.cardsEffectTin[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                        }
                        break;
                    case CardEffect.CatapultDamage:
                        switch (PlayerPrefsController.cardGradeActivated[i])
                        {
                            case CardGrade.Bronze:
                                Power_Defence_DamageCatapult += ConfigPrefsController.cardsEffectBronze[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Silver:
                                Power_Defence_DamageCatapult += ConfigPrefsController.cardsEffectSilver[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Gold:
                                Power_Defence_DamageCatapult += ConfigPrefsController.cardsEffectGold[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Iron:
                                Power_Defence_DamageCatapult += ConfigPrefsController.cardsEffectIron[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Tin:
                                Power_Defence_DamageCatapult += ConfigPrefsController.cardsEffectTin[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                        }
                        break;
                    // The bonus is added here as well, just as for damage. How the larger value is
                    // applied to cooldowns depends on whatever code reads
                    // Power_Defence_SkillCooldown.
                    case CardEffect.SkillCooldown:
                        switch (PlayerPrefsController.cardGradeActivated[i])
                        {
                            case CardGrade.Bronze:
                                Power_Defence_SkillCooldown += ConfigPrefsController.cardsEffectBronze[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Silver:
                                Power_Defence_SkillCooldown += ConfigPrefsController.cardsEffectSilver[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Gold:
                                Power_Defence_SkillCooldown += ConfigPrefsController.cardsEffectGold[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Iron:
                                Power_Defence_SkillCooldown += ConfigPrefsController.cardsEffectIron[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Tin:
                                Power_Defence_SkillCooldown += ConfigPrefsController.cardsEffectTin[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                        }
                        break;
                    case CardEffect.ExtraWallLife:
                        switch (PlayerPrefsController.cardGradeActivated[i])
                        {
                            case CardGrade.Bronze:
                                Power_Defence_WallLife += ConfigPrefsController.cardsEffectBronze[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Silver:
                                Power_Defence_WallLife += ConfigPrefsController.cardsEffectSilver[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Gold:
                                Power_Defence_WallLife += ConfigPrefsController.cardsEffectGold[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Iron:
                                Power_Defence_WallLife += ConfigPrefsController.cardsEffectIron[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                            case CardGrade.Tin:
                                Power_Defence_WallLife += ConfigPrefsController.cardsEffectTin[(int)PlayerPrefsController.cardEffectActivated[i] - 1] * 0.01f;
                                break;
                        }
                        break;
                }

            }
        }
    }

    /// <summary>
    /// Sets all ten multipliers to the neutral 1. Awake and SetActivatedPowers use this before
    /// adding card bonuses.
    /// </summary>
    private void ResetActivatedPowers()
    {
        Power_Attack_DamageHero = 1;
        Power_Attack_DamageMelee = 1;
        Power_Attack_DamageJavaline = 1;
        Power_Attack_DamageSpear = 1;
        Power_Attack_DamageCavalry = 1;

        Power_Defence_DamageArcher = 1;
        Power_Defence_DamageTower = 1;
        Power_Defence_DamageCatapult = 1;

        Power_Defence_SkillCooldown = 1;
        Power_Defence_WallLife = 1;
    }

    /// <summary>
    /// Public. It sets the same ten multipliers to 1, so code outside this class can remove all
    /// card bonuses.
    /// </summary>
    public void ResetActivatedPower()
    {
        Power_Attack_DamageHero = 1;
        Power_Attack_DamageMelee = 1;
        Power_Attack_DamageJavaline = 1;
        Power_Attack_DamageSpear = 1;
        Power_Attack_DamageCavalry = 1;

        Power_Defence_DamageArcher = 1;
        Power_Defence_DamageTower = 1;
        Power_Defence_DamageCatapult = 1;

        Power_Defence_SkillCooldown = 1;
        Power_Defence_WallLife = 1;
    }
}
