namespace CallKlingel.Core.Models;

/// <summary>
/// A phone as the Bluetooth radio reports it.
/// </summary>
public sealed record PhoneDevice(string Id, string Name, bool IsPaired, bool IsConnected, bool SupportsHandsFree);
