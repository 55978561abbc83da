/*
 * Maps a named note entity to the Notes table, raises PropertyChanged through a handler field
 * updated without locks, and fills Name and Text from a string row. Rows enter through the
 * two-argument FromTable, which hands them to FileData; ToTable returns an empty array.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    [Table("Notes")]
    public abstract class NamedDictionary : DictionaryEntity, System.ComponentModel.INotifyPropertyChanged,
        IStringTableConverter
    {
        #region PropertyChangedEventHandler

        /// <summary>
        /// Backing delegate for PropertyChanged; only the add and remove accessors below write it,
        /// and NotifyPropertyChanged reads it once before invoking it.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            propertyChanged?.Invoke(this,
                new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            // Combines the new handler with a snapshot and publishes the result only if the field
            // still holds that snapshot; if another thread changed it in between, the loop retries
            // with the value CompareExchange returned, so no subscription is lost.
            add
            {
                System.ComponentModel.PropertyChangedEventHandler handler = propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler comparand;
                do
                {
                    comparand = handler;
                    var newHandler = (System.ComponentModel.PropertyChangedEventHandler) System.Delegate.Combine(comparand,
                        value);
                    handler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, newHandler, comparand);
                } while ((object) handler != comparand);
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler handler = propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler comparand;
                do
                {
                    comparand = handler;
                    var newHandler = (System.ComponentModel.PropertyChangedEventHandler) System.Delegate.Remove(comparand,
                        value);
                    handler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, newHandler, comparand);
                } while ((object) handler != comparand);
            }
        }

        #endregion

        public string Text { get; set; }

        public string[] ToTable()
        {
            string[] row = new string[0];
            return row;
        }

        public void FromTable(string[] row, int step)
        {
            FileData(row);
        }

        private void FileData(string[] row)
        {
            // The row needs at least two cells: index 0 becomes Name and index 1 becomes Text; the
            // step argument of FromTable plays no part.
            this.Name = Tool.ParseStr(row[0]);
            // The escapes \. and \? are turned into a comma and a semicolon before Regex.Unescape
            // runs, because Unescape would reduce them to a bare dot and question mark, so a cell
            // holding a\.b\?c yields a,b;c.
            this.Text = System.Text.RegularExpressions.Regex.Unescape(row[1].Replace("\\.", ",").Replace("\\?", ";"));
        }

        public void FromTable(string[] row, int step, int counter)
        {
        }
    }
}
