/*
 * Pairs a color's hex text with a display name as plain settable data.
 */
namespace VELRATOR.ModelModuleProject.CommonModel.Types {
    public class WPFColor {
        #region Public Properties
        public string Hex { get; set; }
        public string Name { get; set; }
        #endregion Public Properties
    }
}
