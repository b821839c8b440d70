/*
 * Checks the category admin pages end to end, including that deletion takes effect only through a
 * POST carrying the page's anti-forgery token.
 */
using Xunit;

public class CategoryTests
{
    [Fact]
    public void CategoriesAreAddedFoundRenamedAndDeleted()
    {
        var site = Site.Admin();
        string kept = Site.Unique("Kept"), gone = Site.Unique("Gone");
        site.Post("Category/NewCategory", "name", kept);
        site.Post("Category/NewCategory", "name", gone);
        string found = site.Get("Category/Index?c=" + kept);
        Assert.Contains(kept, found);
        Assert.DoesNotContain(gone, found);
        var id = Site.Id("tblcategory", "name", kept);
        Assert.Contains(kept, site.Get("Category/FetchCategory/" + id));
        site.Post("Category/UpdateCategory", "id", id, "name", kept + "Renamed");
        string goneId = Site.Id("tblcategory", "name", gone);
        site.Get("Category/DeleteCategory/" + goneId); // a plain link, as another site could show one
        // With the token cleared, the POST that follows goes out without one.
        site.Token = null;
        site.Post("Category/DeleteCategory/" + goneId);
        // Neither the GET nor the token-less POST removed the category; this Get also reloads
        // Token from the page's form, so the next POST carries it again.
        Assert.Contains(gone, site.Get("Category/Index"));
        site.Post("Category/DeleteCategory/" + goneId);
        string list = site.Get("Category/Index");
        Assert.Contains(kept + "Renamed", list);
        Assert.DoesNotContain(gone, list);
    }
}
