using System;
using System.Windows.Forms;
using Talvalix.Genesis.NetRix.WebEditing.Elements;

namespace Talvalix.Genesis.NetRix.Events
{
	public delegate void BeforeNavigateEventHandler(object sender, BeforeNavigateEventArgs e);
	public delegate void BeforeResourceLoadEventHandler(object sender, BeforeResourceLoadEventArgs e);
	public delegate void BeforeLoadEventHandler(object sender, LoadEventArgs e);
	public delegate void AfterLoadEventHandler(object sender, LoadEventArgs e);
	public delegate void HtmlKeyEventHandler(object sender, HtmlKeyEventArgs e);
	public delegate void HtmlMouseEventHandler(object sender, HtmlMouseEventArgs e);
	public delegate void HtmlElementChangedHandler(object sender, HtmlElementChangedEventArgs e);
	public delegate void UpdateUIHandler(object sender, EventArgs e);

	/// <summary>
	/// An address the editor is about to load, as given and URL-encoded.
	/// </summary>
	public class BeforeNavigateEventArgs : EventArgs
	{
		private string url, urlEncoded;

		public BeforeNavigateEventArgs(string url, string urlEncoded)
		{
			this.url = url;
			this.urlEncoded = urlEncoded;
		}

		public string Url { get { return this.url; } }
		public string UrlEncoded { get { return this.urlEncoded; } }
	}

	/// <summary>
	/// A resource the loaded page references, resolved against the page's address.
	/// </summary>
	public class BeforeResourceLoadEventArgs : BeforeNavigateEventArgs
	{
		public BeforeResourceLoadEventArgs(string url, string urlEncoded) : base(url, urlEncoded)
		{
		}
	}

	/// <summary>
	/// The address of the document being loaded and its encoding's name.
	/// </summary>
	public class LoadEventArgs : EventArgs
	{
		private string url, encoding;

		public LoadEventArgs(string url, string encoding)
		{
			this.url = url;
			this.encoding = encoding;
		}

		public string Url { get { return this.url; } }
		public string Encoding { get { return this.encoding; } }
	}

	/// <summary>
	/// A key in the editor, with the element at the caret.
	/// </summary>
	public class HtmlKeyEventArgs : KeyEventArgs
	{
		private IElement element;

		public HtmlKeyEventArgs(Keys keyData, IElement element) : base(keyData)
		{
			this.element = element;
		}

		public IElement ElementUnderPointer { get { return this.element; } }
	}

	/// <summary>
	/// A click in the editor, with the element at the caret.
	/// </summary>
	public class HtmlMouseEventArgs : MouseEventArgs
	{
		private IElement element;

		public HtmlMouseEventArgs(MouseEventArgs e, IElement element) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
		{
			this.element = element;
		}

		public IElement ElementUnderPointer { get { return this.element; } }
	}

	/// <summary>
	/// The element at the caret, after it changed.
	/// </summary>
	public class HtmlElementChangedEventArgs : EventArgs
	{
		private IElement element;

		public HtmlElementChangedEventArgs(IElement element)
		{
			this.element = element;
		}

		public IElement CurrentElement { get { return this.element; } }
	}
}
