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
            Class1 cs = new Class1();
            cs.book = db.tblbook.ToList();
            cs.about = db.tblaboutus.ToList();
            return View(cs);
        }


        [HttpPost]
        public ActionResult Index(tblcontact c)
        {
            db.tblcontact.Add(c);
            db.SaveChanges();
            return RedirectToAction("Index");
        }






    }
}
