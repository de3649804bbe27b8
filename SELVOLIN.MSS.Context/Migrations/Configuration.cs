/*
 * EF migrations settings for NHDbContext: automatic migrations are off, so schema changes need
 * explicit migration classes, and seeding adds nothing.
 */
namespace SELVOLIN.MSS.Context.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;

    internal sealed class Configuration : DbMigrationsConfiguration<NHDbContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
            MigrationsDirectory = "Migrations";
        }

        protected override void Seed(NHDbContext context)
        {
        }
    }
}
