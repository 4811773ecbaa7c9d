using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CallKlingel.Core.Models;

namespace CallKlingel.Core.Contacts;

/// <summary>
/// Reads and writes contacts as vCards (RFC 6350, also the 2.1 and 3.0 forms phones send).
/// </summary>
public static class VCard
{
    /// <summary>
    /// Reads every card of the text that has a name (FN, else N) and a number (the first TEL).
    /// </summary>
    public static List<Contact> Parse(string text)
    {
        var contacts = new List<Contact>();
        string? formattedName = null, name = null, number = null;
        foreach (var line in Unfold(text))
        {
            var colon = line.IndexOf(':');
            if (colon < 0)
                continue;
            var property = line[..colon].Split(';')[0].ToUpperInvariant();
            property = property[(property.LastIndexOf('.') + 1)..];
            var value = line[(colon + 1)..].Trim();
            if (IsQuotedPrintable(line[..colon]))
                value = DecodeQuotedPrintable(value);
            switch (property)
            {
                case "BEGIN":
                    formattedName = name = number = null;
                    break;
                case "FN":
                    formattedName = Unescape(value);
                    break;
                case "N":
                    // Family;Given;Additional;Prefixes;Suffixes
                    var parts = value.Split(';').Select(Unescape).ToArray();
                    name = string.Join(" ", new[] { 3, 1, 2, 0, 4 }.Where(i => i < parts.Length).Select(i => parts[i]).Where(p => p.Length > 0));
                    break;
                case "TEL":
                    number ??= value;
                    break;
                case "END":
                    var displayName = string.IsNullOrWhiteSpace(formattedName) ? name : formattedName;
                    if (!string.IsNullOrWhiteSpace(displayName) && !string.IsNullOrWhiteSpace(number))
                        contacts.Add(new Contact(displayName, number));
                    formattedName = name = number = null;
                    break;
            }
        }
        return contacts;
    }

    public static string Write(Contact contact)
    {
        var name = Escape(contact.Name);
        return new StringBuilder()
            .Append("BEGIN:VCARD\r\n")
            .Append("VERSION:3.0\r\n")
            .Append("N:").Append(name).Append(";;;;\r\n")
            .Append("FN:").Append(name).Append("\r\n")
            .Append("TEL;TYPE=CELL:").Append(contact.PhoneNumber).Append("\r\n")
            .Append("END:VCARD\r\n")
            .ToString();
    }

    // A line that starts with a space or a tab continues the one before it, and so does the line
    // after a quoted-printable line that ends with "=" (a 2.1 soft line break).
    private static IEnumerable<string> Unfold(string text)
    {
        var current = new StringBuilder();
        foreach (var line in text.Replace("\r\n", "\n").Split('\n'))
        {
            if (line.Length > 0 && (line[0] == ' ' || line[0] == '\t'))
            {
                current.Append(line, 1, line.Length - 1);
                continue;
            }
            if (current.Length > 0 && current[^1] == '=' && IsQuotedPrintable(current.ToString().Split(':')[0]))
            {
                current.Length--;
                current.Append(line);
                continue;
            }
            if (current.Length > 0)
                yield return current.ToString();
            current.Clear().Append(line);
        }
        if (current.Length > 0)
            yield return current.ToString();
    }

    // Phones send the 2.1 form's non-ASCII names as UTF-8 bytes in quoted-printable (=C3=BC for ü).
    private static bool IsQuotedPrintable(string propertyAndParameters)
        => propertyAndParameters.Contains("QUOTED-PRINTABLE", StringComparison.OrdinalIgnoreCase);

    // =XX is a byte as %XX is in a URI, and a literal % must not read as one.
    private static string DecodeQuotedPrintable(string value)
        => Uri.UnescapeDataString(value.Replace("%", "%25").Replace('=', '%'));

    private static string Unescape(string value)
        => value.Replace("\\n", " ", StringComparison.OrdinalIgnoreCase).Replace("\\,", ",").Replace("\\;", ";").Replace("\\\\", "\\").Trim();

    private static string Escape(string value)
        => value.Replace("\\", "\\\\").Replace(",", "\\,").Replace(";", "\\;");
}
