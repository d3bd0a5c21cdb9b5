/*
 * Plays video inside a pane by forwarding transport and arrow-key commands to a player child, and
 * briefly overlays tooltip text on the video. Loaded finds the "video.player" child and subscribes
 * to its cleanup event. HidePane and Destroy stop, dispose and null that player, and a later
 * ShowPane then goes back instead of showing. RenderClient draws the tooltip into a render target
 * and passes it to the application's player as an overlay; a timer thread sets a flag after more
 * than three seconds, and the next render removes the overlay. A shell-icon interop class and an
 * EventArgs carrying thumbnail render data sit alongside.
 */
#region Using Directives

using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;
using System.IO;
using Microsoft.Win32;
using Drawing = System.Drawing;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged.UIObjects;
using Timer = System.Timers.Timer;
using BackManager = CommonUIManaged.Engine.BackManager;

#endregion

namespace CommonUIManaged.UIObjects
{
	public class VideoPlaybackPane : PlaybackPane
	{
		/// <summary>
		/// Set by Loaded and nulled by HidePane and Destroy; most handlers below do nothing while
		/// it is null.
		/// </summary>
		protected BasicPlayer m_player;
		/// <summary>
		/// Holds the collection last passed to PlayList.
		/// </summary>
		StringCollection m_list;
		/// <summary>
		/// Non-null only while an overlay countdown runs; RenderClient creates it and OnTimedEvent
		/// disposes and clears it.
		/// </summary>
		private Timer mTimer = null;
		private DateTime mNumericStartTime;
		/// <summary>
		/// True means the next RenderClient redraws the tooltip overlay; PreSetTooltipToText sets
		/// it and RenderClient clears it.
		/// </summary>
		private bool renderOnce = true;
		/// <summary>
		/// Set on the timer thread and consumed on the next RenderClient call.
		/// </summary>
		private bool mRemoveSurface = false;

		public VideoPlaybackPane( UIObject parent, XmlNode node, int iAssembly ) : base( parent, node, iAssembly )
		{
		}

		public override string Path
		{
			get	
			{	if( m_player != null )
					return m_player.Path;
				else
					return null;
			}
			set
			{	m_player.Path = value;
			}
		}

		public override void Loaded()
		{
			m_player = this["video.player"] as BasicPlayer;

			// Hookup the player to the clean up handler in pane
			m_player.OnCleanup += new EventHandler(OnCleanup);
		}

		/// <summary>
		/// Returns without effect when there is no player or the list is null or empty; otherwise
		/// copies the collection into an array for the player.
		/// </summary>
		public void PlayList( StringCollection pathlist )
		{
			if( m_player == null )
				return; 

			if( pathlist == null || pathlist.Count <= 0 )
				return;

			m_list = pathlist;
			string[] list = new string[pathlist.Count];
			pathlist.CopyTo(list, 0);

			// TurnOffFillScreen is only ever set here, never cleared, so a fullscreen view leaves
			// its current value unchanged.
			if(!D3DApp.theApp.View.IsVideoFullScreen())
				TurnOffFillScreen = true;

			OriginalRect = D3DApp.theApp.View.GetVideoPlaybackRect();

			m_player.PlayList( list );
		}
		
		public override void Play()
		{
			if(!D3DApp.theApp.View.IsVideoFullScreen())
				TurnOffFillScreen = true;

			OriginalRect = D3DApp.theApp.View.GetVideoPlaybackRect();

			// The base runs before the player starts, and it still runs when m_player is null.
			base.Play();
			if( m_player != null )
				m_player.Play();
		}

		public override void OnPlay(object sender,EventArgs e)
		{
			if( m_player == null )
				return; 

			base.OnPlay( sender, e );
		}

		public override void OnPause(object sender,EventArgs e)
		{
			if( m_player == null )
				return; 

			m_player.Pause();
		}

		public override void OnStop(object sender,EventArgs e)
		{
			if( m_player == null )
				return; 

			m_player.Stop();
			D3DApp.theApp.ShowPreviousPane();
		}

		public override void OnFF(object sender,EventArgs e)
		{	if( m_player == null )
				return; 

			m_player.FF();
		}

		public override void OnRew(object sender,EventArgs e)			
		{
			if( m_player == null )
				return; 

			m_player.Rewind();
		}

		public override void OnNextTrack(object send, EventArgs e)
		{
			if( m_player == null )
				return; 

			// DVDs and single clips step by chapter; playlists step by clip, and on the last clip
			// this stops and leaves the pane just as OnStop does.
			if(m_player.IsDVDPlayBack || m_player.IsSingleClip)
				m_player.NextChapter();
			else 
			{	if( m_player.IsLastClip )
				{	m_player.Stop();
					D3DApp.theApp.ShowPreviousPane();
				}
				else
					m_player.NextClip();
			}
		}

		public override void OnPrevTrack(object send, EventArgs e)
		{
			if( m_player == null )
				return; 

			if(m_player.IsDVDPlayBack || m_player.IsSingleClip)
				m_player.PreviousChapter();
			else 
				m_player.PrevClip();
		}

		public override void OnLeftArrow(object sender, KeyEventArgs e)
		{
			if( m_player != null )
				m_player.Left();

			// Of the four arrow handlers, only the left arrow marks the key as handled before
			// passing it to the base.
			e.Handled = true;
			base.OnLeftArrow (sender, e);
		}

		public override void OnRightArrow(object sender, KeyEventArgs e)
		{
			if( m_player != null )
				m_player.Right();

			base.OnRightArrow (sender, e);
		}

		public override void OnUpArrow(object sender, KeyEventArgs e)
		{
			if( m_player != null )
				m_player.Up();

			base.OnUpArrow (sender, e);
		}

		public override void OnDownArrow(object sender, KeyEventArgs e)
		{
			if( m_player != null )
				m_player.Down();

			base.OnDownArrow (sender, e);
		}

		/// <summary>
		/// Because the player is cleared here, a later ShowPane finds it null and calls
		/// BackManager.Back.
		/// </summary>
		public override void HidePane()
		{
			if(m_player != null)
			{
				m_player.Stop();
				m_player.Dispose();
				m_player = null;
			}

			base.HidePane();
		}

		public override void ShowPane()
		{
			// Audio is turned off before the check, so it stays off even when the pane goes back.
			D3DApp.theApp.CanPlayAudio = false;

			if(m_player != null)
				base.ShowPane();
			else
				BackManager.theBackManager.Back();
		}

		protected override void Destroy()
		{
			// The null check makes this teardown a no-op when HidePane has already run.
			if(m_player != null)
			{
				m_player.Stop();
				m_player.Dispose();
				m_player = null;
			}

			base.Destroy ();
		}

		/// <summary>
		/// This function is called from the event OnCleanup in BasicPlayer
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCleanup(object sender,EventArgs e)
		{
			// Cleanup only leaves the video pane when the experience play state is CONTENT; in any
			// other state it does nothing.
			if( D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState ==
				UICommon.SOLDANEXExperience.PlayState.CONTENT)
			{
				D3DApp.theApp.BackFromVideoPane();
			}
		}

		override protected void PreSetTooltipToText(string oldtitle, string oldtip,out string newtitle,out string newtip)
		{
			// Both outputs stay empty unless the old title equals the DVD-menu title resource, in
			// which case the base fills them; either way the overlay is redrawn on the next
			// render.
			newtitle = "";
			newtip = "";
			string tempString = Engine.ResourceManager.theResourceManager.GetString(this.Assembly, "tips.controlpane.dvdmenu.title");
			if (tempString == oldtitle)  //for dvd menu
			{
				base.PreSetTooltipToText(oldtitle, oldtip, out newtitle, out newtip);
			} 
			renderOnce = true;
		}
		public override void RenderClient(Microsoft.DirectX.Direct3D.Device device)
		{
			base.RenderClient(device);
			// The overlay goes to the application-wide player, not to m_player.
			CommonUIManaged.Engine.PlayerBase player = D3DApp.theApp.player;
			if (player != null)
			{
				if (renderOnce)
				{
					renderOnce = false;
					CommonUIManaged.UIObjects.Text tooltipTitle = this["tooltip.title"] as CommonUIManaged.UIObjects.Text;
					CommonUIManaged.UIObjects.Text tooltipTip = this["tooltip.tip"] as CommonUIManaged.UIObjects.Text;
					// These early returns leave renderOnce false, so nothing is retried until the
					// tooltip text changes again.
					if (tooltipTitle == null || tooltipTip == null)
						return;
					if (tooltipTitle.Name == null || tooltipTitle.Name.Length == 0)
						return;

					//Union the rects
					Rectangle rect = System.Drawing.Rectangle.Union(tooltipTitle.CurrentRect, tooltipTip.CurrentRect);

					Surface tempSurface = device.CreateRenderTarget(rect.Width, rect.Height,
								 Microsoft.DirectX.Direct3D.Format.X8R8G8B8,
								 Microsoft.DirectX.Direct3D.MultiSampleType.None,
								 0, true);
					Graphics graphics = tempSurface.GetGraphics();

					// The same alpha-1 black is passed to OverlaySurface together with the
					// surface.
					Color backgroundColor = System.Drawing.Color.FromArgb(0x01, Color.Black);
					graphics.Clear(backgroundColor);

					// Both axes use the vertical factor, so the scale is uniform and the text
					// keeps its proportions.
					graphics.ScaleTransform(Engine.ResourceManager.theResourceManager.ResizeEngine.ScalingFactorY, 
							Engine.ResourceManager.theResourceManager.ResizeEngine.ScalingFactorY);
					graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

					//display tooltip.title
					SolidBrush brush = new SolidBrush(tooltipTitle.CurrentColor);
					RectangleF r = tooltipTitle.ScaledTextRect();
	
					graphics.DrawString(tooltipTitle.Name, tooltipTitle.CurrentFont.DrawingFont, brush, 
								r, tooltipTitle.sf);

					//display tooltip.tip
					r.Y = tooltipTip.OffsetTop - tooltipTitle.OffsetTop;
					graphics.DrawString(tooltipTip.Name, tooltipTip.CurrentFont.DrawingFont, brush, r, tooltipTip.sf);

					graphics.ResetTransform();
					brush.Dispose();
					// ReleaseGraphics comes before the Graphics object is disposed.
					tempSurface.ReleaseGraphics();
					graphics.Dispose();

					player.OverlaySurface(tempSurface, backgroundColor, rect, 1.0f);


					// only render the overlay for 3 seconds
					if (null == mTimer)
					{	
						mTimer = new Timer();
						mTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);

						// Set the Interval to 1 second(1000 milliseconds).
						mTimer.Interval = 1000;
						mTimer.Enabled = true;
						mRemoveSurface = false;

						mNumericStartTime = DateTime.Now;
					}

				}
				// This check runs on every render, not only when renderOnce is set, so the removal
				// flag is applied on the render thread.
				if (mRemoveSurface)
				{
					player.RemoveOverlay();
					mRemoveSurface = false;
				}
			}
		}
		/// <summary>
		/// System.Timers.Timer raises Elapsed on a thread-pool thread, so this only sets a flag and
		/// leaves the overlay call to RenderClient.
		/// </summary>
		private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e) 
		{
			if (null == mTimer)
				return;
			double throttle = (DateTime.Now - mNumericStartTime).TotalSeconds;
			// The test is strictly greater than 3 seconds, so a tick landing at exactly 3.0
			// seconds does not count.
			if (throttle > 3) // we show overlay for 3 second
			{
				mRemoveSurface = true;
				mTimer.Dispose();
				mTimer = null;
			}
		}	
	}

	/// <summary>
	/// Summary description for Win32.
	/// </summary>
	public class Win32
	{
		/// <summary>
		/// These are uFlags bits for SHGetFileInfo and can be combined with OR; SHGFI_ICON |
		/// SHGFI_SMALLICON is 0x101.
		/// </summary>
		public const uint SHGFI_ICON = 0x100;     // get icon
		public const uint SHGFI_LARGEICON = 0x0; // get large icon
		public const uint SHGFI_SMALLICON = 0x1; // get small icon
		public const uint SHGFI_SHELLICONSIZE = 0x000000004; // get shell size icon
		public const uint SHGFI_TYPENAME = 0x000000400; // get type name

		/// <summary>
		/// The shell fills the SHFILEINFO passed by ref, and cbSizeFileInfo is expected to hold
		/// that structure's size.
		/// </summary>
		[DllImport("Shell32.dll")]
		public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi,
										uint cbSizeFileInfo, uint uFlags);
	}


	/// <summary>
	/// Stores the surface, path and bitmap exactly as given, without checks, and exposes them
	/// read-only.
	/// </summary>
	public class RenderThumbArgments : EventArgs
	{
		protected CommonUIManaged.UIObjects.Bitmap m_surface;
		protected string m_szPath;
		protected System.Drawing.Bitmap m_bitmap;
		public RenderThumbArgments(CommonUIManaged.UIObjects.Bitmap surface, string szPath, Drawing.Bitmap hBitmap)
		{
			m_surface = surface;
			m_szPath = szPath;
			m_bitmap = hBitmap;
		}
		public CommonUIManaged.UIObjects.Bitmap Surface
		{
			get { return m_surface; }
		}

		public string Path
		{
			get { return m_szPath; }
		}

		public System.Drawing.Bitmap Image
		{
			get { return m_bitmap; }
		}
	}
}
