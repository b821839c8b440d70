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

            var value1 = db.tbluser.Count();
            ViewBag.u = value1;

            var value2 = db.tblbook.Count();
            ViewBag.b = value2;

            var value3 = db.tblbook.Where(x => x.status == false).Count();
            ViewBag.g = value3;

            var value6 = db.tblpunishment.Sum(x => x.money);
            ViewBag.m = value6;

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
            if (file != null && file.ContentLength > 0 && IsImageFileName(file.FileName))
            {
                string filePath = Path.Combine(Server.MapPath("~/web2/photos"), Guid.NewGuid().ToString("N") + "_" + Path.GetFileName(file.FileName));
                // Save uploaded file to "photos" folder
                file.SaveAs(filePath);
            }
            return RedirectToAction("Galery");
        }

        private static bool IsImageFileName(string fileName)
        {
            string name = Path.GetFileName(fileName);
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(Path.GetExtension(name)))
            {
                return false;
            }
            string mimeType = MimeMapping.GetMimeMapping(name);
            return mimeType != null && mimeType.StartsWith("image/", StringComparison.OrdinalIgnoreCase) && !mimeType.StartsWith("image/svg", StringComparison.OrdinalIgnoreCase);
        }

        public ActionResult LinqCard()
        {
            var value1 = db.tblbook.Count();
            ViewBag.book = value1;

            var value2 = db.tblcategory.Count();
            ViewBag.category = value2;

            var value3 = db.tbluser.Count();
            ViewBag.user = value3;

            var value6 = db.tblpunishment.Sum(x => x.money);
            ViewBag.money = value6;

            var value7 = db.tblbook.Where(x => x.status == false).Count();
            ViewBag.escrow = value7;

            var value8 = db.tblcontact.Count();
            ViewBag.message = value8;

            var value9 = db.AuthorWithTheMostBooks().FirstOrDefault();
            ViewBag.writer = value9;

            var value10 = db.tblbook.GroupBy(x => x.publicationhome).OrderByDescending(y => y.Count()).
                Select(y => new
                {
                    key = y.Key
                }).FirstOrDefault();
            ViewBag.publisher = value10;

            var value11 = db.MOSTREADINGBOOK().FirstOrDefault();
            ViewBag.mostbook = value11;

            var value12 = db.successfulemployee().FirstOrDefault();
            ViewBag.successfulemployee = value12;

            var value13 = db.tblmovement.Where(x => x.purchasedate == DateTime.Today).Select(c => c.book).Count();
            ViewBag.escrowbook = value13;

            var value14 = db.activeuser().FirstOrDefault();
            ViewBag.activeuser = value14;

            return View();
        }
    }
}
