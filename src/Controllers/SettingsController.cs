/*
 * Manages administrator accounts in tbladmin. Index and Index2 each list every admin row.
 * NewAdmin, UpdateAdmin and DeleteAdmin add, edit and remove rows, then return to Index2.
 */
using Library.Models.Entity;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace Library.Controllers
{
    public class SettingsController : Controller
    {

        DbLibraryProjectEntities db = new DbLibraryProjectEntities();


        // GET: Settings
        public ActionResult Index()
        {
            var values = db.tbladmin.ToList();
            return View(values);
        }

        public ActionResult Index2()
        {

            var values = db.tbladmin.ToList();
            return View(values);
        }

        [HttpGet]
        public ActionResult NewAdmin()
        {
            return View();

        }

        [HttpPost]
        public ActionResult NewAdmin(tbladmin a)
        {

            db.tbladmin.Add(a);

            db.SaveChanges();
            return RedirectToAction("Index2");
        }

        /// <summary>
        /// Only a POST carrying an anti-forgery token reaches this action, so the delete form must
        /// render that token.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteAdmin(int id)
        {
            var admin = db.tbladmin.Find(id);
            db.tbladmin.Remove(admin);
            db.SaveChanges();
            return RedirectToAction("Index2");
        }

        [HttpGet]
        public ActionResult UpdateAdmin(int id)
        {
            var values = db.tbladmin.Find(id);
            return View("UpdateAdmin", values);

        }

        [HttpPost]
        public ActionResult UpdateAdmin(tbladmin ad)
        {
            // The stored row is loaded by the posted id, and only username, password and authority
            // are copied onto it. The other columns keep their saved values.
            var admin = db.tbladmin.Find(ad.id);
            admin.username = ad.username;
            admin.password = ad.password;
            admin.authority = ad.authority;


            db.SaveChanges();
            return RedirectToAction("Index2");
        }

    }
}
