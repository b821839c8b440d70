/*
 * An employee row with a byte key, a name and a nullable status flag, plus the movements that
 * reference it; that collection starts empty rather than null.
 */
namespace Library.Models.Entity
{
    using System;
    using System.Collections.Generic;
    
    public partial class tblemployee
    {
        public tblemployee()
        {
            this.tblmovement = new HashSet<tblmovement>();
        }
    
        public byte id { get; set; }
        public string employee { get; set; }
        public Nullable<bool> status { get; set; }
    
        public virtual ICollection<tblmovement> tblmovement { get; set; }
    }
}
