/*
 * Enums for property code generation: three property fields and four property styles.
 */
namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.Properties
{
    public enum PropertyField { VarType, FieldName, PropertyName}
    public enum PropertyType { PropertyStructure, CRL, BindableBase, Auto };


}
