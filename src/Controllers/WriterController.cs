/*
 * Manages writers through Entity Framework: a searchable list of active writers, creation, soft
 * deletion, editing and each writer's books. Write actions save on the controller's context and
 * redirect to Index, which shows only writers with status true.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Library.Models.Entity;

namespace Library.Controllers
{
    public class WriterController : Controller
    {

        DbLibraryProjectEntities db = new DbLibraryProjectEntities();

        // GET: Writer
        public ActionResult Index(string w)
        {
            // The query is not run yet, so the optional name filter below is added to it and both
            // run in the database at ToList.
            var writers = db.tblwriter.Where(x => x.status == true).Select(x => x);
            // A null or empty w lists all active writers; otherwise only writers whose name
            // contains w as a substring are listed.
            if (!string.IsNullOrEmpty(w))
            {
                writers = writers.Where(x => x.name.Contains(w));
            }
            return View(writers.ToList());
        }


        [HttpGet]
        public ActionResult NewWriter()
        {
            return View();
        }
        [HttpPost]
        public ActionResult NewWriter(tblwriter w)
        {
            if (!ModelState.IsValid)
            {
                return View("NewWriter");
            }
            db.tblwriter.Add(w);
            w.status = true;
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteWriter(int id)
        {
            var writer = db.tblwriter.Find(id);
            // This is a soft delete: the row stays in the table but Index no longer lists it.
            writer.status = false;
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        public ActionResult FetchWriter(int id)
        {
            var writer = db.tblwriter.Find(id);
            return View("FetchWriter", writer);
        }
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult UpdateWriter(tblwriter wr)
        {
            // Only name, surname and detail are copied, so status keeps its stored value.
            var w = db.tblwriter.Find(wr.id);
            w.name = wr.name;
            w.surname = wr.surname;
            w.detail = wr.detail;
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        public ActionResult WriterBooks(int id)
        {
            var books = db.tblbook.Where(x => x.writer == id).ToList();
            ViewBag.name = db.tblwriter.Where(y => y.id == id).Select(z => z.name + " " + z.surname).FirstOrDefault();

            return View(books);
        }

    }
}
