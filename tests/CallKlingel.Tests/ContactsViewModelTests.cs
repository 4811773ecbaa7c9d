/*
 * Tests ContactsViewModel with a real ContactStore in a fresh folder and a Bluetooth stub built by
 * TestData.Bluetooth from a JSON phone list. Sent vCards are read back from TestData.InboxOf. The
 * default list holds one paired, connected phone with hands-free support and two phone book cards.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CallKlingel.App.ViewModels;
using CallKlingel.Core.Contacts;
using CallKlingel.Core.Models;
using Xunit;

namespace CallKlingel.Tests;

public class ContactsViewModelTests
{
    /// <summary>
    /// Schmidt's number has the same digits as the "Büro" contact added in the import test,
    /// 0301234567. So only Anna Becker counts as new.
    /// </summary>
    private const string Phone = """
        [ { "id": "P1", "name": "Pixel", "paired": true, "connected": true, "handsFree": true,
            "phoneBook": [ "BEGIN:VCARD\r\nFN:Anna Becker\r\nTEL:+49 176 22334455\r\nEND:VCARD",
                           "BEGIN:VCARD\r\nN:Schmidt;Jonas;;;\r\nTEL;TYPE=HOME:030 1234567\r\nEND:VCARD" ] } ]
        """;

    private readonly string _folder = TestData.NewFolder();

    /// <summary>
    /// Passing a different phone list lets a test run without a paired phone.
    /// </summary>
    private ContactsViewModel Create(string phones = Phone)
        => new(new ContactStore(Path.Combine(_folder, "contacts.json")), TestData.Bluetooth(_folder, phones));

    /// <summary>
    /// The helper sets the inputs and runs the command, the same way the view does.
    /// </summary>
    private static async Task AddAsync(ContactsViewModel vm, string name, string number)
    {
        vm.NewName = name;
        vm.NewNumber = number;
        await vm.AddCommand.ExecuteAsync(null);
    }

    [Fact]
    public async Task Added_contacts_are_stored_on_this_PC_and_load_again()
    {
        var vm = Create();
        await vm.LoadAsync();
        // No file exists yet, so the loaded book is empty.
        Assert.True(vm.IsEmpty);
        await AddAsync(vm, "Lena Vogel", "0176 5551234");
        Assert.Equal("1 Kontakt", vm.CountText);
        await AddAsync(vm, "Max Huber", "+49 30 777888");

        var again = Create();
        await again.LoadAsync();
        // The second view model reads the file written by the first and shows the names sorted.
        Assert.Equal(["Lena Vogel", "Max Huber"], again.Contacts.Select(c => c.Name));
        Assert.Equal("2 Kontakte", again.CountText);
        Assert.False(again.IsEmpty);
        Assert.Equal(Path.Combine(_folder, "contacts.json"), again.StorageHint);
    }

    [Fact]
    public async Task Adding_needs_a_name_and_a_number()
    {
        var vm = Create();
        // A blank name is rejected before any save, so no file is written.
        await AddAsync(vm, " ", "0176 5551234");

        Assert.NotNull(vm.Message);
        Assert.Empty(vm.Contacts);
        Assert.False(File.Exists(vm.StorageHint));
    }

    [Fact]
    public async Task Adding_with_send_ticked_also_sends_the_contact_to_the_phone()
    {
        var vm = Create();
        vm.SendToPhone = true;
        await AddAsync(vm, "Lena Vogel", "0176 5551234");

        var card = File.ReadAllText(Directory.GetFiles(TestData.InboxOf(_folder), "*.vcf").Single());
        // Parsing the sent card back must give exactly the stored contact.
        Assert.Equal([new Contact("Lena Vogel", "0176 5551234")], VCard.Parse(card));
        Assert.Single(vm.Contacts);
    }

    [Fact]
    public async Task Search_finds_by_name_or_by_digits_ignoring_punctuation()
    {
        var vm = Create();
        await AddAsync(vm, "Lena Vogel", "0176 555-1234");
        await AddAsync(vm, "Max Huber", "+49 (30) 777888");

        // "vog" matches by name, ignoring case. "01765551" matches the digits of "0176 555-1234".
        // "4930 777" becomes 4930777, which is found in 4930777888.
        vm.SearchText = "vog";
        Assert.Equal(["Lena Vogel"], vm.Contacts.Select(c => c.Name));
        vm.SearchText = "01765551";
        Assert.Equal(["Lena Vogel"], vm.Contacts.Select(c => c.Name));
        vm.SearchText = "4930 777";
        Assert.Equal(["Max Huber"], vm.Contacts.Select(c => c.Name));
        // No name or number matches, yet the count still covers both stored contacts.
        vm.SearchText = "Schmidt";
        Assert.True(vm.HasNoMatches);
        Assert.Equal("2 Kontakte", vm.CountText);
    }

    [Fact]
    public async Task Delete_removes_the_contact_from_the_file()
    {
        var vm = Create();
        await AddAsync(vm, "Lena Vogel", "0176 5551234");
        await AddAsync(vm, "Max Huber", "+49 30 777888");
        // Contacts is sorted by name, so index 0 is Lena Vogel.
        await vm.DeleteCommand.ExecuteAsync(vm.Contacts[0]);

        var again = Create();
        await again.LoadAsync();
        Assert.Equal(["Max Huber"], again.Contacts.Select(c => c.Name));
    }

    [Fact]
    public async Task Import_stores_the_phone_book_entries_whose_number_is_new_once()
    {
        var vm = Create();
        await AddAsync(vm, "Büro", "030/123 45 67");
        await vm.ImportFromPhoneCommand.ExecuteAsync(null);

        // Anna is imported, and Schmidt is skipped as a known number.
        Assert.Equal(["Anna Becker", "Büro"], vm.Contacts.Select(c => c.Name));
        Assert.StartsWith("1 neuer Kontakt", vm.Message);
        Assert.False(vm.IsImporting);

        // A second import finds both numbers already known and adds none.
        await vm.ImportFromPhoneCommand.ExecuteAsync(null);
        Assert.Equal("2 Kontakte", vm.CountText);
        Assert.StartsWith("0 neue Kontakte", vm.Message);
    }

    [Fact]
    public async Task Send_to_phone_pushes_one_contact_as_a_vcard()
    {
        var vm = Create();
        await AddAsync(vm, "Max Huber", "+49 30 777888");
        await vm.SendToPhoneCommand.ExecuteAsync(vm.Contacts[0]);

        var card = File.ReadAllText(Directory.GetFiles(TestData.InboxOf(_folder), "*.vcf").Single());
        Assert.Contains("FN:Max Huber", card);
        // The written card marks the number as TYPE=CELL.
        Assert.Contains("TEL;TYPE=CELL:+49 30 777888", card);
    }

    [Fact]
    public async Task Without_a_paired_phone_import_and_send_give_a_message()
    {
        // Galaxy has no paired flag, so no phone is found. Nothing is imported, and no inbox
        // folder is created.
        var vm = Create("""[ { "id": "G1", "name": "Galaxy" } ]""");
        await vm.ImportFromPhoneCommand.ExecuteAsync(null);
        Assert.StartsWith("Kein Telefon gekoppelt", vm.Message);
        Assert.True(vm.IsEmpty);

        vm.Message = null;
        await vm.SendToPhoneCommand.ExecuteAsync(new Contact("Max Huber", "+49 30 777888"));
        Assert.StartsWith("Kein Telefon gekoppelt", vm.Message);
        Assert.False(Directory.Exists(TestData.InboxOf(_folder)));
    }
}
