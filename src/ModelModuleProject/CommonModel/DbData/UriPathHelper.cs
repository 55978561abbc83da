/*
 * Holds five path segments and joins them into a component URI of the form
 * /assembly;component/project/model/submodel/file. The Uri property is rebuilt from the current
 * property values on every read, so changing a segment later changes the next result. The copy
 * constructor lets callers clone a helper and then change only the segment that differs.
 */
namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    using System;
    using System.Text;

    /// <summary>
    /// uri路径帮助类
    /// </summary>
    public class UriPathHelper
    {
        string assemblyName;
        string modelProjectName;
        string modelName;
        string subModelName;
        string fileName;

        public UriPathHelper() { }

        /// <summary>
        /// Copies each of the five segments from seed through the setters, so seed must not be
        /// null.
        /// </summary>
        public UriPathHelper(UriPathHelper seed)
        {
            this.AssemblyName = seed.AssemblyName;
            this.ModelProjectName = seed.ModelProjectName;
            this.ModelName = seed.ModelName;
            this.SubModelName = seed.SubModelName;
            this.FileName = seed.FileName;
        }

        public string AssemblyName { get => assemblyName; set => assemblyName = value; }
        public string ModelProjectName { get => modelProjectName; set => modelProjectName = value; }
        public string ModelName { get => modelName; set => modelName = value; }
        public string SubModelName { get => subModelName; set => subModelName = value; }
        public string FileName { get => fileName; set => fileName = value; }

        public Uri Uri
        {
            get
            {
                var pathStr = new StringBuilder();
                // With AssemblyName "A" and the other segments P, M, S and F, this gives
                // "/A;component/P/M/S/F". A null segment becomes empty and leaves a double slash.
                pathStr.AppendFormat("/{0};component/{1}/{2}/{3}/{4}", AssemblyName, ModelProjectName, ModelName, SubModelName, FileName);
                return new Uri(pathStr.ToString(), UriKind.RelativeOrAbsolute);
            }
        }
    }
}
