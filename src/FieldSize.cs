/// <summary>
/// Field sizes: tall, wide, or mini.
/// </summary>
public enum FieldSize{
    Tall, Wide, Mini
}
