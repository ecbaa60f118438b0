using System;
using Talvalix.Genesis.NetRix.WebEditing.Elements;

namespace Talvalix.Genesis.NetRix.WebEditing.Behaviors.TableDesigner
{
	/// <summary>
	/// Handler of the events raised when the caret enters or leaves a table.
	/// </summary>
	public delegate void TableEventHandler(TableEventArgs e);

	/// <summary>
	/// The table the caret entered or left.
	/// </summary>
	public class TableEventArgs : EventArgs
	{
		private IElement table;

		public TableEventArgs(IElement table)
		{
			this.table = table;
		}

		public IElement Table
		{
			get { return this.table; }
		}
	}
}
