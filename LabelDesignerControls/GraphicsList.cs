using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// GraphicsList
	//
	/// <summary>
	/// The objects of the label. [0] is the newest and is drawn on top; the last is drawn first.
	/// It serializes itself for DocManager through each object's SaveToStream and LoadFromStream
	/// keys.
	/// </summary>
	[Serializable]
	public class GraphicsList : ISerializable
	{
		private ArrayList graphicsList;

		private const string entryCount = "Count";
		private const string entryType = "Type";

		/// <summary>
		/// The list was emptied: the undo history starts again.
		/// </summary>
		public event EventHandler ClearEvent;

		/// <summary>
		/// A change that the undo history records.
		/// </summary>
		public event EventHandler HistoryEvent;

		public GraphicsList()
		{
			graphicsList = new ArrayList();
		}

		protected GraphicsList(SerializationInfo info, StreamingContext context)
		{
			graphicsList = new ArrayList();
			int n = info.GetInt32(entryCount);
			for (int i = 0; i < n; i++)
			{
				string typeName = info.GetString(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryType, i));
				DrawObject drawObject = (DrawObject)Activator.CreateInstance(Type.GetType(typeName));
				drawObject.LoadFromStream(info, i);
				graphicsList.Add(drawObject);
			}
		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue(entryCount, graphicsList.Count);
			for (int i = 0; i < graphicsList.Count; i++)
			{
				DrawObject drawObject = (DrawObject)graphicsList[i];
				info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryType, i), drawObject.GetType().FullName);
				drawObject.SaveToStream(info, i);
			}
		}

		public DrawObject this[int index]
		{
			get { return (DrawObject)graphicsList[index]; }
		}

		public int Count
		{
			get { return graphicsList.Count; }
		}

		public void Add(DrawObject obj)
		{
			graphicsList.Insert(0, obj);
		}

		public void Clear()
		{
			Load(new GraphicsList());
		}

		/// <summary>
		/// Takes the objects of another list, such as a label file just read; the undo history
		/// starts again from them.
		/// </summary>
		public void Load(GraphicsList other)
		{
			graphicsList = (ArrayList)other.graphicsList.Clone();
			if (ClearEvent != null) ClearEvent(this, EventArgs.Empty);
		}

		public void Draw(Graphics g)
		{
			for (int i = graphicsList.Count - 1; i >= 0; i--)
			{
				DrawObject o = (DrawObject)graphicsList[i];
				g.ResetTransform();
				o.Draw(g);
				o.DrawTracker(g);
			}
			g.ResetTransform();
		}

		public void UnselectAll()
		{
			foreach (DrawObject o in graphicsList)
				o.Selected = false;
		}

		/// <summary>
		/// The index-th selected object, or null.
		/// </summary>
		public DrawObject GetSelectedObject(int index)
		{
			int n = -1;
			foreach (DrawObject o in graphicsList)
			{
				if (o.Selected && ++n == index)
					return o;
			}
			return null;
		}

		/// <summary>
		/// Deletes the selected objects. Unless silent, the deletion goes into the undo history.
		/// </summary>
		public bool DeleteSelection(bool silent)
		{
			bool result = false;
			for (int i = graphicsList.Count - 1; i >= 0; i--)
			{
				if (((DrawObject)graphicsList[i]).Selected)
				{
					graphicsList.RemoveAt(i);
					result = true;
				}
			}
			if (result && !silent && HistoryEvent != null) HistoryEvent(this, EventArgs.Empty);
			return result;
		}

		/// <summary>
		/// Moves the selected objects behind the others.
		/// </summary>
		public bool MoveSelectionToBack()
		{
			ArrayList selection = new ArrayList();
			for (int i = graphicsList.Count - 1; i >= 0; i--)
			{
				if (((DrawObject)graphicsList[i]).Selected)
				{
					selection.Insert(0, graphicsList[i]);
					graphicsList.RemoveAt(i);
				}
			}
			graphicsList.AddRange(selection);
			return selection.Count > 0;
		}

		public object Clone()
		{
			GraphicsList clone = new GraphicsList();
			foreach (DrawObject o in graphicsList)
				clone.graphicsList.Add(o.Clone());
			return clone;
		}

		/// <summary>
		/// Copies of the selected objects go to csOptions.Clipcontent, a little below and to the
		/// right, so that a paste shows beside the original.
		/// </summary>
		public void CopyToClipBoard(DrawArea drawArea)
		{
			for (int i = graphicsList.Count - 1; i >= 0; i--)
			{
				DrawObject o = (DrawObject)graphicsList[i];
				if (!o.Selected) continue;
				DrawObject copy = (DrawObject)o.Clone();
				copy.Move(10, 10);
				csOptions.Clipcontent.Add(copy);
			}
		}

		/// <summary>
		/// Lines the selected objects up on the left edge of the first selected one.
		/// </summary>
		public void SetTileLeft(DrawArea drawArea)
		{
			DrawObject first = GetSelectedObject(0);
			if (first == null) return;
			foreach (DrawObject o in graphicsList)
				if (o.Selected) o.Move(first.Rectangle.Left - o.Rectangle.Left, 0);
			Tiled(drawArea);
		}

		/// <summary>
		/// Lines the selected objects up on the top edge of the first selected one.
		/// </summary>
		public void SetTileTop(DrawArea drawArea)
		{
			DrawObject first = GetSelectedObject(0);
			if (first == null) return;
			foreach (DrawObject o in graphicsList)
				if (o.Selected) o.Move(0, first.Rectangle.Top - o.Rectangle.Top);
			Tiled(drawArea);
		}

		private void Tiled(DrawArea drawArea)
		{
			if (HistoryEvent != null) HistoryEvent(this, EventArgs.Empty);
			drawArea.SetDirty();
			drawArea.Refresh();
		}
	}
}
