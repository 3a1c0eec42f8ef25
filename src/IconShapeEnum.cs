/// <summary>
/// Unity stores enum fields as ints, so keep the declaration order.
/// </summary>
public enum IconShapeEnum {
    Square,
    Round,
    Octogonal
}
