/*
 * Base for wizard sessions that copy files to DestinationDirectory. Subclasses implement Start,
 * Cancel and GetCopiedFiles. Progress, messages, errors and completion are reported through the
 * delegate fields, which callers assign directly. The string ID lists and pane XML strings hold
 * the text and layouts shown while copying and when it finishes.
 */
using System.Collections.Specialized;
using System.Windows.Forms;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// 	Summary description for CopySession.
	/// </summary>
	
	public abstract class CopySession : WizardSession
	{
		public delegate void CopyMessageHandler(string message);
		public delegate void CopyProgressHandler(double progress);
		public delegate void CopyCompleteHandler(bool successful);
		public delegate void CopyErrorHandler(string text);
        public CopyMessageHandler OnCopyMessage;
        public CopyProgressHandler OnCopyProgress;
        public CopyCompleteHandler OnCopyComplete;
        public CopyErrorHandler OnCopyError;
        public string DestinationDirectory;
        public StringCollection InstructionStringIDList = new StringCollection();
        public StringCollection SubTitleStringIDList = new StringCollection();

        public string CopyingAssetPaneXML;
        public string CopyAssetFinishedPaneXML;

		public abstract void Start();
		public abstract void Cancel();
        public abstract StringCollection GetCopiedFiles();
	}
}
