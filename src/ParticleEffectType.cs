/// <summary>
/// Particle effects by their id in the particle effect table.
/// </summary>
public enum ParticleEffectType
{
    None = 0,
    Hit = 1,
    Explosion = 2
}
