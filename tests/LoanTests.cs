/*
 * Checks lending and returning books through the Give and Transac pages, seeding members, books,
 * employees and loans directly in the database.
 */
using Xunit;

public class LoanTests
{
    [Fact]
    public void LentBookShowsAmongBooksOutForAuthorityAOnly()
    {
        var site = Site.Admin();
        string book = Site.Unique("Book");
        string user = Site.Insert("INSERT INTO tbluser (name, surname, status) VALUES ('Lena', 'Reader', true)");
        string bookId = Site.Insert("INSERT INTO tblbook (name, status) VALUES (@p0, true)", book);
        string employee = Site.Insert("INSERT INTO tblemployee (employee, status) VALUES ('Clerk', true)");
        Assert.Contains(book, site.Get("Give/GiveBook"));
        site.Post("Give/GiveBook", "tbluser.id", user, "tblbook.id", bookId, "tblemployee.id", employee,
            "purchasedate", "2026-01-01", "returndate", "2026-01-15", "transactionstatus", "false");
        // The open loans list shows member name, book and employee, in that order.
        Assert.Contains("<td>Lena Reader</td><td>" + book + "</td><td>Clerk</td>", site.Get("Give/Index"));
        // An admin whose authority is b is sent to sign-in from the loans page, while authority a
        // reaches it.
        var other = Site.Admin("b");
        other.Get("Give/Index");
        Assert.Equal("/Login/SignIn", other.Path);
    }

    [Fact]
    public void ReturnShowsDaysLateAndMovesTheLoanToClosedLoans()
    {
        var site = Site.Admin();
        string book = Site.Unique("Book");
        string bookId = Site.Insert("INSERT INTO tblbook (name, status) VALUES (@p0, true)", book);
        string loan = Site.Insert("INSERT INTO tblmovement (book, purchasedate, returndate, transactionstatus) VALUES (@p0, @p1, @p2, false)",
            bookId, DateTime.Today.AddDays(-10), DateTime.Today.AddDays(-3));
        // The loan was due three days ago, so the return page reports three days late.
        Assert.Contains("days late: 3</p>", site.Get("Give/TakeBook/" + loan));
        // Posting a member return date closes the loan: it leaves the open list and appears among
        // closed loans.
        site.Post("Give/UpdateBook", "id", loan, "memberdate", "2026-02-03");
        Assert.DoesNotContain(book, site.Get("Give/Index"));
        Assert.Contains(book, site.Get("Transac/Index"));
        // The stored date reads back as a DateTime.
        Assert.Equal(new DateTime(2026, 2, 3), Site.Sql("SELECT memberdate FROM tblmovement WHERE id = @p0", loan));
    }
}
