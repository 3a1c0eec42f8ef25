/// <summary>
/// The hundreds digit groups fluid kinds.
/// </summary>
public enum FluidEnum {
    None = 0,
    Water = 100, //Liquid Types are 100s
    Quicksand = 200, //more liquid types are 200s
    Lava = 300
}
