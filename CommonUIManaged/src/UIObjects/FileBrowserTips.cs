/*
 * Builds the tooltip title and text for a file browser thumbnail button, choosing by the button's
 * Type. File buttons show the shell's type name and a size in KB, directory buttons show a folder
 * or drive label, and any other type gets the up-level strings. The labels come from the resource
 * manager for the given assembly.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using CommonUIManaged.Engine;

namespace CommonUIManaged.UIObjects
{
	public class FileBrowserTips : ITipsGenerator
	{
		/// <summary>
		/// Asks the shell for the file's type name through SHGetFileInfo with SHGFI_TYPENAME; a
		/// zero return means failure, and the "string.Unknown" text from assembly 0 is used
		/// instead.
		/// </summary>
		private string GetFileType(string path) 
		{ 
			IntPtr hSuccess = IntPtr.Zero; 
			SHFILEINFO shinfo = new SHFILEINFO(); 
			hSuccess = Win32.SHGetFileInfo(path, 0, ref shinfo, (uint)System.Runtime.InteropServices.Marshal.SizeOf(shinfo), Win32.SHGFI_TYPENAME); 
			if (hSuccess != IntPtr.Zero) 
			{ 
				return shinfo.szTypeName; 
			} 
			return ResourceManager.theResourceManager.GetString(0, "string.Unknown"); 
		}
    #region ITipsGenerator Members

		public void Generate(int assembly, Button button, out string title, out string contents)
		{
			// Both outputs start empty and stay empty when the button is not a ThumbButton.
			title = "";
			contents = "";

			ThumbButton btn = button as ThumbButton;
			if (btn != null)
			{
				switch(btn.Type)
				{
					case "file":
						// The division is done on integers before the conversion to double, so
						// 1536 bytes gives 1.
						double kb = btn.FileInfo.Length/1024;
						title = btn.FileInfo.Name;
						contents = GetFileType(btn.FileInfo.FullName);
						contents = contents + ResourceManager.theResourceManager.GetString(assembly, "tips.filebrowse.file");
						contents = contents +kb.ToString();
						contents = contents + ResourceManager.theResourceManager.GetString(assembly, "tips.filebrowse.kb");
						break;
					case "direct":
						title = btn.DirectoryInfo.Name;
						// A directory with no parent is a root, so the title gets the drive suffix
						// and no contents text.
						if (btn.DirectoryInfo.Parent == null)
						{
							title = title + ResourceManager.theResourceManager.GetString(assembly, "tips.filebrowse.driver");
							contents = "";
						}
						else
							contents = ResourceManager.theResourceManager.GetString(assembly, "tips.filebrowse.folder");
						break;
					default:
						title = ResourceManager.theResourceManager.GetString(assembly, "tips.filebrowse.uplevel.title");
						// Missing resource strings come back as null here and are turned into
						// empty text.
						if(title == null)
							title = "";
						contents = ResourceManager.theResourceManager.GetString(assembly, "tips.filebrowse.uplevel.content");
						if(contents == null)
							contents = "";
						break;
				}
			}
		}

    #endregion
  }
}
