/*
 * Holds IElement objects in order on CollectionBase's list; Add returns the new index and Insert
 * places an element at a given position.
 */
using System.Collections;

namespace Talvalix.Genesis.NetRix.WebEditing.Elements
{
	/// <summary>
	/// A list of elements.
	/// </summary>
	public class ElementCollection : CollectionBase
	{
		public int Add(IElement element)
		{
			return this.List.Add(element);
		}

		public void Insert(int index, IElement element)
		{
			this.List.Insert(index, element);
		}
	}
}
