namespace VELRATOR.ModelModuleProject.ElectronicModel
{
	public class Diode : ElectronicObject
	{
    }
}
