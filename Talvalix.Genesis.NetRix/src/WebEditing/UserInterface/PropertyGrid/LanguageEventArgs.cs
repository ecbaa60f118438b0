using System;

namespace Talvalix.Genesis.NetRix.WebEditing.UserInterface.PropertyGrid
{
	/// <summary>
	/// Handler of the ToolBar's SetLanguage event.
	/// </summary>
	public delegate void SetLanguageHandler(object sender, LanguageEventArgs e);

	/// <summary>
	/// Carries the language toggle state after the language button was clicked.
	/// </summary>
	public class LanguageEventArgs : EventArgs
	{
		private bool toggle;

		public LanguageEventArgs(bool toggle)
		{
			this.toggle = toggle;
		}

		/// <summary>
		/// The new toggle state.
		/// </summary>
		public bool Toggle
		{
			get { return this.toggle; }
		}
	}
}
