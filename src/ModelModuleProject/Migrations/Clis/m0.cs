/*
 * Builds the initial database schema and can remove it again. Up creates an animal registry whose
 * rows point to breed, sex and breeder lookups and to two parent rows in the same table, then
 * samples owned by animals and tests owned by samples, each hanging off further lookup tables. It
 * also creates two tables with no relations at all: a mapping table and a log table. Down removes
 * everything by dropping constraints, then indexes, then tables. The other half of this partial
 * class supplies the migration id and the serialized target model that Entity Framework compares
 * against when it decides whether this step has run.
 */
namespace VELRATOR.ModelModuleProject.Migrations.Clis
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class m0 : DbMigration
    {
        /// <summary>
        /// Every primary key is an identity int, and every lookup reference is a nullable int, so a
        /// row can be saved before its lookup values are known.
        /// </summary>
        public override void Up()
        {
            // DadId and MomId reference this same table, which lets pedigrees chain through
            // Animals itself; both are nullable so founders with unknown parents fit. IdStr is
            // varchar(250) rather than nvarchar(max) because SQL Server cannot put an index key on
            // a max-length column, and the unique "UniqueId" index depends on that. Under SQL
            // Server's unique-index rules, at most one row may have a NULL IdStr.
            CreateTable(
                "dbo.Animals",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        IdStr = c.String(maxLength: 250, unicode: false),
                        Name = c.String(),
                        Herd = c.String(),
                        Comments = c.String(),
                        DateBirth = c.DateTime(),
                        IsActive = c.Boolean(),
                        IsDeleted = c.Boolean(),
                        IsImported = c.Boolean(),
                        RaceId = c.Int(),
                        SexId = c.Int(),
                        BreederId = c.Int(),
                        DadId = c.Int(),
                        MomId = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Breeders", t => t.BreederId)
                .ForeignKey("dbo.Animals", t => t.DadId)
                .ForeignKey("dbo.Animals", t => t.MomId)
                .ForeignKey("dbo.Races", t => t.RaceId)
                .ForeignKey("dbo.Sexes", t => t.SexId)
                .Index(t => t.IdStr, name: "UniqueId", unique: true)
                .Index(t => t.RaceId)
                .Index(t => t.SexId)
                .Index(t => t.BreederId)
                .Index(t => t.DadId)
                .Index(t => t.MomId);
            
            // Breeders, Races, Quantities, SampleStatus, SampleTypes, ChipTypes and Sexes share
            // the same two-column shape: an identity Id and a free-text Name. Name carries no
            // unique index, so duplicate names are accepted.
            CreateTable(
                "dbo.Breeders",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Races",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // AnimalId is the only required reference here and is the only one set to cascade, so
            // deleting an animal deletes its samples. Tests cascade from Samples in the same way,
            // so the deletion reaches their tests too. The other references, including both links
            // into Quantities, use no cascade, so a lookup row still in use blocks its own
            // deletion. Index names only need to be unique per table in SQL Server, which lets
            // Samples reuse the name "UniqueId" for its LabNr index.
            CreateTable(
                "dbo.Samples",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        LabNr = c.String(maxLength: 250, unicode: false),
                        DateSending = c.DateTime(),
                        DateTaking = c.DateTime(),
                        DateIzolating = c.DateTime(),
                        DateReceiving = c.DateTime(),
                        TrackNr = c.String(),
                        Comments = c.String(),
                        Mass = c.Double(),
                        Concentration = c.Double(),
                        Validity = c.Boolean(),
                        Restrictions = c.Boolean(),
                        SampleTypeId = c.Int(),
                        QuantityId = c.Int(),
                        IzolatQuantityId = c.Int(),
                        SampleStatusId = c.Int(),
                        AnimalId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Animals", t => t.AnimalId, cascadeDelete: true)
                .ForeignKey("dbo.Quantities", t => t.IzolatQuantityId)
                .ForeignKey("dbo.Quantities", t => t.QuantityId)
                .ForeignKey("dbo.SampleStatus", t => t.SampleStatusId)
                .ForeignKey("dbo.SampleTypes", t => t.SampleTypeId)
                .Index(t => t.LabNr, name: "UniqueId", unique: true)
                .Index(t => t.SampleTypeId)
                .Index(t => t.QuantityId)
                .Index(t => t.IzolatQuantityId)
                .Index(t => t.SampleStatusId)
                .Index(t => t.AnimalId);
            
            CreateTable(
                "dbo.Quantities",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.SampleStatus",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.SampleTypes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Each test must belong to exactly one sample through SampleId. TestId gets the same
            // varchar(250) and unique "UniqueId" treatment as IdStr and LabNr, for the same
            // indexing reason.
            CreateTable(
                "dbo.Tests",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        TestId = c.String(maxLength: 250, unicode: false),
                        RecordingTimeStamp = c.DateTime(),
                        TaqmanSampleName = c.String(),
                        TestStatus = c.String(),
                        ChipProject = c.String(),
                        WellPosition = c.String(),
                        DCq = c.Double(),
                        SnpCallQc = c.Boolean(),
                        StructureQC = c.Boolean(),
                        Timestamp = c.Boolean(),
                        ChipTypeId = c.Int(),
                        SampleId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.ChipTypes", t => t.ChipTypeId)
                .ForeignKey("dbo.Samples", t => t.SampleId, cascadeDelete: true)
                .Index(t => t.TestId, name: "UniqueId", unique: true)
                .Index(t => t.ChipTypeId)
                .Index(t => t.SampleId);
            
            CreateTable(
                "dbo.ChipTypes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Sexes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // No foreign keys are declared here, so IdDna is an ordinary required int that the
            // database does not check against any other table. The three measure columns are
            // varbinary(max) blobs whose contents the schema does not interpret.
            CreateTable(
                "dbo.MappingCsvs",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        IdDna = c.Int(nullable: false),
                        Path = c.String(),
                        DnaMeasure = c.Binary(),
                        SampleMeasure = c.Binary(),
                        CqMeasure = c.Binary(),
                    })
                .PrimaryKey(t => t.Id);
            
            // This table stands alone, and every column except Id accepts NULL, so a log row can
            // be written with any subset of fields filled in.
            CreateTable(
                "dbo.RecordLog",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Time = c.DateTime(),
                        SenderId = c.String(),
                        LogLevelTitle = c.String(),
                        Title = c.String(),
                        Message = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        /// <summary>
        /// Down undoes Up in reverse dependency order. It must run against the schema exactly as Up
        /// left it, because every constraint and index is addressed by the name Up gave it.
        /// </summary>
        public override void Down()
        {
            // Foreign keys go first. SQL Server refuses to drop a table that another table's
            // constraint still references, and the self-references on Animals would even block
            // dropping Animals on its own.
            DropForeignKey("dbo.Animals", "SexId", "dbo.Sexes");
            DropForeignKey("dbo.Tests", "SampleId", "dbo.Samples");
            DropForeignKey("dbo.Tests", "ChipTypeId", "dbo.ChipTypes");
            DropForeignKey("dbo.Samples", "SampleTypeId", "dbo.SampleTypes");
            DropForeignKey("dbo.Samples", "SampleStatusId", "dbo.SampleStatus");
            DropForeignKey("dbo.Samples", "QuantityId", "dbo.Quantities");
            DropForeignKey("dbo.Samples", "IzolatQuantityId", "dbo.Quantities");
            DropForeignKey("dbo.Samples", "AnimalId", "dbo.Animals");
            DropForeignKey("dbo.Animals", "RaceId", "dbo.Races");
            DropForeignKey("dbo.Animals", "MomId", "dbo.Animals");
            DropForeignKey("dbo.Animals", "DadId", "dbo.Animals");
            DropForeignKey("dbo.Animals", "BreederId", "dbo.Breeders");
            // Indexes given as a column array resolve to Entity Framework's default names, such as
            // IX_SampleId. Indexes created with an explicit name, like "UniqueId", must be dropped
            // by that name instead.
            DropIndex("dbo.Tests", new[] { "SampleId" });
            DropIndex("dbo.Tests", new[] { "ChipTypeId" });
            DropIndex("dbo.Tests", "UniqueId");
            DropIndex("dbo.Samples", new[] { "AnimalId" });
            DropIndex("dbo.Samples", new[] { "SampleStatusId" });
            DropIndex("dbo.Samples", new[] { "IzolatQuantityId" });
            DropIndex("dbo.Samples", new[] { "QuantityId" });
            DropIndex("dbo.Samples", new[] { "SampleTypeId" });
            DropIndex("dbo.Samples", "UniqueId");
            DropIndex("dbo.Animals", new[] { "MomId" });
            DropIndex("dbo.Animals", new[] { "DadId" });
            DropIndex("dbo.Animals", new[] { "BreederId" });
            DropIndex("dbo.Animals", new[] { "SexId" });
            DropIndex("dbo.Animals", new[] { "RaceId" });
            DropIndex("dbo.Animals", "UniqueId");
            // With no constraints left, the tables can go in any order. This sequence is simply
            // the reverse of the order Up created them in.
            DropTable("dbo.RecordLog");
            DropTable("dbo.MappingCsvs");
            DropTable("dbo.Sexes");
            DropTable("dbo.ChipTypes");
            DropTable("dbo.Tests");
            DropTable("dbo.SampleTypes");
            DropTable("dbo.SampleStatus");
            DropTable("dbo.Quantities");
            DropTable("dbo.Samples");
            DropTable("dbo.Races");
            DropTable("dbo.Breeders");
            DropTable("dbo.Animals");
        }
    }
}
