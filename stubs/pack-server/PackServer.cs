// Stand-in for the vendor's pack download service (the SOAP service the program reaches through
// BkgManagerSoapClient), which can't be had here. It listens on 127.0.0.1 only and serves the packs of a folder:
//   <folder>/<service>/<productID>/list.xml        the pack list of a product (GetPackListFile, GetPacksHash)
//   <folder>/<service>/<productID>/<packID>.xml    the items of one pack (GetPackInfoFile)
//   <folder>/<service>/packs/<packID>.<extension>  the pack file itself (GetPackFile)
// <service> is the first part of the address the program is given (sfx for sound effects, bkg for backgrounds).
// A SOAP call answers the address of the file it names (empty when there is none); GetPacksHash answers the
// SHA-1 of the list. A GET of such an address answers the file.
// Start: mono PackServer.exe [folder] [port]   (folder ./packs and port 8933 by default; runs until stopped)
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace PackServer
{
	public class Server
	{
		private const string ServiceNamespace = "http://zalridor.com/DownloadService/";
		private readonly HttpListener listener = new HttpListener();
		private readonly string folder;

		public Server(string folder, int port)
		{
			this.folder = Path.GetFullPath(folder);
			this.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public static int Main(string[] args)
		{
			string folder = args.Length > 0 ? args[0] : "packs";
			int port = args.Length > 1 ? int.Parse(args[1]) : 8933;
			Server server = new Server(folder, port);
			server.Start();
			Console.WriteLine("pack server on http://127.0.0.1:" + port + "/, packs from " + server.folder);
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			return 0;
		}

		public void Start()
		{
			this.listener.Start();
			this.listener.BeginGetContext(this.OnRequest, null);
		}

		private void OnRequest(IAsyncResult result)
		{
			HttpListenerContext context;
			try
			{
				context = this.listener.EndGetContext(result);
			}
			catch (Exception)
			{
				return;
			}
			this.listener.BeginGetContext(this.OnRequest, null);
			try
			{
				if (context.Request.HttpMethod == "POST")
				{
					this.Answer(context, 200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(this.Call(context.Request)));
				}
				else
				{
					string file = this.LocalPath(context.Request.Url.AbsolutePath);
					if (file != null && File.Exists(file))
					{
						this.Answer(context, 200, "application/octet-stream", File.ReadAllBytes(file));
					}
					else
					{
						this.Answer(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				this.Answer(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
			}
		}

		private void Answer(HttpListenerContext context, int status, string type, byte[] body)
		{
			context.Response.StatusCode = status;
			context.Response.ContentType = type;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		/// <summary>The file of the folder that an address names, or null for one outside it.</summary>
		private string LocalPath(string address)
		{
			string file = Path.GetFullPath(Path.Combine(this.folder, Uri.UnescapeDataString(address).TrimStart('/')));
			return file.StartsWith(this.folder + Path.DirectorySeparatorChar) ? file : null;
		}

		/// <summary>Answers one SOAP call with its result wrapped in a SOAP 1.1 envelope.</summary>
		private string Call(HttpListenerRequest request)
		{
			XmlDocument envelope = new XmlDocument();
			envelope.XmlResolver = null;
			envelope.Load(request.InputStream);
			XmlNamespaceManager names = new XmlNamespaceManager(envelope.NameTable);
			names.AddNamespace("s", "http://schemas.xmlsoap.org/soap/envelope/");
			XmlElement call = (XmlElement)envelope.SelectSingleNode("/s:Envelope/s:Body/*", names);
			string service = request.Url.AbsolutePath.TrimStart('/').Split('/')[0];
			string site = "http://" + request.Url.Authority + "/" + service + "/";
			string product = Argument(call, "productID");
			string pack = Argument(call, "packID");
			string result;
			switch (call.LocalName)
			{
				case "GetPacksHash":
					result = this.Hash(Path.Combine(service, product, "list.xml"));
					break;
				case "GetPackListFile":
					result = this.Address(site, Path.Combine(service, product), "list");
					break;
				case "GetPackInfoFile":
					result = this.Address(site, Path.Combine(service, product), pack);
					break;
				case "GetPackFile":
					result = this.PackAddress(site, service, pack);
					break;
				default:
					throw new InvalidOperationException("unknown call " + call.LocalName);
			}
			return "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + call.LocalName +
				"Response xmlns=\"" + ServiceNamespace + "\"><" + call.LocalName + "Result>" + System.Security.SecurityElement.Escape(result) + "</" +
				call.LocalName + "Result></" + call.LocalName + "Response></s:Body></s:Envelope>";
		}

		private static string Argument(XmlElement call, string name)
		{
			foreach (XmlNode node in call.ChildNodes)
			{
				if (node.LocalName == name)
				{
					return node.InnerText;
				}
			}
			return string.Empty;
		}

		private string Hash(string relative)
		{
			string file = Path.Combine(this.folder, relative);
			if (!File.Exists(file))
			{
				return string.Empty;
			}
			using (SHA1 sha = SHA1.Create())
			{
				return BitConverter.ToString(sha.ComputeHash(File.ReadAllBytes(file))).Replace("-", string.Empty);
			}
		}

		/// <summary>The address of name.xml in the folder, or empty when there is none.</summary>
		private string Address(string site, string relative, string name)
		{
			if (File.Exists(Path.Combine(this.folder, relative, name + ".xml")))
			{
				return site + relative.Substring(relative.IndexOf(Path.DirectorySeparatorChar) + 1).Replace('\\', '/') + "/" + name + ".xml";
			}
			return string.Empty;
		}

		private string PackAddress(string site, string service, string pack)
		{
			string packs = Path.Combine(this.folder, service, "packs");
			if (Directory.Exists(packs))
			{
				foreach (string file in Directory.GetFiles(packs))
				{
					if (Path.GetFileNameWithoutExtension(file) == pack)
					{
						return site + "packs/" + Path.GetFileName(file);
					}
				}
			}
			return string.Empty;
		}
	}
}
