/*
 * Starts the MVC site by registering global filters and routes, and after each request is
 * authenticated wraps the signed-in identity in a principal whose role checks query the admin
 * table.
 */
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

        // Admins get their tbladmin.authority as role; it is read only when [Authorize(Roles = ...)] asks.
        protected void Application_PostAuthenticateRequest()
        {
            var user = Context.User;
            // Anonymous requests keep their principal; the identity is reused unchanged, so its
            // name still drives the lookup.
            if (user != null && user.Identity.IsAuthenticated) Context.User = new AdminPrincipal(user.Identity);
        }
    }

    class AdminPrincipal : IPrincipal
    {
        public AdminPrincipal(IIdentity identity) { Identity = identity; }

        public IIdentity Identity { get; }

        public bool IsInRole(string role)
        {
            using (var db = new DbLibraryProjectEntities())
            {
                string name = Identity.Name;
                // True when any admin row with this username has an authority equal to the role;
                // an unknown name gives false.
                return db.tbladmin.Where(x => x.username == name).Select(x => x.authority).ToArray().Contains(role);
            }
        }
    }
}
