/// <summary>
/// Callback signature that takes the ad type and the exception raised when loading fails.
/// </summary>
public delegate void AEAdLoadingFailedHandler(AEAdType adType, System.Exception e);
