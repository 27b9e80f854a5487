using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Label.Designer.Controls;

namespace Label.Designer.Manager
{
	/// <summary>
	/// The label document: its .lds file and whether it has changed since it was opened or saved.
	/// An .lds file holds the GraphicsList, serialized with each object's SaveToStream keys.
	/// </summary>
	public class DocManager
	{
		private bool dirty = false;
		private string fileName = "";

		public bool Dirty
		{
			get { return dirty; }
			set { dirty = value; }
		}

		/// <summary>
		/// The open file; empty for a new label.
		/// </summary>
		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}

		public void NewDocument()
		{
			fileName = "";
			dirty = false;
		}

		public void SaveDocument(string file, GraphicsList graphicsList)
		{
			using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
				new BinaryFormatter().Serialize(stream, graphicsList);
			fileName = file;
			dirty = false;
		}

		public GraphicsList OpenDocument(string file)
		{
			GraphicsList graphicsList = LoadDocument(file);
			fileName = file;
			dirty = false;
			return graphicsList;
		}

		/// <summary>
		/// Reads a label file without making it the open document.
		/// </summary>
		public static GraphicsList LoadDocument(string file)
		{
			using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
				return (GraphicsList)new BinaryFormatter().Deserialize(stream);
		}
	}
}
