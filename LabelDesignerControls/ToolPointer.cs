using System;
using System.Drawing;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// ToolPointer
	//
	/// <summary>
	/// Selects (a click, Ctrl for more, or a rubber band over empty space), moves the selection,
	/// and resizes an object by the handle under the mouse. A double click edits the selected
	/// object.
	/// </summary>
	public class ToolPointer : Tool
	{
		private enum SelectionMode
		{
			None,
			NetSelection,
			Move,
			Size
		}

		private SelectionMode selectMode = SelectionMode.None;
		private DrawObject resizedObject;
		private int resizedObjectHandle;
		private Point lastPoint = new Point(0, 0);
		private Point startPoint = new Point(0, 0);
		private DrawObject imageToAsk;

		public override void OnMouseDown(DrawArea drawArea, MouseEventArgs e)
		{
			Point point = new Point(e.X, e.Y);
			selectMode = SelectionMode.None;

			// A handle of a selected object starts a resize.
			for (int i = 0; i < drawArea.GraphicsList.Count; i++)
			{
				DrawObject o = drawArea.GraphicsList[i];
				int handleNumber = o.HitTest(point);
				if (o.Selected && handleNumber > 0)
				{
					selectMode = SelectionMode.Size;
					resizedObject = o;
					resizedObjectHandle = handleNumber;
					drawArea.GraphicsList.UnselectAll();
					o.Selected = true;
					break;
				}
			}

			if (selectMode == SelectionMode.None)
			{
				DrawObject hit = null;
				for (int i = 0; i < drawArea.GraphicsList.Count; i++)
				{
					if (drawArea.GraphicsList[i].HitTest(point) == 0)
					{
						hit = drawArea.GraphicsList[i];
						break;
					}
				}
				if (hit != null)
				{
					selectMode = SelectionMode.Move;
					if ((Control.ModifierKeys & Keys.Control) == 0 && !hit.Selected)
						drawArea.GraphicsList.UnselectAll();
					hit.Selected = true;
					drawArea.Cursor = Cursors.SizeAll;
				}
				else
				{
					selectMode = SelectionMode.NetSelection;
					if ((Control.ModifierKeys & Keys.Control) == 0)
						drawArea.GraphicsList.UnselectAll();
					drawArea.DrawNetRectangle = true;
					drawArea.NetRectangle = new Rectangle(point, Size.Empty);
				}
			}

			lastPoint = point;
			startPoint = point;
			drawArea.Capture = true;
			drawArea.Focus();
			drawArea.Refresh();
		}

		public override void OnMouseMove(DrawArea drawArea, MouseEventArgs e)
		{
			Point point = new Point(e.X, e.Y);

			if (e.Button == MouseButtons.None)
			{
				Cursor cursor = null;
				for (int i = 0; i < drawArea.GraphicsList.Count && cursor == null; i++)
				{
					DrawObject o = drawArea.GraphicsList[i];
					int n = o.HitTest(point);
					if (o.Selected && n > 0)
						cursor = o.GetHandleCursor(n);
				}
				drawArea.Cursor = cursor == null ? Cursors.Default : cursor;
				return;
			}

			int dx = point.X - lastPoint.X;
			int dy = point.Y - lastPoint.Y;
			lastPoint = point;

			switch (selectMode)
			{
				case SelectionMode.Size:
					resizedObject.MoveHandleTo(point, resizedObjectHandle);
					drawArea.SetDirty();
					break;
				case SelectionMode.Move:
					for (int i = 0; i < drawArea.GraphicsList.Count; i++)
						if (drawArea.GraphicsList[i].Selected) drawArea.GraphicsList[i].Move(dx, dy);
					drawArea.SetDirty();
					break;
				case SelectionMode.NetSelection:
					drawArea.NetRectangle = DrawText.GetNormalizedRectangle(startPoint, point);
					break;
				default:
					return;
			}
			drawArea.Refresh();
		}

		public override void OnMouseUp(DrawArea drawArea, MouseEventArgs e)
		{
			if (selectMode == SelectionMode.NetSelection)
			{
				for (int i = 0; i < drawArea.GraphicsList.Count; i++)
					if (drawArea.GraphicsList[i].IntersectsWith(drawArea.NetRectangle)) drawArea.GraphicsList[i].Selected = true;
				drawArea.DrawNetRectangle = false;
			}
			if (resizedObject != null)
			{
				resizedObject.Normalize();
				resizedObject = null;
			}
			selectMode = SelectionMode.None;
			drawArea.Capture = false;
			drawArea.Refresh();
			if (imageToAsk != null)
			{
				DrawObject o = imageToAsk;
				imageToAsk = null;
				AskForImage(drawArea, o);
			}
		}

		/// <summary>
		/// Called with null MouseEventArgs: a text or barcode opens the edit box, an image asks
		/// for its file. A double click asks on its button-up: a modal dialog shown while the
		/// button is down keeps the button-up from the surface under Mono, which then takes every
		/// later press for a double click.
		/// </summary>
		public override void OnDoubleClick(DrawArea drawArea, MouseEventArgs e)
		{
			DrawObject o = drawArea.GraphicsList.GetSelectedObject(0);
			if (o is DrawText || o is DrawBarCode)
			{
				drawArea.showEditBox(o);
			}
			else if (o is DrawImage)
			{
				if (Control.MouseButtons != MouseButtons.None) imageToAsk = o;
				else AskForImage(drawArea, o);
			}
		}

		private void AskForImage(DrawArea drawArea, DrawObject o)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "Images (*.pcx;*.jpg;*.bmp;*.png)|*.pcx;*.PCX;*.jpg;*.bmp;*.png|All files (*.*)|*.*";
			if (dialog.ShowDialog(drawArea) == DialogResult.OK)
			{
				o.FileName = dialog.FileName;
				drawArea.SetDirty();
				drawArea.Refresh();
			}
		}
	}
}
