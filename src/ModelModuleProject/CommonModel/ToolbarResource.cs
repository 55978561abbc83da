/*
 * Describes one toolbar button as a command with its parameter, title and image; equality and
 * hashing depend only on the title.
 */
using System.Windows.Input;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    public class ToolbarResource
    {
        public ICommand Command { get; set; }
        public string Title { get; set; }
        public string Image { get; set; }
        public object CommandParmeter { get; set; }

        public override string ToString()
        {
            return Title;
        }

        public override bool Equals(object obj)
        {
            // Matches any object whose ToString equals Title, so a plain string "Save" counts as
            // equal to a resource titled "Save".
            return obj != null && string.Equals(ToString(), obj.ToString());
        }

        public override int GetHashCode()
        {
            // Title must be non-null here; hashing by Title keeps this consistent with Equals.
            return ToString().GetHashCode();
        }
    }
}
