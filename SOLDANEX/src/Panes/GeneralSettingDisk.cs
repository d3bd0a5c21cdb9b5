/*
 * Disk-burning settings pane that fills combo boxes with project type, video, picture and music
 * disc types, one device entry and track-gap values. The constructor builds the resource-key
 * lists, and Loaded adds their localized text before base loading. Unlike the other setting panes
 * here, the shown code neither selects stored values nor overrides OnOK.
 */
using CommonUIManaged;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;

using CommonUIManaged.Engine;

using System.Collections.Specialized;
using System.Xml;


namespace SOLDANEX.Panes
{
	public class GeneralSettingDisk : VelmeNix.Panes.SettingItemPane
	{
		private StringCollection	ProjectTypeString;
		private StringCollection	PictureStyleString;
		private StringCollection	MusicStyleString;
		private StringCollection	VideoStyleString;

		public GeneralSettingDisk(UIObject parent, System.Xml.XmlNode	node, int	iAssembly)
			: base(parent, node, iAssembly)
		{

			InitialComboBox();

		}

		public override void Loaded()
		{			
			RegisterButton();

			base.Loaded ();
		}

		/// <summary>
		/// The order in each list sets the combo index for that choice.
		/// </summary>
		protected void InitialComboBox()
		{
			ProjectTypeString = new StringCollection();
			ProjectTypeString.Add("settings.general.diskburn.type.ntsc");
			ProjectTypeString.Add("settings.general.diskburn.type.pal");


			PictureStyleString = new StringCollection();
			PictureStyleString.Add("disktype.picture.vcd");
			PictureStyleString.Add("disktype.picture.dvd");


			MusicStyleString = new StringCollection();
			MusicStyleString.Add("disktype.music.cd");
			MusicStyleString.Add("disktype.music.mp3");
			MusicStyleString.Add("disktype.music.wma");
			MusicStyleString.Add("disktype.music.both");

			VideoStyleString = new StringCollection();
			VideoStyleString.Add("disktype.video.vcd");
			VideoStyleString.Add("disktype.video.dvd");
		}
	
		protected void RegisterButton()
		{

			ComboBox ProjectTypeCombo= m_children["setting.disk.typecombo"] as ComboBox;
			// Each combo is filled only if the pane defines it; a missing one is skipped.
			if(ProjectTypeCombo!=null)
			{
				for(int i=0;i<ProjectTypeString.Count;++i)
				{
					string s= ResourceManager.theResourceManager.GetString(Assembly, ProjectTypeString[i]);				
					ProjectTypeCombo.AddElement(s);				
				}				
			}			

			ComboBox VideoDiskTypeCombo	= m_children["setting.disk.disktype.videocombo"] as ComboBox;
			if(VideoDiskTypeCombo!=null)
			{
				for(int i=0;i<VideoStyleString.Count ;++i)
				{
					string s= ResourceManager.theResourceManager.GetString(Assembly, VideoStyleString[i]);				
					VideoDiskTypeCombo.AddElement(s);				
				}
			}

      
			ComboBox DeviceCombo= m_children["setting.disk.devicecombo"] as ComboBox;
			if (DeviceCombo != null)
			{
				// The device combo gets a single entry, added as is without a resource lookup.
				DeviceCombo.AddElement("");				
			}
			
      
			ComboBox PictureDiskTypeCombo= m_children["setting.disk.disktype.picturecombo"] as ComboBox;
			if(PictureDiskTypeCombo!=null)
			{
				for(int i=0;i<PictureStyleString.Count ;++i)
				{
					string s= ResourceManager.theResourceManager.GetString(Assembly, PictureStyleString[i]);				
					PictureDiskTypeCombo.AddElement(s);				
				}
			}

			ComboBox MusicDiskTypeCombo	= m_children["setting.disk.disktype.musiccombo"] as ComboBox;
			if(MusicDiskTypeCombo!=null)
			{
				for(int i=0;i<MusicStyleString.Count ;++i)
				{
					string s= ResourceManager.theResourceManager.GetString(Assembly, MusicStyleString[i]);				
					MusicDiskTypeCombo.AddElement(s);				
				}
			}
			ComboBox TrackGapCombo = m_children["setting.disk.trackgapcombo"] as ComboBox;
			if (TrackGapCombo != null)
			{
				// Track-gap entries are literal text, not resource keys, so they are not
				// localized; index 0 is "1" and index 3 is "2.5".
				TrackGapCombo.AddElement("1");
				TrackGapCombo.AddElement("1.5");
				TrackGapCombo.AddElement("2");
				TrackGapCombo.AddElement("2.5");
			}

		}

	}
}
