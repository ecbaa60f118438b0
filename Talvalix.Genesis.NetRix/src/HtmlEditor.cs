// The HtmlEditor control. On Windows its document is rendered and edited by MSHTML, which does not
// exist under Mono, so its surface here is a stand-in for that renderer: a multi-line TextBox that
// shows the markup of the document's body, read-only while DesignModeEnabled is false. What is typed
// there in design mode is parsed back into the document. The caret and selection are the TextBox's.
// Loading, events, formatting and tables are the library's own logic on its HtmlAgilityPack
// document; the properties that only steer drawing are kept and not drawn.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using HtmlAgilityPack;
using Talvalix.Genesis.NetRix.Events;
using Talvalix.Genesis.NetRix.WebEditing.Behaviors.TableDesigner;
using Talvalix.Genesis.NetRix.WebEditing.Elements;
using Talvalix.Genesis.NetRix.WebEditing.Formatting;
using Talvalix.Genesis.NetRix.WebEditing.Glyphs;

namespace Talvalix.Genesis.NetRix
{
	/// <summary>
	/// An HTML editor and browser control.
	/// </summary>
	public class HtmlEditor : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The elements whose src (or href, for link) names a resource the page loads.
		/// </summary>
		private const string RESOURCES = "//img[@src]|//script[@src]|//frame[@src]|//iframe[@src]|//embed[@src]|//input[@src]|//link[@href]";

		private System.Windows.Forms.TextBox surface;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The document's markup, which document was parsed from; the surface shows the part from
		/// bodyStart to bodyEnd, the whole markup when there is no body.
		/// </summary>
		private string text = "";
		private HtmlAgilityPack.HtmlDocument document;
		private int bodyStart, bodyEnd;
		/// <summary>
		/// Set while the surface is written, so that its change is not taken for typing.
		/// </summary>
		private bool updating;
		/// <summary>
		/// The path of the element at the caret that HtmlElementChanged last reported.
		/// </summary>
		private string currentPath;
		/// <summary>
		/// The table the caret is in, and the table designer's properties while it is active.
		/// </summary>
		private Element currentTable;
		private TableDesignerProperties tableDesigner;

		private bool advancedMove, atomicSelection, bordersVisible = true, flatScrollBars, isFileBasedDocument, liveResize = true;
		private GlyphVariant glyphVariant = GlyphVariant.Default;
		private TextFormatting textFormatting;
		private Selection selection;
		private Document htmlDocument;
		private TableFormatter tableFormatter;

		public event BeforeNavigateEventHandler BeforeNavigate;
		public event BeforeLoadEventHandler BeforeLoad;
		public event AfterLoadEventHandler AfterLoad;
		public event BeforeResourceLoadEventHandler BeforeResourceLoad;
		public event EventHandler ReadyStateComplete;
		public event HtmlKeyEventHandler HtmlKeyOperation;
		public event HtmlMouseEventHandler HtmlMouseOperation;
		public event HtmlElementChangedHandler HtmlElementChanged;
		public event UpdateUIHandler UpdateUI;
		public event TableEventHandler TableBecomesActive;
		public event TableEventHandler TableBecomesInactive;

		public HtmlEditor()
		{
			InitializeComponent();
			this.textFormatting = new TextFormatting(this);
			this.selection = new Selection(this);
			this.htmlDocument = new Document(this);
			this.tableFormatter = new TableFormatter(this);
			SetText("<html><body></body></html>", 0, 0);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.surface = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// surface
			// 
			this.surface.AcceptsReturn = true;
			this.surface.AcceptsTab = true;
			this.surface.BackColor = System.Drawing.SystemColors.Window;
			this.surface.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.surface.Dock = System.Windows.Forms.DockStyle.Fill;
			this.surface.HideSelection = false;
			this.surface.Location = new System.Drawing.Point(0, 0);
			this.surface.Multiline = true;
			this.surface.Name = "surface";
			this.surface.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.surface.Size = new System.Drawing.Size(300, 200);
			this.surface.TabIndex = 0;
			this.surface.TextChanged += new System.EventHandler(this.surface_TextChanged);
			this.surface.KeyDown += new System.Windows.Forms.KeyEventHandler(this.surface_KeyDown);
			this.surface.KeyUp += new System.Windows.Forms.KeyEventHandler(this.surface_KeyUp);
			this.surface.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.surface_KeyPress);
			this.surface.MouseDown += new System.Windows.Forms.MouseEventHandler(this.surface_MouseDown);
			this.surface.MouseUp += new System.Windows.Forms.MouseEventHandler(this.surface_MouseUp);
			this.surface.MouseEnter += new System.EventHandler(this.surface_MouseEnter);
			this.surface.MouseLeave += new System.EventHandler(this.surface_MouseLeave);
			this.surface.MouseHover += new System.EventHandler(this.surface_MouseHover);
			this.surface.Click += new System.EventHandler(this.surface_Click);
			// 
			// HtmlEditor
			// 
			this.Controls.Add(this.surface);
			this.Name = "HtmlEditor";
			this.Size = new System.Drawing.Size(300, 200);
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties

		public bool AdvancedMove
		{
			get { return this.advancedMove; }
			set { this.advancedMove = value; }
		}

		public bool AtomicSelection
		{
			get { return this.atomicSelection; }
			set { this.atomicSelection = value; }
		}

		/// <summary>
		/// Whether the borders of elements without one are drawn as dotted lines.
		/// </summary>
		public bool BordersVisible
		{
			get { return this.bordersVisible; }
			set { this.bordersVisible = value; }
		}

		public bool Border3d
		{
			get { return this.BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D; }
			set { this.BorderStyle = value ? System.Windows.Forms.BorderStyle.Fixed3D : System.Windows.Forms.BorderStyle.None; }
		}

		/// <summary>
		/// Editing when true (the default); browsing, read-only, when false.
		/// </summary>
		public bool DesignModeEnabled
		{
			get { return !this.surface.ReadOnly; }
			set { this.surface.ReadOnly = !value; }
		}

		public bool FlatScrollBars
		{
			get { return this.flatScrollBars; }
			set { this.flatScrollBars = value; }
		}

		public GlyphVariant GlyphVariant
		{
			get { return this.glyphVariant; }
			set { this.glyphVariant = value; }
		}

		public bool IsFileBasedDocument
		{
			get { return this.isFileBasedDocument; }
			set { this.isFileBasedDocument = value; }
		}

		public bool LiveResize
		{
			get { return this.liveResize; }
			set { this.liveResize = value; }
		}

		/// <summary>
		/// The inner HTML of the body; null when the loaded document has no body, such as a plain
		/// text file. Setting it makes the body.
		/// </summary>
		public string InnerHtml
		{
			get { return this.Body == null ? null : this.text.Substring(this.bodyStart, this.bodyEnd - this.bodyStart); }
			set
			{
				if (this.Body == null)
				{
					SetText("<html><body>" + value + "</body></html>", 0, 0);
					return;
				}
				ArrayList edits = new ArrayList();
				edits.Add(new TextEdit(this.bodyStart, this.bodyEnd - this.bodyStart, value));
				Apply(edits, this.bodyStart, this.bodyStart);
			}
		}

		public IElement GetBodyElement()
		{
			return this.Body == null ? null : new Element(this, this.Body);
		}

		public TextFormatting TextFormatting
		{
			get { return this.textFormatting; }
		}

		public Selection Selection
		{
			get { return this.selection; }
		}

		public Document Document
		{
			get { return this.htmlDocument; }
		}

		public TableFormatter TableFormatter
		{
			get { return this.tableFormatter; }
		}

		/// <summary>
		/// Switches the table designer on with the given properties.
		/// </summary>
		public void ActivateTableDesigner(TableDesignerProperties properties)
		{
			this.tableDesigner = properties;
		}

		public void DeactivateTableDesigner()
		{
			this.tableDesigner = null;
		}

		/// <summary>
		/// The document's HTML laid out one block element a line, indented by depth.
		/// </summary>
		public string GetFormattedHtml(HtmlFormatterOptions options)
		{
			Normalize();
			return HtmlFormatter.Format(this.document.DocumentNode);
		}

		#endregion

		#region Loading

		/// <summary>
		/// Loads the given HTML; a fragment is put into a body.
		/// </summary>
		public void LoadHtml(string html)
		{
			LoadDocument(html, "about:blank", null, null, true);
		}

		/// <summary>
		/// Loads an http:// address or a local file. What cannot be fetched shows as an error page.
		/// </summary>
		public void LoadUrl(string url)
		{
			Uri address;
			if (!Uri.TryCreate(url, UriKind.Absolute, out address))
				Uri.TryCreate(Path.GetFullPath(url), UriKind.Absolute, out address);
			if (this.BeforeNavigate != null)
				this.BeforeNavigate(this, new BeforeNavigateEventArgs(url, address == null ? url : address.AbsoluteUri));
			HtmlAgilityPack.HtmlDocument page = new HtmlAgilityPack.HtmlDocument();
			try
			{
				byte[] data = address.IsFile ? File.ReadAllBytes(address.LocalPath) : new WebClient().DownloadData(address);
				page.Load(new MemoryStream(data), true);
				// A page that declares its charset is read in it.
				if (page.DeclaredEncoding != null)
					page.Load(new MemoryStream(data), page.DeclaredEncoding);
			}
			catch (Exception e)
			{
				LoadDocument("<h3>The page cannot be displayed</h3><p>" + HtmlEntity.Entitize(url) + "</p><p>" + HtmlEntity.Entitize(e.Message) + "</p>", url, null, null, true);
				return;
			}
			// A file that holds no element, such as plain text, stays without a body.
			LoadDocument(page.Text, url, address, page.StreamEncoding, page.DocumentNode.SelectSingleNode("//*") != null);
		}

		private void LoadDocument(string html, string url, Uri address, Encoding encoding, bool makeBody)
		{
			HtmlAgilityPack.HtmlDocument page = Parse(html);
			if (makeBody && page.DocumentNode.SelectSingleNode("//body") == null)
				html = "<html><body>" + html + "</body></html>";
			encoding = page.DeclaredEncoding != null ? page.DeclaredEncoding : encoding != null ? encoding : Encoding.UTF8;
			if (this.BeforeLoad != null)
				this.BeforeLoad(this, new LoadEventArgs(url, encoding.WebName));
			this.currentPath = null;
			SetText(html, 0, 0);
			HtmlNodeCollection resources = this.document.DocumentNode.SelectNodes(RESOURCES);
			if (resources != null && this.BeforeResourceLoad != null)
			{
				foreach (HtmlNode node in resources)
				{
					string value = node.GetAttributeValue(node.Name == "link" ? "href" : "src", "");
					Uri resource;
					if (address != null && Uri.TryCreate(address, value, out resource))
						this.BeforeResourceLoad(this, new BeforeResourceLoadEventArgs(resource.ToString(), resource.AbsoluteUri));
					else
						this.BeforeResourceLoad(this, new BeforeResourceLoadEventArgs(value, Uri.EscapeUriString(value)));
				}
			}
			if (this.AfterLoad != null)
				this.AfterLoad(this, new LoadEventArgs(url, encoding.WebName));
			if (this.ReadyStateComplete != null)
				this.ReadyStateComplete(this, EventArgs.Empty);
		}

		#endregion

		#region The document and its markup

		internal static HtmlAgilityPack.HtmlDocument Parse(string html)
		{
			HtmlAgilityPack.HtmlDocument parsed = new HtmlAgilityPack.HtmlDocument();
			parsed.LoadHtml(html);
			return parsed;
		}

		/// <summary>
		/// The markup as the parser writes the document back: every element it closes is closed
		/// in the text, so the positions of a parse of it hold.
		/// </summary>
		private static string Regenerate(string html)
		{
			StringWriter writer = new StringWriter();
			Parse(html).DocumentNode.WriteTo(writer);
			return writer.ToString();
		}

		/// <summary>
		/// A position inside a tag moves to just after the tag.
		/// </summary>
		private static int OutOfTag(string html, int position)
		{
			if (position > 0)
			{
				int open = html.LastIndexOf('<', position - 1);
				int close = html.IndexOf('>', position);
				if (open > html.LastIndexOf('>', position - 1) && close >= 0)
					return close + 1;
			}
			return position;
		}

		internal HtmlAgilityPack.HtmlDocument Parsed
		{
			get { return this.document; }
		}

		internal string Markup
		{
			get { return this.text; }
		}

		internal HtmlNode Body
		{
			get { return this.document.DocumentNode.SelectSingleNode("//body"); }
		}

		internal static int OuterEnd(HtmlNode node)
		{
			return node.OuterStartIndex + node.OuterLength;
		}

		/// <summary>
		/// Where the content starts: after the start tag.
		/// </summary>
		internal static int InnerStart(HtmlNode node)
		{
			return node.InnerStartIndex > node.OuterStartIndex ? node.InnerStartIndex : OuterEnd(node);
		}

		/// <summary>
		/// Where the content ends: before the end tag, if any.
		/// </summary>
		internal static int InnerEnd(HtmlNode node)
		{
			return node.InnerStartIndex > node.OuterStartIndex ? node.InnerStartIndex + node.InnerLength : OuterEnd(node);
		}

		/// <summary>
		/// Makes html the document's markup, as the parser writes it back, and selects from start
		/// to end (positions in html), kept on the same text where the markup is rewritten.
		/// </summary>
		private void SetText(string html, int start, int end)
		{
			string plain = Regenerate(html);
			if (plain != html)
			{
				// Two marks put into the text carry the selection through the rewrite.
				start = OutOfTag(html, Math.Min(start, html.Length));
				end = Math.Max(start, OutOfTag(html, Math.Min(end, html.Length)));
				string marked = Regenerate(html.Insert(end, "\uE001").Insert(start, "\uE000"));
				start = marked.IndexOf('\uE000');
				end = marked.IndexOf('\uE001') - 1;
				if (start >= 0 && end >= start)
					plain = marked.Replace("\uE000", "").Replace("\uE001", "");
			}
			this.text = plain;
			this.document = Parse(plain);
			HtmlNode body = this.Body;
			this.bodyStart = body == null ? 0 : InnerStart(body);
			this.bodyEnd = body == null ? plain.Length : InnerEnd(body);
			start = Math.Min(Math.Max(start, this.bodyStart), this.bodyEnd);
			end = Math.Min(Math.Max(end, start), this.bodyEnd);
			this.updating = true;
			this.surface.Text = plain.Substring(this.bodyStart, this.bodyEnd - this.bodyStart);
			this.surface.Select(start - this.bodyStart, end - start);
			this.updating = false;
			CaretChanged();
		}

		/// <summary>
		/// Brings markup that was typed into the parser's own form, so that the positions of the
		/// document hold for an edit, and moves a selection end that lies inside a tag out of it.
		/// </summary>
		internal void Normalize()
		{
			int start = OutOfTag(this.text, this.CaretStart), end = Math.Max(start, OutOfTag(this.text, this.CaretEnd));
			if (Regenerate(this.text) != this.text || start != this.CaretStart || end != this.CaretEnd)
				SetText(this.text, start, end);
		}

		/// <summary>
		/// Applies the edits to the markup and selects from start to end in the new markup; a
		/// bound of -1 stays on the text it was on.
		/// </summary>
		internal void Apply(ArrayList edits, int start, int end)
		{
			string html = this.text;
			int caret = this.CaretStart, caretEnd = this.CaretEnd;
			bool empty = caret == caretEnd;
			edits.Sort();
			foreach (TextEdit edit in edits)
			{
				html = html.Remove(edit.Start, edit.Length).Insert(edit.Start, edit.Text);
				caret = edit.Map(caret, true);
				caretEnd = edit.Map(caretEnd, empty);
			}
			SetText(html, start < 0 ? caret : start, end < 0 ? caretEnd : end);
			// Typing goes on in the editor after a command, also where a toolbar took the focus.
			this.surface.Focus();
		}

		/// <summary>
		/// The edit that replaces an element's start tag with the start tag of another.
		/// </summary>
		internal static TextEdit StartTagEdit(HtmlNode node, HtmlNode tag)
		{
			return new TextEdit(node.OuterStartIndex, InnerStart(node) - node.OuterStartIndex, StartTag(tag));
		}

		/// <summary>
		/// The start tag of an element, as the parser writes it.
		/// </summary>
		internal static string StartTag(HtmlNode node)
		{
			string html = node.CloneNode(false).OuterHtml;
			int close = html.LastIndexOf("</");
			return close > 0 ? html.Substring(0, close) : html;
		}

		/// <summary>
		/// Sets an attribute in an element's start tag.
		/// </summary>
		internal void SetAttribute(HtmlNode node, string name, string value)
		{
			Normalize();
			if (node.OwnerDocument != this.document)
				node = this.document.DocumentNode.SelectSingleNode(node.XPath);
			ArrayList edits = new ArrayList();
			edits.Add(AttributeEdit(node, name, value));
			Apply(edits, -1, -1);
		}

		/// <summary>
		/// The edit that sets an attribute in an element's start tag.
		/// </summary>
		internal static TextEdit AttributeEdit(HtmlNode node, string name, string value)
		{
			HtmlNode tag = node.CloneNode(false);
			tag.SetAttributeValue(name, value);
			return StartTagEdit(node, tag);
		}

		/// <summary>
		/// The innermost element whose markup holds the position.
		/// </summary>
		internal HtmlNode ElementAt(int position)
		{
			HtmlNode node = this.Body != null ? this.Body : this.document.DocumentNode;
			for (int i = 0; i < node.ChildNodes.Count; i++)
			{
				HtmlNode child = node.ChildNodes[i];
				if (child.NodeType == HtmlNodeType.Element && child.OuterStartIndex < position && position < OuterEnd(child))
				{
					node = child;
					i = -1;
				}
			}
			return node;
		}

		#endregion

		#region Caret and the surface's events

		/// <summary>
		/// The start of the selection in the markup.
		/// </summary>
		internal int CaretStart
		{
			get { return this.bodyStart + this.surface.SelectionStart; }
		}

		/// <summary>
		/// The end of the selection in the markup (the TextBox's own SelectionLength miscounts line
		/// breaks on Mono).
		/// </summary>
		internal int CaretEnd
		{
			get { return this.CaretStart + this.surface.SelectedText.Length; }
		}

		internal IElement CurrentElement
		{
			get { return new Element(this, ElementAt(this.CaretStart)); }
		}

		internal void SetCaret(int position)
		{
			this.surface.Select(position - this.bodyStart, 0);
			CaretChanged();
		}

		private void CaretChanged()
		{
			HtmlNode node = ElementAt(this.CaretStart);
			if (node.XPath != this.currentPath)
			{
				this.currentPath = node.XPath;
				if (this.HtmlElementChanged != null)
					this.HtmlElementChanged(this, new HtmlElementChangedEventArgs(new Element(this, node)));
			}
			HtmlNode table = node;
			while (table != null && table.Name != "table")
				table = table.ParentNode;
			if ((table == null ? null : table.XPath) != (this.currentTable == null ? null : this.currentTable.Node.XPath))
			{
				if (this.currentTable != null && this.TableBecomesInactive != null)
					this.TableBecomesInactive(new TableEventArgs(this.currentTable));
				this.currentTable = table == null ? null : new Element(this, table);
				if (table != null && this.TableBecomesActive != null)
					this.TableBecomesActive(new TableEventArgs(this.currentTable));
			}
			if (this.UpdateUI != null)
				this.UpdateUI(this, EventArgs.Empty);
		}

		private void surface_TextChanged(object sender, System.EventArgs e)
		{
			if (this.updating)
				return;
			this.text = this.text.Substring(0, this.bodyStart) + this.surface.Text + this.text.Substring(this.bodyEnd);
			this.bodyEnd = this.bodyStart + this.surface.Text.Length;
			this.document = Parse(this.text);
			CaretChanged();
		}

		private void surface_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			OnKeyDown(e);
			if (e.KeyData == Keys.Tab && this.tableDesigner != null && this.tableDesigner.ProcessTABKey && this.tableFormatter.MoveToNextCell())
				e.SuppressKeyPress = e.Handled = true;
		}

		private void surface_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			OnKeyUp(e);
			if (this.HtmlKeyOperation != null)
				this.HtmlKeyOperation(this, new HtmlKeyEventArgs(e.KeyData, this.CurrentElement));
			CaretChanged();
		}

		private void surface_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			OnKeyPress(e);
		}

		private void surface_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseDown(e);
		}

		private void surface_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseUp(e);
			if (this.HtmlMouseOperation != null)
				this.HtmlMouseOperation(this, new HtmlMouseEventArgs(e, this.CurrentElement));
			CaretChanged();
		}

		private void surface_MouseEnter(object sender, System.EventArgs e)
		{
			OnMouseEnter(e);
		}

		private void surface_MouseLeave(object sender, System.EventArgs e)
		{
			OnMouseLeave(e);
		}

		private void surface_MouseHover(object sender, System.EventArgs e)
		{
			OnMouseHover(e);
		}

		private void surface_Click(object sender, System.EventArgs e)
		{
			OnClick(e);
		}

		#endregion
	}
}
