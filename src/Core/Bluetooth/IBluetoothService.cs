using System.Collections.Generic;
using System.Threading.Tasks;
using CallKlingel.Core.Models;

namespace CallKlingel.Core.Bluetooth;

public enum PairingOutcome
{
    Paired,
    /// <summary>The PC still holds an old bond that the phone no longer knows.</summary>
    StaleBond,
    /// <summary>The phone declined the pairing.</summary>
    Refused
}

/// <summary>
/// The Bluetooth radio and the phones it reaches.
/// </summary>
public interface IBluetoothService
{
    Task<IReadOnlyList<PhoneDevice>> GetPairedPhonesAsync();

    /// <summary>Searches for the phones in range, paired or not.</summary>
    Task<IReadOnlyList<PhoneDevice>> DiscoverPhonesAsync();

    Task<PairingOutcome> PairAsync(string deviceId);

    /// <summary>Removes the bond the PC holds for the device.</summary>
    Task RemoveBondAsync(string deviceId);

    /// <summary>Reads the phone book of a paired phone as vCard text.</summary>
    Task<string> ReadPhoneBookAsync(string deviceId);

    /// <summary>Pushes one vCard to a paired phone.</summary>
    Task SendContactAsync(string deviceId, string vCard);
}
