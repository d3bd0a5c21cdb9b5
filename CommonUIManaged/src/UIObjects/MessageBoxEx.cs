//
// IAMessage box use InternetAPP Framework
//

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Summary description for MessageBoxEx.
	/// </summary>
	public class MessageBoxEx : System.Windows.Forms.Form
	{
		/// <summary>
		/// The single dialog instance, shared by every static member. ShowForm creates it on the
		/// dialog thread, TimerProc and the button and key handlers read it, and CloseForm disposes
		/// it and sets it back to null, so only one dialog can be tracked at a time.
		/// </summary>
		private static MessageBoxEx ms_frm = null;
		/// <summary>
		/// STA thread started by Show; it runs ShowForm and stays blocked in ShowDialog until the
		/// dialog closes.
		/// </summary>
		private static Thread ms_oThread = null;     
		/// <summary>
		/// Taken only by CloseForm, around the check, abort and reset of ms_oThread.
		/// </summary>
		private static System.Threading.Mutex m_Mutex = new System.Threading.Mutex();
		/// <summary>
		/// One-shot timeout timer; Show or TimerProc disposes it and sets it to null.
		/// </summary>
		private static System.Threading.Timer m_timer;

		private System.Windows.Forms.Label Caption;
		private System.Windows.Forms.Label text;

		/// <summary>
		/// Result of the Dialogbox
		/// </summary>
		public static DialogResult Result = DialogResult.None;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private EventLabel OKBtn;
		private EventLabel YesBtn;
		private EventLabel NoBtn;
		private EventLabel Cancel ;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent reads MessageBoxExParam for images and Style, so those values must
		/// be set before a form is built; Show writes Style before it starts the thread that builds
		/// the form.
		/// </summary>
		public MessageBoxEx()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			this.KeyDown += new KeyEventHandler(MessageBoxEx_KeyDown);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Caption = new System.Windows.Forms.Label();
			this.text = new System.Windows.Forms.Label();
			OKBtn = new EventLabel();
			YesBtn = new EventLabel();
			NoBtn = new EventLabel();
			Cancel = new EventLabel();

			this.SuspendLayout();
			// 
			// Caption
			// 
			this.Caption.BackColor = System.Drawing.Color.Transparent;
			this.Caption.Font = new System.Drawing.Font("Arial", 18F, FontStyle.Bold,
				GraphicsUnit.Point, ((System.Byte)(0)));
			this.Caption.ForeColor = System.Drawing.Color.White;
			this.Caption.Location = new System.Drawing.Point(20, 10);
			this.Caption.Name = "Caption";
			this.Caption.Size = new System.Drawing.Size(500, 45);
			this.Caption.TabIndex = 0;
            this.Caption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// 
			// text
			// 
			this.text.BackColor = System.Drawing.Color.Transparent;
			this.text.Font = new System.Drawing.Font("Arial", 18F, FontStyle.Bold,
				GraphicsUnit.Point, ((System.Byte)(0)));
			this.text.ForeColor = System.Drawing.Color.White;
			this.text.Location = new System.Drawing.Point(30, 60);
			this.text.Name = "text";
			this.text.Size = new System.Drawing.Size(452, 300);
			this.text.TabIndex = 1;
            this.text.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// 
			// OKBtn
			// 
			this.OKBtn.BackColor = System.Drawing.Color.Transparent;
			this.OKBtn.Font = new System.Drawing.Font("Arial", 14.25F, FontStyle.Bold,
				GraphicsUnit.Point, ((System.Byte)(0)));
			this.OKBtn.ForeColor = System.Drawing.Color.White;
			this.OKBtn.Location = new System.Drawing.Point(30, 315);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(412, 40);
			this.OKBtn.TabIndex = 2;
			OKBtn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.OKBtn.EnterImage = MessageBoxExParam.BtnFocus;
			this.OKBtn.LeaveImage = MessageBoxExParam.BtnNormal;
			this.OKBtn.HoverImage = MessageBoxExParam.BtnFocus;
            this.OKBtn.UpImage = MessageBoxExParam.BtnFocus;
            this.OKBtn.DownImage = MessageBoxExParam.BtnDown;
			this.OKBtn.DialogResultValue = DialogResult.OK;
            this.OKBtn.DefaultEventLabelAppearance();
			this.OKBtn.OnLableSelectedByMouse+=new EventLabel.SelectLabelEvent(OKBtn_OnLableSelectedByMouse);
			// 
			// YesBtn
			// 
			this.YesBtn.BackColor = System.Drawing.Color.Transparent;
			this.YesBtn.Font = new System.Drawing.Font("Arial", 14.25F, FontStyle.Bold,
				GraphicsUnit.Point, ((System.Byte)(0)));
			this.YesBtn.ForeColor = System.Drawing.Color.White;
			this.YesBtn.Location = new System.Drawing.Point(30, 360);
			this.YesBtn.Name = "YesBtn";
			this.YesBtn.Size = new System.Drawing.Size(412, 40);
			this.YesBtn.TabIndex = 3;
			YesBtn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.YesBtn.EnterImage = MessageBoxExParam.BtnFocus;
			this.YesBtn.LeaveImage = MessageBoxExParam.BtnNormal;
			this.YesBtn.HoverImage = MessageBoxExParam.BtnFocus;
            this.YesBtn.UpImage = MessageBoxExParam.BtnFocus;
            this.YesBtn.DownImage = MessageBoxExParam.BtnDown;
			this.YesBtn.DialogResultValue = DialogResult.Yes;
            this.YesBtn.DefaultEventLabelAppearance();
			this.YesBtn.OnLableSelectedByMouse+=new EventLabel.SelectLabelEvent(OKBtn_OnLableSelectedByMouse);

			// 
			// NoBtn
			// 
			this.NoBtn.BackColor = System.Drawing.Color.Transparent;
			this.NoBtn.Font = new System.Drawing.Font("Arial", 14.25F, FontStyle.Bold,
				GraphicsUnit.Point, ((System.Byte)(0)));
			this.NoBtn.ForeColor = System.Drawing.Color.White;
			this.NoBtn.Location = new System.Drawing.Point(30, 405);
			this.NoBtn.Name = "NoBtn";
			this.NoBtn.Size = new System.Drawing.Size(412, 40);
			this.NoBtn.TabIndex = 4;
			NoBtn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.NoBtn.EnterImage = MessageBoxExParam.BtnFocus;
			this.NoBtn.LeaveImage = MessageBoxExParam.BtnNormal;
			this.NoBtn.HoverImage = MessageBoxExParam.BtnFocus;
            this.NoBtn.UpImage = MessageBoxExParam.BtnFocus;
            this.NoBtn.DownImage = MessageBoxExParam.BtnDown;
			this.NoBtn.DialogResultValue = DialogResult.No;
            this.NoBtn.DefaultEventLabelAppearance();
			this.NoBtn.OnLableSelectedByMouse+=new EventLabel.SelectLabelEvent(OKBtn_OnLableSelectedByMouse);
			// 
			// Cancel
			// 
			this.Cancel.BackColor = System.Drawing.Color.Transparent;
			this.Cancel.Font = new System.Drawing.Font("Arial", 14.25F, FontStyle.Bold,
				GraphicsUnit.Point, ((System.Byte)(0)));
			this.Cancel.ForeColor = System.Drawing.Color.White;
			this.Cancel.Location = new System.Drawing.Point(30, 450);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(412, 40);
			this.Cancel.TabIndex = 5;
			Cancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.Cancel.EnterImage = MessageBoxExParam.BtnFocus;
			this.Cancel.LeaveImage = MessageBoxExParam.BtnNormal;
            this.Cancel.HoverImage = MessageBoxExParam.BtnFocus;
            this.Cancel.UpImage = MessageBoxExParam.BtnFocus;
            this.Cancel.DownImage = MessageBoxExParam.BtnDown;
			this.Cancel.DialogResultValue = DialogResult.Cancel;
            this.Cancel.DefaultEventLabelAppearance();
			this.Cancel.OnLableSelectedByMouse+=new EventLabel.SelectLabelEvent(OKBtn_OnLableSelectedByMouse);

			// 
			// MessageBoxEx
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(512, 512);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.NoBtn);
			this.Controls.Add(this.YesBtn);
			this.Controls.Add(this.OKBtn);
			this.Controls.Add(this.text);
			this.Controls.Add(this.Caption);
			
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "MessageBoxEx";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MessageBoxEx";
			SetAvailableButtons(MessageBoxExParam.Style);
			// create the round corner
			System.Drawing.Drawing2D.GraphicsPath oGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
			oGraphicsPath.AddPie(0, 0, 40, 40, 180, 90);
			oGraphicsPath.AddRectangle(new Rectangle (20, 0, 472, 20));
			oGraphicsPath.AddPie(472, 0, 40, 40, 270, 90);
			oGraphicsPath.AddRectangle(new Rectangle (0, 20 , 512, 472));
			oGraphicsPath.AddPie(0, 472, 40, 40, 90, 90);
			oGraphicsPath.AddRectangle(new Rectangle (20, 492, 472, 20));
			oGraphicsPath.AddPie(472, 472, 40, 40, 0, 90);
			this.Region = new System.Drawing.Region(oGraphicsPath);
			oGraphicsPath.Dispose();
			
			this.ResumeLayout(false);
			
		}
		#endregion

		/// <summary>
		/// Runs on ms_oThread and copies the current MessageBoxExParam values onto a new form. OK
		/// and Yes texts get three leading spaces, No and Cancel get two.
		/// </summary>
		private static void ShowForm()
		{
			ms_frm = new MessageBoxEx();
			ms_frm.BackgroundImage = MessageBoxExParam.BackGround;
			ms_frm.Caption.Text = MessageBoxExParam.Caption;
			ms_frm.text.Text = MessageBoxExParam.Text;
			ms_frm.YesBtn.Image = MessageBoxExParam.BtnNormal;
			ms_frm.NoBtn.Image = MessageBoxExParam.BtnNormal;
			ms_frm.OKBtn.Image = MessageBoxExParam.BtnNormal;
			ms_frm.Cancel.Image = MessageBoxExParam.BtnNormal;
			ms_frm.OKBtn.Text = "   " + MessageBoxExParam.OKBtnText;
            ms_frm.YesBtn.Text = "   " + MessageBoxExParam.YesBtnText;
            ms_frm.NoBtn.Text = "  " + MessageBoxExParam.NoBtnText;
            ms_frm.Cancel.Text = "  " + MessageBoxExParam.CancelBtnText;
			
			Thread.Sleep(100);			
			// ShowDialog blocks this thread until a handler sets a DialogResult other than None or
			// CloseForm closes the form; the form is owned by D3DApp.theApp.
			ms_frm.ShowDialog(CommonUIManaged.D3DApp.theApp);
		}
		
		/// <summary>
		/// Returns at once without waiting for an answer. Callers read the static Result
		/// afterwards, and Result keeps its last value until a label, a key or the timer sets it.
		/// </summary>
		public static void Show(String text, String caption, MessageBox.SOLDANEXMessageBoxButtons style)
		{
			MessageBoxExParam.Text = text;
			MessageBoxExParam.Caption = caption;
			MessageBoxExParam.Style = style;
			// A timer of an earlier Show is dropped, so that it cannot fire into this dialog.
			if(m_timer != null)
			{
				m_timer.Dispose();
			}
			m_timer = null;
			// For example, an m_timeout of 5 gives a due time of 5000 ms; the period of -1 means
			// the timer never repeats.
			if(MessageBoxExParam.m_timeout != 0)
			{
                System.Threading.AutoResetEvent b = new System.Threading.AutoResetEvent(false);

				System.Threading.TimerCallback tcb = new System.Threading.TimerCallback(TimerProc);
				// fire once after the timeout (in seconds)
				m_timer = 
					new System.Threading.Timer(tcb, b, MessageBoxExParam.m_timeout*1000, -1);
			}

			// Apartment state must be set before Start. A non-background thread keeps the process
			// running while the dialog is open.
			ms_oThread = new Thread(new ThreadStart(ShowForm)); // setup callback function
			ms_oThread.ApartmentState = ApartmentState.STA;
			ms_oThread.IsBackground = false;
			ms_oThread.Start(); 
		}

		/// <summary>
		/// Runs on a thread-pool thread. It sets Result to Abort, unless the dialog is closed or
		/// already answered, and releases the timer. It does not touch the form.
		/// </summary>
		private static void TimerProc(object stateInfo) 
		{
			// DialogResult None means no label has been chosen yet. If the timer fires before
			// ShowForm has created ms_frm, or after CloseForm cleared it, Result is left as it
			// was.
			if(ms_frm != null && ms_frm.DialogResult == DialogResult.None)
			{
				Result = DialogResult.Abort;
			}
			if(MessageBoxEx.m_timer != null)
			{
				MessageBoxEx.m_timer.Dispose();
			}
			MessageBoxEx.m_timer = null;
		}

		/// <summary>
		/// ms_frm must be non-null here, or Close throws. The form is closed and disposed before
		/// the thread is checked, and the thread is aborted only if it is still running. While
		/// ms_oThread shows the dialog, the form is closed on that thread, which owns it.
		/// </summary>
		public static void CloseForm()
		{
			if(ms_frm.IsHandleCreated && ms_oThread.IsAlive)
			{
				// Invoke runs Close on the dialog thread and waits for it to finish.
				ms_frm.Invoke(new MethodInvoker(ms_frm.Close));
			}
			else
			{
				ms_frm.Close();
			}
            
			Thread.Sleep(100);
			ms_frm.Dispose();
			ms_frm = null;
			// If two callers run CloseForm at once, the mutex makes them take turns on the thread
			// check, so only one of them sees the thread alive and aborts it.
			m_Mutex.WaitOne();
			if(ms_oThread != null && ms_oThread.IsAlive == true)
			{
				ms_oThread.Abort();
				
			}
			ms_oThread = null;
			m_Mutex.ReleaseMutex();

		}

		/// <summary>
		/// Shared by all four labels. The sender's DialogResultValue, set in InitializeComponent,
		/// goes both to the form, which ends ShowDialog, and to the static Result that callers
		/// read; clicking NoBtn, for example, gives DialogResult.No in both.
		/// </summary>
		private static void OKBtn_OnLableSelectedByMouse(object sender, EventArgs e)
		{
			EventLabel label = sender as EventLabel;
			ms_frm.DialogResult = label.DialogResultValue;
			Result = label.DialogResultValue;
		}

		/// <summary>
		/// Same as CloseForm, with the same rule that a dialog must exist.
		/// </summary>
		public static void EndDialog()
		{
			CloseForm();
		}

		/// <summary>
		/// Does nothing when no dialog is open.
		/// </summary>
		public static void BringDialogForeGround()
		{
			if(ms_frm != null)
			{
				ms_frm.Activate();
			}
		}

		/// <summary>
		/// Up calls SwitchToNextLabel(true) and Down calls it with false, on OKBtn. Enter or Select
		/// presses the focused label and copies its value just as a mouse selection does; when no
		/// label has focus the key is ignored.
		/// </summary>
		private void MessageBoxEx_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode.Equals(Keys.Up))
			{
				OKBtn.SwitchToNextLabel(true);
			}
			else if (e.KeyCode.Equals(Keys.Down))
			{
				OKBtn.SwitchToNextLabel(false);	
			}
			else if (e.KeyCode.Equals(Keys.Enter) || e.KeyCode.Equals(Keys.Select))
			{
				EventLabel currentlabel = OKBtn.GetFocusedLabel();
				if(currentlabel != null)
				{
					currentlabel.PressLabel();
					ms_frm.DialogResult = currentlabel.DialogResultValue;
					Result = currentlabel.DialogResultValue;
				}			
			}			
		}

		/// <summary>
		/// Each of these MouseEnter, MouseLeave and MouseDown handlers swaps one label's image
		/// among focus, normal and pressed, and each MouseDown also sets Result to that label's
		/// answer.
		/// </summary>
		private void OKBtn_MouseEnter(object sender, System.EventArgs e)
		{
			OKBtn.Image = MessageBoxExParam.BtnFocus;
		}

		private void OKBtn_MouseLeave(object sender, System.EventArgs e)
		{
            OKBtn.Image = MessageBoxExParam.BtnNormal;
		}

		private void OKBtn_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            OKBtn.Image = MessageBoxExParam.BtnDown;
			Result = DialogResult.OK;
		}

		private void YesBtn_MouseEnter(object sender, System.EventArgs e)
		{
			YesBtn.Image = MessageBoxExParam.BtnFocus;
		}

		private void YesBtn_MouseLeave(object sender, System.EventArgs e)
		{
			YesBtn.Image = MessageBoxExParam.BtnNormal;
		}

		private void YesBtn_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            YesBtn.Image = MessageBoxExParam.BtnDown;
			Result = DialogResult.Yes;
		}

		private void NoBtn_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            NoBtn.Image = MessageBoxExParam.BtnDown;
			Result = DialogResult.No;
		}

		private void NoBtn_MouseEnter(object sender, System.EventArgs e)
		{
			NoBtn.Image = MessageBoxExParam.BtnFocus;
		}

		private void NoBtn_MouseLeave(object sender, System.EventArgs e)
		{
			 NoBtn.Image = MessageBoxExParam.BtnNormal;
		}

		private void Cancel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            Cancel.Image = MessageBoxExParam.BtnDown;
			Result = DialogResult.Cancel;
		}

		private void Cancel_MouseLeave(object sender, System.EventArgs e)
		{
			 Cancel.Image = MessageBoxExParam.BtnNormal;
		}

		private void Cancel_MouseEnter(object sender, System.EventArgs e)
		{
			 Cancel.Image = MessageBoxExParam.BtnFocus;
		}

		/// <summary>
		/// Called from InitializeComponent with the designed tops OK 315, Yes 360, No 405 and
		/// Cancel 450 in place. It hides the labels the style leaves out and moves the rest onto
		/// those rows, so the chosen labels sit in a fixed order whatever the style.
		/// </summary>
		private void SetAvailableButtons(MessageBox.SOLDANEXMessageBoxButtons lButtons)
		{
			//button y metrix
			int yok = OKBtn.Top;
			int yyes = YesBtn.Top;
			int yno = NoBtn.Top;
			int ycancel = Cancel.Top;

			//here is calculation for all button combination
			switch(lButtons)
			{
				// A single label is centred between the OK and Cancel rows: (315 + 450) / 2 = 382.
				case MessageBox.SOLDANEXMessageBoxButtons.OK:
				{
                    
					if(OKBtn != null)
						OKBtn.Visible = true;

					if(Cancel != null)
						Cancel.Visible = false;	

					if(YesBtn != null)
						YesBtn.Visible = false;

					if(NoBtn != null)
						NoBtn.Visible = false;

					if(OKBtn != null)
						OKBtn.Top = (yok + ycancel)/2;

				}
					break;
				
				case MessageBox.SOLDANEXMessageBoxButtons.Cancel:
				{
					if(OKBtn != null)
						OKBtn.Visible = false;

					if(Cancel != null)
						Cancel.Visible = true;	

					if(YesBtn != null)
						YesBtn.Visible = false;

					if(NoBtn != null)
						NoBtn.Visible = false;

					if(Cancel != null)
						Cancel.Top = (yok + ycancel)/2;

				}
					break;
				
				// Two labels use the Yes and No rows, 360 and 405: here OK goes to 360 and Cancel
				// to 405.
				case MessageBox.SOLDANEXMessageBoxButtons.OKCancel:
				{
					if(OKBtn != null)
						OKBtn.Visible = true;

					if(Cancel != null)
						Cancel.Visible = true;	

					if(YesBtn != null)
						YesBtn.Visible = false;

					if(NoBtn != null)
						NoBtn.Visible = false;

					if(OKBtn != null)
						OKBtn.Top = yyes;

					if(Cancel != null)
						Cancel.Top = yno;

				}
					break;
				
				case MessageBox.SOLDANEXMessageBoxButtons.Yes:
				{
					if(OKBtn != null)
						OKBtn.Visible = false;

					if(Cancel != null)
						Cancel.Visible = false;	

					if(YesBtn != null)
						YesBtn.Visible = true;

					if(NoBtn != null)
						NoBtn.Visible = false;

					if(YesBtn != null)
						YesBtn.Top = (yok + ycancel)/2;

				}
					break;				
					
				case MessageBox.SOLDANEXMessageBoxButtons.OKYes:
				{
					if(OKBtn != null)
						OKBtn.Visible = true;

					if(Cancel != null)
						Cancel.Visible = false;	

					if(YesBtn != null)
						YesBtn.Visible = true;

					if(NoBtn != null)
						NoBtn.Visible = false;

					if(OKBtn != null)
						OKBtn.Top = yyes;

					if(YesBtn != null)
						YesBtn.Top = yno;

				}
					break;	

				case MessageBox.SOLDANEXMessageBoxButtons.YesCancel:
				{
					if(OKBtn != null)
						OKBtn.Visible = false;

					if(Cancel != null)
						Cancel.Visible = true;	

					if(YesBtn != null)
						YesBtn.Visible = true;

					if(NoBtn != null)
						NoBtn.Visible = false;

					if(YesBtn != null)
						YesBtn.Top = yyes;

					if(Cancel != null)
						Cancel.Top = yno;
				}
					break;

				// Three labels fill rows 360, 405 and 450: OK, then Yes, then Cancel.
				case MessageBox.SOLDANEXMessageBoxButtons.OKCancelYes:
				{
					if(OKBtn != null)
						OKBtn.Visible = true;

					if(Cancel != null)
						Cancel.Visible = true;	

					if(YesBtn != null)
						YesBtn.Visible = true;

					if(NoBtn != null)
						NoBtn.Visible = false;

					if(OKBtn != null)
						OKBtn.Top = yyes;

					if(Cancel != null)
						Cancel.Top = ycancel;

					if(YesBtn != null)
						YesBtn.Top = yno;

				}
					break;						

				case MessageBox.SOLDANEXMessageBoxButtons.No:
				{
					if(OKBtn != null)
						OKBtn.Visible = false;

					if(Cancel != null)
						Cancel.Visible = false;	

					if(YesBtn != null)
						YesBtn.Visible = false;

					if(NoBtn != null)
						NoBtn.Visible = true;

					if(NoBtn != null)
						NoBtn.Top = (yok + ycancel)/2;

				}
					break;
				
				case MessageBox.SOLDANEXMessageBoxButtons.OKNo:
				{
					if(OKBtn != null)
						OKBtn.Visible = true;

					if(Cancel != null)
						Cancel.Visible = false;	

					if(YesBtn != null)
						YesBtn.Visible = false;

					if(NoBtn != null)
						NoBtn.Visible = true;

					if(OKBtn != null)
						OKBtn.Top = yyes;

					if(NoBtn != null)
						NoBtn.Top = yno;

				}
					break;				

				case MessageBox.SOLDANEXMessageBoxButtons.NoCancel:
				{
					if(OKBtn != null)
						OKBtn.Visible = false;

					if(Cancel != null)
						Cancel.Visible = true;	

					if(YesBtn != null)
						YesBtn.Visible = false;

					if(NoBtn != null)
						NoBtn.Visible = true;

					if(NoBtn != null)
						NoBtn.Top = yyes;

					if(Cancel != null)
						Cancel.Top = yno;
				}
					break;

				case MessageBox.SOLDANEXMessageBoxButtons.OKNoCancel:
				{
					if(OKBtn != null)
						OKBtn.Visible = true;

					if(Cancel != null)
						Cancel.Visible = true;	

					if(YesBtn != null)
						YesBtn.Visible = false;

					if(NoBtn != null)
						NoBtn.Visible = true;

					if(OKBtn != null)
						OKBtn.Top = yyes;

					if(NoBtn != null)
						NoBtn.Top = yno;

					if(Cancel != null)
						Cancel.Top = ycancel;
				}
					break;						
					

				case MessageBox.SOLDANEXMessageBoxButtons.YesNo:
				{
					if(OKBtn != null)
						OKBtn.Visible = false;

					if(Cancel != null)
						Cancel.Visible = false;	

					if(YesBtn != null)
						YesBtn.Visible = true;

					if(NoBtn != null)
						NoBtn.Visible = true;

					if(YesBtn != null)
						YesBtn.Top = yyes;

					if(NoBtn != null)
						NoBtn.Top = yno;

				}
					break;				

				case MessageBox.SOLDANEXMessageBoxButtons.OKYesNo:
				{
					if(OKBtn != null)
						OKBtn.Visible = true;

					if(Cancel != null)
						Cancel.Visible = false;	

					if(YesBtn != null)
						YesBtn.Visible = true;

					if(NoBtn != null)
						NoBtn.Visible = true;

					if(OKBtn != null)
						OKBtn.Top = yyes;

					if(YesBtn != null)
						YesBtn.Top = yno;

					if(NoBtn != null)
						NoBtn.Top = ycancel;

				}
					break;		

				case MessageBox.SOLDANEXMessageBoxButtons.YesNoCancel:
				{
					if(OKBtn != null)
						OKBtn.Visible = false;

					if(Cancel != null)
						Cancel.Visible = true;	

					if(YesBtn != null)
						YesBtn.Visible = true;

					if(NoBtn != null)
						NoBtn.Visible = true;

					if(YesBtn != null)
						YesBtn.Top = yyes;

					if(NoBtn != null)
						NoBtn.Top = yno;

					if(Cancel != null)
						Cancel.Top = ycancel;
				}
					break;						

				// All four labels are shown at their designed rows, so none is moved.
				case MessageBox.SOLDANEXMessageBoxButtons.OKYesNoCancel:
				{
					if(OKBtn != null)
						OKBtn.Visible = true;

					if(Cancel != null)
						Cancel.Visible = true;	

					if(YesBtn != null)
						YesBtn.Visible = true;

					if(NoBtn != null)
						NoBtn.Visible = true;
				}
					break;			
					
				// Any other style leaves every label visible at its designed row.
				default:
					break;
			}					
		}

	}
}
