/*
 * Lists product kinds in this namespace; Unknown is implicitly zero, so it is the default value.
 */
namespace MSIAPWrapper
{
    public enum ProductType
    {
        Unknown,
        Durable,
        Consumable
    }
}
