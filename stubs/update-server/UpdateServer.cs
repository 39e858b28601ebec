// Stand-in for the vendor's update and announcement service, which can't be had here. It listens on 127.0.0.1
// only and answers, from releases.xml:
// GET /update?product=ID&version=X.Y.Z: the newest release of that product when it is newer than X.Y.Z,
//   <update><version>5.1.0.0</version><notes>...</notes><extra>...</extra></update>,
//   and an empty <update /> when the caller is up to date or the product is unknown;
// GET /announce?product=ID&version=X.Y.Z: the product's announcement for versions below its "below" version,
//   <AnnounceInfo><UseEmbedded>true</UseEmbedded><EmbeddedUrl>...</EmbeddedUrl><BrowserUrl>...</BrowserUrl></AnnounceInfo>,
//   and an empty <none /> otherwise;
// GET /news/ID: the announcement's text as a page.
// Start: mono UpdateServer.exe [port] [releases.xml]   (port 8931 by default; runs until it is stopped)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace UpdateServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8931;
			string releases = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "releases.xml");
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Console.WriteLine("update server on http://127.0.0.1:" + port + "/update, releases from " + releases);
			listener.BeginGetContext(OnRequest, new object[] { listener, releases });
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			return 0;
		}

		private static void OnRequest(IAsyncResult result)
		{
			object[] state = (object[])result.AsyncState;
			HttpListener listener = (HttpListener)state[0];
			HttpListenerContext context;
			try
			{
				context = listener.EndGetContext(result);
			}
			catch (Exception)
			{
				return;
			}
			listener.BeginGetContext(OnRequest, state);
			int status = 200;
			string body;
			try
			{
				string path = context.Request.Url.AbsolutePath.TrimEnd('/');
				string product = context.Request.QueryString["product"];
				string version = context.Request.QueryString["version"];
				if (path == "/update")
				{
					body = Answer((string)state[1], product, version);
				}
				else if (path == "/announce")
				{
					body = Announcement((string)state[1], product, version, "http://127.0.0.1:" + context.Request.Url.Port);
				}
				else if (path.StartsWith("/news/"))
				{
					body = News((string)state[1], path.Substring("/news/".Length));
				}
				else
				{
					status = 404;
					body = "<error>unknown path</error>";
				}
			}
			catch (Exception e)
			{
				status = 400;
				body = "<error>" + SecurityElementEscape(e.Message) + "</error>";
			}
			Console.WriteLine(context.Request.Url.PathAndQuery + " -> " + status);
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentType = (body.StartsWith("<html>") ? "text/html" : "text/xml") + "; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>
		/// The newest release of the product when it is newer than the caller's version, else an empty answer.
		/// </summary>
		public static string Answer(string releasesFile, string product, string version)
		{
			Version have = ParseVersion(version);
			XmlDocument doc = new XmlDocument();
			doc.Load(releasesFile);
			XmlElement best = null;
			foreach (XmlElement release in doc.SelectNodes("/releases/release"))
			{
				if (release.GetAttribute("product") == product
					&& (best == null || new Version(release.GetAttribute("version")) > new Version(best.GetAttribute("version"))))
				{
					best = release;
				}
			}
			if (best == null || new Version(best.GetAttribute("version")) <= have)
			{
				return "<update />";
			}
			return "<update><version>" + SecurityElementEscape(best.GetAttribute("version")) + "</version><notes>"
				+ SecurityElementEscape(best.SelectSingleNode("notes").InnerText) + "</notes><extra>"
				+ SecurityElementEscape(best.SelectSingleNode("extra").InnerText) + "</extra></update>";
		}

		/// <summary>
		/// The product's announcement when the caller's version is below the one it is meant for, else none.
		/// </summary>
		public static string Announcement(string releasesFile, string product, string version, string server)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(releasesFile);
			XmlElement item = (XmlElement)doc.SelectSingleNode("/releases/announcement[@product='" + int.Parse(product) + "']");
			if (item == null || ParseVersion(version) >= new Version(item.GetAttribute("below")))
			{
				return "<none />";
			}
			string page = server + "/news/" + int.Parse(product);
			return "<AnnounceInfo><UseEmbedded>" + (item.GetAttribute("embedded") == "true" ? "true" : "false")
				+ "</UseEmbedded><EmbeddedUrl>" + page + "</EmbeddedUrl><BrowserUrl>" + page + "</BrowserUrl></AnnounceInfo>";
		}

		public static string News(string releasesFile, string product)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(releasesFile);
			XmlNode item = doc.SelectSingleNode("/releases/announcement[@product='" + int.Parse(product) + "']");
			return "<html><body><p>" + SecurityElementEscape(item == null ? string.Empty : item.InnerText) + "</p></body></html>";
		}

		/// <summary>
		/// The numbers at the start of a version text: "1.0.0+5ea57d4" (a build's informational version) is 1.0.0.
		/// </summary>
		private static Version ParseVersion(string text)
		{
			int end = 0;
			while (end < text.Length && (char.IsDigit(text[end]) || text[end] == '.'))
			{
				end++;
			}
			string numbers = text.Substring(0, end).TrimEnd('.');
			return new Version(numbers.Contains(".") ? numbers : numbers + ".0");
		}

		private static string SecurityElementEscape(string text)
		{
			return System.Security.SecurityElement.Escape(text);
		}
	}
}
