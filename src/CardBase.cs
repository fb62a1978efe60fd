/// <summary>
/// One card: its effect and grade.
/// </summary>
public class CardBase
{
    private CardEffect cardEffect;
    private CardGrade cardGrade;

    public CardBase(CardEffect cardEffect, CardGrade cardGrade)
    {
        this.cardEffect = cardEffect;
        this.cardGrade = cardGrade;
    }

    public CardEffect CardEffect { get { return this.cardEffect; } }
    public CardGrade CardGrade { get { return this.cardGrade; } }

    public CardType CardType
    {
        // Effects up to CavalryDamage in enum order count as offensive: HeroesDamage (1) is
        // Offensive, ArcherDamage (6) Defensive, and None (0) also Offensive.
        get { return cardEffect <= CardEffect.CavalryDamage ? CardType.Offensive : CardType.Defensive; }
    }
}
