/*
 * Decides which card a finished wave drops, picking an effect and a grade. The effect is either
 * random or, on a repeat roll, the effect saved for the previous wave in PlayerPrefs. The grade
 * comes from a percentage roll against cumulative thresholds in the level-range table.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

//卡牌数据
public class CardData : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the last CardData instance that woke.
    /// </summary>
    public static CardData self;



    public int FirstLevel;

    [System.Serializable]
    public class Carddata
    {
        public int Id;//ID
        public int minlevel;//招财等级的最小值
        public int maxLevel;//招财等级的最大值
        /// <summary>
        /// These five fields are cumulative thresholds out of 100, read in that order for Iron,
        /// Tin, Bronze, Silver and Gold.
        /// </summary>
        public int bronzeCard;//int 概率
        public int sliverCard;
        public int GoldCard;
        public int platinumCard;
        public int diamondCard;
    }
    //读取卡牌数据列表
    public List<Carddata> CardProbability;

    void Awake()
    {
        self = this;
    }
    //获取掉落卡牌|随机
    public CardBase WinWaveDrawCard(int PlayerLevel,int Index,int playerWave)
    {
        CardGrade mGrade = CardGrade.None;
        CardEffect mEffect = CardEffect.None;
        List<CardEffect> mCardEffect = new List<CardEffect>();
        mCardEffect.Add(CardEffect.MeleeDamage);
        mCardEffect.Add(CardEffect.SkillCooldown);
        mCardEffect.Add(CardEffect.ArcherDamage);
        mCardEffect.Add(CardEffect.ExtraWallLife);
        mCardEffect.Add(CardEffect.TowerDamage);
        mCardEffect.Add(CardEffect.HeroesDamage);
        mCardEffect.Add(CardEffect.SpearDamage);
        mCardEffect.Add(CardEffect.CavalryDamage);
        mCardEffect.Add(CardEffect.JavalineDamage);
        // ExtraWallLife is listed twice, so a random draw picks it 2 times in 10.
        mCardEffect.Add(CardEffect.ExtraWallLife);
        if (Index == 1)//掉落的时候会执行这里的方法
        {
            int Cardindex = UnityEngine.Random.Range(0, mCardEffect.Count);//在种类中随机掉落一个
            mEffect = mCardEffect[Cardindex];
            // What is saved is the position in this list, so reading it back depends on the list
            // keeping the same order.
            PlayerPrefs.SetInt("LastWaveGetCard" + playerWave, Cardindex);//保存上次掉落的卡牌是哪一张用于下一波掉落
        }
        else if (Index == 0)
        {
            int repeatCardRoll = UnityEngine.Random.Range(0, 100);//设置80%的概率掉落上一波掉落过的卡牌
            // A roll of 0 to 79 out of 0 to 99 is an 80% chance to reuse the previous wave's
            // effect when one was saved.
            if (repeatCardRoll < 80 && repeatCardRoll >= 0)
            {
                if (PlayerPrefs.HasKey("LastWaveGetCard" + (playerWave-1)))
                {
                    mEffect = mCardEffect[PlayerPrefs.GetInt("LastWaveGetCard" + (playerWave-1))];
                }
                else
                {
                    int Cardindex = UnityEngine.Random.Range(0, mCardEffect.Count);
                    mEffect = mCardEffect[Cardindex];
                }
            }
            else
            {
                int Cardindex = UnityEngine.Random.Range(0, mCardEffect.Count);
                mEffect = mCardEffect[Cardindex];
            }
        }
        // At FirstLevel the grade is always Iron and the table is skipped.
        if (PlayerLevel == FirstLevel)
        {
            mGrade = CardGrade.Iron;
        }
        else
        {
            for (int i = 0; i < CardProbability.Count; i++)
            {
                // Every row whose range contains the level rolls again, so when ranges overlap the
                // last matching row wins. When no row matches, the grade stays None.
                if (PlayerLevel <= CardProbability[i].maxLevel && PlayerLevel >= CardProbability[i].minlevel)
                {
                    int gradeRoll = UnityEngine.Random.Range(0, 100);//生成0~100之间的随机数整型
                    // Example with thresholds 50, 80, 95, 99 and 100: rolls 0 to 49 give Iron, 50
                    // to 79 Tin, 80 to 94 Bronze, 95 to 98 Silver and 99 Gold. A roll at or above
                    // the last threshold leaves the grade unchanged.
                    if (gradeRoll >= 0 && gradeRoll < CardProbability[i].bronzeCard)//生成的随机数范围分别在这些等式中判定
                    {
                        mGrade = CardGrade.Iron;
                    }
                    else if (gradeRoll >= CardProbability[i].bronzeCard && gradeRoll < CardProbability[i].sliverCard)
                    {
                        mGrade = CardGrade.Tin;
                    }
                    else if (gradeRoll >= CardProbability[i].sliverCard && gradeRoll < CardProbability[i].GoldCard)
                    {
                        mGrade = CardGrade.Bronze;
                    }
                    else if (gradeRoll >= CardProbability[i].GoldCard && gradeRoll < CardProbability[i].platinumCard)
                    {
                        mGrade = CardGrade.Silver;
                    }
                    else if (gradeRoll >= CardProbability[i].platinumCard && gradeRoll < CardProbability[i].diamondCard)
                    {
                        mGrade = CardGrade.Gold;
                    }
                }
            }
        }
        return new CardBase(mEffect, mGrade);
    }
}
