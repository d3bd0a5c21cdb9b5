/*
 * Extends the modify-asset pane with an optional "advanced.edit.button" child. After the base
 * load, the button gets the advanced-edit verb. Clicking it loads that button's plugins and then
 * shows the pane. SetCategoryID passes the category on to the button when it exists.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Xml;
using Graphics = System.Drawing.Graphics;

using CommonUIManaged.UIObjects;
using CommonUIManaged.Engine;
using CommonUIManaged.Utility;
using CommonUIManaged.PlugIn;

namespace VelmeNix.Controls
{
	public class SOLDANEXModifyAssetPane : ModifyAssertPane
	{
		protected VerbButton m_advanced = null;

		public SOLDANEXModifyAssetPane(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
		}
		public override void Loaded()
		{
			base.Loaded ();
			m_advanced = this["advanced.edit.button"] as VerbButton;
			if(m_advanced!=null)
			{
				m_advanced.Click += new EventHandler(OnAdvanced);
				m_advanced.VerbID = LocationKey.Verb.ADVANCED_EDIT;
			}
		}

		virtual protected void SetCategoryID(Category.CategoryID m_ID)
		{
			if(m_advanced!=null)
			{
				m_advanced.CategoryID = m_ID;
			}
		}

		/// <summary>
		/// This handler is attached only when the button was found, so m_advanced is non-null here.
		/// </summary>
		protected void OnAdvanced(object o, EventArgs e)
		{
			m_advanced.LoadPlugins();
			ShowPane();
		}
	}
}
