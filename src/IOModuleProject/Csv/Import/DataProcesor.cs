using System;

namespace VELRATOR.IOModuleProject.Csv.Import
{
    /// <summary>
    /// Process data
    /// </summary>
    public abstract class DataProcesor
    {
        /// <summary>
        /// The action reads Input and stores its result in Procesed; ProcesData passes nothing in
        /// or out.
        /// </summary>
        Action _procFunc;// the function to processing data

        string[] _inp;
        
        string[] _procd;

#region Constructor

        public DataProcesor()
        {
        }

#endregion

#region Properties

        /// <summary>
        /// this function will be called by func ProcesData
        /// </summary>
        public Action ProcesingFunction
        {
            get { return _procFunc; }
            set { _procFunc = value; }
        }

        /// <summary>
        /// Input of ProcessingFunction
        /// </summary>
        public string[] Input
        {
            get { return _inp; }
            set { _inp = value; }
        }

        /// <summary>
        /// Output of ProcessingFunction
        /// </summary>
        public string[] Procesed
        {
            get { return _procd; }
            set { _procd = value; }
        }
#endregion

        /// <summary>
        /// Call ProcessingFunction
        /// </summary>
        public void ProcesData()
        {
            // Fails loudly instead of silently doing nothing when no function is set.
            if (ProcesingFunction == null)
                throw new Exception("ProcesingFunction is null");

            // Exceptions from the action reach the caller unchanged.
            this.ProcesingFunction();
        }
    }
}
