/*
 * A book category with a byte key, a name and a nullable status flag, plus the books that point to
 * it; that collection starts empty rather than null.
 */
namespace Library.Models.Entity
{
    using System;
    using System.Collections.Generic;
    
    public partial class tblcategory
    {
        public tblcategory()
        {
            this.tblbook = new HashSet<tblbook>();
        }
    
        public byte id { get; set; }
        public string name { get; set; }
        public Nullable<bool> status { get; set; }
    
        public virtual ICollection<tblbook> tblbook { get; set; }
    }
}
