/*
 * Coffee order options: temperature, drink size, bean type, and combinable Flavorings flags.
 */
using System;

namespace VELRATOR.ModelModuleProject.CoffeeModel
{
    public enum Temperature
    {
        Normal,
        ExtraHot,
        WithIce
    }

    /// <summary>
    /// Power-of-two values combine bitwise, so Hazelnut | Vanilla is 36 and None is 0;
    /// JumpToPriorStep uses this same flag space.
    /// </summary>
    [Flags]
    public enum Flavorings
    {
        None = 0,
        JumpToPriorStep = 1,
        Gingerbread = 2,
        Hazelnut = 4,
        IrishCream = 8,
        Pumpkin = 16,
        Vanilla = 32
    }

    public enum DrinkSize
    {
        Small,
        Medium,
        Large
    }

    public enum BeanType
    {
        House,
        Breakfast,
        DarkRoast,
        LightRoast,
        Organic
    }
}
