/*
 * Checks the vCard reader and writer. The first test feeds five cards with mixed CRLF and LF line
 * endings and expects four contacts. The card without TEL is dropped, N is assembled when FN is
 * missing, folded lines are joined, and backslash escapes are removed. Quoted-printable UTF-8 is
 * decoded even across a soft line break. The second test writes a name containing a semicolon and
 * a comma and expects the same contact back.
 */
using CallKlingel.Core.Contacts;
using CallKlingel.Core.Models;
using Xunit;

namespace CallKlingel.Tests;

public class VCardTests
{
    [Fact]
    public void Reads_every_card_of_a_text_with_FN_else_N_and_the_first_TEL()
    {
        const string text =
            "BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Anna Becker\r\nN:Becker;Anna;;;\r\nTEL;TYPE=CELL,VOICE:+49 176 22334455\r\nTEL;TYPE=WORK:089 1\r\nEND:VCARD\r\n" +
            "BEGIN:VCARD\nVERSION:2.1\nN:Schmidt;Jonas;Peter;Dr.;\nitem1.TEL;HOME;VOICE:030 1234567\nEND:VCARD\n" +
            "BEGIN:VCARD\r\nFN:Ohne Nummer\r\nEND:VCARD\r\n" +
            "BEGIN:VCARD\r\nFN:Praxis Dr. Yilmaz\\, Kardiologie\r\nTEL:+49 89\r\n 998877\r\nEND:VCARD\r\n" +
            "BEGIN:VCARD\r\nVERSION:2.1\r\nFN;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:J=C3=BCrgen M=C3=\r\n=BCller\r\nTEL;CELL:0176 1\r\nEND:VCARD\r\n";

        // Worked cases: N given as family;given;middle;prefix reads as prefix given middle family.
        // The folded TEL line drops its leading space and joins to +49 89998877. Only the first
        // TEL of a card is kept.
        Assert.Equal(
            [
                new Contact("Anna Becker", "+49 176 22334455"),
                new Contact("Dr. Jonas Peter Schmidt", "030 1234567"),
                new Contact("Praxis Dr. Yilmaz, Kardiologie", "+49 89998877"),
                new Contact("Jürgen Müller", "0176 1")
            ],
            VCard.Parse(text));
    }

    [Fact]
    public void A_written_card_reads_back_as_the_same_contact()
    {
        var contact = new Contact("Huber; Max, Jr.", "+49 30 777888");
        Assert.Equal([contact], VCard.Parse(VCard.Write(contact)));
    }
}
