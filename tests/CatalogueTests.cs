/*
 * Drives the admin pages for books, writers, employees and members through adding, searching,
 * fetching, updating and deleting, checking the returned HTML and reading ids straight from the
 * database. Unique names keep each run apart from rows left by earlier ones, and Site.Id takes the
 * newest row with a given value.
 */
using Xunit;

public class CatalogueTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test signs in a fresh admin.
    /// </summary>
    readonly Site site = Site.Admin();

    [Fact]
    public void BooksAreAddedListedWithCategoryAndWriterFoundEditedAndDeleted()
    {
        string category = Site.Unique("Cat"), writer = Site.Unique("Writer"), book = Site.Unique("Book"), other = Site.Unique("Other");
        site.Post("Category/NewCategory", "name", category);
        site.Post("Writer/NewWriter", "name", writer, "surname", "Smith");
        // The new-book form offers the new writer as name and surname.
        Assert.Contains(writer + " Smith", site.Get("Book/NewBook"));
        // Category and writer are posted under the nested field names the book form uses.
        foreach (var name in new[] { book, other })
            site.Post("Book/NewBook", "name", name, "publicationyear", "1999", "publicationhome", "Home", "pages", "100",
                "tblcategory.id", Site.Id("tblcategory", "name", category), "tblwriter.id", Site.Id("tblwriter", "name", writer));
        string found = site.Get("Book/Index?b=" + book);
        // A search row shows the book, its category and the writer's full name, in that order.
        Assert.Contains($"<td>{book}</td><td>{category}</td><td>{writer} Smith</td>", found);
        Assert.DoesNotContain(other, found);
        var id = Site.Id("tblbook", "name", book);
        Assert.Contains(book, site.Get("Book/FetchBook/" + id));
        site.Post("Book/UpdateBook", "id", id, "name", book + "X", "publicationyear", "2000", "publicationhome", "Home", "pages", "9",
            "tblcategory.id", Site.Id("tblcategory", "name", category), "tblwriter.id", Site.Id("tblwriter", "name", writer));
        // Deletion is a POST with the id in the path.
        site.Post("Book/DeleteBook/" + Site.Id("tblbook", "name", other));
        string list = site.Get("Book/Index");
        Assert.Contains(book + "X", list);
        Assert.DoesNotContain(other, list);
    }

    [Fact]
    public void WritersAreAddedFoundEditedListedWithBooksAndDeletedAndNeedNames()
    {
        string writer = Site.Unique("Writer"), other = Site.Unique("Other");
        site.Post("Writer/NewWriter", "name", writer, "surname", "Smith", "detail", "d");
        site.Post("Writer/NewWriter", "name", other, "surname", "Jones", "detail", "d");
        // A blank surname returns the form with its validation message and stores nothing.
        Assert.Contains("Surname cannot be empty", site.Post("Writer/NewWriter", "name", "Nobody", "surname", "", "detail", "d"));
        // COUNT comes back as a long, hence 0L.
        Assert.Equal(0L, Site.Sql("SELECT COUNT(*) FROM tblwriter WHERE name = 'Nobody'"));
        string found = site.Get("Writer/Index?w=" + writer);
        Assert.Contains(writer + " Smith", found);
        Assert.DoesNotContain(other, found);
        var id = Site.Id("tblwriter", "name", writer);
        site.Post("Writer/UpdateWriter", "id", id, "name", writer, "surname", "Brown", "detail", "d");
        // A book tied to the writer's id, seeded directly so WriterBooks has something to list.
        Site.Sql("INSERT INTO tblbook (name, writer, status) VALUES ('Their book', @p0, true)", id);
        // The heading carries the new surname, which shows the update was stored.
        Assert.Contains("Books of " + writer + " Brown", site.Get("Writer/WriterBooks/" + id));
        Assert.Contains("Their book", site.Get("Writer/WriterBooks/" + id));
        site.Post("Writer/DeleteWriter/" + Site.Id("tblwriter", "name", other));
        Assert.DoesNotContain(other, site.Get("Writer/Index"));
    }

    [Fact]
    public void EmployeesAreAddedFoundEditedAndDeleted()
    {
        string employee = Site.Unique("Emp"), other = Site.Unique("Other");
        site.Post("Employee/NewEmployee", "employee", employee);
        site.Post("Employee/NewEmployee", "employee", other);
        Assert.DoesNotContain(other, site.Get("Employee/Index?e=" + employee));
        var id = Site.Id("tblemployee", "employee", employee);
        Assert.Contains(employee, site.Get("Employee/FetchEmployee/" + id));
        site.Post("Employee/UpdateEmployee", "id", id, "employee", employee + "X");
        site.Post("Employee/DeleteEmployee/" + Site.Id("tblemployee", "employee", other));
        string list = site.Get("Employee/Index");
        Assert.Contains(employee + "X", list);
        Assert.DoesNotContain(other, list);
    }

    [Fact]
    public void MembersAreListedTenAPageEditedDeletedAndNeedTheirFields()
    {
        // Clears status on every existing member so the page counts below rest on the members
        // added next.
        Site.Sql("UPDATE tbluser SET status = false");
        string prefix = Site.Unique("M");
        // Eleven members, suffixes 10 to 20, all two digits so no name is a prefix of another.
        for (int i = 10; i <= 20; i++)
            site.Post("User/NewUser", "name", prefix + i, "surname", "S", "password", "p", "email", prefix + i + "@x");
        string page1 = site.Get("User/Index"), page2 = site.Get("User/Index?page=2");
        // Counting row tags: exactly ten members on page one.
        Assert.Equal(10, page1.Split("<tr>").Length - 1);
        Assert.Contains(prefix + 19, page1);
        Assert.DoesNotContain(prefix + 20, page1);
        // The eleventh member spills to page two, and page one links to it.
        Assert.Contains(prefix + 20, page2);
        Assert.Contains("href=\"?page=2\"", page1);
        // A blank email returns the form with its message and stores nothing.
        Assert.Contains("Email cannot be empty", site.Post("User/NewUser", "name", prefix, "surname", "S", "password", "p", "email", ""));
        Assert.Equal(0L, Site.Sql("SELECT COUNT(*) FROM tbluser WHERE name = @p0", prefix));
        var id = Site.Id("tbluser", "name", prefix + 10);
        Assert.Contains(prefix + "10@x", site.Get("User/FetchUser/" + id));
        site.Post("User/UpdateUser", "id", id, "name", prefix + "New", "surname", "S", "password", "p", "email", "e@x");
        // A loan of the newest book to this member, so LastBooks has a row with a purchase year.
        Site.Sql("INSERT INTO tblmovement (book, users, purchasedate) VALUES ((SELECT MAX(id) FROM tblbook), @p0, '2026-01-02')", id);
        Assert.Contains("Books of " + prefix + "New S", site.Get("User/LastBooks/" + id));
        Assert.Contains("2026", site.Get("User/LastBooks/" + id));
        site.Post("User/DeleteUser/" + id);
        Assert.DoesNotContain(prefix + "New", site.Get("User/Index"));
    }
}
