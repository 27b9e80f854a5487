/*
 * Collects image names in an ArrayList. getList hands back that same list object, and setList
 * replaces it.
 */
using System.Collections;

namespace Label_Designer
{
	public class csImageToUpload
	{
		ArrayList l=new ArrayList();
		public csImageToUpload()
		{
		}

		public void addImageName(string f)
		{
			l.Add(f);
		}
		
		public ArrayList getList()
		{
			return l;
		}

		public void setList(ArrayList a)
		{
			l=a;
		}
	}
}
