/*
 * Lists, creates, shows, edits and deletes announcement rows through one context per controller
 * instance. Create, update and delete each save at once and then redirect to Index, so the list
 * reloads after every change.
 */
using Library.Models.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Library.Controllers
{
    public class AnnouncementsController : Controller
    {
        DbLibraryProjectEntities db = new DbLibraryProjectEntities();
        // GET: Announcements
        public ActionResult Index()
        {
            List<tblannouncements> items = db.tblannouncements.ToList();
            return View(items);

        }
        [HttpGet]
        public ActionResult NewAnnouncement()
        {
            return View();
        }

        [HttpPost]
        public ActionResult NewAnnouncement(tblannouncements an)
        {
            db.tblannouncements.Add(an);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteAnnouncement(int id)
        {
            // The key is a byte, so the int id is converted to match; Convert.ToByte throws
            // OverflowException for ids below 0 or above 255.
            var delete = db.tblannouncements.Find(Convert.ToByte(id));
            db.tblannouncements.Remove(delete);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        public ActionResult AnnouncementDetails(tblannouncements a)
        {
            // Only the id of the bound model is used; when no row has it, Find returns null and
            // the view receives null.
            tblannouncements announcement = db.tblannouncements.Find(a.id);
            return View(announcement);
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult UpdateAnnouncement(tblannouncements a)
        {
            var announcement = db.tblannouncements.Find(a.id);
            // Only category, contents and date are copied onto the tracked entity, so SaveChanges
            // writes just those columns.
            announcement.category = a.category;
            announcement.contents = a.contents;
            announcement.date = a.date;
            db.SaveChanges();
            return RedirectToAction("Index");
        }
    }
}
