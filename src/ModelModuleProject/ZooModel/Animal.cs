namespace VELRATOR.ModelModuleProject.ZooModel
{
    /// <summary>
    /// Base entity of the zoo: ZooCtx stores Dog, Pitbull and Rodent as kinds of Animal, which
    /// gives them their key.
    /// </summary>
    public abstract class Animal
    {
        public int Id { get; set; }
    }
}
