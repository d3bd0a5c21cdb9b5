/*
 * Holds the static settings that MessageBoxEx reads when it builds a dialog: skin images loaded
 * from an archive in the install directory, the message text, caption, button style, button labels
 * and timeout. Callers load the images with GetBackGround and set the button texts and timeout
 * before calling MessageBoxEx.Show, which writes Text, Caption and Style itself. Every value is
 * static, so all dialogs share one set, and the images stay loaded until DestroyBackGround
 * disposes them.
 */
using System.IO;
using System.Drawing;
using ICSharpCode.SharpZipLib.Zip;
using CommonUIManaged.Utility;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Summary description for MessageBoxExParam.
	/// </summary>
	public class MessageBoxExParam
	{	
		// for background image
		private static System.Drawing.Image background = null;
		/// <summary>
		/// Reads four entries from the skin archive in turn, decompressing each into a memory
		/// stream and building an Image from it. It must run before any dialog is built, because
		/// InitializeComponent and ShowForm hand these images to the labels and the form.
		/// </summary>
		public static void GetBackGround()
		{
			string path = SettingArgu.BuildSetting_InstallDir + @"\skin\SOLDANEX.skn";
			ZipFile zipFile = new ZipFile(path);
			ZipEntry zipEntry = zipFile.GetEntry("MsgBoxBG.bmp");
			MemoryStream memStream = zipFile.GetDecompressedFile(zipEntry);
			background = Image.FromStream(memStream);

			zipEntry = zipFile.GetEntry("MsgBtnUp.png");
			memStream = zipFile.GetDecompressedFile(zipEntry);
			BtnNormal = Image.FromStream(memStream);

			zipEntry = zipFile.GetEntry("MsgBtnDown.png");
			memStream = zipFile.GetDecompressedFile(zipEntry);
            BtnDown = Image.FromStream(memStream);

            zipEntry = zipFile.GetEntry("MsgBtnFocus.png");
			memStream = zipFile.GetDecompressedFile(zipEntry);
			BtnFocus = Image.FromStream(memStream);

			zipEntry = null;
			zipFile.Close();
		}

		/// <summary>
		/// The texts are stored unchanged; ShowForm adds the leading spaces when it fills the
		/// labels.
		/// </summary>
		public static void SetBtnTexts(string okbtn, string yesbtn, string nobtn, string cancelbtn)
		{
			OKBtnText = okbtn;
			YesBtnText = yesbtn;
			NoBtnText = nobtn;
			CancelBtnText = cancelbtn;
		}

		public static Image BackGround
		{
			get{ return background; }
			set{ background = value; }
		}

		/// <summary>
		/// Disposes and clears all four images. It calls Dispose without a null check, so
		/// GetBackGround must have run first.
		/// </summary>
		public static void DestroyBackGround()
		{
			background.Dispose();
			background = null;
			BtnNormal.Dispose();
			BtnNormal = null;
			BtnDown.Dispose();
			BtnDown = null;
			BtnFocus.Dispose();
			BtnFocus = null;
		}

		/// <summary>
		/// Normal, focus and pressed look of each button label; the labels receive them as their
		/// leave, enter/hover/up and down images.
		/// </summary>
		public static Image BtnNormal = null;
		public static Image BtnFocus = null;
		public static Image BtnDown = null;
	

		// for text
		private static string text = null;
		private static string caption = null;
		public static MessageBox.SOLDANEXMessageBoxButtons style = MessageBox.SOLDANEXMessageBoxButtons.OK;


		public static string Text
		{
			get{ return text; }
			set{ text = value; }
		}

		public static string Caption
		{
			get{ return caption; }
			set{ caption = value; }
		}

		public static MessageBox.SOLDANEXMessageBoxButtons Style
		{
			get{ return style; }
			set{ style = value; }
		}

		public static string OKBtnText = "";
		public static string YesBtnText = "";
		public static string NoBtnText = "";
		public static string CancelBtnText = "";
		/// <summary>
		/// Timeout in seconds for the next Show; 0 means no timer is started.
		/// </summary>
		public static long m_timeout = 0; 
	}
}
