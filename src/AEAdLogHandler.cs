/// <summary>
/// Callback signature that takes a single log message as a string.
/// </summary>
public delegate void AEAdLogHandler(string message);
