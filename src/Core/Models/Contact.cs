namespace CallKlingel.Core.Models;

/// <summary>
/// An entry of the address book kept on this PC.
/// </summary>
public sealed record Contact(string Name, string PhoneNumber);
