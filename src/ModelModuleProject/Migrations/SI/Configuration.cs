/*
 * Configures Entity Framework code-first migrations for the SICtx context: migrations must be
 * added and applied explicitly, their classes live under Migrations\SI, and seeding does nothing.
 */
using System.Data.Entity.Migrations;

namespace VELRATOR.ModelModuleProject.Migrations.SI {
    internal sealed class Configuration : DbMigrationsConfiguration<ModelModuleProject.SpeciesIdentification.SICtx> {
        public Configuration() {
            AutomaticMigrationsEnabled = false;
            MigrationsDirectory = @"ModelModuleProject\Migrations\SI";
        }

        protected override void Seed(ModelModuleProject.SpeciesIdentification.SICtx context) {
        }
    }
}
