/*
 * Logs an administrator in: the GET action shows the form, and the POST action looks for a
 * tbladmin row whose username and password both equal the submitted ones, then signs that user in
 * and redirects to Statistic's Index.
 */
using Library.Models.Entity;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace Library.Controllers
{
    /// <summary>
    /// Lets anonymous requests reach the login, which the global AuthorizeAttribute would otherwise
    /// block.
    /// </summary>
    [AllowAnonymous]
    public class AdminController : Controller
    {
        DbLibraryProjectEntities db = new DbLibraryProjectEntities();
        // GET: Admin
        public ActionResult Admin()
        {
            return View();
        }
        [HttpPost]
        public ActionResult Admin(tbladmin a)
        {
            var admin = db.tbladmin.FirstOrDefault(x => x.username == a.username && x.password == a.password);
            if (admin != null)
            {
                // Passing false gives a non-persistent cookie, so the sign-in ends with the
                // browser session.
                FormsAuthentication.SetAuthCookie(admin.username, false);
                Session["username"] = admin.username.ToString();
                return RedirectToAction("Index", "Statistic");
            }
            return View();
        }
    }
}
