/*
 * Holds a string identifier, an edit flag and a Sample object as three independently settable
 * properties, with no validation or change notification.
 */
namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class SampleDuplicate
    {
        private string _id;
        /// <summary>
        /// Defaults to false until assigned.
        /// </summary>
        private bool _edit;
        private Sample _sample;

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public bool Edit
        {
            get { return _edit; }
            set { _edit = value; }
        }

        public Sample Sample
        {
            get { return _sample; }
            set { _sample = value; }
        }
    }
}
