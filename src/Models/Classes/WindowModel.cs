/*
 * Carries a sequence of books and a sequence of about-us rows together to a single view.
 */
using System.Collections.Generic;
using System.Web;
using Library.Models.Entity;
namespace Library.Models.Classes
{
    public class WindowModel
    {
        public IEnumerable<tblbook> book { get; set; }
        public IEnumerable<tblaboutus> about { get; set; }
    }
}
