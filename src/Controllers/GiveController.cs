/*
 * Records book loans as movement rows and closes them on return. The GET form of GiveBook fills
 * drop-down lists of users, active books and employees, and its POST loads those rows before
 * inserting. Index lists only movements whose transactionstatus is still false. TakeBook shows a
 * loan with the days elapsed since its return date, and UpdateBook stores the member date and sets
 * transactionstatus to true.
 */
using Library.Models.Entity;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Library.Controllers
{
    public class GiveController : Controller
    {
        DbLibraryProjectEntities db = new DbLibraryProjectEntities();
        // GET: Give
        [Authorize(Roles = "a")]
        public ActionResult Index()
        {
            List<tblmovement> mov = db.tblmovement.Where(x => x.transactionstatus == false).ToList();
            return View(mov);
        }

        
        [HttpGet]
        public ActionResult GiveBook()
        {
            // ToList runs before the projection, so the string concatenation and id.ToString
            // happen in memory rather than in the database query.
            ViewBag.users = (from x in db.tbluser.ToList()
                             select new SelectListItem
                             {
                                 Text = x.name + " " + x.surname,
                                 Value = x.id.ToString()
                             }).ToList();
            ViewBag.books = (from x in db.tblbook.Where(x => x.status == true).ToList()
                             select new SelectListItem
                             {
                                 Text = x.name,
                                 Value = x.id.ToString()
                             }).ToList();
            ViewBag.employees = (from x in db.tblemployee.ToList()
                                 select new SelectListItem
                                 {
                                     Text = x.employee,
                                     Value = x.id.ToString()
                                 }).ToList();
            return View();
        }
        [HttpPost]
        public ActionResult GiveBook(tblmovement m)
        {
            // The posted form carries only ids inside nested objects; loading the rows and
            // assigning them makes the context link existing records instead of treating the stubs
            // as new ones.
            var user = db.tbluser.Where(x => x.id == m.tbluser.id).FirstOrDefault();
            var book = db.tblbook.Where(y => y.id == m.tblbook.id).FirstOrDefault();
            var employee = db.tblemployee.Where(z => z.id == m.tblemployee.id).FirstOrDefault();
            m.tbluser = user;
            m.tblbook = book;
            m.tblemployee = employee;
            db.tblmovement.Add(m);
            db.SaveChanges();
            return RedirectToAction("GiveBook");
        }

        public ActionResult TakeBook(tblmovement p)
        {
           
            var mov = db.tblmovement.Find(p.id);
            DateTime d1 = mov.returndate.Value;
            DateTime d2 = DateTime.Today;
            // The count is positive when today is after the return date: a return date three days
            // ago gives 3, and a later return date gives a negative value.
            TimeSpan d3 = d2 - d1;
            ViewBag.day = d3.TotalDays;
                
                
                       
           
            return View(mov);
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult UpdateBook(tblmovement mov) 
        {
            var m = db.tblmovement.Find(mov.id);
            m.memberdate = mov.memberdate;
            m.transactionstatus=true;
            db.SaveChanges();
            return RedirectToAction("Index");
        }
    }
}
