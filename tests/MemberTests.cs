/*
 * Exercises the member side: signing up, signing in by email and password, editing the profile,
 * logging out, messaging and the member's loans and announcements. Member() creates a fresh member
 * through the sign-up form and returns a signed-in Site with that member's unique email, so each
 * test works in its own session.
 */
using Xunit;

public class MemberTests
{
    // A new member, signed up through the form and signed in.
    static (Site, string) Member()
    {
        var site = new Site();
        // Sign-in uses the email, so only it must differ between members; name and username may
        // repeat.
        string email = Site.Unique("m") + "@x";
        site.Post("SignUp/SignUp", "name", "Mia", "surname", "Lee", "username", "mia", "password", "pw", "email", email, "school", "North");
        site.Post("Login/SignIn", "email", email, "password", "pw");
        Assert.Equal("/Panel", site.Path);
        return (site, email);
    }

    [Fact]
    public void SignUpNeedsItsFieldsAndSignInNeedsTheRightPassword()
    {
        var site = new Site();
        // A blank name returns the form with its message and stores no row.
        Assert.Contains("Name cannot be empty", site.Post("SignUp/SignUp", "name", "", "surname", "Lee", "password", "pw", "email", "nobody@x"));
        Assert.Equal(0L, Site.Sql("SELECT COUNT(*) FROM tbluser WHERE email = 'nobody@x'"));
        var (member, email) = Member();
        Assert.Contains("Member card: Mia Lee, " + email, member.Get("Panel/Index"));
        // Uses the first, signed-out visitor: a wrong password keeps it on the sign-in page.
        site.Post("Login/SignIn", "email", email, "password", "wrong");
        Assert.Equal("/Login/SignIn", site.Path);
    }

    [Fact]
    public void ProfileChangePersistsAndLogOutClosesThePanel()
    {
        var (site, email) = Member();
        // Posting the profile returns the panel with the new school already in its input.
        string panel = site.Post("Panel/Index", "name", "Mira", "surname", "Lee", "username", "mia", "school", "South", "password", "pw");
        Assert.Contains("value=\"South\"", panel);
        // A brand-new member has no books and no messages.
        Assert.Contains("Books: 0, messages: 0, announcements:", panel);
        Assert.Equal("South", Site.Sql("SELECT school FROM tbluser WHERE email = @p0", email));
        // The changed name shows on other panel pages too.
        Assert.Contains("Member card: Mira Lee", site.Get("Panel/Announcement"));
        site.Get("Panel/LogOut");
        // After logging out, the panel sends the visitor to sign-in.
        site.Get("Panel/Index");
        Assert.Equal("/Login/SignIn", site.Path);
    }

    [Fact]
    public void MemberPagesSendWhoeverHasNoMemberSessionToSignIn()
    {
        // An admin session is not a member session, so member pages redirect it.
        var admin = Site.Admin();
        foreach (var page in new[] { "Panel/MyBooks", "Message/Index" })
        {
            admin.Get(page);
            Assert.Equal("/Login/SignIn", admin.Path);
        }
    }

    [Fact]
    public void MessagesReachTheInboxAndTheSentList()
    {
        var (sender, from) = Member();
        var (receiver, to) = Member();
        // The receiver is addressed by email.
        sender.Post("Message/NewMessage", "receiver", to, "subject", "Hi", "contents", "Hello there");
        Assert.Contains("<td>Hi</td><td>Hello there</td>", sender.Get("Message/SentMessages"));
        Assert.Contains("Inbox: 0, sent: 1", sender.Get("Message/Index"));
        string inbox = receiver.Get("Message/Index");
        // The inbox row shows sender, receiver and subject.
        Assert.Contains("<td>" + from + "</td><td>" + to + "</td><td>Hi</td>", inbox);
        Assert.Contains("Inbox: 1, sent: 0", inbox);
        Assert.Contains("Inbox: 1", receiver.Get("Message/NewMessage"));
    }

    [Fact]
    public void MyBooksListsTheMembersLoansAndAnnouncementsShow()
    {
        var (site, email) = Member();
        // Two statements in one command: LAST_INSERT_ID() hands the new book's id to the loan row.
        Site.Sql("INSERT INTO tblbook (name, status) VALUES ('Borrowed', true); INSERT INTO tblmovement (book, users) "
            + "VALUES (LAST_INSERT_ID(), (SELECT id FROM tbluser WHERE email = @p0))", email);
        Assert.Contains("<td>Mia Lee</td><td>Borrowed</td>", site.Get("Panel/MyBooks"));
        Site.Sql("INSERT INTO tblannouncements (category, contents) VALUES ('News', 'Open on Sunday')");
        Assert.Contains("News: Open on Sunday", site.Get("Panel/Announcement"));
    }
}
