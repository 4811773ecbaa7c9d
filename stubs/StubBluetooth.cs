// Stand-in for the Bluetooth radio and the phones it reaches, which this machine lacks. The phones
// come from a data file (stubs/phones.json); pairing, removing a bond, reading the phone book and
// receiving a contact act on that state in memory. A received contact lands as a .vcf file in the
// inbox folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using CallKlingel.Core.Bluetooth;
using CallKlingel.Core.Models;

namespace CallKlingel.Stubs;

public sealed class StubBluetooth : IBluetoothService
{
    private sealed class Phone
    {
        public string Id { get; set; } = "";
        public string Name { get; set; } = "";
        public bool Paired { get; set; }
        public bool Connected { get; set; }
        public bool HandsFree { get; set; }
        /// <summary>What a pairing gives: "ok", "staleBond" (the PC holds an old bond) or "refuse".</summary>
        public string Pairing { get; set; } = "ok";
        public List<string> PhoneBook { get; set; } = new();
    }

    private readonly List<Phone> _phones;
    private readonly string _inboxFolder;
    private readonly TimeSpan _delay;

    public StubBluetooth(string dataFile, string inboxFolder, TimeSpan delay)
    {
        _phones = JsonSerializer.Deserialize<List<Phone>>(File.ReadAllText(dataFile), new JsonSerializerOptions { PropertyNameCaseInsensitive = true })!;
        _inboxFolder = inboxFolder;
        _delay = delay;
    }

    public async Task<IReadOnlyList<PhoneDevice>> GetPairedPhonesAsync()
    {
        await Task.Delay(_delay);
        return _phones.Where(p => p.Paired).Select(ToDevice).ToList();
    }

    public async Task<IReadOnlyList<PhoneDevice>> DiscoverPhonesAsync()
    {
        await Task.Delay(_delay * 3);
        return _phones.Select(ToDevice).ToList();
    }

    public async Task<PairingOutcome> PairAsync(string deviceId)
    {
        await Task.Delay(_delay);
        var phone = Find(deviceId);
        switch (phone.Pairing)
        {
            case "staleBond":
                return PairingOutcome.StaleBond;
            case "refuse":
                return PairingOutcome.Refused;
            default:
                phone.Paired = true;
                phone.Connected = true;
                return PairingOutcome.Paired;
        }
    }

    public async Task RemoveBondAsync(string deviceId)
    {
        await Task.Delay(_delay);
        var phone = Find(deviceId);
        phone.Paired = false;
        phone.Connected = false;
        if (phone.Pairing == "staleBond")
            phone.Pairing = "ok";
    }

    public async Task<string> ReadPhoneBookAsync(string deviceId)
    {
        await Task.Delay(_delay);
        return string.Join("\r\n", Paired(deviceId).PhoneBook);
    }

    public async Task SendContactAsync(string deviceId, string vCard)
    {
        await Task.Delay(_delay);
        var phone = Paired(deviceId);
        Directory.CreateDirectory(_inboxFolder);
        var name = $"{phone.Name.Replace(' ', '_')}-{DateTime.Now:yyyyMMdd-HHmmss-fff}.vcf";
        await File.WriteAllTextAsync(Path.Combine(_inboxFolder, name), vCard);
    }

    private Phone Find(string deviceId)
        => _phones.FirstOrDefault(p => p.Id == deviceId) ?? throw new InvalidOperationException($"Das Gerät {deviceId} ist nicht in Reichweite.");

    private Phone Paired(string deviceId)
    {
        var phone = Find(deviceId);
        return phone.Paired ? phone : throw new InvalidOperationException($"{phone.Name} ist nicht gekoppelt.");
    }

    private static PhoneDevice ToDevice(Phone p) => new(p.Id, p.Name, p.Paired, p.Connected, p.HandsFree);
}
