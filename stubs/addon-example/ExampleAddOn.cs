// Example add-on (stand-in for an outside add-on, written for this repository): it implements the add-on
// contract as the program calls it. The program loads it from its Plugins folder, hands it the host object
// through SetInfo, lists it in the add-on menu and opens its window, which shows what the host answered:
// its version, this add-on's licence text and the sound file types of the host's file-format handler.
// The number of times the window was opened is kept in the data the program saves for it.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ZalriDor.MorphVOX.PluginInterface;

namespace ExampleAddOn
{
	public class ExampleAddOn : MarshalByRefObject, IPlugInterface, IDisposable
	{
		public const int ProductId = 7301;

		private readonly string host;
		private IAppPlugInterface app;
		private Form window;
		private int timesOpened;
		private Guid sessionId;

		public ExampleAddOn(string host)
		{
			this.host = host;
		}

		public int GetProductID()
		{
			return ProductId;
		}

		public string GetMenuName()
		{
			return "Example add-on";
		}

		public string GetProductDescription()
		{
			return "Shows what the host program tells an add-on.";
		}

		public int GetSteamDLCID()
		{
			return 0;
		}

		public bool IsUIOpen()
		{
			return window != null && !window.IsDisposed && window.Visible;
		}

		public bool SetInfo(IAppPlugInterface appInterface)
		{
			app = appInterface;
			Console.WriteLine("example add-on: host " + host + " version " + app.GetAppVersion());
			return true;
		}

		public void ShowUI(Form owner)
		{
			if (IsUIOpen())
			{
				window.Activate();
				return;
			}
			timesOpened++;
			IAppPlugFileFormatHandler formats = app.GetAppHandler(AppHandlerTypes.FileFormatHandler) as IAppPlugFileFormatHandler;
			Label text = new Label();
			text.Dock = DockStyle.Fill;
			text.Text = "Host version: " + app.GetAppVersion() + Environment.NewLine
				+ "Licence: " + app.GetLicenseInformation(ProductId) + Environment.NewLine
				+ "Sound files: " + (formats == null ? string.Empty : formats.GetOpenFilterList()) + Environment.NewLine
				+ "Opened " + timesOpened + " time(s)";
			window = new Form();
			window.Text = GetMenuName();
			window.ClientSize = new Size(420, 160);
			window.Controls.Add(text);
			window.Show(owner);
			Console.WriteLine("example add-on: window open (" + timesOpened + ")");
		}

		public void CloseUI()
		{
			if (window != null && !window.IsDisposed)
			{
				window.Close();
			}
			window = null;
		}

		public void InitNonUI(Guid sessionId)
		{
			this.sessionId = sessionId;
		}

		public void LoadXmlData(XmlNode node)
		{
			XmlNode opened = node == null ? null : node.SelectSingleNode("timesOpened");
			timesOpened = opened == null ? 0 : int.Parse(opened.InnerText);
		}

		public void SaveXmlData(XmlDocument document, XmlNode node)
		{
			XmlNode opened = document.CreateElement("timesOpened");
			opened.InnerText = timesOpened.ToString();
			node.AppendChild(opened);
		}

		public void UpdateStatus(int status, string message)
		{
			Console.WriteLine("example add-on: status " + status + " " + message);
		}

		public void UpdateStatus(int status, int value)
		{
			Console.WriteLine("example add-on: status " + status + " " + value + "%");
		}

		public void Dispose()
		{
			CloseUI();
		}
	}
}
