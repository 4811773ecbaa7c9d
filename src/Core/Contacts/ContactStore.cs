/*
 * Reads and writes the whole contact list as one indented JSON array. A missing file loads as an
 * empty list. Every save replaces the file with the full list it is given.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using CallKlingel.Core.Models;

namespace CallKlingel.Core.Contacts;

/// <summary>
/// The address book as a JSON file on this PC.
/// </summary>
public sealed class ContactStore(string filePath)
{
    private static readonly JsonSerializerOptions Options = new() { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public string FilePath { get; } = filePath;

    public async Task<List<Contact>> LoadAsync()
    {
        if (!File.Exists(FilePath))
            return new List<Contact>();
        await using var stream = File.OpenRead(FilePath);
        // A file holding the JSON literal null also loads as an empty list.
        return await JsonSerializer.DeserializeAsync<List<Contact>>(stream, Options) ?? new List<Contact>();
    }

    public async Task SaveAsync(IEnumerable<Contact> contacts)
    {
        // The folder is created before writing, so the first save works even when the settings
        // folder does not exist yet.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath))!);
        await File.WriteAllTextAsync(FilePath, JsonSerializer.Serialize(contacts, Options));
    }
}
