using System;

namespace Talvalix.Genesis.NetRix
{
	/// <summary>
	/// One replacement in the editor's markup: Length characters at Start become Text. Sorts with
	/// the last edit first, so that a list is applied from the end without moving what follows, and
	/// of two at one place the longer first, so that an insertion there goes before what is replaced.
	/// </summary>
	internal class TextEdit : IComparable
	{
		internal int Start;
		internal int Length;
		internal string Text;

		internal TextEdit(int start, int length, string text)
		{
			this.Start = start;
			this.Length = length;
			this.Text = text;
		}

		public int CompareTo(object other)
		{
			int order = ((TextEdit) other).Start.CompareTo(this.Start);
			return order != 0 ? order : ((TextEdit) other).Length.CompareTo(this.Length);
		}

		/// <summary>
		/// Where a position of the markup stands after this edit. A position inside the replaced
		/// part goes to the end of the new text; one where text is only inserted goes after it
		/// when after is set.
		/// </summary>
		internal int Map(int position, bool after)
		{
			if (position > this.Start + this.Length || (position == this.Start + this.Length && (this.Length > 0 || after)))
				return position + this.Text.Length - this.Length;
			if (position > this.Start)
				return this.Start + this.Text.Length;
			return position;
		}
	}
}
