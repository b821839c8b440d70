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
        site.Get("Category/DeleteCategory/" + Site.Id("tblcategory", "name", gone));
        string list = site.Get("Category/Index");
        Assert.Contains(kept + "Renamed", list);
        Assert.DoesNotContain(gone, list);
    }
}
