/*
 * Checks an animal against the database, exposes its IdStr as a string key, writes its fields into
 * a DataRow and checks its parents' sex. Each database check opens its own ClisCtx and disposes it
 * before returning, so no context or tracked entity is shared between calls. The checks read only
 * this instance's Id, IdStr and FullText, so these must be set before calling. The nested Headers
 * class holds the text for each column header.
 */
using VELRATOR.IOModuleProject;
using CsvHelper.Configuration;
using CsvHelper.Configuration.Attributes;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Animal : ICloneable, IDbId, ILabTypes<Animal>, IDictionaries, IFilter,
        ISlave<Sample>, ILogText, IDbQueryForMaster<Animal>, IDbQuery<Animal>, IInteractions<Animal>
        , IGroupInteractions<List<Animal>>, ITypeCommands, ITypeStatus, IRefreshModel<Animal>, IViewResource
        , IDialogBuilder, ITypeDbId, ITypeParents<Animal,Animal>, IDbName, IDataErrorInfo
        , ITestEntity<Animal>, IStringTableConverter, IDuplicate
        , IStringID<Animal>, IDataRowConverter
    {
        #region Method

        public async Task<bool> IsNewAsync()
        {
            using (ClisCtx ctx = new ClisCtx())
            {
                // Reads without tracking and returns true when no row has this Id.
                bool isNew = await ctx.Animals.AsNoTracking().FirstOrDefaultAsync(a => a.Id == Id) == null;
                return isNew;
            }
        }

        public bool IsDuplicate()
        {
            using (var ctx = new ClisCtx())
            {
                Animal ani = new Animal();
                // A blank Animal is created only to reach its QueryAll for this context.
                IQueryable<Animal> llis = ani.QueryAll(ctx);
                var dd = llis.Where(a => a.IdStr == IdStr).ToList();
                // IdStr is treated as unique, so two or more matches throw instead of picking one.
                if (dd.Count > 1)
                    throw new Exception($"More then one Animal with id{IdStr}in database!");
                if (dd.Count == 1)
                {
                    // Matching IdStr alone is not enough: with one stored row of the same IdStr
                    // but a different FullText, the result is false.
                    if (dd[0].FullText == FullText)
                        return true;
                }

                return false;
            }
        }

        public async Task<bool> IsDuplicateAsync()
        {
            using (var ctx = new ClisCtx())
            {
                Animal ani = new Animal();
                IQueryable<Animal> llis = ani.QueryAll(ctx);
                var dd = await llis.Where(a => a.IdStr == IdStr).ToListAsync();
                // Same rules as IsDuplicate, with the query awaited.
                if (dd.Count > 1)
                    throw new Exception($"More then one Animal with id{IdStr}in database!");
                if (dd.Count == 1)
                {
                    if (dd.First().FullText == FullText)
                        return true;
                }

                return false;
            }
        }

        public async Task<bool> IsNewDataAsync()
        {
            using (ClisCtx ctx = new ClisCtx())
            {
                // Returns true when a row with this Id exists, so for the same Id its result is
                // the inverse of IsNewAsync.
                bool exist = await ctx.Animals.AsNoTracking()
                    .AnyAsync(a => a.Id == Id);

                return exist;
            }
        }

        public async Task<bool> IsStep3ValidAsync()
        {
            try
            {
                using (var ctx = new ClisCtx())
                {
                    DbSet<Animal> anis = ctx.Animals;
                    // s is null both when no row has this Id and when the row's IdStr is null.
                    var s = await anis.Where(a => a.Id == Id).Select(a => a.IdStr).FirstOrDefaultAsync();

                    // Passes only when nothing is stored for this Id and the current IdStr equals
                    // the value Tool.ParseStr gives for "000".
                    if (s == null && IdStr == Tool.ParseStr("000"))
                        return true;

                    return false;
                }
            }
            catch (Exception)
            {
                // Any failure, such as a database error, counts as not valid rather than
                // propagating.
                return false;
            }
        }

        #region STRINGID
        [NotMapped]
        public string StringId => IdStr;

        public Func<Animal, bool> StringIdPredicate(string id)
        {
            // A compiled delegate for filtering objects in memory.
            return c => c.IdStr == id;
        }

        public Expression<Func<Animal, bool>> StringIdExpression(string id)
        {
            // An expression tree, so a LINQ provider such as Entity Framework can translate the
            // filter into the query.
            return c => c.IdStr == id;
        }
        #endregion
        #region CONVERT 
        public void ConvertToDataRow(ref DataRow newRow)
        {
            // Writes by position, so the row's table needs at least 14 columns in this exact
            // order. A shorter row throws IndexOutOfRangeException, and a different order puts
            // values in the wrong columns. Column 0 always gets 0 instead of this animal's Id.
            newRow[0] = 0;
            // Every value goes through Tool.InsertToDbValue before it is stored in the row.
            newRow[1] = Tool.InsertToDbValue(IdStr);
            newRow[2] = Tool.InsertToDbValue(Name);
            newRow[3] = Tool.InsertToDbValue(BloodTypeTestNr);
            newRow[4] = Tool.InsertToDbValue(Note);
            newRow[5] = Tool.InsertToDbValue(DateOfBirth);
            newRow[6] = Tool.InsertToDbValue(IsTwin);
            newRow[7] = Tool.InsertToDbValue(IsOriginOnPaper);
            newRow[8] = Tool.InsertToDbValue(Embriotransfer);
            newRow[9] = Tool.InsertToDbValue(RaceId);
            newRow[10] = Tool.InsertToDbValue(SexId);
            newRow[11] = Tool.InsertToDbValue(BreederId);
            newRow[12] = Tool.InsertToDbValue(DadId);
            newRow[13] = Tool.InsertToDbValue(MomId);
        }

        /// <summary>
        /// Rows are only written (ConvertToDataRow); nothing reads an animal back from one.
        /// </summary>
        void IDataRowConverter.ConvertFromDataRow() => throw new NotSupportedException();
        #endregion
        #endregion Method  
        #region Validation

        #region Sex
        private string ValidateSex(Sex sex)
        {
            // The sex argument is passed on to the parents' sex check.
            return SexValidationOnNavigationProperty(sex);  
        }

        /// <summary>
        /// Returns the first failing message or null when valid, as IDataErrorInfo expects. A
        /// missing parent passes. Checks run in this order: father without sex, mother without sex,
        /// father not "M", mother not "F". If both parents fail, only the father's message is
        /// reported.
        /// </summary>
        private string SexValidationOnNavigationProperty(Sex sex)
        {
            if (Dad != null && Dad.Sex == null)
                return $"{"Father must have male sex."}";
            if (Mom != null && Mom.Sex == null)
                return $"{"Mother must have female sex."}";
            // The sex is compared by its Name text, exactly and case-sensitively.
            if (Dad != null && Dad.Sex != null && Dad.Sex.Name != "M")
                return $"{"Father must have male sex."}";
            if (Mom != null && Mom.Sex != null && Mom.Sex.Name != "F")
                return $"{"Mother must have female sex."}";

            return null;
        }
        #endregion
        #endregion
        #region nested
        /// <summary>
        /// Each header text is passed through Tool.ParseStr once, when the class is first used, and
        /// is then shared by all callers.
        /// </summary>
        public static class Headers
        {
            #region String
            public static readonly string AnimalId = Tool.ParseStr("Animal Id");
            public static readonly string Name = Tool.ParseStr("Animal Name");
            public static readonly string DadId = Tool.ParseStr("Sire Id");
            public static readonly string DadName = Tool.ParseStr("Sire Name");
            public static readonly string MomId = Tool.ParseStr("Dam Id");
            public static readonly string MomName = Tool.ParseStr("Dam Name");
            public static readonly string MomsDadId = Tool.ParseStr("Sire dam Id");
            public static readonly string MomsDadName = Tool.ParseStr("Sire dam Name");
            public static readonly string Race = Tool.ParseStr("Race");
            public static readonly string BirthDate = Tool.ParseStr("Date of birth");
            public static readonly string Sex = Tool.ParseStr("Sex");
            public static readonly string Embriotransfer = Tool.ParseStr("Embriotransfer");
            public static readonly string Breeder = Tool.ParseStr("Breeder");
            public static readonly string BloodTypeTestNr = Tool.ParseStr("Blood");
            public static readonly string OriginOnPaper = Tool.ParseStr("Printed Pedigree");
            public static readonly string IsTwin = Tool.ParseStr("Twin");
            public static readonly string Note = Tool.ParseStr("Note");
            #endregion String
        }

        #endregion nested
    }
}
