// Stand-in for the vendor's update service, which can't be had here. It listens on 127.0.0.1 only and answers
// GET /update?product=ID&version=X.Y.Z with the newest release of that product from releases.xml when that
// release is newer than X.Y.Z:
//   <update><version>5.1.0.0</version><notes>...</notes><extra>...</extra></update>
// and with an empty <update /> when the caller is up to date or the product is unknown.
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
				if (context.Request.Url.AbsolutePath.TrimEnd('/') != "/update")
				{
					status = 404;
					body = "<error>unknown path</error>";
				}
				else
				{
					body = Answer((string)state[1], context.Request.QueryString["product"], context.Request.QueryString["version"]);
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
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>
		/// The newest release of the product when it is newer than the caller's version, else an empty answer.
		/// </summary>
		public static string Answer(string releasesFile, string product, string version)
		{
			Version have = new Version(version);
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

		private static string SecurityElementEscape(string text)
		{
			return System.Security.SecurityElement.Escape(text);
		}
	}
}
