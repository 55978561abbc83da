/*
 * Same shape as SampleDuplicate but wraps a Test: an identifier, an edit flag and the object, each
 * a plain get/set over its backing field.
 */
namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class TestDuplicate
    {
        private string _id;
        /// <summary>
        /// Defaults to false until assigned.
        /// </summary>
        private bool _edit;
        private Test _test;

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

        public Test Test
        {
            get { return _test; }
            set { _test = value; }
        }
    }
}
