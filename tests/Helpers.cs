using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Answers the modal dialogs that the code under test opens on the test's thread: a timer hands
/// each new dialog to the given answer, and records and confirms each message box. A dialog that
/// the answer left open is cancelled at the next tick, so that a test fails instead of hanging.
/// </summary>
class Dialogs : IDisposable
{
	public ArrayList Messages = new ArrayList();
	private ArrayList seen = new ArrayList();
	private Timer timer = new Timer();

	public Dialogs(Action<Form> answer)
	{
		this.timer.Interval = 50;
		this.timer.Tick += delegate
		{
			foreach (Form form in new ArrayList(Application.OpenForms))
			{
				if (!form.Modal)
					continue;
				if (this.seen.Contains(form))
				{
					form.DialogResult = DialogResult.Cancel;
					continue;
				}
				this.seen.Add(form);
				// Mono's message box keeps its text in this field.
				FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (text != null)
				{
					this.Messages.Add(text.GetValue(form));
					form.DialogResult = DialogResult.OK;
				}
				else
				{
					answer(form);
				}
			}
		};
		this.timer.Start();
	}

	public void Dispose()
	{
		this.timer.Dispose();
	}
}

/// <summary>
/// Reaches the private members of the programs' forms, as their own handlers do.
/// </summary>
static class Private
{
	private const BindingFlags ALL = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

	public static T Get<T>(object target, string field)
	{
		return (T) target.GetType().GetField(field, ALL).GetValue(target);
	}

	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, ALL).SetValue(target, value);
	}

	public static object Call(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, ALL).Invoke(target, args);
	}

	/// <summary>
	/// The folder the tests were built into, beside the programs and their data.
	/// </summary>
	public static string Bin
	{
		get { return System.IO.Path.GetDirectoryName(new Uri(typeof(Private).Assembly.CodeBase).LocalPath); }
	}
}

/// <summary>
/// Works the editor's surface as its user does.
/// </summary>
static class Surface
{
	/// <summary>
	/// Selects length characters of the surface from start, as a click or a drag does.
	/// </summary>
	public static void Click(Talvalix.Genesis.NetRix.HtmlEditor editor, int start, int length)
	{
		TextBox surface = (TextBox) editor.Controls[0];
		surface.Select(start, length);
		Private.Call(surface, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
	}

	/// <summary>
	/// Selects the given text of the surface.
	/// </summary>
	public static void Click(Talvalix.Genesis.NetRix.HtmlEditor editor, string text)
	{
		Click(editor, editor.InnerHtml.IndexOf(text), text.Length);
	}

	public static string Selected(Talvalix.Genesis.NetRix.HtmlEditor editor)
	{
		return ((TextBox) editor.Controls[0]).SelectedText;
	}
}
