/*
 * Adds persistence and bulk drawing to the shape canvas. Save and Load move Shapes to and from the
 * file at ShapesPath through DataSerialization, and both Render overloads fill Shapes and Visuals
 * together so they stay in step.
 */
using VELRATOR.ModelModuleProject.ShapesModel;
using VELRATOR.ServicesModuleProject.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Windows;

namespace CanvasControls
{
	public class CanvasWithSerializaton : CanvasForShapes
	{

		public CanvasWithSerializaton()
		{
			TestMode = false;
		}
		public override void Save(object sender, RoutedEventArgs e)
		{

			DataSerialization.Serialize(Shapes, ShapesPath);
		}

		public override void Load(object sender, RoutedEventArgs e)
		{
			// Only Shapes is replaced; nothing is redrawn here.
			Shapes = DataSerialization.Deserialize<List<Shape>>(ShapesPath);
		}

		public override void Render(List<Shape> data)
		{
			Visuals.Clear();
			Shapes.Clear();
			((Rectangle)Background).Size = new Size(Width, Height);
			Visuals.Add(Background.GetShape());

			foreach (var shape in data)
			{
				Shapes.Add(shape);
				Visuals.Add(shape.GetShape());
			}
		}

		public override void Render(BlockingCollection<Shape> data)
		{
			try
			{
				// Blocks while waiting for items and ends only when the collection is marked
				// complete and empty. Unlike the list overload, it appends without clearing.
				foreach (Shape shape in data.GetConsumingEnumerable())
				{
					Shapes.Add(shape);
					Visuals.Add(shape.GetShape());
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.ToString());
			}
		}
	}
}
