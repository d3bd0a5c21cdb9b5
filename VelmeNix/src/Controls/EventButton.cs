/*
 * Defines a tip-showing button that carries a plugin, an index and a location key for whoever
 * handles its events. It reports itself as always selectable and tip-sensitive. On losing focus,
 * an enabled button that is not selected goes back to the "normal" state and becomes focusable
 * again. A selected or disabled button keeps its current state.
 */
using System;
using System.Xml;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using VelmeNix.App;
using D3D = Microsoft.DirectX.Direct3D;

namespace VelmeNix.Controls
{
	public class EventButton : ButtonWithTip
	{
		protected PlugInDll m_plugin = null;
		public PlugInDll Plugin
		{
			get
			{
				return m_plugin;
			}
			set
			{
				m_plugin = value;
			}
		}
		/// <summary>
		/// -1 means no index has been assigned.
		/// </summary>
		protected int m_iIndex = -1;
		public int Index
		{
			get
			{
				return m_iIndex;
			}
			set
			{
				m_iIndex = value;
			}
		}
		protected LocationKey m_key = null;
		public LocationKey LocationKey
		{
			get
			{
				return m_key;
			}
			set
			{
				m_key = value;
			}
		}
		public EventButton(UIObject parent, XmlNode node, int iAssembly)
			:base(parent, node, iAssembly)
		{
		}
		public override bool b_CanSelected()
		{
			return true;
		}
		public override void KillFocus()
		{
			if (!this.Enabled)
			{
				return;
			}
			if (!m_bSelected)
			{
				base.SetState("normal");
                m_accessibleObject.SetState(System.Windows.Forms.AccessibleStates.Focusable);
				base.KillFocus();
			}
		}
		public override bool IsTipSensitive
		{
			get
			{
				return true;
			}
		}
	}
}
