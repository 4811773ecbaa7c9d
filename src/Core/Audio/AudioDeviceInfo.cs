namespace CallKlingel.Core.Audio;

/// <summary>
/// A speaker or microphone endpoint.
/// </summary>
public sealed record AudioDeviceInfo(string Id, string Name, bool IsSystemDefault);
