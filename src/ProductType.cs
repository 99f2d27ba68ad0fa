/// <summary>
/// Lists product kinds in the global namespace; Unknown is zero, so Durable is 1 and Consumable is
/// 2.
/// </summary>
public enum ProductType
{
    Unknown = 0,
    Durable,
    Consumable,
}
