/// <summary>
/// Lists ad network kinds, with None as zero, so a default value means none.
/// </summary>
public enum AEAdType
{
    None = 0,
    PubCenter = 1,
    InnerActive = 2,
    MobFox = 3,
    AEAd = 4,
    Nokia = 5,
    Tapjoy = 6,
    Wapstart = 7,
    Vserv = 8
}
