/*
 * The add-on contract: what the program calls on an add-on. PluginManager (A/JU.cs) creates each
 * add-on from its file, hands it the host object (A.OU, an IAppPlugInterface) through SetInfo and
 * shows its window through ShowUI. An add-on also implements IDisposable.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace ZalriDor.MorphVOX.PluginInterface
{
	public interface IPlugInterface
	{
		/// <summary>
		/// The product ID; PluginManager keeps one add-on per ID.
		/// </summary>
		int GetProductID();

		/// <summary>
		/// The text of the add-on's menu entry; ShowPluginUI finds the add-on by it.
		/// </summary>
		string GetMenuName();

		/// <summary>
		/// The add-on's description, shown in the add-on list when it holds no voices.
		/// </summary>
		string GetProductDescription();

		int GetSteamDLCID();

		bool IsUIOpen();

		/// <summary>
		/// Hands the host object to the add-on; false stops the program from showing its window.
		/// </summary>
		bool SetInfo(IAppPlugInterface appInterface);

		void ShowUI(Form owner);

		void CloseUI();

		void InitNonUI(Guid sessionId);

		void LoadXmlData(XmlNode node);

		void SaveXmlData(XmlDocument document, XmlNode node);

		/// <summary>
		/// Tells the add-on that a job it asked for ended (status 1, e.g. a sound buffer or a file
		/// morph), with a message.
		/// </summary>
		void UpdateStatus(int status, string message);

		/// <summary>
		/// Tells the add-on how far a job it asked for has come (status 0: percent done).
		/// </summary>
		void UpdateStatus(int status, int value);
	}
}
