/*
 * Maintains book categories with soft deletion: rows stay in the table, and the status flag
 * decides whether Index shows them. Creation forces status to true and deletion flips it to false.
 * Updates copy only the name onto the row found by id, so any other posted fields are ignored.
 */
using Library.Models.Entity;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Library.Controllers
{
    public class CategoryController : Controller
    {
        DbLibraryProjectEntities db = new DbLibraryProjectEntities();
        // GET: Category
        public ActionResult Index(string c) 
        {
            var query = db.tblcategory.Where(x => x.status == true).Select(x => x);
            
            if(!string.IsNullOrEmpty(c)) 
            {
                // The substring filter is applied inside the query, so c = "tor" keeps a category
                // named "History"; a null or empty c lists every active category.
                query = query.Where(x => x.name.Contains(c));
            }
            return View(query.ToList());

        }
        [HttpGet]
        public ActionResult NewCategory()
        {

            return View();
        }
        [HttpPost]
        public ActionResult NewCategory(tblcategory cat)
        {
            db.tblcategory.Add(cat);
            // Status is set after Add but before SaveChanges, so the inserted row is already
            // active.
            cat.status = true;
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteCategory(int id)
        {
            var cat = db.tblcategory.Find(id);
            cat.status = false;
            db.SaveChanges();
            
            return RedirectToAction("Index");
        }

        public ActionResult FetchCategory(int id)
        {
            var cat = db.tblcategory.Find(id);
            return View("FetchCategory", cat);
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult UpdateCategory(tblcategory cat)
        {
            var c = db.tblcategory.Find(cat.id);

            c.name = cat.name;
            db.SaveChanges();
            return RedirectToAction("Index");
        }
    }
}
