/*
 * Base for fixed header sets. Subclasses fill the protected array in InitializeHeaders, and the
 * Headers getter calls it only while that array is null, so later reads return the same array.
 */
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    public abstract class HeaderService : IHeaderService
    {
        protected string[] headers;

        protected abstract void InitializeHeaders();

        public string[] Headers
        {
            get
            {
                if (headers == null)
                {
                    InitializeHeaders();
                }
                return headers;
            }
        }

        protected HeaderService()
        { }
    }
}
