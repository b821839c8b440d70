/*
 * Lets anonymous visitors register by posting a tbluser form, which is saved as an active account.
 */
using Library.Models.Entity;
using System.Web;
using System.Web.Mvc;

namespace Library.Controllers
{
    [AllowAnonymous]
    public class SignUpController : Controller
    {
        DbLibraryProjectEntities db = new DbLibraryProjectEntities();

        [HttpGet]
        public ActionResult SignUp()
        {
            return View();
        }

        [HttpPost]
        public ActionResult SignUp(tbluser u)
        {
            // Invalid input re-renders the form with its model-state errors and saves nothing.
            if (!ModelState.IsValid)
            {
                return View("SignUp");
            }


            db.tbluser.Add(u);
            // Setting status after Add still gets saved, because the entity is already tracked
            // when SaveChanges runs.
            u.status = true;

            db.SaveChanges();
            return View();
        }
    }
}
