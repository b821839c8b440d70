/*
 * Drives the web site through the Site helper and checks pages by their HTML text. An admin
 * session adds, changes and deletes announcements and admins, while a fresh Site that never signs
 * in checks the sign-in redirect and the public showcase and contact form. Rows are read back with
 * Site.Sql and Site.Id, and each test builds its text with Site.Unique so the asserts can look for
 * that exact text on shared list pages.
 */
using Xunit;

public class SiteTests
{
    readonly Site site = Site.Admin();

    [Fact]
    public void AnnouncementsAreAddedChangedAndDeleted()
    {
        string text = Site.Unique("Note");
        site.Post("Announcements/NewAnnouncement", "category", "News", "contents", text, "date", "2026-12-01");
        Assert.Contains("<td>News</td><td>" + text + "</td>", site.Get("Announcements/Index"));
        // The row id is read from tblannouncements by the text just posted, because the detail,
        // update and delete routes address the announcement by id.
        string id = Site.Id("tblannouncements", "contents", text);
        Assert.Contains(text, site.Get("Announcements/AnnouncementDetails/" + id));
        site.Post("Announcements/UpdateAnnouncement", "id", id, "category", "Events", "contents", text, "date", "2026-12-02");
        Assert.Contains("<td>Events</td><td>" + text + "</td>", site.Get("Announcements/Index"));
        site.Post("Announcements/DeleteAnnouncement/" + id);
        Assert.DoesNotContain(text, site.Get("Announcements/Index"));
    }

    [Fact]
    public void AdminsAreAddedChangedAndDeleted()
    {
        var visitor = new Site();
        // A new Site that has not signed in must end on the sign-in path when it opens this admin
        // page.
        visitor.Get("Settings/Index2");
        Assert.Equal("/Login/SignIn", visitor.Path);
        string name = Site.Unique("admin");
        site.Post("Settings/NewAdmin", "username", name, "password", "p", "authority", "b");
        Assert.Contains("<td>" + name + "</td><td>b</td>", site.Get("Settings/Index"));
        string id = Site.Id("tbladmin", "username", name);
        Assert.Contains(name, site.Get("Settings/UpdateAdmin/" + id));
        site.Post("Settings/UpdateAdmin", "id", id, "username", name, "password", "p", "authority", "a");
        // After the authority changes from b to a, the row is checked on Index2, the page the
        // unsigned visitor above was turned away from.
        Assert.Contains("<td>" + name + "</td><td>a</td>", site.Get("Settings/Index2"));
        site.Post("Settings/DeleteAdmin/" + id);
        Assert.DoesNotContain(name, site.Get("Settings/Index2"));
    }

    [Fact]
    public void UnknownAddressShowsThe404Page()
    {
        Assert.Contains("404: page not found", site.Get("No/Such/Page"));
        // Both the body text and the status are checked, so a page that only says "not found"
        // while returning another status fails.
        Assert.Equal(404, site.Status);
    }

    [Fact]
    public void ShowcaseListsBooksAndStoresContactMessages()
    {
        string book = Site.Unique("Shown"), subject = Site.Unique("Question");
        Site.Sql("INSERT INTO tblbook (name, status) VALUES (@p0, true)", book);
        var visitor = new Site();
        // The book is written straight into tblbook with status true and must be listed for a
        // visitor who never signed in.
        Assert.Contains("<li>" + book + "</li>", visitor.Get("Window/Index"));
        visitor.Post("Window/Index", "name", "Pat", "mail", "pat@x", "subject", subject, "message", "Hello");
        Assert.Equal("Hello", Site.Sql("SELECT message FROM tblcontact WHERE subject = @p0", subject));
    }

    [Fact]
    public void HomePagesOpen()
    {
        Assert.Contains("<h1>Library</h1>", site.Get("Home/Index"));
        Assert.Contains("Your application description page.", site.Get("Home/About"));
        Assert.Contains("Your contact page.", site.Get("Home/Contact"));
    }
}
