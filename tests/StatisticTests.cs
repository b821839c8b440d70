/*
 * Checks the statistics area as an admin: the LinqCard figures against rows the test writes
 * itself, photo upload with the gallery, and the weather pages.
 */
using System.Net.Http.Headers;
using Xunit;

public class StatisticTests
{
    readonly Site site = Site.Admin();

    [Fact]
    public void LinqCardShowsCountsAndTheLeadersFromTheProcedures()
    {
        // Movements are deleted before books, and books before writers, because each movement row
        // holds a book id and each book holds a writer id. Employees and members are not cleared.
        Site.Sql("DELETE FROM tblmovement; DELETE FROM tblbook; DELETE FROM tblwriter");
        string top = Site.Insert("INSERT INTO tblwriter (name, surname) VALUES ('Ada', 'Top')"), second = Site.Insert("INSERT INTO tblwriter (name, surname) VALUES ('Bo', 'Low')");
        string read = Site.Insert("INSERT INTO tblbook (name, writer, publicationhome, status) VALUES ('Read', @p0, 'Big House', true)", top);
        Site.Insert("INSERT INTO tblbook (name, writer, publicationhome, status) VALUES ('Quiet', @p0, 'Big House', false)", top);
        string other = Site.Insert("INSERT INTO tblbook (name, writer, publicationhome, status) VALUES ('Other', @p0, 'Small', true)", second);
        string busy = Site.Insert("INSERT INTO tblemployee (employee) VALUES ('Busy')"), idle = Site.Insert("INSERT INTO tblemployee (employee) VALUES ('Idle')");
        string reader = Site.Insert("INSERT INTO tbluser (name, surname) VALUES ('Avid', 'Reader')"), rare = Site.Insert("INSERT INTO tbluser (name, surname) VALUES ('Rare', 'Reader')");
        string loan = "INSERT INTO tblmovement (book, users, employee, purchasedate) VALUES (@p0, @p1, @p2, @p3)";
        // Two loans of 'Read' to Avid Reader through Busy, one today and one five days back, plus
        // one loan of 'Other' nine days back, give Read, Busy and Avid Reader two each against
        // one, and exactly one loan today.
        Site.Sql(loan, read, reader, busy, DateTime.Today);
        Site.Sql(loan, read, reader, busy, DateTime.Today.AddDays(-5));
        Site.Sql(loan, other, rare, idle, DateTime.Today.AddDays(-9));
        string page = site.Get("Statistic/LinqCard");
        // Ada Top and Big House each hold two of the three books, and only 'Quiet' has status
        // false, which matches the single lent-out book the page must report.
        foreach (var line in new[] { "Books: 3", "Books lent out: 1", "Author with the most books: Ada Top", "Publisher with the most books: Big House",
            "Most read book: Read", "Most successful employee: Busy", "Books lent today: 1", "Most active member: Avid Reader" })
            Assert.Contains(line + "</p>", page);
        // Members are not cleared, so the expected count is read from tbluser rather than fixed.
        Assert.Contains("Members: " + Site.Sql("SELECT COUNT(*) FROM tbluser") + "</p>", page);
    }

    [Fact]
    public void GalleryShowsUploadedImagesAndRefusesOtherFiles()
    {
        string name = Site.Unique("photo");
        // The same PNG name is sent twice, then a text file and an SVG, and only the two PNG
        // uploads may be kept.
        foreach (var (file, type) in new[] { (name + ".png", "image/png"), (name + ".png", "image/png"), (name + ".txt", "text/plain"), (name + ".svg", "image/svg+xml") })
        {
            var content = new ByteArrayContent(new byte[] { 137, 80, 78, 71 });
            content.Headers.ContentType = new MediaTypeHeaderValue(type);
            site.Send("Statistic/UploadPhoto", new MultipartFormDataContent { { content, "file", file } });
        }
        string gallery = site.Get("Statistic/Galery");
        // Split yields one piece more than there are matches, so 2 means both PNG uploads are
        // listed under names ending in an underscore plus the test name.
        Assert.Equal(2, gallery.Split("_" + name + ".png\"").Length - 1);
        Assert.Equal(2, Directory.GetFiles("../../../../src/web2/photos", "*" + name + ".*").Length); // both photos, no text or script
    }

    [Fact]
    public void WeatherPagesOpen()
    {
        Assert.Contains("<h1>Weather</h1>", site.Get("Statistic/Wheather"));
        Assert.Contains("<h1>Weather card</h1>", site.Get("Statistic/WheatherCard"));
    }
}
