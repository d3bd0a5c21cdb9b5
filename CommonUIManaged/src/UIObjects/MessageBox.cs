/*
 * Modal message box drawn on the application's MessageBoxPane instead of a Windows dialog. All
 * settings live in static fields, so the static Show overloads and the instance constructor
 * overwrite the same state. The instance Show displays whatever was stored last. ShowInternal
 * fills and shows the pane and pumps application events until the pane reports a non-zero
 * DialogResult. It then hides the pane and restores the cursor. Button labels come from resource
 * strings and are reset before each static Show.
 */
using System.Windows.Forms;
using CommonUIManaged.Engine;
namespace CommonUIManaged.UIObjects
{
    /// <summary>
    /// Summary description for MessageBox.
    /// </summary>
    public class MessageBox
    {
        protected static string m_text;
        protected static string m_caption;
        protected static SOLDANEXMessageBoxButtons m_buttons;
        protected static DirectUITexture m_icon;
        protected static long m_timeout;
	    
        /// <summary>
        /// Bit flags combined with OR. For example, YesNo = 4 | 8 = 12, and OKYesNoCancel = 15 sets
        /// all four.
        /// </summary>
        public enum SOLDANEXMessageBoxButtons
        {
            OK= 0x00000001,
            Cancel= 0x00000002,
            OKCancel= OK | Cancel,
            Yes= 0x00000004,
            OKYes= OK | Yes,
            YesCancel= Yes | Cancel,
            OKCancelYes= OK | Cancel | Yes,
            No= 0x00000008,
            OKNo= OK | No,
            NoCancel= No | Cancel,
            OKNoCancel= OK | No | Cancel,
            YesNo= Yes | No,
            OKYesNo= OK | Yes | No,
            YesNoCancel= Yes | No | Cancel,
            OKYesNoCancel= OK | Yes | No | Cancel
        }

        /// <summary>
        /// Runs before the class is first used, so the application view and resource manager must
        /// already exist.
        /// </summary>
        static MessageBox()
        {
			D3DApp.theApp.View.MessageBoxPane.SetButtonText (SOLDANEXMessageBoxButtons.OK, ResourceManager.theResourceManager.GetString(0, "OK"));
			D3DApp.theApp.View.MessageBoxPane.SetButtonText (SOLDANEXMessageBoxButtons.Cancel, ResourceManager.theResourceManager.GetString(0, "Cancel"));
			D3DApp.theApp.View.MessageBoxPane.SetButtonText (SOLDANEXMessageBoxButtons.Yes, ResourceManager.theResourceManager.GetString(0, "Yes"));
			D3DApp.theApp.View.MessageBoxPane.SetButtonText (SOLDANEXMessageBoxButtons.No, ResourceManager.theResourceManager.GetString(0, "No"));
        }

        public static DialogResult Show(string text, string caption, SOLDANEXMessageBoxButtons buttons, long timeout)
        {
			// Removes labels set through SetButtonText for an earlier box.
			ResetButtonText();
            m_text = text;
            m_buttons = buttons;
            m_icon = null;
            m_timeout = timeout;

            // Only null falls back to the application name; an empty caption is kept.
            if (null != caption)
                m_caption = caption;
            else
                m_caption = D3DApp.theApp.Name;

            return ShowInternal();
        }

        public static DialogResult Show(string text, string caption, SOLDANEXMessageBoxButtons buttons, DirectUITexture icon, long timeout)
        {
			ResetButtonText();
			m_text = text;
            m_buttons = buttons;
            m_icon = icon;
            m_timeout = timeout;


            if (null != caption)
                m_caption = caption;
            else
                m_caption = D3DApp.theApp.Name;

            return ShowInternal();
        }



		/// <summary>
		/// Blocks the caller. The loop polls the pane's Result after each GoEvents, so it returns
		/// only once the pane sets a result. A timeout of 0 sets no timer on the pane.
		/// </summary>
		protected static DialogResult ShowInternal()
        {
            // 0 is DialogResult.None, the loop's "no answer yet" value.
            DialogResult result = 0;
            System.Windows.Forms.Cursor OldCursor = D3DApp.theApp.Cursor;

        

            D3DApp.theApp.Cursor = Cursors.Default;
            D3DApp.theApp.View.MessageBoxPane.Title = m_caption;
			D3DApp.theApp.View.MessageBoxPane.Body = m_text;
			D3DApp.theApp.View.MessageBoxPane.SetAvailableButtons(m_buttons);
			D3DApp.theApp.View.MessageBoxPane.SetIcon(m_icon);

			if(m_timeout != 0)
				D3DApp.theApp.View.MessageBoxPane.SetTimer(m_timeout);
            
           


            D3DApp.theApp.View.ShowMessageBoxPane = true;
            // Layout is recomputed after the pane is shown and again after it is hidden.
            D3DApp.theApp.View.ResizeRelative(ResourceManager.theResourceManager.ResizeEngine);


            while (result == 0)
            {
                D3DApp.GoEvents();
                result = D3DApp.theApp.View.MessageBoxPane.Result;
            }

            D3DApp.theApp.View.ShowMessageBoxPane = false;
            D3DApp.theApp.View.ResizeRelative(ResourceManager.theResourceManager.ResizeEngine);

			D3DApp.theApp.Cursor = OldCursor;
            return result;
       }

       /// <summary>
       /// Reset see application wide messagebox button texts back to Yes, No , OK and Cancel
       /// </summary>
       private static void ResetButtonText()
       {
            D3DApp.theApp.View.MessageBoxPane.SetButtonText(SOLDANEXMessageBoxButtons.OK, ResourceManager.theResourceManager.GetString(0, "OK"));
            D3DApp.theApp.View.MessageBoxPane.SetButtonText(SOLDANEXMessageBoxButtons.Cancel, ResourceManager.theResourceManager.GetString(0, "Cancel"));
            D3DApp.theApp.View.MessageBoxPane.SetButtonText(SOLDANEXMessageBoxButtons.Yes, ResourceManager.theResourceManager.GetString(0, "Yes"));
            D3DApp.theApp.View.MessageBoxPane.SetButtonText(SOLDANEXMessageBoxButtons.No, ResourceManager.theResourceManager.GetString(0, "No"));             
       }

       /// <summary>
       /// Stores the settings in the shared static fields. The caption is kept as given with no
       /// null fallback, and button labels are not reset.
       /// </summary>
       public MessageBox(string text, string caption, SOLDANEXMessageBoxButtons buttons, DirectUITexture icon, long timeout)
       {
            m_text = text;
            m_caption = caption;
            m_buttons = buttons;
            m_icon = icon;
            m_timeout = timeout;
       }

        public DialogResult Show()
        {
            return ShowInternal();
        }

        /// <summary>
        /// Changes a label on the shared pane. A static Show resets it, but the instance Show keeps
        /// it.
        /// </summary>
        public void SetButtonText(SOLDANEXMessageBoxButtons buttonID, string strText)
        {
            D3DApp.theApp.View.MessageBoxPane.SetButtonText(buttonID, strText);
        }

    }
}
