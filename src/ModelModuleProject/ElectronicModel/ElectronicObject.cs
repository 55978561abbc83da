namespace VELRATOR.ModelModuleProject.ElectronicModel
{
	public abstract class ElectronicObject
    {
	    private double voltage;
        public double U
        {
            get { return voltage; }
            set { voltage = value; }
        }

        private double current;
        public double I
        {
            get { return current; }
            set { current = value; }
        }

        private double resistance;
        public double R
        {
            get { return resistance; }
            set { resistance = value; }
        }
    }
}
