/*
 * A till row holding a month label as text and an optional decimal total.
 */
namespace Library.Models.Entity
{
    using System;
    
    public partial class tbltill
    {
        public int id { get; set; }
        public string month { get; set; }
        public Nullable<decimal> total { get; set; }
    }
}
