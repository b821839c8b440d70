/*
 * Gives the controllers access to the database as an Entity Framework database-first context. Each
 * DbSet maps one table, and each method runs an imported stored function that returns a sequence
 * of strings. Both the connection and the model mapping come from the named connection string, and
 * the function calls go through the underlying ObjectContext.
 */
namespace Library.Models.Entity
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;
    
    public partial class DbLibraryProjectEntities : DbContext
    {
        /// <summary>
        /// With the name= prefix the value is looked up only as a connection string name in the
        /// configuration file and is never treated as a database name.
        /// </summary>
        public DbLibraryProjectEntities()
            : base("name=DbLibraryProjectEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The model comes from the designer's mapping, so building it from code is refused;
            // this runs only when the connection string carries no such mapping.
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<sysdiagrams> sysdiagrams { get; set; }
        public virtual DbSet<tblbook> tblbook { get; set; }
        public virtual DbSet<tblcategory> tblcategory { get; set; }
        public virtual DbSet<tblemployee> tblemployee { get; set; }
        public virtual DbSet<tblmovement> tblmovement { get; set; }
        public virtual DbSet<tblpunishment> tblpunishment { get; set; }
        public virtual DbSet<tbltill> tbltill { get; set; }
        public virtual DbSet<tbluser> tbluser { get; set; }
        public virtual DbSet<tblwriter> tblwriter { get; set; }
        public virtual DbSet<tblaboutus> tblaboutus { get; set; }
        public virtual DbSet<tblcontact> tblcontact { get; set; }
        public virtual DbSet<tblmessage> tblmessage { get; set; }
        public virtual DbSet<tblannouncements> tblannouncements { get; set; }
        public virtual DbSet<tbladmin> tbladmin { get; set; }
    
        public virtual ObjectResult<string> AuthorWithTheMostBooks()
        {
            // ExecuteFunction calls the imported function by name, and the returned ObjectResult
            // can be enumerated only once.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("AuthorWithTheMostBooks");
        }
    
        public virtual ObjectResult<string> MOSTREADINGBOOK()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("MOSTREADINGBOOK");
        }

        public virtual ObjectResult<string> MostActiveUseR()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("MostActiveUseR");
        }

        public virtual ObjectResult<string> successfulemployee()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("successfulemployee");
        }

        public virtual ObjectResult<string> activeuser()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("activeuser");
        }
    }
}
