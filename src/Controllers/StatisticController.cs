/*
 * Serves the library's statistics pages. Index and LinqCard run count and sum queries on the
 * shared entity context and pass each result to their views through ViewBag, while Wheather,
 * WheatherCard and Galery only render views. UploadPhoto saves a posted file only when
 * IsImageFileName accepts its name, and then always returns to the gallery.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Library.Models.Entity;

namespace Library.Controllers
{
    public class StatisticController : Controller
    {
        // GET: Statistic
        DbLibraryProjectEntities db = new DbLibraryProjectEntities();
        public ActionResult Index()
        {

            ViewBag.user = db.tbluser.Count();

            ViewBag.book = db.tblbook.Count();

            // Books whose status is false are the ones counted as escrow.
            ViewBag.escrow = db.tblbook.Where(x => x.status == false).Count();

            ViewBag.money = db.tblpunishment.Sum(x => x.money);

            return View();
        }

        public ActionResult Wheather()
        {
            return View();
        }

        public ActionResult WheatherCard()
        {
            return View();
        }

        public ActionResult Galery() 
        {
            return View();
        }

        [HttpPost]
        public ActionResult UploadPhoto(HttpPostedFileBase file)
        {
            // A missing or empty upload, or a name that fails the image check, is dropped without
            // any message.
            if (file != null && file.ContentLength > 0 && IsImageFileName(file.FileName))
            {
                // Path.GetFileName strips any folder part sent by the client. The 32-hex-digit
                // GUID prefix stops two uploads with the same name from overwriting each other, so
                // "cat.png" is stored as "<guid>_cat.png".
                string filePath = Path.Combine(Server.MapPath("~/web2/photos"), Guid.NewGuid().ToString("N") + "_" + Path.GetFileName(file.FileName));
                // Save uploaded file to "photos" folder
                file.SaveAs(filePath);
            }
            // The redirect happens whether or not a file was saved.
            return RedirectToAction("Galery");
        }

        private static bool IsImageFileName(string fileName)
        {
            string name = Path.GetFileName(fileName);
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(Path.GetExtension(name)))
            {
                return false;
            }
            // The type is found from the extension alone, not from the file's contents. For
            // example, "a.JPG" maps to image/jpeg and passes, while "a.svg" maps to image/svg+xml
            // and is rejected.
            string mimeType = MimeMapping.GetMimeMapping(name);
            return mimeType != null && mimeType.StartsWith("image/", StringComparison.OrdinalIgnoreCase) && !mimeType.StartsWith("image/svg", StringComparison.OrdinalIgnoreCase);
        }

        public ActionResult LinqCard()
        {
            ViewBag.book = db.tblbook.Count();

            ViewBag.category = db.tblcategory.Count();

            ViewBag.user = db.tbluser.Count();

            ViewBag.money = db.tblpunishment.Sum(x => x.money);

            ViewBag.escrow = db.tblbook.Where(x => x.status == false).Count();

            ViewBag.message = db.tblcontact.Count();

            ViewBag.writer = db.AuthorWithTheMostBooks().FirstOrDefault();

            // Finds the publisher with the most books. The result is an anonymous object holding
            // only key, or null when there are no books.
            ViewBag.publisher = db.tblbook.GroupBy(x => x.publicationhome).OrderByDescending(y => y.Count()).
                Select(y => new
                {
                    key = y.Key
                }).FirstOrDefault();

            ViewBag.mostbook = db.MOSTREADINGBOOK().FirstOrDefault();

            ViewBag.successfulemployee = db.successfulemployee().FirstOrDefault();

            // A movement counts only when its purchasedate equals today at midnight exactly.
            ViewBag.escrowbook = db.tblmovement.Where(x => x.purchasedate == DateTime.Today).Select(c => c.book).Count();

            ViewBag.activeuser = db.activeuser().FirstOrDefault();

            return View();
        }
    }
}
