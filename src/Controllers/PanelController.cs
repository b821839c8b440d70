/*
 * Serves the signed-in member's panel, where each action finds the member through the e-mail
 * stored in Session["email"] and looks up the matching tbluser row. OnActionExecuting runs before
 * each action and sends a visitor with no session e-mail back to Login/SignIn. The GET Index
 * gathers profile fields and several counts into ViewBag for the view, and the POST Index writes
 * edited profile fields back to the same row. All actions share the one database context held in
 * the field.
 */
using Library.Models.Entity;
using System;
using System.Data.Entity;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace Library.Controllers
{
    [Authorize]
    public class PanelController : Controller
    {

        DbLibraryProjectEntities db = new DbLibraryProjectEntities();

        // The member pages need the member's e-mail from the session; without it, sign in again.
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // LogOut is exempted so a visitor whose session has already expired can still clear
            // the forms-authentication sign-in.
            if (Session["email"] == null && filterContext.ActionDescriptor.ActionName != "LogOut")
                filterContext.Result = RedirectToAction("SignIn", "Login");
        }


        [Authorize]
        public ActionResult Index()
        {
            string usermail = (string)Session["email"];

            var values = db.tblannouncements.ToList();

            // Each ViewBag line runs its own query against tbluser; if no row has this e-mail,
            // every field comes back null.
            ViewBag.name = db.tbluser.Where(x => x.email == usermail).Select(y => y.name).FirstOrDefault();
            ViewBag.surname = db.tbluser.Where(x => x.email == usermail).Select(y => y.surname).FirstOrDefault();
            ViewBag.photo = db.tbluser.Where(x => x.email == usermail).Select(y => y.photo).FirstOrDefault();
            ViewBag.username = db.tbluser.Where(x => x.email == usermail).Select(y => y.username).FirstOrDefault();
            ViewBag.school = db.tbluser.Where(x => x.email == usermail).Select(y => y.school).FirstOrDefault();
            ViewBag.phone = db.tbluser.Where(x => x.email == usermail).Select(y => y.phone).FirstOrDefault();
            ViewBag.email = db.tbluser.Where(x => x.email == usermail).Select(y => y.email).FirstOrDefault();

            // With no matching user, FirstOrDefault yields the default id, and the counts below
            // then filter on that value.
            var userid = db.tbluser.Where(x => x.email == usermail).Select(y => y.id).FirstOrDefault();


            // Movements are linked to the member by user id, while messages on the next line are
            // matched by receiver e-mail.
            ViewBag.books = db.tblmovement.Where(x => x.users == userid).Count();
            ViewBag.messages = db.tblmessage.Where(x => x.receiver==usermail).Count();


            // Counts every announcement, not only those tied to this member.
            ViewBag.announcements = db.tblannouncements.Count();


            return View(values);
        }


        [HttpPost]
        public ActionResult Index(tbluser u)
        {
            string user = (string)Session["email"];

            // The row is tracked by the context, so the assignments below are written by
            // SaveChanges.
            var usr = db.tbluser.FirstOrDefault(x => x.email == user);
            // Only these fields are copied, so email and status in the posted form never change
            // the stored row.
            usr.password = u.password;
            usr.name = u.name;
            usr.surname = u.surname;
            usr.username = u.username;
            usr.phone = u.phone;
            usr.photo = u.photo;
            usr.school = u.school;

            db.SaveChanges();


            // Redirecting to the GET action means refreshing the page does not post the form
            // again.
            return RedirectToAction("Index");
        }

        public ActionResult MyBooks()
        {
            string user = (string)Session["email"];



            var userid = db.tbluser.Where(x => x.email == user).Select(y => y.id).FirstOrDefault();
            var movements = db.tblmovement.Where(x => x.users == userid).ToList();
            return View(movements);
        }

        public ActionResult Announcement() {

            var values = db.tblannouncements.ToList();

            return View(values);
        }

        public ActionResult LogOut()
        {
            FormsAuthentication.SignOut();
            return RedirectToAction("SignIn", "Login");
        }

        public PartialViewResult Partial1()
        {
            return PartialView();
        }
        public PartialViewResult Partial2()
        {
            string user = (string)Session["email"];
            var userid = db.tbluser.Where(x => x.email == user).Select(y => y.id).FirstOrDefault();
            // Partial2 receives the member entity, or null if no id matched.
            var member = db.tbluser.Find(userid);
            return PartialView("Partial2", member);
        }
    }
}
