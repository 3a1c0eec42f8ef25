public static class WeightClassEnumExtensions
{
    /// <summary>
    /// How easily grabs and knockback move an actor of this weight: humans are light.
    /// </summary>
    public static VulnerabilityStrength GetDisplacementVulnerability(this WeightClassEnum weightClass)
    {
        return weightClass == WeightClassEnum.Human ? VulnerabilityStrength.Weak : VulnerabilityStrength.Normal;
    }

    /// <summary>
    /// Scales the slide on slippery ground; 0 would mean never sliding.
    /// </summary>
    public static float GetSlideEffectStrength(this WeightClassEnum weightClass)
    {
        return 1f;
    }
}
