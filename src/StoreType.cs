/// <summary>
/// Lists store kinds; None is zero, so a default StoreType means no store.
/// </summary>
public enum StoreType
{
    None = 0,
    AEStore,
    Chinamobile,
    MSIAP,
}
