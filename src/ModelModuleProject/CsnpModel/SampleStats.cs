/*
 * SampleStats holds one row of per-sample genotyping statistics, such as call rate, impute rate,
 * genotype frequencies and the counts of conflicts with the sire and the dam, and loads these rows
 * with raw SQL for a WPF data grid. RefreshModel finds every animal that has samples and returns
 * the Stats rows with the highest call rate for each id_pol, while QueryForMaster and
 * QueryForMasterCount page through and count dbo.CurrentStatsList. Static members are shared by
 * all instances: filter backs Refresh and Filter, filters collects each filter that
 * RegisterNewFilter creates, and Commands2 must hold at least four entries before
 * RefreshUICommand2 runs. ColumnResources builds the grid columns from XAML resource dictionaries,
 * and TestEntity and RandomEntity produce sample rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using System.Windows.Controls;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.GraphicsModuleProject;
using VELRATOR.GraphicsModuleProject.Wpf.Controls;

// ReSharper disable ConvertToAutoProperty
// ReSharper disable ConvertToAutoPropertyWhenPossible

namespace VELRATOR.ModelModuleProject.CsnpModel
{
    /// <summary>
    /// Each instance is one statistics row, but its interface members either read or change static
    /// state shared by every instance, or open their own ClisCtx for each call.
    /// </summary>
    public class SampleStats : IRefreshModel<SampleStats>,
                               IDbQueryForMaster<SampleStats>,
                               IDbQuery<SampleStats>,
                               IDictionaries,
                               IFilter,
                               ITestEntity<SampleStats>,
                               IViewResource
    {
        /// <summary>
        /// Shared command inputs. RefreshUI only reads entry 3, so the list needs at least four
        /// entries before the command executes; otherwise the indexer throws
        /// ArgumentOutOfRangeException, and RefreshUIAsync2 shows that exception in a message box.
        /// </summary>
        [NotMapped]
        public static List<CommandInput> Commands2 = new List<CommandInput>();

        /// <summary>
        /// One command object serves all instances. CanRefreshUI2 always allows it to run, and
        /// execution goes through RefreshUIAsync2.
        /// </summary>
        [NotMapped]
        public static AsyncDelegateCommand RefreshUICommand2 = new AsyncDelegateCommand(RefreshUIAsync2, CanRefreshUI2);

        private static bool CanRefreshUI2(object obj)
        {
            return true;
        }

        private static async Task RefreshUIAsync2(object objP)
        {
            try
            {
                // Dispatcher.Invoke starts RefreshUIAsync on the UI thread and hands back the Task
                // it creates. Awaiting that task lets exceptions raised inside the refresh reach
                // the catch below.
                await Application.Current.Dispatcher.Invoke(RefreshUIAsync);
            }
            catch (Exception e)
            {
                // Any failure, including a Commands2 list with fewer than four entries, ends as a
                // message box showing the full exception text and is not passed on to the command.
                MessageBox.Show(e.ToString());
            }
        }

        private static async Task RefreshUIAsync()
        {
            await RefreshUI(3);
        }

        /// <summary>
        /// Awaits each registered object's RefreshUI in turn, so the refreshes run one after
        /// another, not in parallel. A null RefreshObj list means there is nothing to refresh.
        /// </summary>
        private static async Task RefreshUI(int cmdIndex)
        {
            if (Commands2[cmdIndex].RefreshObj == null) return;
            foreach (var refreshObj in Commands2[cmdIndex].RefreshObj)
                await refreshObj.RefreshUI();
        }

        /// <summary>
        /// Works in two steps with separate contexts. It first collects the ids of animals that
        /// have samples into a quoted SQL list, then runs one raw query for their best call rate
        /// stats. It returns null, not an empty list, when no animal has a sample.
        /// </summary>
        public async Task<List<SampleStats>> RefreshModel()
        {
            var builder = new StringBuilder();
            // Set to true only when at least one id was found; it decides whether the second query
            // runs.
            var some_mistakes = false;


            using (var ctx = new ClisCtx())
            {
                //Pobieramy tylko tych zwierzaków dla których jakieś SampleStats zostały wylosowane
                ctx.Database.Log = (s) => Debug.WriteLine(s);
                // The Log hook set just above writes the generated SQL to the debug output. Only
                // the IdStr values of animals with at least one sample come back, not whole animal
                // rows.
                var listOfCsnpIdsOfCurrent = ctx.Animals.Where(animal => animal.Samples.Count > 0).Select(animal => animal.IdStr).ToList();

                if (listOfCsnpIdsOfCurrent.Count > 0) some_mistakes = true;
                // Joins the ids as SQL string literals. A null id becomes an empty literal and
                // each single quote is doubled, so ids ["A", "B'C"] give 'A', 'B''C'. The last id
                // gets no trailing comma, which keeps the IN list well formed.
                for (var i = 0; i < listOfCsnpIdsOfCurrent.Count; i++)
                    if (i < listOfCsnpIdsOfCurrent.Count - 1)
                        builder.AppendFormat("'{0}', ", (listOfCsnpIdsOfCurrent[i] ?? string.Empty).Replace("'", "''"));
                    else if (i == listOfCsnpIdsOfCurrent.Count - 1)
                        builder.AppendFormat("'{0}'", (listOfCsnpIdsOfCurrent[i] ?? string.Empty).Replace("'", "''"));
            }
                // An empty id list would make "IN ()" invalid SQL, so the query only runs when at
                // least one id was collected.
                if (some_mistakes)
                {
                    // The first context is already disposed here, so the service gets a fresh one
                    // for the raw query.
                    var dbService = new DbService();
                    using (var ctx = new ClisCtx())
                    {
                        // The id list is spliced into the outer query. A Stats row is kept when
                        // its Call_rate equals the maximum call rate among the samples of the
                        // same id_pol.
                        var query = "SELECT * FROM dbo.Stats JOIN dbo.csnpSamples ON dbo.Stats.sample_id = dbo.csnpSamples.id WHERE dbo.csnpSamples.id_pol IN (" + builder + ") And dbo.Stats.Call_rate = (select max(st2.Call_rate) FROM dbo.Stats st2 JOIN dbo.csnpSamples cs2 ON st2.sample_id = cs2.id WHERE cs2.id_pol = dbo.csnpSamples.id_pol)";

                        // Ties are all kept: two samples of one id_pol that share the highest
                        // Call_rate both come back. Samples whose Call_rate is NULL never match,
                        // because MAX skips NULLs and a comparison with NULL is never true.
                        var order = await dbService.CustomQueryOnNonEntityAsync<SampleStats>(ctx, query);
                        // ToList gives the caller a new List, whatever collection type the service
                        // returns.
                        return order.ToList();
                    }
                }
                else return null;
        }


        [NotMapped]
        public System.Action Refresh
        {
            // Reads and writes the static filter, so setting Refresh on any instance replaces the
            // action seen by all instances.
            get { return filter.Refresh; }
            set { filter.Refresh = value; }
        }

        /// <summary>
        /// The single filter shared by every instance; Refresh and Filter both go through it. It is
        /// not part of the filters list.
        /// </summary>
        public static SampleStatsFilter filter = new SampleStatsFilter();

        public IFilter RegisterNewFilter()
        {
            var new_filter = new SampleStatsFilter();
            // Each call adds a new filter to the static list and none is ever removed, so the list
            // grows by one on every call, whichever instance makes it.
            filters.Add(new_filter);
            return new_filter;
        }

        /// <summary>
        /// Collects every filter that RegisterNewFilter creates; nothing in this class reads from
        /// it or removes from it.
        /// </summary>
        public static List<SampleStatsFilter> filters = new List<SampleStatsFilter>();

        [NotMapped]
        public SampleStats TestEntity
        {
            get
            {
                // Each read builds a new instance with only sample_id set, to 10; every other
                // property stays null.
                var o = new SampleStats {sample_id = 10};

                return o;
            }
        }

        [NotMapped]
        public SampleStats RandomEntity
        {
            get
            {
                // Each read yields a new row. Names and ids are fixed text, while the numbers are
                // drawn from the ranges given to the generator, for example Impute_rate from 0.3
                // to 0.5 and ImputeRateF from 0.5 to 0.8. Properties not set below, such as
                // father_name, mother_name, mikromacierz_id and the allele frequencies, stay null.
                var o = new SampleStats();

                o.sample_id = Tool<int>.generator.RandomInt(0, 1000);
                o.name = "DELTA SETH";
                o.id_pol = "US62190170";
                o.heterozygotycznoscX = (decimal?) Tool<double>.generator.RandomDouble(0, 0.99, 6);
                o.heterozygotycznoscXF1 = (decimal?) Tool<double>.generator.RandomDouble(0, 0.99, 6);
                o.wiarygodnoscX = (decimal?) Tool<double>.generator.RandomDouble(0, 0.99, 6);
                o.wiarygodnoscXF1 = (decimal?) Tool<double>.generator.RandomDouble(0, 0.99, 6);
                o.Call_rate = (decimal?) Tool<double>.generator.RandomDouble(0, 0.99, 3);
                o.CallRateF = (decimal?) Tool<double>.generator.RandomDouble(0, 0.99, 3);
                o.Impute_rate = (decimal?) Tool<double>.generator.RandomDouble(0.3, 0.5, 3);
                o.ImputeRateF = (decimal?) Tool<double>.generator.RandomDouble(0.5, 0.8, 3);
                o.number_of_genotyped_snps = Tool<int>.generator.RandomInt(0, 59999);
                o.sire_id_int = "HOLUSAM000131849507";
                o.sire_id_pol = "US131184495";
                o.sire_name = "SHARKY";
                o.number_of_snps_conflicts_to_father_real_data = Tool<int>.generator.RandomInt(0, 100);
                // The cast is to float here because the father compliance property is float?,
                // whereas the mother compliance below is decimal?.
                o.percentage_snps_compliance_to_father_real_data =
                    (float) Tool<double>.generator.RandomDouble(0.5, 0.8, 1);
                o.dam_id_int = "HOLUSAF000129960353";
                o.dam_id_pol = "US134357010";
                o.dam_name = "IZA";
                o.number_of_snps_conflicts_to_mother_real_data = Tool<int>.generator.RandomInt(0, 200);
                o.percentage_snps_compliance_to_mother_real_data =
                    (decimal?) Tool<double>.generator.RandomDouble(0.7, 0.9, 1);
                // Fixed at 0 instead of a random value, so a generated row always shows no
                // currently imputed SNPs.
                o.number_of_currently_imputted_snps = 0;
                o.AA_freq = (decimal?) Tool<double>.generator.RandomDouble(0, 0.3, 3);
                o.AB_freq = (decimal?) Tool<double>.generator.RandomDouble(0, 0.3, 3);
                o.BB_freq = (decimal?) Tool<double>.generator.RandomDouble(0, 0.3, 3);
                o.NN_freq = (decimal?) Tool<double>.generator.RandomDouble(0, 0.3, 3);
                o.Minor_freq = (decimal?) Tool<double>.generator.RandomDouble(0, 0.3, 3);

                return o;
            }
        }

        [NotMapped]
        public List<SampleStats> Family
        {
            // Not supported; any read throws NotSupportedException.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// These properties are the row's columns. The value types are nullable, so a NULL database
        /// column maps to null instead of failing the read, and SqlQuery matches result columns to
        /// these properties by name.
        /// </summary>
        public int? sample_id { get; set; }
        public int? correct_to_father { get; set; }
        public string father_name { get; set; }
        public int? number_of_snps_conflicts_to_father_real_data { get; set; }
        public float? percentage_snps_compliance_to_father_real_data { get; set; }
        public int? number_of_snps_conflicts_to_father_imputted_data { get; set; }
        public float? percentage_snps_compliance_to_father_imputted_data { get; set; }
        public string mother_name { get; set; }
        public int? correct_to_mother { get; set; }
        public int? number_of_snps_conflicts_to_mother_real_data { get; set; }
        public decimal? percentage_snps_compliance_to_mother_real_data { get; set; }
        public int? number_of_snps_conflicts_to_mother_imputted_data { get; set; }
        public decimal? percentage_snps_compliance_to_mother_imputted_data { get; set; }
        public int? number_of_snps_on_microarray { get; set; }
        public int? number_of_genotyped_snps { get; set; }
        public int? number_of_currently_imputted_snps { get; set; }
        /// <summary>
        /// This is the value that RefreshModel's query maximizes for each id_pol.
        /// </summary>
        public decimal? Call_rate { get; set; }
        public decimal? CallRateF { get; set; }
        public decimal? Impute_rate { get; set; }
        public decimal? ImputeRateF { get; set; }
        public int? mikromacierz_id { get; set; }
        public decimal? AA_freq { get; set; }
        public decimal? AB_freq { get; set; }
        public decimal? BB_freq { get; set; }
        public decimal? NN_freq { get; set; }
        public decimal? allel_a_freq { get; set; }
        public decimal? allel_b_freq { get; set; }
        public decimal? Minor_freq { get; set; }
        public decimal? wiarygodnoscX { get; set; }
        public decimal? wiarygodnoscXF1 { get; set; }
        public decimal? heterozygotycznoscX { get; set; }
        public decimal? heterozygotycznoscXF1 { get; set; }
        public string name { get; set; }
        public string id_pol { get; set; }
        public string sire_id_int { get; set; }
        public string sire_id_pol { get; set; }
        public string sire_name { get; set; }
        public string dam_id_int { get; set; }
        public string dam_id_pol { get; set; }
        public string dam_name { get; set; }

        public bool Filter(object obj)
        {
            // Delegates to the static filter, so every instance filters by the same settings.
            return filter.Filter(obj);
        }

        public System.Linq.IQueryable<SampleStats> QueryAll(DbContext ctx)
        {
            // Returns null instead of a query, and the context passed in is not used.
            return null;
        }

        /// <summary>
        /// Pages dbo.CurrentStatsList by a row number ordered by id, with start as a zero-based
        /// offset. For example, start 20 and count 10 keep r from 21 to 30, which is ten rows. A
        /// start at or beyond the row count gives an empty list.
        /// </summary>
        public async Task<List<SampleStats>> QueryForMaster(int start, int count)
        {
            using (var ctx = new ClisCtx())
            {
                try
                {

                    var builder = new StringBuilder();
                    builder.AppendFormat("select * from");
                    // row_number starts at 1, which is why the bounds below are r > start and r <=
                    // start + count. The two fragments join without a space as "from(select",
                    // which SQL Server accepts.
                    builder.AppendFormat("(select *,row_number() over (order by id) as r from dbo.CurrentStatsList)");

                    // Only the two formatted integers are inserted into the SQL text.
                    builder.AppendFormat(" t where r >{0} and r <= {1};", start, start + count);
                    var query = builder.ToString();

                    // SqlQuery<SampleStats> maps the selected columns to properties by name. The
                    // extra r column has no matching property.
                    var entityModel = await ctx.Database.SqlQuery<SampleStats>(query)
                        .ToListAsync();
                    return entityModel;
                }
                catch (Exception e)
                {
                    // Any failure while querying faults the task, so the caller sees its cause.
                    throw;
                }
            }
        }

        public Task<List<SampleStats>> QueryForMaster()
        {
            // This overload returns null, not a Task.
            return null;
        }


        /// <inheritdoc />
        /// <summary>
        ///     Count of rows based on the same conditions as in above method
        ///     with start and count.
        /// </summary>
        /// <returns></returns>
        public async Task<int> QueryForMasterCount()
        {
            // Counts every row of dbo.CurrentStatsList with no filter, which is the same set the
            // paged overload numbers, so the count is the upper bound for start.
            using (var ctx = new ClisCtx())
            {
                try
                { 
                    var builder = new StringBuilder();
                    builder.AppendFormat("Select Count(*) FROM dbo.CurrentStatsList;"); 
                    var query = builder.ToString();

                    // COUNT(*) always yields exactly one row, so FirstOrDefaultAsync returns the
                    // count itself, which is 0 when the source is empty.
                    var entityModel = await ctx.Database.SqlQuery<int>(query).FirstOrDefaultAsync();
                    
                    return entityModel;
                }
                catch (Exception e)
                { 
                    // A failed count faults the task instead of reporting 0.
                    throw;
                }
            }
        }

        public Task<List<SampleStats>> FilterQueryForMaster(int start, int count)
        {
            // Not supported; any call throws NotSupportedException.
            throw new System.NotSupportedException();
        }

        public Task<string> AddAllAsync()
        {
            // Completes at once with "done" and does not touch the database.
            return Task.FromResult("done");
        }


        public Task<string> GetAllAsync()
        {
            // Completes at once with "done" and does not touch the database.
            return Task.FromResult("done");
        }


        [NotMapped]
        public Dictionary<GraphicStyle, List<ColumnResource>> ColumnResources
        {
            get
            {
                // Each read builds a new column list and a new dictionary. Both styles get the
                // same list object, so changing the columns of one style also changes the other.
                var col_res = ProduceStyle1();
                var d = new Dictionary<GraphicStyle, List<ColumnResource>>();
                d.AddRange(new Dictionary<GraphicStyle, List<ColumnResource>>
                {
                    {GraphicStyle.FirstIteration, col_res},
                    {GraphicStyle.SecondIteration, col_res}
                });

                return d;
            }
        }

        private static List<ColumnResource> ProduceStyle1()
        {
            // Both dictionaries load from pack URIs in the VELRATOR component on every call, so
            // each ColumnResources read loads the XAML again.
            var dataGridTemplates = new ResourceDictionary
            {
                Source =
                    new Uri(
                        "/VELRATOR;component/ModelModuleProject/CsnpModel/ViewResources/SampleStats2DataGridDictionary.xaml",
                        UriKind.RelativeOrAbsolute)
            };

            var common_templates = new ResourceDictionary
            {
                Source =
                    new Uri("/VELRATOR;component/GraphicsModuleProject/Wpf/Resources/DataGrid/CommonStyles.xaml",
                        UriKind.RelativeOrAbsolute)
            };

            // Builds 26 columns. Each pairs a header template whose key ends in Filter with a cell
            // template whose key ends in Cell, and a cast throws InvalidCastException if a key
            // holds a resource of another type. Eighteen columns also take the CellAlignLeft
            // style. The other eight leave CellStyle unset: sample id, sample name, Polish name,
            // Polish father id, father name, international and Polish mother ids, and mother name.
            var list = new List<ColumnResource>
            {
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["SampleIdFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["SampleIdCell"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["SampleNameFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["SampleNameCell"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["PolishNameFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["PolishNameCell"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["HeterozygosityXFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["HeterozygosityXCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },

                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["CredibilityXFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["CredibilityXCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["CallRateFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["CallRateCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },

                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["CallRateFFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["CallRateFCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["InputRateFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["InputRateCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },

                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["InputRateFFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["InputRateFCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },

                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["NumberOfGenetypedSnpFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["NumberOfGenetypedSnpCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },

                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["InternationalFatherIdFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["InternationalFatherIdCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["PolishFatherIdFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["PolishFatherIdCell"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["FatherNameFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["FatherNameCell"]
                },

                new ColumnResource
                {
                    HeaderTemplate =
                        (DataTemplate) dataGridTemplates["NumberOfSnpsConflictsToFatherRealDataFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["NumberOfSnpsConflictsToFatherRealDataCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },

                new ColumnResource
                {
                    HeaderTemplate =
                        (DataTemplate) dataGridTemplates["PercentageSnpsComplianceToFatherRealDataFilter"],
                    CellTemplate =
                        (DataTemplate) dataGridTemplates["PercentageSnpsComplianceToFatherRealDataCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },

                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["InternationalMotherIdFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["InternationalMotherIdCell"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["PolishMotherIdFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["PolishMotherIdCell"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["MotherNameFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["MotherNameCell"]
                },

                new ColumnResource
                {
                    HeaderTemplate =
                        (DataTemplate) dataGridTemplates["NumberOfSnpsConflictsToMotherRealDataFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["NumberOfSnpsConflictsToMotherRealDataCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },

                new ColumnResource
                {
                    HeaderTemplate =
                        (DataTemplate) dataGridTemplates["PercentageSnpsComplianceToMotherRealDataFilter"],
                    CellTemplate =
                        (DataTemplate) dataGridTemplates["PercentageSnpsComplianceToMotherRealDataCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },

                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["NumberOfImputtedSnpsFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["NumberOfImputtedSnpsCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["AaFreqFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["AaFreqCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["AbFreqFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["AbFreqCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["BbFreqFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["BbFreqCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["NnFreqFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["NnFreqCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate) dataGridTemplates["MinorFreqFilter"],
                    CellTemplate = (DataTemplate) dataGridTemplates["MinorFreqCell"],
                    CellStyle = (Style) common_templates["CellAlignLeft"]
                }
            };
            // Each call returns a new list, and the entries come back in the order written above.
            return list;
        }

        /// <summary>
        /// All three menu properties throw NotSupportedException on any read, so this type supplies
        /// no menus.
        /// </summary>
        [NotMapped]
        public List<MenuItem> MasterMenuResources
        {
            get { throw new NotSupportedException(); }
        }

        [NotMapped]
        public List<MenuItem> SlaveMenuResources
        {
            get { throw new NotSupportedException(); }
        }

        [NotMapped]
        public List<MenuItem> DetailMenuResources
        {
            get { throw new NotSupportedException(); }
        }
    }
}
