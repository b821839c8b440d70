/*
 * Manages library users through Entity Framework: paged listing, creation, soft deletion, editing
 * and a user's movement history. Every write action saves on the controller's context and
 * redirects to Index, which lists only rows with status true.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using PagedList;
using Library.Models.Entity;

namespace Library.Controllers
{
    public class UserController : Controller
    {
        // GET: User
        DbLibraryProjectEntities db = new DbLibraryProjectEntities();


        public ActionResult Index(int page = 1)
        {
            // Loads every active user into memory and pages it there, 10 per page with page 1
            // first, so page 3 shows items 21 to 30.
            var users = db.tbluser.Where(x => x.status == true).ToList().ToPagedList(page, 10);
            return View(users);
        }



        [HttpGet]
        public ActionResult NewUser()
        {
            return View();
        }

        [HttpPost]
        public ActionResult NewUser(tbluser us)
        {
            if (!ModelState.IsValid)
            {
                return View("NewUser");
            }

            db.tbluser.Add(us);
            // Setting status after Add still reaches the database, because the context tracks the
            // added entity until SaveChanges.
            us.status = true;
            db.SaveChanges();

            return RedirectToAction("Index");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteUser(int id)
        {
            tbluser user = db.tbluser.Find(id);
            // This is a soft delete: the row stays in the table but drops out of Index.
            user.status = false;
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        public ActionResult FetchUser(int id)
        {
            var user = db.tbluser.Find(id);
            
            
            return View("FetchUser", user);
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult UpdateUser(tbluser us)
        { 
            // Copies only the listed fields onto the tracked row, so status and id keep their
            // stored values.
            var user = db.tbluser.Find(us.id);
            user.name = us.name;
            user.surname = us.surname;
            user.username = us.username;
            user.password = us.password;
            user.phone = us.phone;
            user.email = us.email;
            user.photo = us.photo;
            user.school = us.school;
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        public ActionResult LastBooks(int id)
        {
            var books = db.tblmovement.Where(x => x.users == id).ToList();
            // Builds the display name as "name surname", or null when no user has this id.
            ViewBag.name = db.tbluser.Where(y => y.id == id).Select(z => z.name + " " + z.surname).FirstOrDefault();
            return View(books);
        }
    }
}
