using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Library.Models.Entity;

namespace Library
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }

        // Roles for [Authorize(Roles = ...)]: the signed-in admin's tbladmin.authority.
        protected void Application_PostAuthenticateRequest()
        {
            var user = Context.User;
            if (user == null || !user.Identity.IsAuthenticated) return;
            using (var db = new DbLibraryProjectEntities())
            {
                string name = user.Identity.Name;
                var roles = db.tbladmin.Where(x => x.username == name).Select(x => x.authority).ToArray();
                Context.User = new GenericPrincipal(user.Identity, roles);
            }
        }
    }
}
