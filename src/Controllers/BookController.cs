/*
 * Manages the book catalogue: Index lists books whose status is true, optionally filtered by name,
 * and NewBook and FetchBook fill the category and writer dropdowns before showing their forms. The
 * posting actions save through the controller's single context. Deleting sets status to false
 * rather than removing the row, so a deleted book simply drops out of Index.
 */
using Library.Models.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Library.Controllers
{
    public class BookController : Controller
    {
        DbLibraryProjectEntities db = new DbLibraryProjectEntities();
        // GET: Book
        public ActionResult Index(string b)
        {
            // The query stays an IQueryable, so the optional name filter below joins the same
            // database query before ToList runs it.
            var books = from x in db.tblbook.Where(x => x.status == true) select x;
           

            if (!string.IsNullOrEmpty(b))
            {
                // A null or empty search term skips this substring match on name and lists every
                // active book.
                books = books.Where(x => x.name.Contains(b));
            }
            return View(books.ToList());
        }

        [HttpGet]
        public ActionResult NewBook()
        {
            // ToList loads all categories first, so the display text and string-valued id for each
            // SelectListItem are built in memory.
            ViewBag.categories = (from i in db.tblcategory.ToList()
                                  select new SelectListItem
                                  {
                                      Text = i.name,
                                      Value = i.id.ToString()
                                  }).ToList();

            ViewBag.writers = (from i in db.tblwriter.ToList()
                               select new SelectListItem
                               {
                                   Text = i.name + " " + i.surname,
                                   Value = i.id.ToString()
                               }).ToList();

            return View();
        }
        [HttpPost]
        public ActionResult NewBook(tblbook b)
        {
            // The form posts only the nested category and writer ids, so the matching rows are
            // loaded here and the new book links to tracked entities; either one is null when no
            // row has that id.
            var category = db.tblcategory.Where(c => c.id == b.tblcategory.id).FirstOrDefault();

            var writer = db.tblwriter.Where(w => w.id == b.tblwriter.id).FirstOrDefault();

            // New books start active so Index shows them.
            b.status = true;
            b.tblcategory = category;
            b.tblwriter = writer;
            db.tblbook.Add(b);
            db.SaveChanges();
            return RedirectToAction("Index");
        
        
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteBook(int id)
        {
            var book = db.tblbook.Find(id);
            // The row and its movements stay in the database; the book is only hidden from Index.
            book.status = false;
            db.SaveChanges();
            return RedirectToAction("Index");
            }

        public ActionResult FetchBook(int id)
        {
            var book = db.tblbook.Find(id);

            ViewBag.categories = (from i in db.tblcategory.ToList()
                                  select new SelectListItem
                                  {
                                      Text = i.name,
                                      Value = i.id.ToString()
                                  }).ToList();

            ViewBag.writers = (from i in db.tblwriter.ToList()
                               select new SelectListItem
                               {
                                   Text = i.name + " " + i.surname,
                                   Value = i.id.ToString()
                               }).ToList();

            return View("FetchBook", book);
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult UpdateBook(tblbook bo)
        {
            var book = db.tblbook.Find(bo.id);
            book.name = bo.name;

            // Unlike NewBook, the edit sets the foreign key columns directly from the loaded rows'
            // ids.
            var category = db.tblcategory.Where(x => x.id == bo.tblcategory.id).FirstOrDefault();
            book.category = category.id;

            var writer = db.tblwriter.Where(x => x.id == bo.tblwriter.id).FirstOrDefault();
            book.writer = writer.id;

            book.publicationyear = bo.publicationyear;
            book.publicationhome = bo.publicationhome;
            book.pages = bo.pages;
            // Saving an edit also makes a book active again if it had been set inactive.
            book.status = true;
            db.SaveChanges();
            return RedirectToAction("Index");
    
        }

    }
}
