/*
 * Provides a property-grid toolbar as a user control. A click on one of its tagged buttons swaps
 * button images to mark the chosen view, then raises one of six internal events (categorized,
 * alphabetical, standard, events, document, language) for the host. The language button flips a
 * static flag shared by every instance and shows a country flag picked from the current UI culture
 * through FlagList and GetLanguageImageIndex. The inner toolbar, FlagList and the flag are all
 * static, so each new instance replaces the toolbar and table that RefreshLanguage and
 * GetLanguageImageIndex work on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace Talvalix.Genesis.NetRix.WebEditing.UserInterface.PropertyGrid
{	

	/// <summary>
	/// Summary description for ToolBar.
	/// </summary>
	[ToolboxItem(false)]
	public class ToolBar : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Static, so each constructed instance overwrites it in InitializeComponent; the static
		/// RefreshLanguage therefore reaches only the toolbar of the latest instance.
		/// </summary>
		private static System.Windows.Forms.ToolBar toolBarPropertyGrid;
		private System.Windows.Forms.ImageList imageListToolbar;
		private System.Windows.Forms.ToolBarButton toolBarButtonCat;
		private System.Windows.Forms.ToolBarButton toolBarButtonAlpha;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButtonStandard;
		private System.Windows.Forms.ToolBarButton toolBarButtonLocalized;
		private System.Windows.Forms.ToolBarButton toolBarButtonEvents;
		private System.Windows.Forms.ToolBarButton toolBarButtonDocument;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Maps a lowercase country code to the image index of its released flag; every constructor
		/// rebuilds it.
		/// </summary>
		private static Hashtable FlagList;

		/// <summary>
		/// Added to a flag's base index, so each country owns three consecutive images: base for
		/// Released, base+1 for Hover, base+2 for Pushed.
		/// </summary>
		private enum ButtonState {Released, Hover, Pushed};
		/// <summary>
		/// Shared by all instances: pressing the language button on any toolbar flips it for every
		/// toolbar and for RefreshLanguage.
		/// </summary>
		private static bool ToggleLanguage = false;

		public ToolBar()
		{
			InitializeComponent();

			FlagList = new Hashtable();
			// Bases start at 15, the index InitializeComponent gives the language button, and step
			// by 3 to leave room for the three ButtonState images; for example us is 15, gb 18, de
			// 24 and eg 54.
			int i = 15;
			FlagList.Add("us", i);
			FlagList.Add("gb", i += 3);
			FlagList.Add("au", i += 3);
			FlagList.Add("de", i += 3);
			FlagList.Add("at", i += 3);
			FlagList.Add("ch", i += 3);
			FlagList.Add("cn", i += 3);
			FlagList.Add("jp", i += 3);
			FlagList.Add("fr", i += 3);
			FlagList.Add("es", i += 3);
			FlagList.Add("ru", i += 3);
			FlagList.Add("pt", i += 3);
			FlagList.Add("it", i += 3);
			FlagList.Add("eg", i += 3);

			// Replaces the designer indices 0 and 6 with the selected images, so the toolbar opens
			// showing the categorized and standard views as chosen.
			toolBarButtonCat.ImageIndex = 2;
			toolBarButtonStandard.ImageIndex = 8;
		}

		#region public toolbar events
		private EventHandler setCategorizedHandler;
		/// <summary>
		/// Categorized Event
		/// </summary>
		internal event EventHandler SetCategorized
		{
			// Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
			// calls cannot lose a delegate while the field is read and rewritten.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				setCategorizedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				setCategorizedHandler -= value;
			}
		}

		private EventHandler setAlphabeticalHandler;
		/// <summary>
		/// Alphabetical Event
		/// </summary>
		internal event EventHandler SetAlphabetical
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				setAlphabeticalHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				setAlphabeticalHandler -= value;
			}
		}

		private EventHandler setStandardHandler;
		/// <summary>
		/// Standard Event
		/// </summary>
		internal event EventHandler SetStandard
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				setStandardHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				setStandardHandler -= value;
			}
		}

		private EventHandler setEventsHandler;
		/// <summary>
		/// Events Event
		/// </summary>
		internal event EventHandler SetEvents
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				setEventsHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				setEventsHandler -= value;
			}
		}

		private EventHandler setDocumentHandler;
		/// <summary>
		/// Document Event
		/// </summary>
		internal event EventHandler SetDocument
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				setDocumentHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				setDocumentHandler -= value;
			}
		}

		private SetLanguageHandler setLanguageHandler;
		/// <summary>
		/// Language Event
		/// </summary>
		internal event SetLanguageHandler SetLanguage
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				setLanguageHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				setLanguageHandler -= value;
			}
		}

		#endregion

		#region on...

		/// <summary>
		/// OnSetCategorized
		/// </summary>
		private void OnSetCategorized()
		{
			// Each On method raises its event only when there is a subscriber, passing this
			// toolbar as sender.
			if(setCategorizedHandler != null)
				setCategorizedHandler(this, new System.EventArgs());
		}

		/// <summary>
		/// OnSetAlphabetical
		/// </summary>
		private void OnSetAlphabetical()
		{
			if(setAlphabeticalHandler != null)
				setAlphabeticalHandler(this, new System.EventArgs());
		}

		/// <summary>
		/// OnSetStandard
		/// </summary>
		private void OnSetStandard()
		{
			if(setStandardHandler != null)
				setStandardHandler(this, new System.EventArgs());
		}

		/// <summary>
		/// OnSetEvents
		/// </summary>
		private void OnSetEvents()
		{
			if(setEventsHandler != null)
				setEventsHandler(this, new System.EventArgs());
		}

		/// <summary>
		/// OnSetDocument
		/// </summary>
		private void OnSetDocument()
		{
			if(setDocumentHandler != null)
				setDocumentHandler(this, new System.EventArgs());
		}

		/// <summary>
		/// OnSetLanguage
		/// </summary>
		/// <param name="toggle"></param>
		private void OnSetLanguage(bool toggle)
		{
			// Passes the new ToggleLanguage value, so handlers know whether the language button is
			// now pushed.
			if(setLanguageHandler != null)
				setLanguageHandler(this, new LanguageEventArgs(toggle));
		}
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    // This also disposes imageListToolbar, which was created with this container.
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Designer
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ToolBar));
			toolBarPropertyGrid = new System.Windows.Forms.ToolBar();
			this.toolBarButtonCat = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAlpha = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonStandard = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDocument = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonLocalized = new System.Windows.Forms.ToolBarButton();
			this.imageListToolbar = new System.Windows.Forms.ImageList(this.components);
			this.toolBarButtonEvents = new System.Windows.Forms.ToolBarButton();
			this.SuspendLayout();
			// 
			// toolBarPropertyGrid
			// 
			toolBarPropertyGrid.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			toolBarPropertyGrid.AutoSize = false;
			toolBarPropertyGrid.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																								   this.toolBarButtonCat,
																								   this.toolBarButtonAlpha,
																								   this.toolBarButton1,
																								   this.toolBarButtonStandard,
																								   this.toolBarButtonDocument,
																								   this.toolBarButton2,
																								   this.toolBarButtonLocalized,
																								   this.toolBarButtonEvents});
			toolBarPropertyGrid.ButtonSize = new System.Drawing.Size(20, 20);
			toolBarPropertyGrid.Divider = false;
			toolBarPropertyGrid.Dock = System.Windows.Forms.DockStyle.Top;
			toolBarPropertyGrid.DropDownArrows = true;
			toolBarPropertyGrid.ImageList = this.imageListToolbar;
			toolBarPropertyGrid.Location = new System.Drawing.Point(0, 0);
			toolBarPropertyGrid.Name = "toolBarPropertyGrid";
			toolBarPropertyGrid.ShowToolTips = true;
			toolBarPropertyGrid.Size = new System.Drawing.Size(200, 31);
			toolBarPropertyGrid.TabIndex = 0;
			toolBarPropertyGrid.Wrappable = false;
			toolBarPropertyGrid.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarPropertyGrid_ButtonClick);
			// 
			// toolBarButtonCat
			// 
			this.toolBarButtonCat.ImageIndex = 0;
			this.toolBarButtonCat.Tag = "cat";
			// 
			// toolBarButtonAlpha
			// 
			this.toolBarButtonAlpha.ImageIndex = 3;
			this.toolBarButtonAlpha.Tag = "alpha";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonStandard
			// 
			this.toolBarButtonStandard.ImageIndex = 6;
			this.toolBarButtonStandard.Tag = "standard";
			// 
			// toolBarButtonDocument
			// 
			this.toolBarButtonDocument.ImageIndex = 12;
			this.toolBarButtonDocument.Tag = "doc";
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonLocalized
            // 
            this.toolBarButtonLocalized.ImageIndex = 15;
            this.toolBarButtonLocalized.Tag = "local";
            // 
            // imageListToolbar
            // 
            this.imageListToolbar.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolbar.ImageStream")));
            this.imageListToolbar.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolBarButtonEvents
            // 
            this.toolBarButtonEvents.ImageIndex = 9;
            this.toolBarButtonEvents.Tag = "event";
            // 
            // ToolBar
            // 
            this.Controls.Add(toolBarPropertyGrid);
            this.Name = "ToolBar";
            this.Size = new System.Drawing.Size(200, 31);
            this.ResumeLayout(false);
		}
		#endregion
        #endregion

        #region private events
		/// <summary>
		/// toolBarPropertyGrid
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void toolBarPropertyGrid_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			ToolBarButton toolButton = e.Button;

			// A button without a Tag maps to the empty string and matches no case, so such a click
			// changes nothing.
			switch ((toolButton.Tag == null ? string.Empty : toolButton.Tag.ToString()))
			{
				case "cat":
					// Each view button's selected image is its released index plus 2 (cat 0/2,
					// alpha 3/5, standard 6/8, event 9/11, doc 12/14); each case shows its own
					// button selected and resets its rivals before raising the event.
					toolBarButtonCat.ImageIndex = 2;
					toolBarButtonAlpha.ImageIndex = 3;
					OnSetCategorized();
					break;

				case "alpha":
					toolBarButtonAlpha.ImageIndex = 5;
					toolBarButtonCat.ImageIndex = 0;
					OnSetAlphabetical();
					break;

				case "standard":
					toolBarButtonStandard.ImageIndex = 8;
					toolBarButtonDocument.ImageIndex = 12;
					toolBarButtonEvents.ImageIndex = 9;
					OnSetStandard();
					break;

				case "event":
					toolBarButtonEvents.ImageIndex = 11;
					toolBarButtonStandard.ImageIndex = 6;
					toolBarButtonDocument.ImageIndex = 12;
					OnSetEvents();
					break;

				case "doc":
					toolBarButtonDocument.ImageIndex = 14;
					toolBarButtonStandard.ImageIndex = 6;
					toolBarButtonEvents.ImageIndex = 9;
					OnSetDocument();
					break;

				case "local":
					// The flag flips before the event is raised, and the image is chosen only
					// after the handlers return, so it reflects whatever CurrentUICulture they
					// leave.
					ToggleLanguage = !ToggleLanguage;
					OnSetLanguage(ToggleLanguage);
					toolBarButtonLocalized.ImageIndex = GetLanguageImageIndex(ToggleLanguage ? ToolBar.ButtonState.Pushed : ToolBar.ButtonState.Released);
					break;
			}
		}
		#endregion
		
		/// <summary>
		/// Recomputes the language button's flag from the current UI culture without raising
		/// SetLanguage; it does nothing until some instance has been built.
		/// </summary>
		internal static void RefreshLanguage()
		{
            if (toolBarPropertyGrid != null)
            {
                // Index 6 is toolBarButtonLocalized in the order InitializeComponent adds the
                // buttons, with the two separators counted.
                toolBarPropertyGrid.Buttons[6].ImageIndex = GetLanguageImageIndex(ToggleLanguage ? ToolBar.ButtonState.Pushed : ToolBar.ButtonState.Released);
            }
		}

		/// <summary>
		/// ResetToButton
		/// </summary>
		internal void ResetToButton(string type)
		{
			// Only updates the images to match a view chosen elsewhere and raises no event; null
			// or an unrecognized type leaves every image unchanged.
			switch ((type == null ? string.Empty : type))
			{
				case "standard":
					toolBarButtonStandard.ImageIndex = 8;
					toolBarButtonDocument.ImageIndex = 12;
					toolBarButtonEvents.ImageIndex = 9;
					break;

				case "event":
					toolBarButtonEvents.ImageIndex = 11;
					toolBarButtonStandard.ImageIndex = 6;
					toolBarButtonDocument.ImageIndex = 12;
					break;

				case "doc":
					toolBarButtonDocument.ImageIndex = 14;
					toolBarButtonStandard.ImageIndex = 6;
					toolBarButtonEvents.ImageIndex = 9;
					break;
			}
		}

		/// <summary>
		/// GetLanguageImageIndex
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		private static int GetLanguageImageIndex(ButtonState s)
		{
			// Split culture UICulture
			string culture = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
			// The default country when the culture name has no second segment.
			string country = "us";
			
			// Language Flag
			int n;
			
			// Extract Country 
			try
			{
				// Takes the segment after the first hyphen, so "en-GB" gives "gb"; a name without
				// a hyphen, such as "en", throws and falls back to us, while "zh-Hans-CN" gives
				// "hans", which is not in the table.
				country = culture.Split('-')[1].ToLower();
			}
			catch
			{
				country = "us";
			}
			
			// Extract flag
			try
			{
				// An unknown country gives null from the Hashtable, which cannot be unboxed, so
				// the catch below falls back to the "us" flag.
				n = (int) FlagList[country] + (int) s;
			}
			catch
			{
				// 15 is the us base, so an unknown country or a table not yet built yields the us
				// flag in the requested state; for example Pushed gives 17.
				n = 15 + (int) s;
			}
			
			// For example, culture de-DE with Pushed gives 24 + 2 = 26.
			return n;
		}
	}
}
