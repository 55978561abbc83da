/*
 * Prepares a call to the ContainerDuplicate stored procedure from a container's tag name and
 * description, its three size dimensions and its X and Y position. Each value goes through
 * Tool.InsertToDbValue and is matched to its parameter name by position.
 */
using System;
using System.Data.Entity;

namespace VELRATOR.ModelModuleProject.InventoryModel.ContainerModel
{
    using VELRATOR.IOModuleProject.Db;
    public class ContainerDuplicateProc : AStoredProcedure
    {
        public ContainerDuplicateProc(Container item)
        {
            String name = "ContainerDuplicate";
            String[] names = { "Tag_Name", "Tag_Description", "Size_Height", "Size_Width", "Size_Depth", "XYTag_X", "XYTag_Y" };
            Object[] param = { Tool.InsertToDbValue(item.Tag.Name), Tool.InsertToDbValue(item.Tag.Description),
             Tool.InsertToDbValue(item.Size.Height),Tool.InsertToDbValue(item.Size.Width), Tool.InsertToDbValue(item.Size.Depth),
             Tool.InsertToDbValue(item.XYTag.X),Tool.InsertToDbValue(item.XYTag.Y) };
            // Configuring in the constructor leaves the instance ready for Execute.
            Configure(name, names, param);
        }
    }
}
