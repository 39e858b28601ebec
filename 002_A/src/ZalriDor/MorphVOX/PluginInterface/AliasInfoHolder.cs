/*
 * Holds a name, product, GUID and optional image for one alias, and writes them as child elements
 * of an AliasInfoHolder element that FromXml reads back. XmlIgnore keeps the picture out of
 * XmlSerializer; ToXml instead writes it as Base64 of the bytes from its TypeConverter, and
 * FromXml rebuilds it as a Bitmap. FromXml overwrites only fields whose elements exist, so a
 * missing element keeps the current value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace ZalriDor.MorphVOX.PluginInterface
{
	[Serializable()]
	public class AliasInfoHolder
	{
		/// <summary>
		/// Simple default contstructor.
		/// </summary>
		public AliasInfoHolder () { }

		/// <summary>
		/// Construct using the name and ID
		/// </summary>
		public AliasInfoHolder (string name, Guid id)
		{
			mName = name;
			mId = id;
		}

		/// <summary>
		/// Whatever image is held at finalization is disposed, including one set through Picture,
		/// so an image shared with other code must not be used after this object is collected.
		/// </summary>
		~AliasInfoHolder() 
		{
			if (mPicture != null)
			{
				mPicture.Dispose();
				mPicture = null;
			}
		}
#region PROPERTIES
		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}

		public string Product
		{
			get { return mProduct; }
			set { mProduct = value; }
		}

		public Guid ID
		{
			get { return mId; }
			set { mId = value; }
		}

		[XmlIgnore()]
		public Image Picture
		{
			get { return mPicture; }
			set { mPicture = value; }
		}
#endregion PROPERTIES

		/// <summary>
		/// Save current instance to XML.
		/// </summary>
		public void ToXml(XmlDocument xmlDoc, XmlNode topNode)
		{
			XmlNode aliasInfoNode = xmlDoc.CreateElement("AliasInfoHolder");

			XmlNode nameNode = xmlDoc.CreateElement("Name");
			nameNode.InnerText = mName;
			aliasInfoNode.AppendChild(nameNode);

			XmlNode idNode = xmlDoc.CreateElement("ID");
			// Guid.ToString gives the hyphenated form, which new Guid in FromXml parses; an ID
			// text in an unreadable form makes FromXml throw a FormatException.
			idNode.InnerText = mId.ToString();
			aliasInfoNode.AppendChild(idNode);

			XmlNode productNode = xmlDoc.CreateElement("Product");
			productNode.InnerText = mProduct;
			aliasInfoNode.AppendChild(productNode);

			// Now save the image
			if (mPicture != null)
			{
				XmlNode imageNode = xmlDoc.CreateElement("Picture");
				System.ComponentModel.TypeConverter tc = System.ComponentModel.TypeDescriptor.GetConverter(mPicture.GetType());
				byte[] bytes = (byte[])tc.ConvertTo (mPicture, typeof(byte[]));

				imageNode.InnerText = System.Convert.ToBase64String(bytes);
				aliasInfoNode.AppendChild(imageNode);
			}
			
			topNode.AppendChild(aliasInfoNode);
		}

		/// <summary>
		/// Refresh current instance from XML
		/// </summary>
		public void FromXml(XmlNode aliasInfoNode)
		{
			XmlNode name = aliasInfoNode.SelectSingleNode("Name");
			if (name != null)
			{
				mName = name.InnerText;
			}
			
			XmlNode id = aliasInfoNode.SelectSingleNode("ID");
			if (id != null)
			{
				mId = new Guid(id.InnerText);
			}

			XmlNode product = aliasInfoNode.SelectSingleNode("Product");
			if (product != null)
			{
				mProduct = product.InnerText;
			}

			// Now the image
			XmlNode imageNode = aliasInfoNode.SelectSingleNode("Picture");
			if (imageNode != null)
			{
				// The stream is not disposed, because a Bitmap built from a stream needs that
				// stream for as long as the image lives.
				byte[] imageData = Convert.FromBase64String(imageNode.InnerText);
				mPicture = new System.Drawing.Bitmap(
									new System.IO.MemoryStream(imageData));
			}
		}

		/// <summary>
		/// Construct a string representation. Overrides system ToString
		/// </summary>
		/// <returns>string representation</returns>
		public override string ToString ()
		{
			// Returns null for an object made with the default constructor until a name is set.
			return mName;
		}

#region MEMBER_VARIABLES
		private string mName;

		/// <summary>
		/// Product starts empty rather than null, so ToXml writes an empty Product element when it
		/// was never set.
		/// </summary>
		private string mProduct = string.Empty;

		private Guid mId;

		private Image mPicture;
#endregion MEMBER_VARIABLES
		}
}
