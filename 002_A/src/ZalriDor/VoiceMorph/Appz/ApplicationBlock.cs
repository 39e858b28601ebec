/*
 * A store entry carrying a product ID. Selecting it calls Dlg.ConfigureCtrlKey with true when
 * SFXInventory denies that product's download and false otherwise; unselecting always passes
 * false.
 */
using ZalriDor.Voicemorph.DAAS;
using ZalriDor.Voicemorph.Plugin;
using ZalriDor.VoiceMorph.SkinSupport;
using ZalriDor.VoiceMorph.TrackView;
using SkinTypes;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;

namespace ZalriDor.VoiceMorph.Appz
{
	public class ApplicationBlock : SelectableItem
	{
		private int m_nProductID;

		/// <summary>
		/// Constructor
		/// </summary>
		public ApplicationBlock()
		{
		}
		public int ProductID
		{
			get
			{
				return m_nProductID;
			}
			set
			{
				m_nProductID = value;
			}
		}
		public override void OnSelected()
		{
			if( SFXInventory.Instance.DenyProductDownload( this.ProductID ) )
			{
				Dlg.ConfigureCtrlKey( true );
				return;
			}
			Dlg.ConfigureCtrlKey( false );
		}
		public override void OnUnSelected()
		{
			Dlg.ConfigureCtrlKey( false );
		}
	}
}
