using System;
using VELRATOR.ModelModuleProject.CommonModel.Config;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    /// <summary>
    /// User settings of the Clis app, one instance for the whole program; the config view edits it
    /// and saves it as XML.
    /// </summary>
    [Serializable]
    public class ConfigModel
    {
        public static ConfigModel Instance { get; } = new ConfigModel();

        public GraphicStyle GraphicStyle { get; set; }
    }
}
