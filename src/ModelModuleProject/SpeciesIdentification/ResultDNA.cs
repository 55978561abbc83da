/*
 * Defines a DNA species-identification result record, holding an Id and one nullable yes/no flag
 * for each of eight animal species, together with static commands that insert, update and delete
 * such records. Each command opens its own SICtx, makes the change through a DbService, writes a
 * database log entry with a one-letter code and then a logger entry, and shows any exception in a
 * message box instead of rethrowing it. A static constructor registers the commands in one shared
 * list, and update and delete pass their position in that list to RefreshUIAfterCmdAsync.
 * Equality, hashing and the log text are all built from the Id, and the log text also uses the
 * Polish labels.
 */
using VELRATOR;
using VELRATOR.GraphicsModuleProject;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ToolModuleProject;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    public class ResultDNA : CommonModelImp, ILogText
    {
        #region Dictionary
        /// <summary>
        /// Built on the first read of Label and reused afterwards; the keys are the property names
        /// that LogText looks up, so renaming a property needs the matching key here.
        /// </summary>
        private static Dictionary<string, string> label = null;
        [NotMapped]
        public static Dictionary<string, string> Label
        {
            get
            {
                if (label == null)
                    label = new Dictionary<string, string>()
                    {
                        {"Id","Id DNA w bazie" },
                        {"Cattle","bydło"},
                        {"Pig","świnie"},
                        {"Sheep","owce"},
                        {"Hen","kury"},
                        {"Horse","konie"},
                        {"Turkey","indyki"},
                        {"Dog","psy"},
                        {"Cat","koty"}
                    };
                return label;
            }
        }
        #endregion
        #region Commands
        [NotMapped]
        public static AwaitableDelegateCommand<ResultDNA> InsertCommand = new AwaitableDelegateCommand<ResultDNA>(InsertAsync, CanInsert);

        [NotMapped]
        public static AsyncDelegateCommand UpdateCommand = new AsyncDelegateCommand(UpdateAsync, CanUpdate);

        [NotMapped]
        public static AsyncDelegateCommand DeleteCommand = new AsyncDelegateCommand(DeleteAsync, CanDelete);
        #endregion

        /// <summary>
        /// Shared by every instance through Commands and filled once by the static constructor; the
        /// order of entries matters because UpdateAsync and DeleteAsync refer to them by index.
        /// </summary>
        [NotMapped]
        public static List<CommandInput> Commands2 = new List<CommandInput>();
        #region Properities
        [NotMapped]
        public List<CommandInput> Commands
        {
            get
            {
                return Commands2;
            }
        }

        public int Id { get; set; }
        public bool? Cattle { get; set; }
        public bool? Pig { get; set; }
        public bool? Sheep { get; set; }
        public bool? Hen { get; set; }
        public bool? Horse { get; set; }
        public bool? Turkey { get; set; }
        public bool? Dog { get; set; }
        public bool? Cat { get; set; }
        #endregion

        static ResultDNA()
        {
            // The order of the Add calls below fixes the indexes: refreshInfo is 0, save 1, update
            // 2 and delete 3, matching the 2 passed by UpdateAsync and the 3 passed by
            // DeleteAsync, so adding an entry earlier would shift them.
            CommandInput refreshInfo2 = refreshInfo, save = new CommandInput() { Label = CommandsEnum.Save, Command = InsertCommand, RefreshObj = new List<IRefreshUI>() }, update = new CommandInput() { Label = CommandsEnum.Update, Command = UpdateCommand, RefreshObj = new List<IRefreshUI>() }, delete = new CommandInput() { Label = CommandsEnum.Delete, Command = DeleteCommand, RefreshObj = new List<IRefreshUI>() };
            Commands2.Add(refreshInfo2);
            Commands2.Add(save);
            Commands2.Add(update);
            Commands2.Add(delete);
        }

        #region Command Functions
        private static bool CanInsert(ResultDNA obj)
        {
            return true;
        }
        /// <summary>
        /// Insert DNA result into database
        /// </summary>
        /// <param name="obj">DNA result</param>
        /// <returns>none</returns>
        public async static Task InsertAsync(ResultDNA obj)
        {
            try
            {
                ResetDictNavi(obj);
                IDbService dal = new DbService();
                using (SICtx ctx = new SICtx())
                {
                    await dal.InsertAsync(obj, ctx);
                    await Loging.LogDbAsync<ResultDNA, RecordLog>(dal, ctx, obj, "I");
                }
                Loging.Log(SIGlobal.Logger, "ResultDNA I", obj); 
            }
            catch (Exception ex) { MessageBox.Show(ex.ToString()); }
        }

        private static void ResetDictNavi(ResultDNA obj)
        {
            
        }

        private static bool CanUpdate(object obj)
        {
            return true;
        }
        public async static Task UpdateAsync(object param)
        {

            try
            {
                // A parameter that is not a ResultDNA throws InvalidCastException here, which the
                // catch below turns into a message box.
                ResultDNA obj = (ResultDNA)param;
                IDbService dal = new DbService();
                using (SICtx ctx = new SICtx())
                {
                    await dal.UpdateAsync(obj, ctx);
                    await Loging.LogDbAsync<ResultDNA, RecordLog>(dal, ctx, obj, "U");
                }
                Loging.Log(SIGlobal.Logger, "ResultDNA U", obj);
                await CommonModelImp.RefreshUIAfterCmdAsync(Commands2, 2); 
            }
            catch (Exception ex) { MessageBox.Show(ex.ToString()); }
        }

        private static bool CanDelete(object param)
        {
            return true;
        }
        public async static Task DeleteAsync(object param)
        {
            try
            {
                ResultDNA obj = (ResultDNA)param;
                IDbService dal = new DbService();
                await DeleteAsync(obj, dal);
                // Runs even when no row with that Id existed and nothing was deleted.
                await RefreshUIAfterCmdAsync(Commands2, 3); 
            }
            catch (Exception ex) { MessageBox.Show(ex.ToString()); }
        }
        /// <summary>
        /// Has no catch of its own, so failures reach the catch in the public DeleteAsync.
        /// </summary>
        private async static Task DeleteAsync(ResultDNA obj, IDbService dal)
        {
            using (SICtx ctx = new SICtx())
            {
                // The row is re-read by Id in this context so that the context tracks the entity
                // it deletes; if no row matches, nothing is deleted or logged.
                ResultDNA temp = ctx.ResultDNA.FirstOrDefault(o => o.Id == obj.Id);
                if (temp != null)
                {
                    await dal.DeleteAsync(temp, ctx);
                    await Loging.LogDbAsync<ResultDNA, RecordLog>(dal, ctx, temp, "D");
                    Loging.Log(SIGlobal.Logger, "ResultDNA D", temp);
                }
            }
        }
        #endregion

        #region Methods

        public override string ToString()
        {
            try
            {
                // Id is an int, so this yields its decimal text; for example, 42 gives "42".
                return Id.ToString();
            }
            catch(Exception ex) {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        // Override the Object.Equals(object o) method:
        public override bool Equals(object obj)
        {            
            // Equality is by Id text only: two records with Id 5 are equal whatever their flags,
            // and any object whose ToString returns "5" also compares equal.
            return obj != null && this.ToString().Equals(obj.ToString());
        }

        // Override the Object.GetHashCode() method:
        public override int GetHashCode()
        {
            // Hashing the same Id text keeps the hash consistent with Equals.
            return ToString().GetHashCode();
        }
        #endregion

        /// <summary>
        /// LogText
        /// </summary>
        public string LogText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Each pair is label=value, joined by commas; a null flag prints as empty text, so
                // Id 7 with Cattle true and Pig null starts "Id DNA w
                // bazie=7,bydło=True,świnie=,".
                sb.AppendFormat("{0}={1},{2}={3},{4}={5},{6}={7},{8}={9},{10}={11},{12}={13},{14}={15},{16}={17}", Label["Id"], Id.ToString(), Label["Cattle"], Cattle.ToString(), Label["Pig"], Pig.ToString(), Label["Sheep"], Sheep.ToString(), Label["Hen"], Hen.ToString(), Label["Horse"], Horse.ToString(), Label["Turkey"], Turkey.ToString(), Label["Dog"], Dog, Label["Cat"],Cat);
                return sb.ToString();
            }
        }
        
    }
}
