/*
 * Entity row holding a diagram's name and its integer id.
 */
namespace Library.Models.Entity
{
    public partial class sysdiagrams
    {
        public string name { get; set; }
        public int diagram_id { get; set; }
    }
}
