/*
 * Serves the public page to anonymous visitors. GET shows all books and about-us rows in one
 * model, and POST stores a submitted contact message and then redirects back to GET.
 */
using Library.Models.Classes;
using Library.Models.Entity;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Library.Controllers
{
    [AllowAnonymous]

    public class WindowController : Controller
    {
        DbLibraryProjectEntities db = new DbLibraryProjectEntities();

        [HttpGet]
        public ActionResult Index()
        {
            WindowModel model = new WindowModel();
            model.book = db.tblbook.ToList();
            model.about = db.tblaboutus.ToList();
            return View(model);
        }


        [HttpPost]
        public ActionResult Index(tblcontact c)
        {
            db.tblcontact.Add(c);
            db.SaveChanges();
            // Redirecting stops a browser refresh from posting the same message again.
            return RedirectToAction("Index");
        }






    }
}
