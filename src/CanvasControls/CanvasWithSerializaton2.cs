/*
 * Adds file persistence to the shape canvas. All groups are saved to or loaded from the fixed
 * ShapesPath file, while single groups are saved and extra groups loaded through paths chosen in a
 * path dialog. Each loaded shape has Init called before the canvas is redrawn with
 * RefreshBackground followed by RefreshShapes. Render replaces both the group list and the visuals
 * with a supplied group list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using VELRATOR.ModelModuleProject.ShapesModel;
using VELRATOR.ServicesModuleProject.Serialization;
using VELRATOR.ServicesModuleProject.Dialog;
using VELRATOR;
using VELRATOR.GraphicsModuleProject.WPF.Controls.CanvasControls.Singles;

namespace CanvasControls
{
    /// <summary>
    /// Is extended class from CanvasForShapes,responsibility is add support for serialization and deserialization and path dialog.
    /// </summary>
    public class CanvasWithSerializaton2 : CanvasForShapes2
    {
        private IPathDialog pd;
        public CanvasWithSerializaton2()
        {
            TestMode = false;
            // A relative name, so it resolves against the current directory when all groups are
            // saved or loaded.
            ShapesPath = "EditorShapes2.xml";
            pd = new PathDialog();
            string path = System.IO.Directory.GetCurrentDirectory();
            // The dialog starts in the parent of the current directory plus \Data; for a current
            // directory C:\App\Bin that is C:\App\Data.
            pd.DefaultDir = System.IO.Directory.GetParent(path) + "\\Data";
        }
        public override void SaveAllGroups(object sender, RoutedEventArgs e)
        {
            DataSerialization.Serialize<List<List<Shape>>>(Groups, ShapesPath);
        }
        public override void LoadAllGroups(object sender, RoutedEventArgs e)
        {
            // Replaces the whole group list with the file contents and discards the groups held
            // before.
            Groups = DataSerialization.Deserialize<List<List<Shape>>>(ShapesPath);
            foreach (List<Shape> l in Groups)
            {
                foreach (Shape s in l)
                {
                    // Each deserialized shape is initialized before it is drawn.
                    s.Init();
                }
            }
            // The background refresh clears all visuals, so RefreshShapes must follow it.
            RefreshBackground();
            RefreshShapes();
        }
        public override void SaveGroup(object sender, RoutedEventArgs e)
        {
            if (SelectedGroup != null)
            {
                String p = pd.GetSavePath();
                // A null path from the dialog writes nothing.
                if (p != null)
                {
                    DataSerialization.Serialize<List<Shape>>(SelectedGroup, p);
                }
            }
            else
            {
                MessageBox.Show("You must select group");
            }
        }

        public override void LoadGroups(object sender, RoutedEventArgs e)
        {
            String[] paths = pd.GetLoadPaths();
            if (paths != null)
            {
                List<Shape> a;
                foreach (String p in paths)
                {
                    a = DataSerialization.Deserialize<List<Shape>>(p);
                    foreach (Shape s in a)
                    {
                        s.Init();
                    }
                    // One group per chosen file is appended to the groups already present.
                    Groups.Add(a);
                }
                RefreshBackground();
                RefreshShapes();
            }

        }

        public override void Render(List<List<Shape>> groups)
        {
            Visuals.Clear();
            Groups.Clear();
            ((Rectangle)Background).Size = new Size(Width, Height);
            // Added first so the background sits at index 0 and draws beneath every shape.
            Visuals.Add(Background.GetShape());
            foreach (List<Shape> group in groups)
            {
                // Groups holds the same list objects passed in rather than copies, so later
                // changes to them are shared with the caller.
                Groups.Add(group);
                foreach (Shape shape in group)
                {
                    Visuals.Add(shape.GetShape());
                }
            }
        }

    }
}
