// Stands in for the maker's Pictures, Music and Movies plug-ins (MyPictures.MyPicturesPlugIn, MyMusic.MyMusicPlugin,
// MyVideos.MyVideosPlugin), which SOLDANEXView's Launch calls load: each shows the framework's own thumbnail browser
// (SOLDANEXThumbPane with a SOLDANEXThumbList) over the home folder of its kind, from its skin MediaPlugins.skn.
using System;
using System.IO;
using System.Xml;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using VelmeNix.Controls;
using VelmeNix.Panes;
using VelmeNix.Plugin;

namespace MediaPlugins
{
	/// <summary>A plug-in whose pane is one file of the skin beside its assembly.</summary>
	public class MediaPlugin : SOLDANEXPlugInDll
	{
		private string m_paneXML;

		protected MediaPlugin(string paneXML)
		{
			m_paneXML = paneXML;
		}

		public override string GetSkinFile()
		{
			return Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "MediaPlugins.skn");
		}

		public override string GetPaneXML(string szCommand)
		{
			return m_paneXML;
		}
	}

	/// <summary>
	/// The thumbnail browser of one kind, named by its category attribute (PICTURES, MUSIC or MOVIES): it lists
	/// the files of that kind under the home folder that the settings keep for it.
	/// </summary>
	public class MediaThumbPane : SOLDANEXThumbPane
	{
		private Category.CategoryID m_category;

		public MediaThumbPane(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly)
		{
			m_category = (Category.CategoryID)Enum.Parse(typeof(Category.CategoryID), node.Attributes["category"].Value);
		}

		public override void Loaded()
		{
			m_list = this["thumb.list"] as SOLDANEXThumbList;
			switch (m_category)
			{
				case Category.CategoryID.PICTURES:
					m_list.Type = FILE_TYPE_SUPPORTED.IMAGE;
					HomeDirectory = SettingArgu.PictureSetting_General_HomeDirectory;
					RegistryPath = SettingArgu.s_Reg_PIC_GenBasePath;
					break;
				case Category.CategoryID.MUSIC:
					m_list.Type = FILE_TYPE_SUPPORTED.MUSIC;
					HomeDirectory = SettingArgu.MusicSetting_General_HomeDirectory;
					RegistryPath = SettingArgu.s_Reg_MUS_GenBasePath;
					break;
				default:
					m_list.Type = FILE_TYPE_SUPPORTED.VIDEO;
					HomeDirectory = SettingArgu.MovieSetting_General_HomeDirectory;
					RegistryPath = SettingArgu.s_Reg_VID_GenBasePath;
					break;
			}
			base.Loaded();
			SetCategoryID(m_category);
		}
	}
}

namespace MyPictures
{
	public class MyPicturesPlugIn : MediaPlugins.MediaPlugin
	{
		public MyPicturesPlugIn() : base("Pictures.xml")
		{
		}
	}
}

namespace MyVideos
{
	public class MyVideosPlugin : MediaPlugins.MediaPlugin
	{
		public MyVideosPlugin() : base("Movies.xml")
		{
		}
	}
}

namespace MyMusic
{
	public class MyMusicPlugin : MediaPlugins.MediaPlugin
	{
		public MyMusicPlugin() : base("Music.xml")
		{
		}

		/// <summary>"Play &lt;path&gt;" (the autorun of a music disc) plays that path through the program's audio player.</summary>
		public override void Load(string szCommand)
		{
			if (szCommand == null || !szCommand.StartsWith("Play "))
				return;
			if (D3DApp.Player == null)
				D3DApp.Player = new AudioPlayer();
			D3DApp.Player.PlayURL(szCommand.Substring("Play ".Length).Trim());
		}
	}
}
