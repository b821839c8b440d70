/*
 * Entity row for an admin: login name, password and authority role.
 */
namespace Library.Models.Entity
{
    public partial class tbladmin
    {
        public int id { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string authority { get; set; }
    }
}
