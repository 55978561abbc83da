/*
 * Enum with two branch test members, Step2 and Step3.
 */
namespace VELRATOR.ModelModuleProject.BranchModel
{
    public enum BranchTestEnum { Step2, Step3 }
}
