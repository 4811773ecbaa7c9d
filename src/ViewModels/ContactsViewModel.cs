/*
 * Keeps the full address book in _stored and a filtered, name-sorted copy in Contacts for display.
 * Every edit changes _stored and then calls SaveAsync, which writes the whole list and calls
 * Refresh to rebuild Contacts and the count properties. LoadAsync has to run before edits;
 * otherwise the first save replaces the file with only the new entries. Sending and importing use
 * a paired phone found through IBluetoothService, preferring a connected one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CallKlingel.Core.Bluetooth;
using CallKlingel.Core.Contacts;
using CallKlingel.Core.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace CallKlingel.App.ViewModels;

public partial class ContactsViewModel : ObservableObject
{
    private const string NoPhoneMessage = "Kein Telefon gekoppelt. Koppel dein Telefon auf der Startseite.";

    private readonly ContactStore _store;
    private readonly IBluetoothService _bluetooth;
    /// <summary>
    /// This is the unfiltered list that is saved. Contacts only ever holds a view of it.
    /// </summary>
    private List<Contact> _stored = new();

    public ContactsViewModel(ContactStore store, IBluetoothService bluetooth)
    {
        _store = store;
        _bluetooth = bluetooth;
    }

    /// <summary>The stored contacts that match the search.</summary>
    public ObservableCollection<Contact> Contacts { get; } = new();

    public string StorageHint => _store.FilePath;
    /// <summary>
    /// The count covers all stored contacts, not only those matching the search.
    /// </summary>
    public string CountText => _stored.Count == 1 ? "1 Kontakt" : $"{_stored.Count} Kontakte";
    public bool IsEmpty => _stored.Count == 0;
    /// <summary>
    /// This tells an empty address book apart from a search that hides every contact.
    /// </summary>
    public bool HasNoMatches => _stored.Count > 0 && Contacts.Count == 0;

    [ObservableProperty] private string _searchText = "";
    [ObservableProperty] private string _newName = "";
    [ObservableProperty] private string _newNumber = "";
    [ObservableProperty] private bool _sendToPhone;
    [ObservableProperty] private bool _isImporting;
    [ObservableProperty] private string? _message;

    partial void OnSearchTextChanged(string value) => Refresh();

    public async Task LoadAsync()
    {
        _stored = await _store.LoadAsync();
        Refresh();
    }

    [RelayCommand]
    private async Task AddAsync()
    {
        if (string.IsNullOrWhiteSpace(NewName) || string.IsNullOrWhiteSpace(NewNumber))
        {
            Message = "Bitte Name und Nummer eingeben.";
            return;
        }
        var contact = new Contact(NewName.Trim(), NewNumber.Trim());
        _stored.Add(contact);
        // The contact is saved before the inputs are cleared and before any send, so a failed send
        // never loses it.
        await SaveAsync();
        NewName = "";
        NewNumber = "";
        Message = $"{contact.Name} ist gespeichert.";
        if (SendToPhone)
            await SendToPhoneAsync(contact);
    }

    [RelayCommand]
    private async Task DeleteAsync(Contact contact)
    {
        // List.Remove drops only the first entry equal to the given contact.
        _stored.Remove(contact);
        await SaveAsync();
        Message = $"{contact.Name} ist gelöscht.";
    }

    [RelayCommand]
    private async Task SendToPhoneAsync(Contact contact)
    {
        try
        {
            if (await FindPhoneAsync() is not { } phone)
            {
                Message = NoPhoneMessage;
                return;
            }
            await _bluetooth.SendContactAsync(phone.Id, VCard.Write(contact));
            Message = $"{contact.Name} ist an {phone.Name} gesendet.";
        }
        catch (Exception ex)
        {
            Message = $"Der Kontakt ließ sich nicht senden: {ex.Message}";
        }
    }

    [RelayCommand]
    private async Task ImportFromPhoneAsync()
    {
        IsImporting = true;
        try
        {
            if (await FindPhoneAsync() is not { } phone)
            {
                Message = NoPhoneMessage;
                return;
            }
            // Numbers are compared by their digits only. For example, "030/123 45 67" and "030
            // 1234567" both become "0301234567".
            var known = _stored.Select(c => Digits(c.PhoneNumber)).ToHashSet();
            // HashSet.Add returns false for a number already known, so entries already stored and
            // repeats within the phone book are both skipped.
            var added = VCard.Parse(await _bluetooth.ReadPhoneBookAsync(phone.Id))
                .Where(c => known.Add(Digits(c.PhoneNumber)))
                .ToList();
            _stored.AddRange(added);
            await SaveAsync();
            // The singular text is used only for exactly one new contact; zero and more than one
            // use the plural.
            Message = added.Count == 1
                ? $"1 neuer Kontakt von {phone.Name} übernommen."
                : $"{added.Count} neue Kontakte von {phone.Name} übernommen.";
        }
        catch (Exception ex)
        {
            Message = $"Das Telefonbuch ließ sich nicht übertragen: {ex.Message}";
        }
        finally
        {
            IsImporting = false;
        }
    }

    /// <summary>
    /// Ordering by IsConnected descending puts connected phones first; without one, the first
    /// listed phone is used. The result is null when no phone is returned.
    /// </summary>
    private async Task<PhoneDevice?> FindPhoneAsync()
        => (await _bluetooth.GetPairedPhonesAsync()).OrderByDescending(p => p.IsConnected).FirstOrDefault();

    private async Task SaveAsync()
    {
        await _store.SaveAsync(_stored);
        Refresh();
    }

    private void Refresh()
    {
        Contacts.Clear();
        // Names are sorted with the current culture, ignoring case.
        foreach (var contact in _stored.Where(Matches).OrderBy(c => c.Name, StringComparer.CurrentCultureIgnoreCase))
            Contacts.Add(contact);
        OnPropertyChanged(nameof(CountText));
        OnPropertyChanged(nameof(IsEmpty));
        OnPropertyChanged(nameof(HasNoMatches));
    }

    // By name, or by number with spaces and punctuation left out.
    private bool Matches(Contact contact)
    {
        // An empty or blank search matches every contact.
        var query = SearchText.Trim();
        if (query.Length == 0 || contact.Name.Contains(query, StringComparison.CurrentCultureIgnoreCase))
            return true;
        // A query with no digits, such as "Schmidt", gives an empty string and matches no number.
        // Otherwise the contact would match every number. For example, "4930 777" becomes
        // "4930777", which is found in the digits of "+49 (30) 777888".
        var digits = Digits(query);
        return digits.Length > 0 && Digits(contact.PhoneNumber).Contains(digits);
    }

    private static string Digits(string text) => string.Concat(text.Where(char.IsDigit));
}
