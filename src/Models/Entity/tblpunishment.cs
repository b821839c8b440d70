/*
 * A punishment row pointing to both a user and a movement, with optional start and end dates and a
 * decimal amount; every field except id may be null.
 */
namespace Library.Models.Entity
{
    using System;
    
    public partial class tblpunishment
    {
        public int id { get; set; }
        public Nullable<int> users { get; set; }
        public Nullable<int> movement { get; set; }
        public Nullable<System.DateTime> startingdate { get; set; }
        public Nullable<System.DateTime> enddate { get; set; }
        public Nullable<decimal> money { get; set; }
    
        public virtual tblmovement tblmovement { get; set; }
        public virtual tbluser tbluser { get; set; }
    }
}
