/*
 * Drives the EventSchool2 sample form through its private controls, which are reached with
 * Private.Get. One test serves a page from a local HttpListener and checks the logged navigation
 * and load events. The other types addresses that cannot be fetched and checks the error page
 * shown in the editor.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using EventSchool2;
using Xunit;

public class EventSchool2Tests
{
	// Serves the page for every request on a free port of 127.0.0.1.
	private static string Serve(string page)
	{
		// Port 0 makes the system choose a free port; the port number is read and released so that
		// HttpListener can bind to it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint) probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Thread server = new Thread(delegate()
		{
			// GetContext blocks until a request arrives. The page is written with its byte length,
			// and the listener is stopped after this one response.
			HttpListenerContext context = listener.GetContext();
			// Code page 1252 matches the charset the test page declares, so "é" is sent as a
			// single byte.
			byte[] data = Encoding.GetEncoding(1252).GetBytes(page);
			context.Response.ContentLength64 = data.Length;
			context.Response.OutputStream.Write(data, 0, data.Length);
			context.Response.Close();
			listener.Stop();
		});
		// As a background thread, it does not keep the test process alive if no request ever
		// comes.
		server.IsBackground = true;
		server.Start();
		return "127.0.0.1:" + port;
	}

	[Fact]
	public void GoLogsTheLoadEventsInOrder()
	{
		string host = Serve("<html><head><meta http-equiv='Content-Type' content='text/html; charset=windows-1252'><link rel=stylesheet href='style.css'></head><body><img src='/img/pic.png'>café</body></html>");
		FEventSchool2 form = new FEventSchool2();
		form.Show();
		Private.Get<TextBox>(form, "textBox1").Text = host + "/page.html";
		Private.Get<Button>(form, "button1").PerformClick();
		string url = "http://" + host + "/page.html";
		Assert.Equal(new object[] {
			"Before navigate " + url + " " + url,
			"Before load " + url + " " + Encoding.GetEncoding(1252).WebName,
			"Before resource load http://" + host + "/style.css http://" + host + "/style.css",
			"Before resource load http://" + host + "/img/pic.png http://" + host + "/img/pic.png",
			"After load " + url + " " + Encoding.GetEncoding(1252).WebName }, new System.Collections.ArrayList(Private.Get<ListBox>(form, "listBox1").Items).ToArray());
		Assert.EndsWith("café", Private.Get<Talvalix.Genesis.NetRix.HtmlEditor>(form, "htmlEditor1").InnerHtml);
	}

	[Theory]
	[InlineData("127.0.0.1:1/page.html", "http://127.0.0.1:1/page.html")]
	[InlineData("https://127.0.0.1:1/page.html", "https://127.0.0.1:1/page.html")]
	public void AnAddressThatCannotBeFetchedShowsTheError(string typed, string url)
	{
		// Nothing listens on loopback port 1, so both the http and the https address are expected
		// to fail.
		FEventSchool2 form = new FEventSchool2();
		form.Show();
		Private.Get<TextBox>(form, "textBox1").Text = typed;
		Private.Get<Button>(form, "button1").PerformClick();
		Talvalix.Genesis.NetRix.HtmlEditor editor = Private.Get<Talvalix.Genesis.NetRix.HtmlEditor>(form, "htmlEditor1");
		Assert.StartsWith("<h3>The page cannot be displayed</h3><p>" + url + "</p>", editor.InnerHtml);
		Assert.Equal(3, Private.Get<ListBox>(form, "listBox1").Items.Count);
	}
}
