/*
 * Lists voice packs described in an XML manifest embedded in the entry assembly, marks those
 * already installed, and lets the user buy, download, open or delete them. UN rebuilds the list:
 * LoadPacks turns each pack node into a YZ item carrying an HH with the product ID and download
 * URL. Each item starts disabled until an installed entry in WH.UN.UN with the same product ID
 * enables it and supplies the menu name and file name. Disabled items go through a purchase dialog
 * and then a download progress dialog. Enabled items are opened through WH.UN.UN(ParentForm,
 * name).
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
namespace A{public partial class HB:UserControl,ZB{private
SN voiceEngine;private WF mainForm;private YZ selectedItem;private System.ComponentModel.IContainer
components;private Label titleLabel;private LZ packList;private ContextMenuStrip itemMenu;private
ToolStripMenuItem openMenuItem;private ToolStripSeparator menuSeparator;private ToolStripMenuItem
deleteMenuItem;private
Label infoLabel;public HB(WF UN,SN NN){mainForm=UN;InitializeComponent();voiceEngine=NN;}private void OnReloadRequested(object sender,EventArgs e){UN();
// UN clears and refills the list from the manifest, then calls TN and Refresh on packList. The
// reload handler also calls packList.YN afterwards.
packList.YN();}public void UN(){LoadPacks();packList.TN();packList.Refresh();}private void
LoadPacks(){packList.UN.Clear();string xml=ReadResource(KD.UN(75021));if(!string.IsNullOrEmpty(xml)){XmlDocument document=new
XmlDocument();document.LoadXml(xml);XmlNode rootNode=document.SelectSingleNode(KD.UN(4821));if(rootNode!=null){XmlNode packsNode=rootNode.SelectSingleNode(KD.UN(4838));
// Every child read here, except the image node, must exist and the numeric ones must parse as int,
// or the load throws. The display name is replaced by the first localized name whose language
// attribute shares its first two characters with MJ.UN.TC. For example, a name tagged fr-FR is
// used when TC starts with fr. Both strings need at least two characters for Substring.
if(packsNode!=null){foreach(XmlNode packNode in packsNode.SelectNodes(KD.UN(4855))){int productId=int.Parse(packNode.SelectSingleNode(KD.UN(4864)).InnerText);string
packName=packNode.SelectSingleNode(KD.UN(4877)).InnerText;int packNumber=int.Parse(packNode.SelectSingleNode(KD.UN(4886)).InnerText);string packText=packNode.SelectSingleNode(KD.UN(4901)).InnerText;
// The image name is optional and stays empty when its node is absent. LoadImage downloads the
// image when the name starts with a prefix from KD.UN and otherwise reads a manifest resource,
// returning null on any error.
int.Parse(packNode.SelectSingleNode(KD.UN(4924)).InnerText);string packDetail=packNode.SelectSingleNode(KD.UN(4939)).InnerText;string
downloadUrl=packNode.SelectSingleNode(KD.UN(75052)).InnerText;string imageName=string.Empty;XmlNode
imageNode=packNode.SelectSingleNode(KD.UN(75063));if(imageNode!=null){imageName=imageNode.InnerText;}foreach(XmlNode
nameNode in packNode.SelectNodes(KD.UN(4954))){string language=nameNode.Attributes[KD.UN(4995)].Value;string localizedName=nameNode.InnerText;if(
language.Substring(0,2)==MJ.UN.TC.Substring(0,2)){packName=localizedName;break;}}foreach(XmlNode textNode in packNode.SelectNodes(KD.UN(5004))){string
textLanguage=textNode.Attributes[KD.UN(4995)].Value;if(textLanguage.Substring(0,2)==MJ.UN.TC.Substring(0,2)){break;}}HH packInfo=new
HH();packInfo.ProductID=productId;packInfo.DLURL=downloadUrl;YZ packItem=new YZ();packItem.Loaded=true;packItem.Name=packName;packItem.Expanded=
true;packItem.DisplayName=packName;packItem.Tag=packInfo;packItem.Disabled=true;packItem.BoardImage=LoadImage(imageName);foreach
(SH installed in WH.UN.UN){if(installed.NN.GetProductID()==productId){packItem.Name=installed.NN.GetMenuName();packItem.Disabled=false;packInfo.FileName=installed.CN;}}packList.UN.Add(packItem);}
}}}}private Image LoadImage(string imageName){Image image=null;try{if(imageName.StartsWith(KD.UN(75072)))
{WebClient client=new WebClient();image=Image.FromStream(new
MemoryStream(client.DownloadData(imageName)));}else{Stream stream=Assembly.GetEntryAssembly().GetManifestResourceStream(KD.UN(75081)+imageName);if(stream!=null)
{image=Image.FromStream(stream);stream.Close();}}}catch{}return image;}private string ReadResource(string
resourceName){string text=string.Empty;Stream stream=Assembly.GetEntryAssembly().GetManifestResourceStream(KD.UN(75081)+resourceName);if(stream!=null){text=(new
StreamReader(stream)).ReadToEnd();stream.Close();}return text;}private
bool OnItemActivated(object sender,YZ item,bool handled){OpenItem(item);return true;}private void OpenItem(YZ
item){if(item.Disabled){PH purchaseDialog=new PH();purchaseDialog.Item=item;if(DialogResult.OK==purchaseDialog.ShowDialog(this)){HH
pack=item.Tag as HH;GH request=new GH();request.ProductID=pack.ProductID;request.DLLURL=pack.DLURL;
// The WH.UN watcher ignores changes while the progress dialog runs and is turned back on
// afterwards, whether or not the download succeeded. On OK the installed list and this page are
// rebuilt before the new item is opened. Product IDs 6401 and 6402 also call mainForm.UN(false),
// both here and when opening an installed pack.
WH.UN.IgnoreWatcher=true;HL progress=new HL(IP.DOWNLOAD_PACK_PROGRESS_TITLE,IP.DOWNLOADING_PACK,true,request);progress.StartPosition=FormStartPosition.CenterParent;if(DialogResult.OK==progress.ShowDialog(this)){WH.UN.UN();UN();if(pack.ProductID==6401||pack.ProductID==
6402){mainForm.UN(false);}JF.UN.EN(this,item.Name);WH.UN.UN(ParentForm,item.Name);}WH.UN.IgnoreWatcher=false;return;
}}else{if(item.Tag is HH){HH
installedPack=item.Tag as HH;if(installedPack.ProductID==6401||installedPack.ProductID==6402){mainForm.UN(false);
}WH.UN.UN(ParentForm,item.Name);return;}WH.UN.UN(ParentForm,item.Name);}}private bool OnItemSelecting(object
sender,YZ item,bool handled){return true;}private void OnItemContextMenu(object sender,YZ
item,Point location){selectedItem=item;if(item.Tag is HH){itemMenu.Items[1].Visible=!item.Disabled;
// The menu appears only for items carrying an HH, and entries 1 and 2 are hidden for disabled,
// not-installed packs. Delete is confirmed by the user, then calls voiceEngine.CN() if the engine
// was running and removes the pack through ZL.UN. It then rescans and rebuilds the list, and calls
// voiceEngine.NN() only if the engine had been running.
itemMenu.Items[2].Visible=!item.Disabled;itemMenu.Show(packList,location);}}private void OnOpenMenuClick(object sender,EventArgs
e){OpenItem(selectedItem);}private void OnDeleteMenuClick(object sender,EventArgs e){if
(selectedItem.Tag is HH)
{string
message=string.Format(IP.DELETE_PLUGIN,selectedItem.DisplayName);if(BL.UN(this,message,IP.DELETE_PLUGIN_TITLE,
MessageBoxButtons.YesNo)==DialogResult.Yes){bool wasRunning=voiceEngine.CN;if(wasRunning){voiceEngine.CN();}HH pack=selectedItem.Tag as HH;ZL.UN(QL.UN, pack.ProductID,selectedItem.DisplayName,pack.FileName);WH.UN.UN();UN();JF.UN.AN(null);if(wasRunning){voiceEngine.NN();}}
}}protected override void Dispose(bool disposing){if(disposing){if(null!=components){
// The designer component container is released only on explicit disposal.
components.Dispose();}}base.Dispose(disposing);}}}
