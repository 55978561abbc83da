/*
 * Holds a parent object of type P and a child object of type C together; both properties just read
 * and write their backing fields.
 */
namespace VELRATOR.ModelModuleProject.CommonModel.InteractionBuilder
{
    public class DialogMsData<P,C>
    {
        private P parenttypeObject;
        public P ParentDialogObject
        {
            get => parenttypeObject;
            set => parenttypeObject = value;
        }

        private C childtypeObject;
        public C ChildDialogObject 
        {
            get => childtypeObject;
            set => childtypeObject = value;
        }
    }
}
