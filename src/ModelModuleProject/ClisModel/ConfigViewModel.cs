/*
 * View model for the config screen that exposes the ConfigModel singleton and a SaveConfig
 * command.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ServicesModuleProject.Serialization;
using System.Windows.Input;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class ConfigViewModel
    {
        public ConfigViewModel()
        {
            Title = "Config";
            // The save action writes ConfigModel.Instance to ConfigModel.ConfigFile through
            // DataSerialization, and its can-execute check always returns true.
            SaveConfig = new RelayCommand(() =>
            {
                DataSerialization.Serialize<ConfigModel>(
                    ConfigModel.Instance, ConfigModel.ConfigFile);
            }, () => true);
            
        }

        public ConfigModel ConfigModel { get { return ConfigModel.Instance; } }
        public string Title { get; set; }
        public ICommand SaveConfig { get; set; }
    }
}
