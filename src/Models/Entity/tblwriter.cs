/*
 * Entity row for a writer; validation requires name and surname, while detail and the nullable
 * status may stay empty.
 */
namespace Library.Models.Entity
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    public partial class tblwriter
    {
        public int id { get; set; }
        [Required(ErrorMessage = "Name cannot be empty")]
        public string name { get; set; }
        [Required(ErrorMessage = "Surname cannot be empty")]
        public string surname { get; set; }
        public string detail { get; set; }
        public Nullable<bool> status { get; set; }
    }
}
