/*
 * Holds one about-us text row, keyed by a byte id.
 */
namespace Library.Models.Entity
{
    public partial class tblaboutus
    {
        public byte id { get; set; }
        public string explanation { get; set; }
    }
}
