/*
 * Defines an inventory entity with an Id key, a Tag, a Size and an optional Container parent, plus
 * non-mapped members that expose dialog fields and commands. DialogInfo joins the Tag's entries
 * with the Size's, and Commands offers one Save entry bound to InsertCommand. PotentialParents
 * loads every Container from a short-lived context. Parent and ParentDbId read and write Container
 * and ContainerId, so setting either pair changes the same data.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Commands;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace VELRATOR.ModelModuleProject.InventoryModel
{
    public class Item : IDialogBuilder, ITypeCommands, ITypeParent<Container, Item>
    {
        /// <summary>
        /// Tag and Size start non-null because DialogInfo reads both without a check, so it works
        /// on a newly built item.
        /// </summary>
        public Item()
        {
            Tag = new Tag();
            Size = new Size();
        }

        [Key]
        public int Id { get; set; }
        public Tag Tag { get; set; }
        public Size Size { get; set; }
        public int? ContainerId { get; set; }
        public virtual Container Container { get; set; }

        /// <summary>
        /// Creates the command handlers
        /// </summary>
        private EntityCmd<Item> entityCmd = new EntityCmd<Item>();

        //// Dynamic Props

        [NotMapped]
        public DelegateCommand InsertCommand
        {
            get
            {
                // entityCmd belongs to this Item. Each read of InsertCommand points it at this
                // item and a new context, so the command saves this item.
                entityCmd.Entity = this;
                entityCmd.Ctx = new InventoryCtx();
                return entityCmd.SingleInsertCommand;
            }
        }

        [NotMapped]
        public List<DialogInfo> DialogInfo
        {
            get
            {
                // Tag entries always come before Size entries, and the list is rebuilt on each
                // read, so editing it does not change the item.
                List<DialogInfo> firstAndLastName = new List<DialogInfo>();
                var dialogInfoOfTag = Tag.DialogInfo;
                var dialogInfoOfSize = Size.DialogInfo;
                firstAndLastName.AddRange(dialogInfoOfTag);
                firstAndLastName.AddRange(dialogInfoOfSize);

                return firstAndLastName;
            }
        }

        [NotMapped]
        public List<CommandInput> Commands
        {
            get
            {
                // A new list is built on every read, and reading InsertCommand here points this
                // item's command at a new context.
                return new List<CommandInput>()
                {
                    new CommandInput() { Label = CommandsEnum.Save, Command = InsertCommand}
                };
            }
        }

        [NotMapped]
        public List<Container> PotentialParents
        {
            get
            {
                // ToList runs the query before the using block disposes the context, so the list
                // is fully loaded when returned.
                using (var ctx = new InventoryCtx())
                {
                    return ctx
                       .Set<Container>()
                       .ToList();
                }
            }
        }

        [NotMapped]
        public Container Parent
        {
            get
            {
                return this.Container;
            }
            set
            {
                this.Container = value;
            }
        }

        [NotMapped]
        public int? ParentDbId
        {
            get
            {
                return this.ContainerId;
            }
            set
            {
                this.ContainerId = value;
            }

        }

        public string ParentLabel { get { return "Container parent: "; } }

    }
}
