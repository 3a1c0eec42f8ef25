public enum WeightClassEnum {
    /// <summary>
    /// Human is the only class with weak displacement vulnerability.
    /// </summary>
    Human,
    Normal
}
