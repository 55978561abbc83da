/*
 * Canvas enums: CanvasType chooses between WithMemory and Editor, and Operation names the current
 * action, with None as default 0.
 */
namespace CanvasControls
{
    public enum CanvasType
    {
        WithMemory,
        Editor
    }

    public enum Operation
    {
        None,
        Insert,
        Select,
        MoveGroup,
        SelectGroup,
        SelectGroups,
        Connections,
        InsertGrid
    }
}
