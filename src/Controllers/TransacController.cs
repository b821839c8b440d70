/*
 * Shows movement records whose transactionstatus is true, loading them into a list that becomes
 * the Index view's model.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Library.Models.Entity;

namespace Library.Controllers
{
    public class TransacController : Controller
    {
        // GET: Transac
        DbLibraryProjectEntities db = new DbLibraryProjectEntities();
        public ActionResult Index()
        {
            var value = db.tblmovement.Where(x => x.transactionstatus == true).ToList();
            return View(value);
        }
    }
}
