/*
 * Represents an inventory container as an Entity Framework entity with a tag (name and
 * description), a size, an XY position, an optional parent container, its items and an image, and
 * also supplies the WPF and Prism behavior the UI needs to show and edit it. The UI gets a
 * New-container interaction, dialog field bindings, grid column templates and menu items loaded
 * from XAML resource dictionaries. Saving goes through the cached Commands list, whose insert and
 * update handlers each open a fresh InventoryCtx and call DbService. Master-list queries all start
 * from QueryAll, and the filtered ones read the first entry of the static filters list, so
 * RegisterNewFilter must run before them. Equality and hashing compare ToString text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading.Tasks;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.InventoryModel;
using Prism.Commands;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Windows.Interactivity;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Interactivity.InteractionRequest;
using Unity;
using System.ComponentModel;
using VELRATOR.GraphicsModuleProject.Wpf.Controls;
using Prism.Events;
using System.Text;
using Size = VELRATOR.ModelModuleProject.CommonModel.Size;
using Image = VELRATOR.ModelModuleProject.CommonModel.Image;
using ConfirmationPopup = VELRATOR.GraphicsModuleProject.Wpf.Controls.ConfirmationPopup;


namespace VELRATOR.ModelModuleProject.InventoryModel
{
    public class Container : IInteractions<Container>, IDictionaries, IDialogBuilder, IDuplicate, IFilter, 
        IDataRowConverter, IStringID<Container>, ITypeDbId, ITypeParent<Container, Container>, ISlaves<Container>,
        IViewResource, IStringTableConverter, ITestEntity<Container>, ITypeCommands, IDbQueryForMaster<Container>,
        IDbQuery<Container>, IRefreshModel<Container>
    {
        /// <summary>
        /// Backing list for Commands; it stays null until Commands is first read and is then reused
        /// for the life of the instance.
        /// </summary>
        private List<CommandInput> commands;
        private int id;
        private Tag tag;
        private Size size;
        private XYTag xytag;
        private ICollection<Item> items;
        /// <summary>
        /// Null means the container has no parent; Slaves finds a container's children by matching
        /// this value to their Id.
        /// </summary>
        private int? parentContainerId;
        private Container parentContainer;
        private Image image;
        private string imagePath;


        /// <summary>
        /// Maps a numeric InteractionType to the WPF trigger action that opens the dialog; only New
        /// is handled and any other value returns null.
        /// </summary>
        public static TriggerAction<FrameworkElement> TriggerActionsFactory(int type)
        {
            switch (type)
            {
                case (int)InteractionType.New: return new NewContainerDialogAction();
            }
            return null;
        }

        [NotMapped]
        public Dictionary<VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.InteractionMode, Dictionary<VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.InteractionType, InteractionInfo<Container>>> Interactions
        {

            // Each read builds a new interaction request, command and dictionaries, so callers
            // never share instances; only the Master mode is filled, with the New interaction
            // alone.
            get
            {
                var newInteraction = new InteractionRequest<IConfirmation>();
                // The command raises a confirmation whose Content is a blank Container for the
                // dialog to edit; when the user confirms, the callback runs entry 0 of that
                // container's own Commands, the Save entry, so the edited container inserts
                // itself.
                var newCommand0 = new DelegateCommand<Container>(cont => {
                    
                    newInteraction.Raise(
                        new Confirmation
                        {
                            Content = new Container(),                         
                            Title = InteractionType.New.ToString(),
                        },
                        c =>
                        {
                            if (c.Confirmed)
                            {
                                Container n = (Container)c.Content;
                                n.Commands[0].Command.Execute(n);
                                string confirmation = c.Confirmed ? "The user accepted." : "The user cancelled.";
                            }
                        });
                });
                
                var info0 = new InteractionInfo<Container>
                {
                    Command = newCommand0,
                    Interaction = newInteraction,
                    TriggerAction = TriggerActionsFactory((int)InteractionType.New)
                };


                // The outer dictionary is keyed by interaction mode and the inner one by
                // interaction type, so a caller looks up Master and then New to reach info0.
                var temp0 = new Dictionary<VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.InteractionMode, Dictionary<InteractionType, InteractionInfo<Container>>>();

                var temp1 = new Dictionary<InteractionType, InteractionInfo<Container>>();
                var temp2 = new Dictionary<InteractionType, InteractionInfo<Container>>();

                temp1.Add(InteractionType.New, info0);

                temp0.Add(VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.InteractionMode.Master, temp1);

                return temp0;
            }

        }

        
        /// <summary>
        /// Creates empty Tag, Size, XYTag and item list so a new instance can be shown in
        /// DialogInfo, checked by IsDuplicate or filled by Step0 without null dereferences.
        /// </summary>
        public Container()
        {
            Tag = new Tag();
            Size = new Size();
            XYTag = new XYTag();
            Items = new List<Item>();
        }
        

        [Key]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public Tag Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        public Size Size
        {
            get { return size; }
            set { size = value; }
        }
        public XYTag XYTag
        {
            get { return xytag; }
            set { xytag = value; }
        }        
        /// <summary>
        /// Virtual so Entity Framework can override it in a proxy.
        /// </summary>
        public virtual ICollection<Item> Items
        {
            get { return items; }
            set { items = value; }
        }

        public int? ParentContainerId
        {
            get { return parentContainerId; }
            set { parentContainerId = value; }
        }
        public virtual Container ParentContainer
        {
            get { return parentContainer; }
            set { parentContainer = value; }
        }
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        /// <summary>
        /// Not stored in the database; InsertAsync reads the file bytes from this path into Image
        /// just before inserting.
        /// </summary>
        [NotMapped]
        public string ImagePath
        {
            get { return imagePath; }
            set { imagePath = value; }
        }
     
        /// <summary>
        /// Both statics are shared by every Container: Filter and Refresh go through filter, while
        /// FilterQuery reads only index 0 of filters.
        /// </summary>
        public static ContainerFilter filter = new ContainerFilter();
        public static List<ContainerFilter> filters = new List<ContainerFilter>();


        public Task<string> GetAll()
        {
            return Task.FromResult("done");
        }
        public Task<string> AddAllAsync()
        {
            return Task.FromResult("done");
        }        
        public Task<string> GetAllAsync()
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Builds the edit-dialog fields: the tag's own entries first, then height, width, depth,
        /// X, Y and image path as text boxes. Each binding's Source is the Size or XYTag object
        /// present when this property is read, so the list must be rebuilt after those objects are
        /// replaced. PropertyChanged pushes every keystroke to the source.
        /// </summary>
        [NotMapped]
        public List<DialogInfo> DialogInfo
        {
            get
            {               

                var result = new List<DialogInfo>();
                var taginfo = Tag.DialogInfo;
                result.AddRange(taginfo);
                result.Add(
                new DialogInfo
                {
                    Label = "Height",
                    ControlType = ControlType.TextBox,
                    Binding = new Binding("Height")
                    {
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Source = Size,
                    },
                });
                result.Add(
                new DialogInfo
                {
                    Label = "Width",
                    ControlType = ControlType.TextBox,
                    Binding = new Binding("Width")
                    {
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Source = Size,
                    },
                });
                result.Add(
                new DialogInfo
                {
                    Label = "Depth",
                    ControlType = ControlType.TextBox,
                    Binding = new Binding("Depth")
                    {
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Source = Size,
                    },
                });
                result.Add(
                new DialogInfo
                {
                    Label = "X",
                    ControlType = ControlType.TextBox,
                    Binding = new Binding("X")
                    {
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Source = XYTag,
                    },
                });
                result.Add(
                new DialogInfo
                {
                    Label = "Y",
                    ControlType = ControlType.TextBox,
                    Binding = new Binding("Y")
                    {
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Source = XYTag,
                    },
                });
                // ImagePath belongs to the container itself, not a component, so this binding's
                // source is the instance.
                result.Add(
                new DialogInfo
                {
                    Label = "ImagePath",
                    ControlType = ControlType.TextBox,
                    Binding = new Binding("ImagePath")
                    {
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Source = this,
                    },
                });
                
                return result;
            }
        }

        /// <summary>
        /// A stored row counts as a duplicate when its name, description, three size values, X and
        /// Y all match. Id and parent are not compared, so a container already saved matches
        /// itself. Entity Framework translates the lambda to a database query, and the matches are
        /// loaded only to test their count.
        /// </summary>
        public bool IsDuplicate()
        {
            var temp = false;
            using (InventoryCtx db = new InventoryCtx())
            {

                var UniqueItem = db.Containers.Where(record =>
                    record.Tag.Name == this.Tag.Name &&
                    record.Tag.Description == this.Tag.Description &&
                    record.Size.Height == this.Size.Height &&
                    record.Size.Width == this.Size.Width &&
                    record.Size.Depth == this.Size.Depth &&
                    record.XYTag.X == this.XYTag.X &&
                    record.XYTag.Y == this.XYTag.Y
                    ).ToList();

                if (UniqueItem.Count() > 0)
                    temp = true;
                
                return temp;

            }
        }
        /// <summary>
        /// Same comparison as IsDuplicate, but the query runs asynchronously through ToListAsync.
        /// </summary>
        public async Task<bool> IsDuplicateAsync()
        {
            var temp = false;
            using (InventoryCtx db = new InventoryCtx())
            {

                var UniqueItem = await db.Containers.Where(record =>
                    record.Tag.Name == this.Tag.Name &&
                    record.Tag.Description == this.Tag.Description &&
                    record.Size.Height == this.Size.Height &&
                    record.Size.Width == this.Size.Width &&
                    record.Size.Depth == this.Size.Depth &&
                    record.XYTag.X == this.XYTag.X &&
                    record.XYTag.Y == this.XYTag.Y
                    ).ToListAsync();

                if (UniqueItem.Count() > 0)
                    temp = true;

                return temp;

            }
        }


        public bool IsModified()
        {
            throw new NotImplementedException();
        }
        public Task<bool> IsModifiedAsync()
        {
            throw new NotImplementedException();
        }
        public bool IsNew()
        {
            throw new NotImplementedException();
        }
        public Task<bool> IsNewAsync()
        {
            throw new NotImplementedException();
        }
        public Task<bool> IsNewDataAsync()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Delegates to the static filter, so every instance filters the same way.
        /// </summary>
        public bool Filter(object obj)
        {
            return filter.Filter(obj);

        }

        /// <summary>
        /// Setting this on any instance replaces the shared filter's callback for all containers.
        /// </summary>
        [NotMapped]
        public System.Action Refresh
        {
            get { return filter.Refresh; }
            set { filter.Refresh = value; }
        }



        /// <summary>
        /// Each call appends a new filter to the static list, and nothing here removes them; the
        /// first one registered is the only one FilterQuery reads.
        /// </summary>
        public VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.IFilter RegisterNewFilter()
        {
            var filter = new ContainerFilter();
            filters.Add(filter);
            return filter;
        }

        /// <summary>
        /// Writes nine columns by position, so the target table must have them in this order: key,
        /// name, description, height, width, depth, X, Y, parent id. Column 0 is set to 0, not to
        /// Id.
        /// </summary>
        public void ConvertToDataRow(ref DataRow newRow)
        {
            newRow[0] = 0;
            newRow[1] = Tool.InsertToDbValue(Tag.Name);
            newRow[2] = Tool.InsertToDbValue(Tag.Description);
            newRow[3] = Tool.InsertToDbValue(Size.Height);
            newRow[4] = Tool.InsertToDbValue(Size.Width);
            newRow[5] = Tool.InsertToDbValue(Size.Depth);
            newRow[6] = Tool.InsertToDbValue(XYTag.X);
            newRow[7] = Tool.InsertToDbValue(XYTag.Y);
            newRow[8] = Tool.InsertToDbValue(ParentContainerId);


        }
        public void ConvertFromDataRow()
        {
            throw new NotImplementedException();

        }




        /// <summary>
        /// The tag name serves as the string identity; StringIdPredicate and StringIdExpression
        /// match on the same field.
        /// </summary>
        [NotMapped]
        public string StringId
        {
            get
            {
                return Tag.Name;
            }

        }

        public Func<Container, bool> StringIdPredicate(string id)
        {
            return c => c.Tag.Name == id;
        }

        /// <summary>
        /// Returns an expression tree rather than a delegate, so Entity Framework can translate the
        /// match to SQL instead of running it in memory.
        /// </summary>
        public Expression<Func<Container, bool>> StringIdExpression(string id)
        {
            Expression<Func<Container, bool>> expression =
            c => c.Tag.Name == id;

            return expression;
        }

        /// <summary>
        /// Aliases Id.
        /// </summary>
        [NotMapped]
        public int DbId
        {
            get { return Id; }
            set { Id = value; }
        }

        /// <summary>
        /// Loads every stored container, including this one, with a short-lived context; on any
        /// error it shows the exception text and returns null.
        /// </summary>
        [NotMapped]
        public List<Container> PotentialParents
        {
            get
            {
                try
                {

                    using (var ctx = new InventoryCtx())
                    {
                        var list = ctx.Set<Container>().ToList();
                        return list;
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                    return null;
                }

            }
        }

        /// <summary>
        /// Parent and ParentDbId alias the navigation property and foreign key.
        /// </summary>
        [NotMapped]
        public Container Parent
        {
            get { return ParentContainer; }
            set { ParentContainer = value; }
        }
        [NotMapped]
        public int? ParentDbId
        {
            get { return ParentContainerId; }
            set { ParentContainerId = value; }
        }
        public string ParentLabel
        {
            get { return "Container parent: "; }
        }

        /// <summary>
        /// Returns only direct children, one level deep, with Image loaded eagerly; the context is
        /// disposed before the list is used. On failure it shows the exception and returns null.
        /// </summary>
        public List<Container> Slaves()
        {
            try
            {
                using (var ctx = new InventoryCtx())
                {
                    var list =
                    ctx.Set<Container>().Include("Image").Where(o => o.ParentContainerId == Id).ToList();
                   
                    return list;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// FirstIteration and SecondIteration map to the same list instance; any exception, such as
        /// a missing resource key, makes the whole property null.
        /// </summary>
        [NotMapped]
        public Dictionary<GraphicStyle, List<ColumnResource>> ColumnResources
        {
            get
            {
                try
                {
                    var style1 = ProduceStyle1();
                
                    var result = new Dictionary<GraphicStyle, List<ColumnResource>>{};
                    Tool.AddRange(result, new Dictionary<GraphicStyle, List<ColumnResource>> {{ GraphicStyle.FirstIteration, style1 }, { GraphicStyle.SecondIteration, style1} });

                    return result;

                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Loads the grid resource dictionary on each call and builds six columns: name,
        /// description, width, height, depth and image. Width comes before height here, unlike
        /// ToTable, and the image column has no header template.
        /// </summary>
        private static List<ColumnResource> ProduceStyle1()
        {
            var easyGridRes = new ResourceDictionary() { Source = new Uri("/VELRATOR;component/ModelModuleProject/InventoryModel/ViewResources/ContainerDataGridDictionary.xaml", UriKind.RelativeOrAbsolute) };
            List<ColumnResource> style1 = new List<ColumnResource>
            {
            new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)easyGridRes["NameFilter"],
                    CellTemplate = (DataTemplate)easyGridRes["NameCell"],
                },            
            new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)easyGridRes["DescriptionFilter"],
                    CellTemplate = (DataTemplate)easyGridRes["DescriptionCell"],
                },
            new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)easyGridRes["WidthFilter"],
                    CellTemplate = (DataTemplate)easyGridRes["WidthCell"],
                },
            new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)easyGridRes["HeightFilter"],
                    CellTemplate = (DataTemplate)easyGridRes["HeightCell"],
                },
            new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)easyGridRes["DepthFilter"],
                    CellTemplate = (DataTemplate)easyGridRes["DepthCell"],
                },
            new ColumnResource
                {
                    CellTemplate = (DataTemplate)easyGridRes["ImageCell"],
                },           
            };
            return style1;
        }
       


        [NotMapped]
        public List<MenuItem> MasterMenuResources
        {
            get
            {
                // Loads the menu dictionary on each read and returns its four master entries in
                // the order New, Edit, NewSample, Delete.
                var replaceDictRes = new ResourceDictionary() { Source = new Uri("/VELRATOR;component/ModelModuleProject/InventoryModel/ViewResources/Menu/Container.xaml", UriKind.RelativeOrAbsolute) };
                var temp = new List<MenuItem>();
                temp.AddRange(
                new List<MenuItem>
                {
                    (MenuItem)replaceDictRes["Master_New"],
                    (MenuItem)replaceDictRes["Master_Edit"],
                    (MenuItem)replaceDictRes["Master_NewSample"],
                    (MenuItem)replaceDictRes["Master_Delete"],
                });
               
                return temp;
            }
        }

        [NotMapped]
        public List<MenuItem> SlaveMenuResources
        {
            get
            {
                throw new NotImplementedException();

            }
        }
        [NotMapped]
        public List<MenuItem> DetailMenuResources
        {
            get
            {
                throw new NotImplementedException();

            }
        }


        /// <summary>
        /// Writes Id, name, description, height, width and depth, each followed by a comma, a
        /// newline and a space; a null Tag or Size gives empty fields. Example: Id 3, name A,
        /// description B, sizes 1, 2, 3 gives "3," newline " A," newline and so on. X, Y, parent
        /// and image are not included.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("{0},{1} ", Id.ToString(), Environment.NewLine);
            sb.AppendFormat("{0},{1} ", (Tag != null) ? Tag.Name : "", Environment.NewLine);
            sb.AppendFormat("{0},{1} ", (Tag != null) ? Tag.Description : "", Environment.NewLine);
            sb.AppendFormat("{0},{1} ", (Size != null) ? Size.Height.ToString() : "", Environment.NewLine);
            sb.AppendFormat("{0},{1} ", (Size != null) ? Size.Width.ToString() : "", Environment.NewLine);
            sb.AppendFormat("{0},{1} ", (Size != null) ? Size.Depth.ToString() : "", Environment.NewLine);

           


            return sb.ToString();
        }

        /// <summary>
        /// Equality is the ToString text, so containers that differ only in X, Y, parent, items or
        /// image compare equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            Container c = obj as Container;
            if (c == null)
                return false;
            return this.ToString().Equals(c.ToString());
        }

        /// <summary>
        /// Hashes the same text Equals compares, so equal containers hash alike; changing any
        /// listed field changes the hash, so an instance should not be mutated while it is in a
        /// hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }


        /// <summary>
        /// Returns the same six fields as ToString, in the positions Step0 reads back.
        /// </summary>
        public string[] ToTable()
        {
            return new string[]
            {
                Id.ToString(),
                (Tag != null) ? Tag.Name : "",
                (Tag != null) ? Tag.Description: "",
                (Size != null) ? Size.Height.ToString() : "",
                (Size != null) ? Size.Width.ToString() : "",
                (Size != null) ? Size.Depth.ToString() : "",
            };
        }

        /// <summary>
        /// The step argument is ignored; every call parses through Step0.
        /// </summary>
        public void FromTable(string[] row, int step)
        {
            Step0(row);
        }

        public void FromTable(string[] row, int step, int counter)
        {
            
        }

        /// <summary>
        /// The row needs at least six entries. Unparsable numbers become 0: for example, "abc" at
        /// index 3 sets Height to 0.0. double.TryParse uses the current culture's decimal
        /// separator. Tag and Size must be non-null, which the constructor ensures.
        /// </summary>
        private void Step0(string[] row)
        {
            int tempInt = 0;
            Id = int.TryParse(row[0], out tempInt) ? tempInt : 0;
            Tag.Name = row[1];
            Tag.Description = row[2];
            double tempDouble = 0.0;
            Size.Height = (double.TryParse(row[3], out tempDouble)) ? tempDouble : 0.0;
            Size.Width = (double.TryParse(row[4], out tempDouble)) ? tempDouble : 0.0;
            Size.Depth = (double.TryParse(row[5], out tempDouble)) ? tempDouble : 0.0;
        }

        /// <summary>
        /// Fixed sample with depth 30, height 170, width 50 and position 0,0. Items is null here,
        /// unlike a constructed instance.
        /// </summary>
        [NotMapped]
        public Container TestEntity   
        {
            get
            {                
                return new Container()
                {


                    Id = 0,
                    Items = null,
                    ParentContainer = null,
                    ParentContainerId = null,
                    XYTag = new XYTag()
                    {
                        X = 0,
                        Y = 0,
                    },
                    Size = new Size()
                    {
                        Depth = 30,
                        Height = 170,
                        Width = 50,
                    },
                    Tag = new Tag()
                    {
                        Name = "Albert Eninstein",
                        Description = "wielki uczony XX w.",
                    }
                };
            }
        }


        /// <summary>
        /// Tag text is fixed while position and size are drawn from the given ranges, so two random
        /// entities differ only in their numbers.
        /// </summary>
        [NotMapped]
        public Container RandomEntity
        {
            get
            {              
                return new Container()
                {
                    Id = 0,
                    Items = null,
                    ParentContainer = null, 
                    ParentContainerId = null,
                    XYTag = new XYTag()
                    {
                        X = Tool<int>.generator.RandomInt(0,10),
                        Y = Tool<int>.generator.RandomInt(0,10),
                    },
                    Size = new Size()
                    {
                        Depth = Tool<double>.generator.RandomDouble(10,35,1),
                        Height = Tool<double>.generator.RandomDouble(100,170,1),
                        Width = Tool<double>.generator.RandomDouble(20,50,1),
                    },
                    Tag = new Tag()
                    {
                        Name = "Albert Eninstein",
                        Description = "wielki uczony XX w.",
                    }
                };
            }
        }

        [NotMapped]
        public List<Container> Family
        {
            get
            {

                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Built once: index 0 is Save, bound to InsertCommand, and index 1 is Update, bound to
        /// UpdateCommand. The New interaction relies on Save being at index 0.
        /// </summary>
        [NotMapped]
        public List<CommandInput> Commands {
            get
            {

                if (commands == null)
                {
                    commands = new List<CommandInput> {

                        new CommandInput
                        {
                            Label = CommandsEnum.Save,
                            Command = InsertCommand,

                        },
                        new CommandInput
                        {
                            Label = CommandsEnum.Update,
                            Command = UpdateCommand,

                        },
                    };

                }

                return commands;
            }
        }

        
        /// <summary>
        /// Each read wraps InsertAsync in a new DelegateCommand; Commands keeps the one from its
        /// first read.
        /// </summary>
        [NotMapped]
        public  DelegateCommand InsertCommand
        {   
            get { return DelegateCommand.FromAsyncHandler(InsertAsync, CanInsert); }
            private set { }
        }
 
        /// <summary>
        /// Insertion is always enabled.
        /// </summary>
        private bool CanInsert()
        {
                return true;
        }

        /// <summary>
        /// If ImagePath yields bytes, Image is replaced by a new Image holding them, so the picture
        /// is stored with the row; a null result keeps the current Image. The insert then runs
        /// through DbService on a fresh context. Exceptions are shown in a message box and not
        /// rethrown.
        /// </summary>
        private async Task InsertAsync()
        {
            try
            {
                IDbService service = new DbService();
                using (var ctx = new InventoryCtx())
                {                    
                    byte[] loadedBytes = Image.LoadImage(ImagePath);
                    if ( loadedBytes != null)
                    {
                        Image = new Image { Data = loadedBytes };                        
                    }

                    await service.InsertAsync(this, ctx);

                    // These popup events are published through the event aggregator resolved from
                    // InventoryGlobal.Container, and only after the insert returns without
                    // throwing.
                    InventoryGlobal.Container.Resolve<IEventAggregator>().GetEvent<ConfirmationPopup.ShowConfirmationPopup>().Publish(CreatePopUpViewModel("dsdsd", "vvvvv"));
                    InventoryGlobal.Container.Resolve<IEventAggregator>().GetEvent<ConfirmationPopup.ShowCustomPopupGreen>().Publish(new Confirmation { Title = "test", Content = "dupa", });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Builds an ExpandoObject with Confirmation and PopupCallback members, which the popup
        /// event's subscriber reads dynamically.
        /// </summary>
        dynamic CreatePopUpViewModel(string title, string text)
        {
            dynamic viewModel = new System.Dynamic.ExpandoObject();

            viewModel.Confirmation = new Confirmation { Title = title, Content = text };
            viewModel.PopupCallback = CallBackFromPopUp();

            return viewModel;
        }

        /// <summary>
        /// The callback returned here ignores the popup's result.
        /// </summary>
        Action<IConfirmation> CallBackFromPopUp()
        {
            return (returned) =>
            {

            };
        }

        [NotMapped]
        public DelegateCommand UpdateCommand
        {
            get { return DelegateCommand.FromAsyncHandler(UpdateAsync, CanUpdate); }
            private set { }
        }
        private bool CanUpdate()
        {
                return true;              
        }
        /// <summary>
        /// Unlike InsertAsync, this has no catch, so database errors propagate to the command.
        /// </summary>
        private async Task UpdateAsync()
        {
            IDbService service = new DbService();
            using (var ctx = new InventoryCtx())
            {
               await service.UpdateAsync(this, ctx);
            }
        }


        /// <summary>
        /// Eagerly includes each item with its container reference, plus the parent. The query is
        /// deferred and bound to ctx, so callers must enumerate it before ctx is disposed, as the
        /// ToListAsync calls inside the using blocks do.
        /// </summary>
        public IQueryable<Container> QueryAll(DbContext ctx)
        {
            return ctx.Set<Container>()
                .Include(b => b.Items.Select(c => c.Container))
                .Include(b => b.ParentContainer);

        }

        public async Task<List<Container>> QueryForMaster()
        {
            using (var ctx = new InventoryCtx())
            {
                var list = new List<Container>();

                list = await QueryAll(ctx).ToListAsync();


                return list;
            }
        }

        /// <summary>
        /// Entity Framework requires an ordered query before Skip, hence OrderBy Id. Example: start
        /// 20 and count 10 return the 21st to 30th containers by Id.
        /// </summary>
        public async Task<List<Container>> QueryForMaster(int start, int count)
        {
            using (var ctx = new InventoryCtx())
            {
                var list = new List<Container>();

                list = await QueryAll(ctx).OrderBy(c => c.Id).Skip(start).Take(count).ToListAsync();

                return list;
            }
        }

        /// <summary>
        /// Loads every filtered row and counts them in memory.
        /// </summary>
        public async Task<int> QueryForMasterCount()
        {
            using (var ctx = new InventoryCtx())
            {
                IQueryable<Container> tempQuery;
                tempQuery = FilterQuery(ctx);
                var temp = await tempQuery.ToListAsync();
                var tempCount = temp.Count();
                return tempCount;
            }
        }
        /// <summary>
        /// Uses the same filter as QueryForMasterCount, so pages and total agree; on error it shows
        /// the exception and returns null.
        /// </summary>
        public async Task<List<Container>> FilterQueryForMaster(int start, int pageSize)
        {
            try
            {
                using (var ctx = new InventoryCtx())
                {
                    IQueryable<Container> tempQuery;
                    tempQuery = FilterQuery(ctx);
                    tempQuery = tempQuery.OrderBy(c => c.Id).Skip(start).Take(pageSize);
                    var temp = await tempQuery.ToListAsync();
                    return temp;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Throws if RegisterNewFilter has never been called, because it reads filters[0]. An empty
        /// or whitespace description applies no filter; otherwise it keeps rows whose tag
        /// description contains the text.
        /// </summary>
        private IQueryable<Container> FilterQuery(InventoryCtx ctx)
        {
            IQueryable<Container> tempQuery;
            tempQuery = QueryAll(ctx);
            var aId = filters[0].Description;
            if (!string.IsNullOrWhiteSpace(aId))
            {
                tempQuery = tempQuery.Where(a => a.Tag.Description.Contains(aId));
            }

            return tempQuery;
        }

        /// <summary>
        /// Loads all containers through DbService and awaits inside the using block so the context
        /// lives until loading ends; the cast requires the service's result to be a List.
        /// </summary>
        public async Task<List<Container>> RefreshModel()
        {
            List<Container> temp = new List<Container>();
            IDbService service = new DbService();
            using (var ctx = new InventoryCtx())
            {

                 var tempTemp = service.GetItemsIncludeAllAsync<Container>(ctx);

                 temp = (List<Container>)await tempTemp;
            }
            return temp;
        }
    }
}
