/*
 * One announcement row; its byte key limits ids to 0–255, and the date may be null.
 */
namespace Library.Models.Entity
{
    using System;
    
    public partial class tblannouncements
    {
        public byte id { get; set; }
        public string category { get; set; }
        public string contents { get; set; }
        public Nullable<System.DateTime> date { get; set; }
    }
}
