/// <summary>
/// Holds string constants naming payment-related parameters such as country, device and product,
/// each value matching its constant name.
/// </summary>
internal static class PaymentParameter
{
    public const string Country = "Country";
    public const string DeviceId = "DeviceId";
    public const string ProductName = "ProductName";
    public const string Store = "Store";
    public const string Payment = "Payment";
    public const string Count = "Count";
}
