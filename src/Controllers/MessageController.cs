/*
 * Handles messages between members, keyed by the e-mail address stored in the session at sign-in.
 * The inbox and sent lists filter on receiver and sender. New messages get the session e-mail as
 * sender and today's date, and Partial1 supplies the received and sent counts to a partial view.
 */
using Library.Models.Entity;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Library.Controllers
{
    public class MessageController : Controller
    {
        DbLibraryProjectEntities db = new DbLibraryProjectEntities();

        // The member pages need the member's e-mail from the session; without it, sign in again.
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Setting Result short-circuits the action, so the actions below can read the session
            // e-mail without their own null check.
            if (Session["email"] == null)
                filterContext.Result = RedirectToAction("SignIn", "Login");
        }

        // GET: Message
        public ActionResult Index()
        {
            var usermail = (string)Session["email"];

            var messages = db.tblmessage.Where(x => x.receiver == usermail).ToList();
            return View(messages);
        }

        public ActionResult SentMessages()
        {
            var usermail = (string)Session["email"];

            var messages = db.tblmessage.Where(x => x.sender == usermail).ToList();
            return View(messages);
        }


        [HttpGet]
        public ActionResult NewMessage()
        {
            return View();
        }

        [HttpPost]
        public ActionResult NewMessage(tblmessage m)
        {
            var usermail = Session["email"].ToString();
            m.sender = usermail;
            // DateTime.Today keeps only the date part, so the time of sending is not stored.
            m.date = DateTime.Today;
            db.tblmessage.Add(m);
            db.SaveChanges();
            return RedirectToAction("SentMessages", "Message");

        }

        public PartialViewResult Partial1()
        {
            var usermail = Session["email"].ToString();

            ViewBag.received = db.tblmessage.Where(x => x.receiver == usermail).Count();

            ViewBag.sent = db.tblmessage.Where(x => x.sender == usermail).Count();

            return PartialView();


        }
    }
}
