/*
 * Converts Sample entities to and from string rows for table import and export, and builds Entity
 * Framework queries that load samples with their animal, the animal's parents, tests and lookup
 * entities. FromTable picks a parser by step number, and each parser fills a different subset of
 * properties from a row. Step 1 goes through its own overload because it needs a running counter
 * to form the lab number. Parsers that resolve lookups by name open a short-lived ClisCtx and set
 * both the navigation property and its foreign key. The master queries share QueryAll and order by
 * Id, and FilterList narrows an already loaded list using the static filters entry at index 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Data.Entity;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.ClisModel.ViewResources;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.Db;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>
    /// Klasa modelu danych mapowana na bazę danych (relacyjna baza danych - RDBS )
    /// Model danych - Poprzez Entityframework.
    /// </summary>
    public partial class Sample : ICloneable,
        IDuplicate,
        IGeneratedId,
        IDbId,
        ILabTypes<Sample>,
        ILogText,
        System.ComponentModel.IDataErrorInfo,
        IStringTableConverter,
        IDbQueryForMaster<Sample>,
    IDbQuery<Sample>,
        IInteractions<Sample>,
        IGroupInteractions<List<Sample>>,
         IDialogBuilder,
        ITypeDbId,
        ITypeParent<Animal, Sample>,
        ITypeCommands,
        INextDbId,
        IRefreshModel<Sample>,
        IDictionaries,
        ITestEntity<Sample>,
        ISlave<Test>,
        ISlave<Animal>,
        ITypeStatus,
        IFilter,
        IViewResource
    {
        /// <summary>
        /// Builds a twelve-entry row, turning null optional values into empty strings. Animal
        /// itself is dereferenced without a check, so a null Animal throws; the exception is then
        /// shown in a message box and null is returned instead of a row.
        /// </summary>
        public string[] ToTable()
        {
            try
            {
                string[] row =
                {
                    LabNr,    //LabNr,
                     Nr,    //Nr,
                      Animal.IdStr,
                    SampleType != null ? SampleType.Name : "", //SampleType,
                Animal.Name != null? Animal.Name: "",    //AnimalName,
                     CollectionDate.HasValue? CollectionDate.ToString() : "", //CollectionDate
                         AdmissionDate.HasValue? AdmissionDate.ToString() : "", //AdmissionDAte
                     DeadlineDate.HasValue? DeadlineDate.ToString() : "", //DeadlineDate
                    Quantity!=null? Quantity.Name: "",             //Quantity,
                DNAConcentration.HasValue? DNAConcentration.ToString() : "", //DNAConcentration
                IzolatQuantity!=null ? IzolatQuantity.Name : "",       //IsolatQuantity,
                Note != null? Note : ""           //Note
            };
                return row;
            }
            catch (Exception zse)
            {
                MessageBox.Show(zse.ToString());
                return null;
            }
        }

        /// <summary>
        /// Only steps 0, 2 and 3 are handled here; any other value, including 1, leaves the object
        /// unchanged because step 1 needs the counter overload.
        /// </summary>
        public void FromTable(string[] row,int step)
        {
            if (step == 0)
            Step0(row);
            else if (step == 2)
            Step2(row);
            else if (step == 3)
            Step3(row);
        }

        public void FromTable(string[] row, int step, int counter)
        {
            if (step == 1)
            Step1(row, counter);
        }

        /// <summary>
        /// Expects at least twelve columns: animal id, two lab number parts, number, sample type,
        /// three dates, quantity, DNA concentration, isolate quantity and note.
        /// </summary>
        void Step0(string[] row)
        {
            try
            {
                string eId = Tool.ParseStr(row[0]);
                // Animal is replaced by a new object carrying only IdStr; nothing is loaded from
                // the database for it here.
                Animal = new Animal { IdStr = eId};


                // The two columns are concatenated as they are, so "SPG" and "12" give "SPG12".
                LabNr = Tool.ParseStr(row[1]) + Tool.ParseStr(row[2]);
                Nr = Tool.ParseStr(row[3]);

                using (ClisCtx ctx = new ClisCtx())
                {
                    // The null sampleTypeId is the fallback for all three foreign keys, so a name
                    // with no match clears the id rather than keeping an old one.
                    int? sampleTypeId = null;
                    string sampleTypeStr = Tool.ParseStr(row[4]);
                    // The match is on the exact name; if several rows share a name, FirstOrDefault
                    // returns one of them.
                    SampleType sampleType = ctx.SampleTypes.FirstOrDefault(r => r.Name == sampleTypeStr);
                    SampleType = sampleType;
                    SampleTypeId = sampleType != null ? sampleType.Id : sampleTypeId;

                    string quantityStr = Tool.ParseStr(row[8]);
                    Quantity quantity = ctx.Quantities.FirstOrDefault(r => r.Name == quantityStr);
                    Quantity = quantity;
                    QuantityId = quantity != null ? quantity.Id : sampleTypeId;

                    // Column 10 is resolved against the same Quantities table but is stored as the
                    // isolate quantity.
                    string quantityStr2 = Tool.ParseStr(row[10]);
                    Quantity quantity2 = ctx.Quantities.FirstOrDefault(r => r.Name == quantityStr2);
                    IzolatQuantity = quantity2;
                    IzolatQuantityId = quantity2 != null ? quantity2.Id : sampleTypeId;
                }

                CollectionDate = Tool.GetDateTime2(Tool.ParseStr(row[5]));
                AdmissionDate = Tool.GetDateTime2(Tool.ParseStr(row[6]));
                DeadlineDate = Tool.GetDateTime2(Tool.ParseStr(row[7]));

                DNAConcentration = Tool.GetDouble(Tool.ParseStr(row[9]));
                Note = Tool.ParseStr(row[11]);
            }
            catch (Exception zse)
            {
                // A row that is too short throws IndexOutOfRangeException; properties assigned
                // before the failure keep their new values.
                MessageBox.Show(zse.ToString());
            }
        }

        /// <summary>
        /// Checks the true list first, so a string present in both lists yields true; matching is
        /// exact and case-sensitive, and an unmatched value gives null.
        /// </summary>
        bool? BooleanValue(string rowValue)
        {
            foreach (string T in DictionaryEntity.TrueDictionary)
                if (rowValue == T)
                return true;
            foreach (string T in DictionaryEntity.FalseDictionary)
                if (rowValue == T)
                return false;
            return null;
        }

        void Step1(string[] row, int counter)
        {
            try
            {
                string eId = Tool.ParseStr(row[0]);
                Animal = new Animal { IdStr = eId };

                // The lab number comes from the counter, not from the row; counter 7 gives "SPG7".
                LabNr = "SPG" + counter;
                Nr = Tool.ParseStr(row[1]);
                using (ClisCtx ctx = new ClisCtx())
                {
                    int? sampleTypeId = null;
                    string stemp = Tool.ParseStr(row[2]);
                    SampleType sampleType = ctx.SampleTypes.FirstOrDefault(r => r.Name == stemp);
                    SampleType = sampleType;
                    SampleTypeId = sampleType != null ? sampleType.Id : sampleTypeId;
                }
                CollectionDate = Tool.GetDateTime2(Tool.ParseStr(row[3]));
                // Admission is stamped with the local time of the import, not read from the row.
                AdmissionDate = DateTime.Now;

            }
            catch (Exception zse)
            {
                MessageBox.Show(zse.ToString());
            }
        }

        void Step2(string[] row)
        {
            try
            {
                // Uses the same "SPG" prefix as Step1, so a row value of "7" yields "SPG7".
                LabNr = "SPG" + Tool.ParseStr(row[0]);
                IsolationDate = Tool.GetDateTime2(Tool.ParseStr(row[1]));
                DNAConcentration = Tool.GetDouble(Tool.ParseStr(row[2]));
                nr260280 = Tool.GetDouble(Tool.ParseStr(row[3]));
                using (ClisCtx ctx = new ClisCtx())
                {
                    int? sampleTypeId = null;
                    string stemp = Tool.ParseStr(row[4]);
                    SampleType sampleType = ctx.SampleTypes.FirstOrDefault(r => r.Name == stemp);
                    SampleType = sampleType;
                    SampleTypeId = sampleType != null ? sampleType.Id : sampleTypeId;
                }
            }
            catch (Exception zse)
            {
                MessageBox.Show(zse.ToString());
            }
        }

        void Step3(string[] row)
        {
            try
            {
                // Only the lab number is set; no other property is touched.
                LabNr = "SPG" + Tool.ParseStr(row[0]);
            }
            catch (Exception zse)
            {
                MessageBox.Show(zse.ToString());
            }
        }
   

        #region Interactions

        public IQueryable<Sample> QueryAll(DbContext ctx)
        {
            // Eager-loads every navigation that display and editing use, including the animal's
            // other samples with their statuses and tests, because callers dispose the context
            // before using the results.
            return ((DbSet<Sample>)ctx.Set<Sample>()).Include(b => b.Animal).Include(b => b.Animal.Dad).Include(b => b.Animal.Dad.Sex).Include(b => b.Animal.Mom).Include(b => b.Animal.Mom.Sex).Include(b => b.Animal.Mom.Dad).Include(b => b.Animal.Mom.Dad.Sex).Include(b => b.Animal.Sex).Include(b => b.Animal.Race).Include(b => b.Animal.Breeder).Include(b => b.Animal.Samples).Include(b => b.Animal.Samples.Select(s => s.SampleStatus)).Include(b => b.Animal.Samples.Select(s => s.Tests)).Include(b => b.IzolatQuantity).Include(b => b.Quantity).Include(b => b.SampleStatus).Include(b => b.SampleType).Include(b => b.Tests).Include(b => b.Tests.Select(c => c.ChipType)).Include(b => b.Tests.Select(c => c.Sample));
        }

        /// <summary>
        /// Master: Get all entities of this type
        /// </summary>
        /// <returns></returns>
        public async Task<List<Sample>> QueryForMaster()
        {
            // The context is disposed once the list is materialized, so related data must come
            // from the Includes in QueryAll.
            using (ClisCtx ctx = new ClisCtx())
            {
                List<Sample> samples = await QueryAll(ctx).OrderBy(OrderByArg()).ToListAsync();
                return samples;
            }
        }

        /// <summary>
        /// Dla NavigationBar
        /// 
        /// </summary>
        /// <param name="start"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public async Task<List<Sample>> QueryForMaster(int start, int count)
        {
            using (ClisCtx ctx = new ClisCtx())
            {
                IOrderedQueryable<Sample> samples = QueryAll(ctx).OrderBy(OrderByArg());
                // The Skip and Take cast back to IOrderedQueryable keeps the Id ordering that
                // Entity Framework requires before Skip; start 20 and count 10 return the 21st to
                // 30th samples by Id.
                samples = (IOrderedQueryable<Sample>)samples.Skip(start).Take(count);
                return await samples.ToListAsync();
            }
        }

        public async Task<int> QueryForMasterCount()
        {
            using (ClisCtx ctx = new ClisCtx())
            {
                // Counts the same set that the paged query walks through, so NavigationBar can
                // work out the number of pages.
                var samples = await QueryAll(ctx).CountAsync();
                return samples;
            }
        }

        #endregion

        /// <summary>
        /// Pole do sortowania
        /// </summary>
        /// <returns></returns>
        private static System.Linq.Expressions.Expression<Func<Sample, int>> OrderByArg()
        {
            // Sorting by the key gives a stable order, so consecutive pages neither overlap nor
            // skip rows.
            return (c => c.Id);
        }
        /// <summary>
        /// Each filter that is filled in narrows the list in turn, so all given conditions must
        /// hold; for example, SampleIdLess "100" keeps only Ids below 100.
        /// </summary>
        private static List<Sample> FilterList(List<Sample> results)
        {
            if (!String.IsNullOrWhiteSpace(filters[1].SampleIdLess))
            {
                // Text that does not parse falls back to -1 as the bound.
                long sIdL = Tool.GetInt64(filters[1].SampleIdLess, -1);
                results = results.Where(s => s.Id < sIdL).ToList();
            }
            if (!String.IsNullOrWhiteSpace(filters[1].SampleIdGreater))
            {
                long sIdG = Tool.GetInt64(filters[1].SampleIdGreater, -1);
                results = results.Where(s => s.Id > sIdG).ToList();
            }
            // One converter is shared by the three date filters below.
            WaterConverter converter = new WaterConverter();
            if (!String.IsNullOrWhiteSpace(filters[1].WaterEqual))
            {
                double? watrE = Tool.GetDouble(filters[1].WaterEqual, -1);
                // Samples whose animal has no birth date always pass; otherwise the value is
                // converted to a date relative to the birth date and compared with that birth
                // date.
                results = results.Where(s => s.Animal.DateOfBirth == null || (DateTime)converter.Convert(watrE, typeof(DateTime), s.Animal.DateOfBirth, null) == (DateTime)s.Animal.DateOfBirth).ToList();
            }
            if (!String.IsNullOrWhiteSpace(filters[1].WaterLess))
            {
                double? watrL = Tool.GetDouble(filters[1].WaterLess, -1);
                // Same test as the equality filter, but it keeps animals whose birth date lies
                // after the converted date.
                results = results.Where(s => s.Animal.DateOfBirth == null || (DateTime)converter.Convert(watrL, typeof(DateTime), s.Animal.DateOfBirth, null) < (DateTime)s.Animal.DateOfBirth).ToList();
            }
            if (!String.IsNullOrWhiteSpace(filters[1].WaterGreater))
            {
                double? watrG = Tool.GetDouble(filters[1].WaterGreater, -1);
                // Keeps animals whose birth date lies before the converted date.
                results = results.Where(s => s.Animal.DateOfBirth == null || (DateTime)converter.Convert(watrG, typeof(DateTime), s.Animal.DateOfBirth, null) > (DateTime)s.Animal.DateOfBirth).ToList();
            }
            return results;
        }
    }
}
