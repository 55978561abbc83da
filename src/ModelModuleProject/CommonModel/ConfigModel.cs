using System;
using System.IO;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ServicesModuleProject.Serialization;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    /// <summary>
    /// User settings of the Clis app, one instance for the whole program; the config view edits it
    /// and saves it as XML (ConfigViewModel), read back here when the program starts.
    /// </summary>
    [Serializable]
    public class ConfigModel
    {
        /// <summary>Where the config view saves the settings and they are read back from.</summary>
        public const string ConfigFile = "C:\\clis\\config.xml";

        /// <summary>A file that cannot be read (Deserialize shows why) gives the defaults too.</summary>
        public static ConfigModel Instance { get; } = (File.Exists(ConfigFile)
            ? DataSerialization.Deserialize<ConfigModel>(ConfigFile) : null) ?? new ConfigModel();

        public GraphicStyle GraphicStyle { get; set; }
    }
}
