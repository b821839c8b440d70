/*
 * Keeps the staff list with soft deletion: status marks active rows, and Index filters on it and
 * optionally on a substring of the employee name. Deletion only clears the flag. A new employee
 * must pass model validation before it is stored as active.
 */
using Library.Models.Entity;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Library.Controllers
{
    public class EmployeeController : Controller
    {
        DbLibraryProjectEntities db = new DbLibraryProjectEntities();
        // GET: Employee
        public ActionResult Index(string e)
        {
            var query = db.tblemployee.Where(x => x.status == true).Select(x => x);

            if (!string.IsNullOrEmpty(e))
            {
                query = query.Where(x => x.employee.Contains(e));
            }
            return View(query.ToList());
        }

        [HttpGet]
        public ActionResult NewEmployee()
        {
            return View();
        }

        [HttpPost]
        public ActionResult NewEmployee(tblemployee emp)
        {
            // Invalid input redisplays the form without touching the database; the view is named
            // explicitly so the NewEmployee form renders again.
            if (!ModelState.IsValid)
            {
                return View("NewEmployee");
            }

            db.tblemployee.Add(emp);
            emp.status = true;
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteEmployee(int id)
        {
            var emp = db.tblemployee.Find ( id);
            emp.status = false;
            db.SaveChanges();
            
            return RedirectToAction("Index");
        }

        public ActionResult FetchEmployee(int id)
        {
            var emp = db.tblemployee.Find(id);
            return View("FetchEmployee", emp);
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult UpdateEmployee(tblemployee emp)
        {
            var e = db.tblemployee.Find(emp.id);

            // Only the name is copied; status and the other columns on the tracked row keep their
            // stored values.
            e.employee = emp.employee;
            db.SaveChanges();
            return RedirectToAction("Index");
        }
    }
}
