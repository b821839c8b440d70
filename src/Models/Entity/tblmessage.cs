/*
 * Entity row for a message, with sender, receiver, subject, contents and an optional date.
 */
namespace Library.Models.Entity
{
    using System;
    
    public partial class tblmessage
    {
        public int id { get; set; }
        public string sender { get; set; }
        public string receiver { get; set; }
        public string subject { get; set; }
        public string contents { get; set; }
        public Nullable<System.DateTime> date { get; set; }
    }
}
