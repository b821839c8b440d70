/*
 * A movement row that links a book, a user and an employee through nullable foreign keys, each
 * paired with its navigation property, and holds three optional dates and a nullable transaction
 * status.
 */
namespace Library.Models.Entity
{
    using System;
    using System.Collections.Generic;
    
    public partial class tblmovement
    {
        public tblmovement()
        {
            // The punishment collection starts empty, so callers can attach punishments to a new
            // movement without a null check.
            this.tblpunishment = new HashSet<tblpunishment>();
        }
    
        public int id { get; set; }
        /// <summary>
        /// Key types follow the referenced tables: book is an int like tblbook's id, while employee
        /// is a byte like tblemployee's id.
        /// </summary>
        public Nullable<int> book { get; set; }
        public Nullable<int> users { get; set; }
        public Nullable<byte> employee { get; set; }
        public Nullable<System.DateTime> purchasedate { get; set; }
        public Nullable<System.DateTime> returndate { get; set; }
        public Nullable<bool> transactionstatus { get; set; }
        public Nullable<System.DateTime> memberdate { get; set; }
    
        public virtual tblbook tblbook { get; set; }
        public virtual tblemployee tblemployee { get; set; }
        public virtual tbluser tbluser { get; set; }
        public virtual ICollection<tblpunishment> tblpunishment { get; set; }
    }
}
