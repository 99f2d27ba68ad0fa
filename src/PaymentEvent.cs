/// <summary>
/// Holds string constants naming payment events, each value matching its own constant name.
/// </summary>
internal static class PaymentEvent
{
    public const string Launch = "Launch";
    public const string EnterStore = "EnterStore";
    public const string Order = "Order";
    public const string Checkout = "Checkout";
}
