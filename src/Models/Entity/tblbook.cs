/*
 * A book row with nullable category and writer keys, a navigation property for each, and the
 * collection of movements that reference it.
 */
namespace Library.Models.Entity
{
    using System;
    using System.Collections.Generic;
    
    public partial class tblbook
    {
        /// <summary>
        /// The movement collection starts empty, so callers can add to it without a null check.
        /// </summary>
        public tblbook()
        {
            this.tblmovement = new HashSet<tblmovement>();
        }
    
        public int id { get; set; }
        public string name { get; set; }
        public Nullable<byte> category { get; set; }
        public Nullable<int> writer { get; set; }
        public string publicationyear { get; set; }
        public string publicationhome { get; set; }
        public string pages { get; set; }
        /// <summary>
        /// BookController's Index lists only books set to true; rows that are null or false stay
        /// hidden.
        /// </summary>
        public Nullable<bool> status { get; set; }
        public string bookphoto { get; set; }
    
        public virtual tblcategory tblcategory { get; set; }
        public virtual tblwriter tblwriter { get; set; }
        public virtual ICollection<tblmovement> tblmovement { get; set; }
    }
}
