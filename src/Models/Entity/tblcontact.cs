/*
 * Entity row for a contact form entry: sender name, mail address, subject and message.
 */
namespace Library.Models.Entity
{
    public partial class tblcontact
    {
        public int id { get; set; }
        public string name { get; set; }
        public string mail { get; set; }
        public string subject { get; set; }
        public string message { get; set; }
    }
}
