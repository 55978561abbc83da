/*
 * Builds DataGrid column templates from XAML resource dictionaries. The constructor sets two
 * UriPathHelper locations and clears the static Maping table. Each read of DataGridResource loads
 * the dictionaries again and turns each Maping pair into a ColumnResource. Maping is static, so
 * creating another ResourceHelper empties the mappings for all instances.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Windows;
using System.Windows.Controls;
using System;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class ResourceHelper
    {
        private UriPathHelper _dataGridResourceUri;
        private UriPathHelper _commonStylesUri;

        /// <summary>
        /// NotMapped keeps EF from treating this as a column.
        /// </summary>
        [NotMapped]
        public static Dictionary<string, string> Maping { get; set; }

        public ResourceHelper()
        {
            DataGridResourceUri = new UriPathHelper {AssemblyName = "VELRATOR", ModelProjectName = "ModelModuleProject"};

            CommonStylesUri = new UriPathHelper
            {
                AssemblyName = "VELRATOR",
                ModelProjectName = "GraphicsModuleProject",
                ModelName = "Wpf/Resources",
                SubModelName = "DataGrid",
                FileName = "CommonStyles.xaml"
            };

            // This resets the mappings that any earlier instance added.
            Maping = new Dictionary<string, string>();
        }

        public UriPathHelper DataGridResourceUri
        {
            get { return _dataGridResourceUri; }
            set { _dataGridResourceUri = value; }
        }

        public UriPathHelper CommonStylesUri
        {
            get { return _commonStylesUri; }
            set { _commonStylesUri = value; }
        }

        /// <summary>
        /// Each entry's key names the header template and its value names the cell template, and
        /// both are looked up in the DataGrid resource dictionary.
        /// </summary>
        public List<ColumnResource> DataGridResource
        {
            get
            {
                try
                {
                    var a = new ResourceDictionary {Source = DataGridResourceUri.Uri};
                    var b = new ResourceDictionary {Source = CommonStylesUri.Uri};

                    var r = new List<ColumnResource>();
                    foreach (var kvp in Maping)
                    {
                        r.Add(new ColumnResource() { HeaderTemplate = (DataTemplate)a[kvp.Key], CellTemplate = (DataTemplate)a[kvp.Value] });
                    }
                    return r;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());

                    return null;
                }
            }
        }
    }
}
