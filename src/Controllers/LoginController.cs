/*
 * Signs users in by looking up a tbluser row whose email and password both equal the posted
 * values.
 */
using Library.Models.Entity;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace Library.Controllers
{
    [AllowAnonymous]
    public class LoginController : Controller
    {
        DbLibraryProjectEntities db = new DbLibraryProjectEntities();

     

        public ActionResult SignIn()
        {
      
            return View();
        }
        [HttpPost]
        public ActionResult SignIn(tbluser u)
        {
            var userInfo = db.tbluser.FirstOrDefault(x => x.email == u.email && x.password == u.password);
            if (userInfo!=null)
            {
                // On a match, the forms-authentication cookie is non-persistent, and the session
                // keeps email, name and surname; MessageController reads Session["email"] to find
                // the current member. A failed match redisplays the form.
                FormsAuthentication.SetAuthCookie(userInfo.email, false);
                Session["email"] = userInfo.email.ToString();
                Session["name"] = userInfo.name.ToString();
                Session["surname"] = userInfo.surname.ToString();
                return RedirectToAction("Index","Panel");
            }
            return View();
        }


    }
}
