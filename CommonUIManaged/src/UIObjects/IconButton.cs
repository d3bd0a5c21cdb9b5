/*
 * Tip button whose icon is the texture of its "thumb" Bitmap child. SetIcon replaces that texture.
 */
using System.Drawing;
using System.Xml;
using CommonUIManaged.Engine;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Summary description for IconButton.
	/// </summary>
	public class IconButton : ButtonWithTip
	{
		public IconButton(UIObject parent, XmlNode node, int iAssembly):base(parent,node, iAssembly)
		{

		}

		public void SetIcon(CommonUIManaged.Engine.DirectUITexture image)
		{
			Bitmap t1 = this["thumb"] as Bitmap;
			t1.Image = image;
		}
	}
}
