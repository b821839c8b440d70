/*
 * Entity row for a library member; the Required attributes make MVC validation reject a blank
 * name, surname, password or email with the given message, while username, phone, photo, school
 * and the nullable status may stay empty.
 */
namespace Library.Models.Entity
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    public partial class tbluser
    {
        public int id { get; set; }
        [Required(ErrorMessage = "Name cannot be empty")]
        public string name { get; set; }
        [Required(ErrorMessage = "Surname cannot be empty")]
        public string surname { get; set; }
        public string username { get; set; }
        [Required(ErrorMessage = "Password cannot be empty")]
        public string password { get; set; }
        public string phone { get; set; }
        [Required(ErrorMessage = "Email cannot be empty")]
        public string email { get; set; }
        public string photo { get; set; }
        public string school { get; set; }
        public Nullable<bool> status { get; set; }
    }
}
