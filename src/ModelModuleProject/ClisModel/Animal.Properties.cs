/*
 * Defines the Entity Framework-mapped animal record and the WPF pieces built around it: grid
 * columns, menus and edit-dialog fields loaded from XAML resource dictionaries, a command list
 * registered once per type, and validation reported through IDataErrorInfo. Stored data is the
 * plain properties plus nullable keys to Race, Sex and Breeder and two self-references for sire
 * and dam. Members marked NotMapped are computed or aliased and are not stored. MParent, FParent
 * and their DbId forms read and write the same Dad/Mom data, and the birth-date rule checks this
 * animal against those same parents. Resource-backed lists, the dialog field list and the
 * potential-parent queries are rebuilt on every read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Unity;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Logging;
using VELRATOR.GraphicsModuleProject;
using Binding = System.Windows.Data.Binding;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Animal : ICloneable, IDbId, ILabTypes<Animal>, IDictionaries,
        IFilter, ISlave<Sample>, ILogText, IDbQueryForMaster<Animal>, IDbQuery<Animal>,
        IInteractions<Animal>, IGroupInteractions<List<Animal>>, ITypeCommands, ITypeStatus,
        IRefreshModel<Animal>, IViewResource, IDialogBuilder, ITypeDbId, ITypeParents<Animal, Animal>,
        IDbName, IDataErrorInfo, ITestEntity<Animal>, IStringTableConverter, IDuplicate, IStringID<Animal>,
        IDataRowConverter
    {
        #region toolbar resuorce

        /// <summary>
        /// Each read builds a new dictionary, but both styles map to the same list instance, so
        /// changing one style's column list changes the other's too.
        /// </summary>
        [NotMapped]
        public Dictionary<GraphicStyle, List<ColumnResource>> ColumnResources
        {
            get
            {
                var style1 = ProduceStyle1();
                return new Dictionary<GraphicStyle, List<ColumnResource>>
                {
                    {GraphicStyle.FirstIteration, style1},
                    {GraphicStyle.SecondIteration, style1},
                };
            }
        }

        /// <summary>
        /// Loads the animal grid dictionary by pack-relative URI and pairs a header (filter)
        /// template with a cell template for each of eighteen columns, in the order the labelled
        /// entries show. The dictionary is loaded again on every call. A key that holds anything
        /// other than a DataTemplate fails its cast and throws.
        /// </summary>
        private static List<ColumnResource> ProduceStyle1()
        {
            var resources = new ResourceDictionary { Source = new System.Uri(@"/VELRATOR;component/ModelModuleProject/ClisModel/ViewResources/AnimalDataGridDictionary.xaml", UriKind.RelativeOrAbsolute), };
            var common = new ResourceDictionary { Source = new System.Uri(@"/VELRATOR;component/GraphicsModuleProject/Wpf/Resources/DataGrid/CommonStyles.xaml", UriKind.RelativeOrAbsolute), };
            var columnResources = new List<ColumnResource>
            {
                // Id
                new ColumnResource
                {
                    // Keys come in Filter/Cell suffix pairs that must match the keys in
                    // AnimalDataGridDictionary.xaml, so renaming a key there means renaming it
                    // here as well.
                    HeaderTemplate = (DataTemplate)resources["AnimalIdFilter"],
                    CellTemplate = (DataTemplate)resources["AnimalIdCell"],
                },
                // Name
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["AnimalNameFilter"],
                    CellTemplate = (DataTemplate)resources["AnimalNameCell"],
                },
                // animal status
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["StatusFilter"],
                    CellTemplate = (DataTemplate)resources["StatusCell"],
                },
                // DofDate
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["DofDateFilter"],
                    CellTemplate = (DataTemplate)resources["DofDateCell"],
                },
                // Breeed
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["RaceFilter"],
                    CellTemplate = (DataTemplate)resources["RaceCell"],
                },
                // Sex
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["SexFilter"],
                    CellTemplate = (DataTemplate)resources["SexCell"],
                },
                // Embriotransfer
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["EmbriotrFilter"],
                    CellTemplate = (DataTemplate)resources["EmbriotrCell"],
                },
                // Breeder
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["BreederFilter"],
                    CellTemplate = (DataTemplate)resources["BreederCell"],
                },
                // twin
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["TwinFilter"],
                    CellTemplate = (DataTemplate)resources["TwinCell"],
                },
                // Pedigree
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["PedigreeFilter"],
                    CellTemplate = (DataTemplate)resources["PedigreeCell"],
                },
                // BloodTypeTestNr
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["BloodFilter"],
                    CellTemplate = (DataTemplate)resources["BloodCell"],
                },
                // Note
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["NoteFilter"],
                    CellTemplate = (DataTemplate)resources["NoteCell"],
                },
                // SireId
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["SireIdFilter"],
                    CellTemplate = (DataTemplate)resources["SireIdCell"],
                },
                // SireName
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["SireNameFilter"],
                    CellTemplate = (DataTemplate)resources["SireNameCell"],
                },
                // DamId
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["DamIdFilter"],
                    CellTemplate = (DataTemplate)resources["DamIdCell"],
                },
                // DamName
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["DamNameFilter"],
                    CellTemplate = (DataTemplate)resources["DamNameCell"],
                },
                // Parent id
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["SireDamIdFilter"],
                    CellTemplate = (DataTemplate)resources["SireDamIdCell"],
                },
                // Parent Name
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)resources["SireDamNameFilter"],
                    CellTemplate = (DataTemplate)resources["SireDamNameCell"],
                },
            };
            return columnResources;
        }

        /// <summary>
        /// Returns four items from the Animal menu dictionary, in the order New, Edit, NewSample,
        /// DeleteGroup. The dictionary is reloaded on every read.
        /// </summary>
        [NotMapped]
        public List<MenuItem> MasterMenuResources
        {
            get
            {
                var resources = new ResourceDictionary
                {
                    Source = new Uri(@"/VELRATOR;component/ModelModuleProject/ClisModel/ViewResources/Menu/Animal.xaml", UriKind.RelativeOrAbsolute),
                };
                var menuItems = new List<MenuItem>();
                menuItems.AddRange(new List<MenuItem>
                    {
                        (MenuItem) resources["Master_New"],
                        (MenuItem) resources["Master_Edit"],
                        (MenuItem) resources["Master_NewSample"],
                        (MenuItem) resources["Master_DeleteGroup"],
                    }
                );
                return menuItems;
            }
        }

        /// <summary>
        /// Always an empty list, and a new one on every read.
        /// </summary>
        [NotMapped]
        public List<MenuItem> SlaveMenuResources
        {
            get
            {
                var menuItems = new List<MenuItem>();
                return menuItems;
            }
        }

        /// <summary>
        /// Uses the same dictionary as the master menu but only its Detail_ keys: Edit, NewSample
        /// and DeleteGroup, with no New entry.
        /// </summary>
        [NotMapped]
        public List<MenuItem> DetailMenuResources
        {
            get
            {
                var resources = new ResourceDictionary
                {
                    Source = new Uri(@"/VELRATOR;component/ModelModuleProject/ClisModel/ViewResources/Menu/Animal.xaml", UriKind.RelativeOrAbsolute),

                };
                var menuItems = new List<MenuItem>();
                menuItems.AddRange(new List<MenuItem>
                    {
                        (MenuItem) resources["Detail_Edit"],
                        (MenuItem) resources["Detail_NewSample"],
                        (MenuItem) resources["Detail_DeleteGroup"],
                    }
                );
                return menuItems;
            }
        }
        #endregion

        #region commands
        /// <summary>
        /// Runs once, before the type is first used, and adds four entries to Commands2 in the
        /// order Save, Update, Delete, RefreshUI. Each entry starts with an empty RefreshObj list.
        /// </summary>
        static Animal()
        {
            var save = new CommandInput { Label = CommandsEnum.Save, Command = InsertCommand2, RefreshObj = new List<IRefreshUI>() };
            var update = new CommandInput { Label = CommandsEnum.Update, Command = UpdateCommand2, RefreshObj = new List<IRefreshUI>() };
            var delete = new CommandInput { Label = CommandsEnum.Delete, Command = DeleteCommand2, RefreshObj = new List<IRefreshUI>() };
            var refresh = new CommandInput { Label = CommandsEnum.RefreshUI, Command = RefreshUICommand2, RefreshObj = new List<IRefreshUI>() };
            Commands2.Add(save);
            Commands2.Add(update);
            Commands2.Add(delete);
            Commands2.Add(refresh);
        }
        #endregion
        /// <summary>
        /// Starting Samples as an empty list lets a new, unsaved animal take samples without a null
        /// check.
        /// </summary>
        public Animal()
        {
            Samples = new List<Sample>();
        }

        #region properties
        public int Id { get; set; } // id; pk in db

        /// <summary>
        /// Alias of Id, so reading or writing DbId works on the same key. NotMapped keeps the key
        /// from being mapped as a second column.
        /// </summary>
        [NotMapped]
        public int DbId
        {
            get { return Id; }
            set { Id = value; }
        }

        /// <summary>
        /// Animal's family id; is unique
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Index("UniqueId", IsUnique = true)]
        [Column(TypeName = "VARCHAR")]
        [StringLength(250)]
        public string IdStr { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// test blood freezing
        /// </summary>
        public string BloodTypeTestNr { get; set; }

        /// <summary>
        /// adnotation
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// date of birth
        /// </summary>
        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// is twin
        /// </summary>
        public bool? IsTwin { get; set; }

        /// <summary>
        /// is pedigree on paper 
        /// </summary>
        public bool? IsOriginOnPaper { get; set; }

        /// <summary>
        /// is embriotransfer done
        /// </summary>
        public bool? Embriotransfer { get; set; }

        /// <summary>
        /// Race
        /// </summary>
        public int? RaceId { get; set; }
        /// <summary>
        /// ForeignKey ties this navigation to the nullable RaceId column, and a null id means no
        /// race. Sex and Breeder below follow the same pattern.
        /// </summary>
        [ForeignKey("RaceId")]
        public virtual Race Race { get; set; }

        /// <summary>
        /// Sex
        /// </summary>
        public int? SexId { get; set; }
        /// <summary>
        /// Linked through SexId. ValidateSex checks this object through the indexer.
        /// </summary>
        [ForeignKey("SexId")]
        public virtual Sex Sex { get; set; }

        /// <summary>
        /// breeder
        /// </summary>
        public int? BreederId { get; set; }
        /// <summary>
        /// Linked through the nullable BreederId, and offered in the dialog as a combo box over
        /// BreederDb.
        /// </summary>
        [ForeignKey("BreederId")]
        public virtual Breeder Breeder { get; set; }

        /// <summary>
        /// sire's ID
        /// </summary>
        public int? DadId { get; set; }
        /// <summary>
        /// Sire reference to another Animal row. MParent and MParentDbId are aliases of this pair,
        /// and DateOfBirthValidationRule compares birth dates against it.
        /// </summary>
        public virtual Animal Dad { get; set; }

        /// <summary>
        /// dam's ID
        /// </summary>
        public int? MomId { get; set; }
        /// <summary>
        /// Dam reference to another Animal row, aliased by FParent and FParentDbId and checked by
        /// the same birth-date rule.
        /// </summary>
        public virtual Animal Mom { get; set; }
        #endregion

        #region controll properties
        /// <summary>
        /// Being virtual lets Entity Framework lazy-load the animal's samples. The constructor sets
        /// it to an empty list for new instances.
        /// </summary>
        public virtual List<Sample> Samples { get; set; }

        /// <summary>
        /// get all potential male parents
        /// </summary>
        [NotMapped]
        public List<Animal> PotentialMParents => ClisCtx.Db.Animals.Where(a => a.Sex.Name == "M").ToList();
        /// <summary>
        /// get all potential female parents
        /// </summary>
        [NotMapped]
        public List<Animal> PotentialFParents => ClisCtx.Db.Animals.Where(a => a.Sex.Name == "F").ToList();
        /// <summary>
        /// parent's ID
        /// </summary>
        [NotMapped]
        public Animal MParent
        {
            // Both accessors pass straight through, so MParent and Dad are always the same object.
            get { return this.Dad; }
            set { this.Dad = value; }
        }
        [NotMapped]
        public Animal FParent
        {
            // Both accessors pass straight through, so FParent and Mom are always the same object.
            get { return this.Mom; }
            set { this.Mom = value; }
        }
        /// <summary>
        /// Alias of DadId. The setter changes only the id, not the Dad reference held on this
        /// instance.
        /// </summary>
        [NotMapped]
        public int? MParentDbId
        {
            get { return this.DadId; }
            set { this.DadId = value; }
        }
        /// <summary>
        /// Alias of MomId. The setter changes only the id, not the Mom reference held on this
        /// instance.
        /// </summary>
        [NotMapped]
        public int? FParentDbId
        {
            get { return this.MomId; }
            set { this.MomId = value; }
        }

        /// <summary>
        /// Fixed captions that go with MParent and FParent.
        /// </summary>
        [NotMapped]
        public string MLabel => "Male Parent";
        [NotMapped]
        public string FLabel => "Female Parent";
        #endregion

        #region Db context
        /// <summary>
        /// Static, so one container and one logger are shared by every Animal instance. Both
        /// default to null until assigned.
        /// </summary>
        [NotMapped]
        public static IUnityContainer Container { get; set; }
        [NotMapped]
        public static ILoggerFacade Logger { get; set; }
        #endregion

        #region db
        /// <summary>
        /// Recomputed on every read by passing ConfigCtx.cnStrNm and the "name=" marker to
        /// Tool.RemoveFromString. It has only a getter.
        /// </summary>
        public string DbName => Tool.RemoveFromString(ConfigCtx.cnStrNm, "name=");
        #endregion

        #region dialog
        /// <summary>
        /// Builds eleven field descriptions, each bound to this instance with
        /// UpdateSourceTrigger.PropertyChanged so edits reach the property on every change. Some
        /// labels differ from the bound property: "Twin" binds IsTwin, "Printed Pedigree" binds
        /// IsOriginOnPaper and "Blood" binds BloodTypeTestNr. Combo boxes bind the navigation
        /// object (Race, Sex, Breeder) rather than its id. Their SourceBinding has an empty path,
        /// so the items come from RaceDb, SexDb or BreederDb themselves.
        /// </summary>
        [NotMapped]
        public List<DialogInfo> DialogInfo => new List<DialogInfo>
            {
                new DialogInfo { Label = "IdStr",
                    ControlType = ControlType.TextBox,
                    Binding = new Binding("IdStr") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, Source = this } },
                new DialogInfo { Label = "Name",
                    ControlType = ControlType.TextBox,
                    Binding = new Binding("Name") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, Source = this } },
                new DialogInfo { Label = "DateOfBirth",
                    ControlType = ControlType.DatePicker,
                    Binding = new Binding("DateOfBirth") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, Source = this} },
                new DialogInfo { Label = "Race",
                    ControlType = ControlType.ComboBox,
                    Binding = new Binding("Race") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, Source = this, },
                    SourceBinding = new Binding("") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, Source = RaceDb, }, },
                new DialogInfo { Label = "Sex",
                    ControlType = ControlType.ComboBox,
                    Binding = new Binding("Sex") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, Source = this, },
                    SourceBinding = new Binding("") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, Source = SexDb, }, },
                new DialogInfo { Label = "Embriotransfer",
                    ControlType = ControlType.CheckBox,
                    Binding = new Binding("Embriotransfer") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, Source = this} },
                new DialogInfo { Label = "Breeder",
                    ControlType = ControlType.ComboBox,
                    Binding = new Binding("Breeder") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, Source = this, },
                    SourceBinding = new Binding("") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, Source = BreederDb }, },
                new DialogInfo { Label = "Twin",
                    ControlType = ControlType.CheckBox,
                    Binding = new Binding("IsTwin") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, Source = this} },
                new DialogInfo { Label = "Printed Pedigree",
                    ControlType = ControlType.CheckBox,
                    Binding = new Binding("IsOriginOnPaper") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, Source = this} },
                new DialogInfo { Label = "Blood",
                    ControlType = ControlType.TextBox,
                    Binding = new Binding("BloodTypeTestNr") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, Source = this} },
                new DialogInfo { Label = "Note",
                    ControlType = ControlType.TextBox,
                    Binding = new Binding("Note") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, Source = this} },
            };
        #endregion dialog

        #region IDataErrorInfo
        /// <summary>
        /// Returns SireAgeError when this animal is born on or before its sire, otherwise
        /// DamAgeError when that holds for the dam, otherwise null. The sire is checked first, so
        /// when both fail only the sire error appears. Example: this animal born 2020-03-01 with a
        /// sire born 2020-05-01 gives 2020-03-01 &lt;= 2020-05-01, so SireAgeError is returned.
        /// </summary>
        private string DateOfBirthValidationRule()
        {
            if (IsYounger(this.Dad)) return string.Format(SireAgeError);
            if (IsYounger(this.Mom)) return string.Format(DamAgeError);
            return null;
            #region inline
            bool IsYounger(Animal animal)
            {
                // A missing parent or a missing date on either side counts as valid, so incomplete
                // records pass this rule.
                if(this == null || animal == null) return false;
                if (this.DateOfBirth == null || animal.DateOfBirth == null) return false;
                // Equal dates count as younger, so an animal born the same day as its parent is
                // rejected.
                return (this.DateOfBirth <= animal.DateOfBirth);
            }
            #endregion
        }

        /// <summary>
        /// Joins every non-empty per-property error with ", " by asking the indexer about each
        /// property name TypeDescriptor reports. With no errors the result is an empty string. Only
        /// IdStr, DateOfBirth and Sex can add text.
        /// </summary>
        [NotMapped]
        public string Error
        {
            get
            {
                var sb = new StringBuilder();
                var propertyCollection = TypeDescriptor.GetProperties(this);
                foreach (PropertyDescriptor property in propertyCollection)
                {
                    // Only the indexer is called here, not each property's getter, so reading
                    // Error does not run the potential-parent database queries.
                    var error = this[property.Name];
                    if (!string.IsNullOrEmpty(error))
                        sb.Append((sb.Length == 0 ? "" : ", ") + error);
                }
                // TrimEnd removes any trailing separator characters left at the end of the joined
                // text.
                return sb.ToString().TrimEnd(' ', ',');
            }
        }

        /// <summary>
        /// Per-property validation for WPF bindings. IdStr, DateOfBirth and Sex go to their own
        /// rules, and any other name returns null, which means no error.
        /// </summary>
        [NotMapped]
        public string this[string propertyName]
        {
            get
            {
                string error = null;
                switch (propertyName)
                {
                    case "IdStr": error = IdStrValidationRule(IdStr); break;
                    case "DateOfBirth": error = DateOfBirthValidationRule(); break;
                    case "Sex": error = ValidateSex(this.Sex); break;
                }
                return error;
            }
        }
        #endregion

        #region interactions
        /// <summary>
        /// Two-level lookup from InteractionMode, then InteractionType, to an InteractionInfo2 over
        /// a list of animals. It starts as null.
        /// </summary>
        private Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Animal>>>> groupInteractions = null ;
        #endregion
    }
}
