/*
 * Stores which animal species a DNA order covers, with one boolean per species and an integer Id,
 * and exposes static insert, update and delete commands. Each command opens its own SICtx, writes
 * through DbService, logs to the database and to SIGlobal.Logger, and shows any exception in a
 * message box instead of rethrowing it. The static constructor builds these commands and registers
 * them, together with refreshInfo, in the shared Commands2 list. Update and delete then pass that
 * list to RefreshUIAfterCmdAsync with their position in it. Equality and hashing go through
 * ToString, which returns the Id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using VELRATOR.GraphicsModuleProject;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ToolModuleProject;

namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    public class OrderedDNA : CommonModelImp, ILogText
    {
        /// <summary>
        /// Backing field for Label, filled on the first read of that property.
        /// </summary>
        private static Dictionary<string, string> label;

        [NotMapped]
        public static AwaitableDelegateCommand<OrderedDNA> InsertCommand;

        [NotMapped]
        public static AsyncDelegateCommand UpdateCommand;

        [NotMapped]
        public static AsyncDelegateCommand DeleteCommand;

        // Gwara ! Stworzony z dziedziczeniem po 'CommonModelImp': 

        [NotMapped]
        public static List<CommandInput> Commands2 = new List<CommandInput>();    // Sic ! Nie próbować inicjowania w 'static ctor' klasy 'CommonModelImp' ! :/

        #region Properteis

        public int Id { get; set; }

        public bool Cattle { get; set; }

        public bool Pig { get; set; }

        public bool Sheep { get; set; }

        public bool Hen { get; set; }

        public bool Horse { get; set; }

        public bool Turkey { get; set; }

        public bool Dog { get; set; }

        public bool Cat { get; set; }

        #endregion

        #region Static constructor

        static OrderedDNA()
        {
            #region Gwara ! Stworzony z dziedziczeniem po 'CommonModelImp': 

            InsertCommand = new AwaitableDelegateCommand<OrderedDNA>(InsertAsync, CanInsert);
            UpdateCommand = new AsyncDelegateCommand(UpdateAsync, CanUpdate);
            DeleteCommand = new AsyncDelegateCommand(DeleteAsync, CanDelete);

            // Runs CommonModelImp's static constructor now if it has not run yet, so its static
            // state is initialized before the command list below is assembled.
            RuntimeHelpers.RunClassConstructor(typeof(CommonModelImp).TypeHandle);

            var i = new CommandInput
            {
                Label = CommandsEnum.Save,
                Command = InsertCommand,
                RefreshObj = new List<IRefreshUI>()
            };

            var i2 = new CommandInput
            {
                Label = CommandsEnum.Update,
                Command = UpdateCommand,
                RefreshObj = new List<IRefreshUI>()
            };

            var i3 = new CommandInput
            {
                Label = CommandsEnum.Delete,
                Command = DeleteCommand,
                RefreshObj = new List<IRefreshUI>()
            };

            // The order sets each command's index: refreshInfo is 0, Save is 1, Update is 2 and
            // Delete is 3. Those are the numbers UpdateAsync and DeleteAsync pass to
            // RefreshUIAfterCmdAsync, so reordering these calls would refresh the wrong entry.
            Commands2.Add(refreshInfo);
            Commands2.Add(i);
            Commands2.Add(i2);
            Commands2.Add(i3);
            #endregion
        }

        [NotMapped]
        public static Dictionary<string, string> Label
        {
            get
            {
                if (label == null)
                {
                    // The keys match the property names and are looked up by LogText. The values
                    // are the Polish captions shown beside each value.
                    label = new Dictionary<string, string>
                    {
                        { "Id", "Id DNA w bazie" },
                        { "Cattle", "bydło" },
                        { "Pig", "świnie" },
                        { "Sheep", "owce" },
                        { "Hen", "kury" },
                        { "Horse", "konie" },
                        { "Turkey", "indyki" },
                        { "Dog", "psy" },
                        { "Cat", "koty" },
                    };
                }

                return label;
            }
        }

        #endregion

        #region Predicate Methods ; Async Delegate Commands ; Update UI's methods. ; RefreshInfo class.

        /// <summary>
        /// Every instance returns the same static list, so RefreshObj entries added through one
        /// instance apply to all of them.
        /// </summary>
        [NotMapped]
        public List<CommandInput> Commands
        {
            get
            {
                return Commands2;
            }
        }

        // >-----

        private static bool CanInsert(OrderedDNA obj)
        {
            return true;
        }

        /// <summary>
        /// Runs ResetDictNavi before inserting, and writes the database log inside the same context
        /// as the insert. Unlike update and delete, it does not call RefreshUIAfterCmdAsync.
        /// Because the catch only shows the error, a caller awaiting this task sees it complete
        /// normally even when the insert fails.
        /// </summary>
        public static async Task InsertAsync(OrderedDNA obj)
        {
            try
            {
                var dal = new DbService();
                using (SICtx ctx = new SICtx())
                {
                    OrderedDNA.ResetDictNavi(obj);

                    await dal.InsertAsync(obj, ctx);

                    // The action codes are "I" here, "U" for update and "D" for delete.
                    await Loging.LogDbAsync<OrderedDNA, RecordLog>(dal, ctx, obj, "I");
                }
                Loging.Log(SIGlobal.Logger, "OrderedDNA I", obj);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString()); ;
            }
        }

        private static void ResetDictNavi(OrderedDNA obj)
        {
        }

        // >-----

        private static bool CanUpdate(object obj)
        {
            return true;
        }

        public static async Task UpdateAsync(object param)
        {
            try
            {
                // A parameter that is not an OrderedDNA throws InvalidCastException here, which
                // the catch below shows in a message box.
                OrderedDNA obj = (OrderedDNA)param;

                var dal = new DbService();
                using (SICtx ctx = new SICtx())
                {
                    await dal.UpdateAsync(obj, ctx);

                    await Loging.LogDbAsync<OrderedDNA, RecordLog>(dal, ctx, obj, "U");

                    Loging.Log(SIGlobal.Logger, "OrderedDNA U", obj);

                    // Index 2 is the Update entry added in the static constructor.
                    await CommonModelImp.RefreshUIAfterCmdAsync(Commands2, 2);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        // >-----

        private static bool CanDelete(object param)
        {
            return true;
        }

        public static async Task DeleteAsync(object param)
        {
            try
            {
                OrderedDNA obj = (OrderedDNA)param;

                var dal = new DbService();
                // The overload below has its own try/catch, so a database failure is shown there
                // and this method still goes on to refresh the UI.
                await DeleteAsync(obj, dal);

                // Index 3 is the Delete entry in Commands2.
                await CommonModelImp.RefreshUIAfterCmdAsync(Commands2, 3);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private static async Task DeleteAsync(OrderedDNA obj, IDbService dal)
        {
            try
            {
                using (SICtx ctx = new SICtx())
                {

                    // Loads the row with the same Id in this context and deletes that copy, not
                    // the object that was passed in. If no row has that Id, nothing is deleted or
                    // logged.
                    var oDNA = ctx.OrderedDNA.Where(o => o.Id == obj.Id).FirstOrDefault();

                    if (oDNA != null)
                    {
                        await dal.DeleteAsync(oDNA, ctx);

                        await Loging.LogDbAsync<OrderedDNA, RecordLog>(dal, ctx, oDNA, "D");

                        Loging.Log(SIGlobal.Logger, "OrderedDNA D", oDNA);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region Common database stuff

        public override string ToString()
        {
            try
            {
                // Equals and GetHashCode both rely on this string, so identity is the Id alone.
                return Id.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString()); ;
                return null;
            }
        }

        public override bool Equals(object obj)
        {
            // Two objects count as equal when their strings match. For example, two OrderedDNA
            // objects with Id 5 are equal whatever their species flags, and so is any object whose
            // ToString gives "5".
            return this.ToString().Equals(obj.ToString());
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }
        #endregion

        #region ILogText

        public string LogText
        {
            get
            {
                var s = new System.Text.StringBuilder();

                // Writes nine label=value pairs separated by commas, with no trailing comma, for
                // example "Id DNA w bazie=7,bydło=True,świnie=False,…". The 18 placeholders must
                // stay paired with the 18 arguments.
                s.AppendFormat("{0}={1}," +
                    "{2}={3}," +
                    "{4}={5}," +
                    "{6}={7}," +
                    "{8}={9}," +
                    "{10}={11}," +
                    "{12}={13}," +
                    "{14}={15}," +
                    "{16}={17}",
                    Label["Id"], Id.ToString(),
                    Label["Cattle"], Cattle.ToString(),
                    Label["Pig"], Pig.ToString(),
                    Label["Sheep"], Sheep.ToString(),
                    Label["Hen"], Hen.ToString(),
                    Label["Horse"], Horse.ToString(),
                    Label["Turkey"], Turkey.ToString(),
                    Label["Dog"], Dog.ToString(),
                    Label["Cat"], Cat.ToString());

                return s.ToString();
            }
        }

        #endregion
    }
}
