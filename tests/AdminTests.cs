/*
 * End-to-end checks of admin sign-in and the statistics dashboard, run against the live site and
 * its database through the Site helper.
 */
using Xunit;

public class AdminTests
{
    [Fact]
    public void SignInWithRightPasswordLandsOnDashboardAndWrongShowsFormAgain()
    {
        string name = Site.Unique("admin");
        Site.Sql("INSERT INTO tbladmin (username, password, authority) VALUES (@p0, 'secret', 'a')", name);
        var site = new Site();
        site.Post("Admin/Admin", "username", name, "password", "wrong");
        Assert.Equal("/Admin/Admin", site.Path);
        // A wrong password leaves the visitor signed out, so the dashboard redirects to sign-in;
        // the tuple only forces Get to run before Path is read.
        Assert.Equal("/Login/SignIn", (site.Get("Statistic/Index"), site.Path).Path);
        site.Post("Admin/Admin", "username", name, "password", "secret");
        Assert.Equal("/Statistic", site.Path);
    }

    [Fact]
    public void DashboardShowsCountsAndSumOfFines()
    {
        var site = Site.Admin();
        Site.Sql("DELETE FROM tblpunishment");
        // With the fines table emptied, the sum prints as nothing before the closing tag.
        Assert.Contains("Fines: </p>", site.Get("Statistic/Index"));
        Site.Sql("INSERT INTO tblpunishment (money) VALUES (2.5), (3)");
        Site.Sql("INSERT INTO tblbook (name, status) VALUES ('Lent', false)");
        string page = site.Get("Statistic/Index");
        // 2.5 + 3 = 5.5, shown with two decimals.
        Assert.Contains("Fines: 5.50", page);
        Assert.Contains("Members: " + Site.Sql("SELECT COUNT(*) FROM tbluser"), page);
        Assert.Contains("Books: " + Site.Sql("SELECT COUNT(*) FROM tblbook"), page);
        Assert.Contains("Books lent out: " + Site.Sql("SELECT COUNT(*) FROM tblbook WHERE status = false"), page);
    }
}
