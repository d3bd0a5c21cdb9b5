/*
 * Implements a single-line editable text control that draws its text with a Direct3D font and
 * takes input from the keyboard and a remote control. The text lives in m_szText and is exposed
 * through Name. CurChar is the caret's index into the text, and FirstVisibleChar is the first
 * character drawn, which acts as a horizontal scroll offset. Each edit changes the text around the
 * caret, then calls RefreshFV or bOutofBound to move FirstVisibleChar until the text before the
 * caret fits in ClientRect. RenderClient draws from FirstVisibleChar and places the "cursor" child
 * at the caret, and OnAnimate toggles that cursor's blink on each timer tick.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using CommonUIManaged.Engine;
using CommonUIManaged.Utility;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using RemoteCtrl;

namespace CommonUIManaged.UIObjects
{
	//Summary
	//Create a very basic class for Edit
	public class Edit : Text
	{
		private Remote m_remote;
		private Point DrawCurPos;
		private int CurHeight;
		/// <summary>
		/// Index of the first character drawn; the text before it is scrolled off to the left.
		/// </summary>
		private int FirstVisibleChar;
		private int m_curchar;
		private DateTime m_lastTimeRemoteKeyPressed;

		public virtual int CurChar
		{
			get{ return m_curchar; }
			set{ m_curchar = value; }
		}

		/// <summary>
		/// Index into the character set of the current remote key for multi-tap entry; each repeat
		/// of the same key moves it on by one.
		/// </summary>
		private int m_nRemoteCount = 0;
		private bool m_bTimedOut = false;
		private bool bNeedDrawCursor = true;
		private char m_lastRemoteKeyPressed = 'm';
		/// <summary>
		/// Number of timer ticks per blink phase of the cursor.
		/// </summary>
		private int m_FrameCount = 10;
		private int m_CurrentFrame = 0;
		private bool mControlPressed = false;
		private bool mAltPressed = false;
		private int m_spacesize = 0;

		public Edit( UIObject parent, XmlNode node, int iAssembly ) : base( parent, node, iAssembly )
		{
			m_szStyle = "Edit.Controls";
			m_remote = D3DApp.theApp.RemoteControl;
			RegisterForKeyboardMessages();
			RegisterForMouseMessages();
			RegisterForNavigationMessages();
            CurChar = 0;
            FirstVisibleChar = 0;
			m_lastTimeRemoteKeyPressed = DateTime.Now;
			m_accessibleObject.SetDescription("A EditText object");
			m_accessibleObject.SetRole( AccessibleRole.Text );
			m_accessibleObject.SetState( AccessibleStates.Selectable );
		}

		//Summary
		//Override Name to  recalculate the beginning and end of text.
		//The original Name makes sure that the setting Name != getting Name
		public override string Name
		{
			get{ return m_szText;}
			set
			{
				bool bNameEmpty = ((m_szText == null));
				m_szText = value;
				// The caret only jumps to the end when the old text was null or the caret now lies
				// past the new text; ordinary edits keep CurChar where the key handler left it.
				if(bNameEmpty || CurChar > (value == null ? 0 : value.Length))
				{
					CurChar = 0;
					if(value != null){ CurChar = Name.Length; }
					FirstVisibleChar = 0;
					// Scrolls right until the text up to the caret no longer fills the client
					// width.
					while(bOutofBound(Name))
					{
						FirstVisibleChar++;
					}
				}
					D3DApp.theApp.RenderArea( m_itemRect );
			}
		}

		//Summary:  Receives a keypress as WM_CHAR (unicode), use KeyChar to get the wide character stored
		//Changed to support 'space'
		public override void OnKeyPress( object sender, KeyPressEventArgs e )
		{
			string szText = Name;
			if ( !Enabled )
				return;
			// Characters typed while Ctrl is held are dropped, unless Alt is also held.
			if(mControlPressed && !mAltPressed) return;
			if(e.KeyChar == '\t') return;
			// Enter (13) is ignored, and so is any key while the caret lies past the text.
			if(CurChar <= EditableLength() && e.KeyChar != (char)13 )
			{
				if( m_remote.RemotePressed && e.KeyChar != (char)'\x1b' ) //remote pressed
				{
					// A different key always starts a new character, and the same key counts as a
					// repeat only within 3 seconds of the last press. For example, if the key maps
					// to "abc", the first press inserts 'a' and moves the caret, and quick repeats
					// replace it with 'b', then 'c', then 'a' again.
					if(m_lastRemoteKeyPressed != e.KeyChar)
					{
						m_bTimedOut = true;
					}
					else
					{
						TimeSpan span = (DateTime.Now).Subtract(m_lastTimeRemoteKeyPressed);
						if( span.TotalSeconds < 3.0)
							m_bTimedOut = false;
						else
							m_bTimedOut = true;
					}
					m_lastTimeRemoteKeyPressed = System.DateTime.Now;

					// A null text is treated as empty, so the letter below becomes the whole
					// text.
					if(szText == null) szText = "";

					// A key with no character set from the resource manager inserts nothing.
					string szRemoteKeys = ResourceManager.theResourceManager.GetRemoteChars(Assembly, e.KeyChar.ToString() );

					if(szRemoteKeys == null)
						return;

					if(m_bTimedOut)
						m_nRemoteCount = 0;

					// Wraps round once every character of the set has been offered.
					if(m_nRemoteCount == szRemoteKeys.Length)
						m_nRemoteCount = 0;

					string szKey = szRemoteKeys[m_nRemoteCount].ToString();
					if( szText != null && szText.Length > 0)
					{
						string szPreText = szText.Substring(0, CurChar);
						string szPostText = szText.Substring(CurChar, szText.Length - CurChar);
						// On a repeat, the character just before the caret is the earlier
						// multi-tap choice, so it is replaced rather than added to.
						if(!m_bTimedOut && szPreText.Length > 0)
							szPreText = szPreText.Remove(szPreText.Length - 1, 1);
						szPreText += szKey;
						szText = szPreText + szPostText;
					}
					else
						szText = szKey;

					// The caret only moves on a new character; repeats overwrite in place.
					if(m_bTimedOut)
					{
						m_bTimedOut = false;
						CurChar++;
					}

					m_lastRemoteKeyPressed = e.KeyChar;
					m_nRemoteCount++;
					RefreshFV( szText );
				}
				else if(e.KeyChar == (char)8 || (e.KeyChar == (char)27	&& m_remote.RemotePressed))	//trap the backspace keystroke                 
				{
					OnClear( ref szText );
				}                
				else
				{
					if( szText == null || szText == "" )
					{
						szText += e.KeyChar;
					}
					else
					{
						string szPreText = szText.Substring(0, CurChar);
						string szPostText = szText.Substring(CurChar, szText.Length - CurChar);

						szPreText += e.KeyChar;
						szText = szPreText + szPostText;
					}

					// The field is set directly first, so that the Name assignment below sees a
					// caret within range and keeps it there.
					m_szText = szText;
				
					CurChar++;
					RefreshFV( szText );
				}
			}
			// Also triggers a repaint through the Name setter, even when the key changed nothing.
			Name = szText;
			
			e.Handled = true;
			base.OnKeyPress( sender, e );
		}
		public virtual int EditableLength()
		{
			if(Name != null)
				return Name.Length;
			else
				return 0;
		}

		//Removes the character before the caret; used for backspace and the clear button on the remote
		void OnClear(ref string szText)
		{
			if(	szText != null && szText != "" )
			{
				string szPreText = szText.Substring(0, CurChar);
				string szPostText = szText.Substring(CurChar, szText.Length - CurChar);

				if( szPreText != null && szPreText != "")
				{
					szPreText = szPreText.Substring(0, szPreText.Length - 1);
					szText = szPreText + szPostText;
					CurChar --;
					m_szText = szText;
					RefreshFV( szText );
				}
			}
		}

		//Not very different from Text.cs except the extra KeyCode
		//Summary: Recieves a keydown for a virtual key (use KeyCode for the virtual), you'll need to trap events such as enter,backspace,delete.. 
		public override void OnKeyDown( object sender, KeyEventArgs e )
		{
			string szText = Name;
			if ( !Enabled )
				return;
 
			// The length of the text, used as the upper limit for Delete.
			int CurPos = EditableLength();
			// On the remote, Delete acts like backspace and removes the character before the
			// caret.
			if( m_remote.RemotePressed)
			{
				if(e.KeyCode == Keys.Delete) //remote pressed
				{
					OnClear( ref szText );
				}
			}
			else
			{
				//Summary: delete one character
				if(e.KeyCode == Keys.Delete && szText != null && szText != "" && CurChar < CurPos)
				{
					// Delete on the keyboard removes the character after the caret, which stays
					// put.
					string szPreText = szText.Substring(0, CurChar); 
					string szPostText = szText.Substring(CurChar, szText.Length - CurChar);
					if( szPostText != null && szPostText != "")
					{
						szPostText = szPostText.Substring(1, szPostText.Length - 1);
						szText = szPreText + szPostText;
						m_szText = szText;
                        RefreshFV( szText );
					}
				}
				//Summary: move to the end of the text
				if(e.KeyCode == Keys.End && szText != null && szText != "")
				{
					CurChar = EditableLength();
					RefreshFV( szText );	
				}
				//Summary: move to the beginning of the text
				if(e.KeyCode == Keys.Home && szText != null && szText != "")
				{
					CurChar = 0;
					FirstVisibleChar = 0;
					RefreshFV( szText );
				}
				// Tracked with OnKeyUp, so that OnKeyPress can drop Ctrl combinations.
				if(e.KeyCode == Keys.ControlKey)
					mControlPressed = true;
				else if(e.KeyCode == Keys.Menu)
					mAltPressed = true;
			}

			Name = szText;
			// Tab is left unhandled so that it passes on through the base handler.
			if(e.KeyCode != Keys.Tab)
                e.Handled = true;
			base.OnKeyDown( sender, e );
		}

		public override void OnKeyUp( object sender, KeyEventArgs e )
		{
			if(e.KeyCode == Keys.ControlKey)
				mControlPressed = false;
			else if(e.KeyCode == Keys.Menu)
				mAltPressed = false;
			base.OnKeyUp( sender, e );
		}

		/// <summary>
		/// Creates the Direct3D font only when none exists or the old one was disposed. Its height
		/// is scaled to the window height against 1024 lines: a 20-pixel font in a 768-high window
		/// gives 20*768/1024+1 = 16, passed as -16, which, as in GDI's LOGFONT, selects the font by
		/// character height.
		/// </summary>
		public void VerifyFont(Device device)
		{
			if (m_p3DFont == null || m_p3DFont.Disposed == true)
			{
					FontDescription descr = new FontDescription();
					descr.FaceName = m_font.DrawingFont.Name;
					descr.Quality = FontQuality.ClearType;
					descr.Weight = FontWeight.Regular;

					if (m_font.DrawingFont.Bold) descr.Weight = FontWeight.Bold;

					descr.IsItalic = m_font.DrawingFont.Italic;

					double h = m_font.DrawingFont.Height * D3DApp.theApp.Height / 1024.0 + 1;
					descr.Height = -((int)h);
					m_p3DFont = new Microsoft.DirectX.Direct3D.Font(device, descr);
			}
		}

		public override void RenderClient( Device device )
		{
			if( use3DText != 1 )
				return;

			VerifyFont(device);
			// Drops the scrolled-off characters, so the drawn text starts at FirstVisibleChar.
			string szText = Name == null ? null : Name.Remove(0, FirstVisibleChar);

			DrawTextFormat format2 = DrawTextFormat.VerticalCenter;
			if (!m_visible)
				return;

			if(szText != null && !m_itemRect.IsEmpty)
			{

				
				actualstr = szText;

				if(this.ID.Equals("tooltip.tip")) //auto formatting for tooltips
					format2 = DrawTextFormat.Top | DrawTextFormat.Left;
				// Wrapping, centring and right alignment follow the GDI+ string format held by the
				// control.
				if((m_sf.FormatFlags & StringFormatFlags.NoWrap) != StringFormatFlags.NoWrap)
					format2 |= DrawTextFormat.WordBreak;
				if(m_sf.Alignment == System.Drawing.StringAlignment.Center)
					format2 |= DrawTextFormat.Center;
				else if(m_sf.Alignment == System.Drawing.StringAlignment.Far)
					format2 |= DrawTextFormat.Right;
				try
				{
					m_p3DFont.DrawText( null, actualstr, ClientRect, format2, CurrentColor );
				}
				catch(System.Exception){}
			}
			
			//if we have injected a child class
			ColorRect crCursor = ( Children["cursor"] ) as ColorRect;
			if( m_bFocus ) 
			{
				if(bNeedDrawCursor)
				{
					// Cursor width and gap scale with the horizontal resize factor. At a factor of
					// 0.4, the width is (int)0.8 = 0, which is raised to 1, and the gap is
					// (int)1.2 = 1.
					int CurLength = (int)(2 * ResourceManager.theResourceManager.ResizeEngine.ScalingFactorX);
					int Space = (int)(3 * ResourceManager.theResourceManager.ResizeEngine.ScalingFactorX);
					if( CurLength < 1)
						CurLength = 1;
					string temp = actualstr;
					if(actualstr != null)
					{
						int nLength = 0;
						// Measures only the visible characters before the caret; a caret left of
						// FirstVisibleChar measures an empty string.
						if(CurChar - FirstVisibleChar >= 0)
							nLength	= CurChar - FirstVisibleChar;
						temp = Name.Substring(FirstVisibleChar, nLength);

					}
					Rectangle rectStringSize = m_p3DFont.MeasureString( null, temp, format2, CurrentColor );
					int iStringExtraLen = ExtraLenForSpace(temp, format2);
					// An empty measurement gives no height, so the cursor falls back to half the
					// control height.
					if(rectStringSize.Height <= 0)
						rectStringSize.Height = CurrentRect.Height / 2;
					// Trailing spaces are added by hand because the font measurement leaves them
					// out.
					DrawCurPos.X = CurrentRect.Left + m_clientOffset.Width + rectStringSize.Width + Space + iStringExtraLen;
					DrawCurPos.Y = CurrentRect.Top + (CurrentRect.Height - rectStringSize.Height) / 2;
					CurHeight = rectStringSize.Height;
					if( crCursor != null )
					{
						crCursor.Position = new Rectangle( DrawCurPos.X, DrawCurPos.Y, CurLength, CurHeight );//detect this with the string drawn
						crCursor.Visible = true;
					}
				}
				else
				{
					if( crCursor != null )
						crCursor.Visible = false;
				}
			}
			else
			{
				if( crCursor != null )
					crCursor.Visible = false;
			}
		}

		/// <summary>
		/// Measures, with GDI+ on a temporary render target, the visible text up to the caret,
		/// scaled by the resize factors, and returns its bounds.
		/// </summary>
		public System.Drawing.RectangleF GetTheStringSize(string str)
		{
			string szText = str == null ? null : str.Substring(FirstVisibleChar, CurChar - FirstVisibleChar < 0 ? 0 : CurChar - FirstVisibleChar);
			RectangleF rectRetVal = new RectangleF(0f,0f,0f,0f);
			Surface srfText = D3DApp.theApp.theDevice.CreateRenderTarget( CurrentRect.Width, CurrentRect.Height, Format.X8R8G8B8, MultiSampleType.None, 0, true );
			if(srfText != null)
			{
				Graphics g = srfText.GetGraphics();
				if(g != null)
				{
					if(szText != null && szText != "")
					{
						g.ScaleTransform(ResourceManager.theResourceManager.ResizeEngine.ScalingFactorX, ResourceManager.theResourceManager.ResizeEngine.ScalingFactorY) ;
						CharacterRange[] newRange = { new CharacterRange(0, szText.Length ) };
						RectangleF rectLayout = new Rectangle( m_clientOffset.Width,m_clientOffset.Height,(int)(m_clientRect.Width / ResourceManager.theResourceManager.ResizeEngine.ScalingFactorX),(int)(m_clientRect.Height / ResourceManager.theResourceManager.ResizeEngine.ScalingFactorY)); 
						StringFormat sfNoWrap = (StringFormat) sf.Clone();
						// MeasureTrailingSpaces makes trailing blanks count towards the width.
						sfNoWrap.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
						sfNoWrap.SetMeasurableCharacterRanges( newRange );
						Region[] rgRegions = new Region[1]; 
			
						rgRegions = g.MeasureCharacterRanges( szText, CurrentFont.DrawingFont, rectLayout, sfNoWrap );
						rectRetVal = rgRegions[0].GetBounds( g );
						sfNoWrap.Dispose();
						g.ResetTransform();
						srfText.ReleaseGraphics();
						g.Dispose();
					}
					else
					{
						//summary: add the blank horizontal space - in hrizontal alignment, a white space should be considered as a character to draw, otherwise 'es' has the same location with 's'
						szText = "a";
						g.ScaleTransform(ResourceManager.theResourceManager.ResizeEngine.ScalingFactorX, ResourceManager.theResourceManager.ResizeEngine.ScalingFactorY) ;
						CharacterRange[] newRange = { new CharacterRange(0, szText.Length ) };
						RectangleF rectLayout = new Rectangle( m_clientOffset.Width,m_clientOffset.Height,(int)(m_clientRect.Width / ResourceManager.theResourceManager.ResizeEngine.ScalingFactorX),(int)(m_clientRect.Height / ResourceManager.theResourceManager.ResizeEngine.ScalingFactorY)); 
						sf.SetMeasurableCharacterRanges( newRange );
						Region[] rgRegions = new Region[1]; 
			
						rgRegions = g.MeasureCharacterRanges( szText, CurrentFont.DrawingFont, rectLayout, sf );
						rectRetVal = rgRegions[0].GetBounds( g );
						g.ResetTransform();
						srfText.ReleaseGraphics();
						g.Dispose();
						// An empty caret prefix keeps the height of one letter but reports no
						// width.
						rectRetVal.Width = 0f;
					}
				}
			}
			srfText.Dispose();
			return rectRetVal;
		}

		/// <summary>
		/// Computes the caret position from the GDI+ measurement, 5 pixels to the right of the
		/// text, and repaints the control.
		/// </summary>
		private void TimerProc( object stateInfo )
		{
			Point ptRetVal = new Point(1);
			System.Drawing.RectangleF sizeStringCnt = this.GetTheStringSize( Name );
			ptRetVal.X = CurrentRect.Left + (int) ((sizeStringCnt.Width + m_clientOffset.Width) * ResourceManager.theResourceManager.ResizeEngine.ScalingFactorX) + 5;
			ptRetVal.Y = CurrentRect.Top + (int) ((CurrentRect.Height - sizeStringCnt.Height) / 2);
			CurHeight = (int)(sizeStringCnt.Height);
			if(ptRetVal.X != DrawCurPos.X || ptRetVal.Y != DrawCurPos.Y)
				DrawCurPos = ptRetVal;
			D3DApp.theApp.RenderArea( m_itemRect );
		}
		//Summary: decide if the string is out of range
		//Return: true, the string is out of range
		public bool bOutofBound(string str)
		{
			bool bRetVal = false;
			// Measures only the slice from FirstVisibleChar to the caret, so the result says
			// whether the caret itself would fall outside.
			string szText = str == null ? null : str.Substring(FirstVisibleChar, CurChar - FirstVisibleChar < 0 ? 0 : CurChar - FirstVisibleChar);
			VerifyFont(D3DApp.theApp.theDevice);
			DrawTextFormat format2 = DrawTextFormat.VerticalCenter;
			if((m_sf.FormatFlags & StringFormatFlags.NoWrap) != StringFormatFlags.NoWrap)
				format2 |= DrawTextFormat.WordBreak;
			if(m_sf.Alignment == System.Drawing.StringAlignment.Center)
				format2 |= DrawTextFormat.Center;
			else if(m_sf.Alignment == System.Drawing.StringAlignment.Far)
				format2 |= DrawTextFormat.Right;
			Rectangle rectStringSize = m_p3DFont.MeasureString( null, szText, format2, CurrentColor );
			//spaces at right haven't been drawn in during measuring so, specially calculate them
			int nLen = ExtraLenForSpace( szText, format2 );
			// Reaching the client width exactly already counts as out of bounds.
			if(rectStringSize.Width + nLen >= ClientRect.Width)
				bRetVal = true;
			return bRetVal;
		}

		//Summary: adjust the first visible character so that the text before the caret fits
		private void RefreshFV(string str)
		{
			// Empty text leaves the scroll offset as it is.
			if(str == null || str == "")
				return;
			// Tries no scrolling at all first; if the whole prefix fits, the offset stays 0.
			int iTmpFv = FirstVisibleChar;
			FirstVisibleChar = 0;
			if(bOutofBound(str))
			{
				FirstVisibleChar = iTmpFv;
				// An offset at or past the end is pulled back to the last character.
				if(str.Length <= FirstVisibleChar)
				{
					FirstVisibleChar = str.Length - 1;
					return;
				}
				// When the caret has moved left of the drawn text, scrolling restarts at the caret
				// and then moves right only as far as needed.
				if(CurChar < FirstVisibleChar) FirstVisibleChar = CurChar;
				while(bOutofBound(str)) FirstVisibleChar++;
			}
		}

		public override void OnLeftArrow(object sender, KeyEventArgs e)
		{
			// Does nothing when another handler has already taken the key.
			if(e.Handled)
				return;
			if(CurChar > 0)
			{
				CurChar--;
				// Scrolls one character left once the caret reaches the first visible character,
				// so the character before it comes into view.
				if(CurChar <= FirstVisibleChar && FirstVisibleChar > 0)
				{
					FirstVisibleChar--;
					D3DApp.theApp.RenderArea( m_clientRect );
				}
				e.Handled = true;
			}
		}

		public override void OnRightArrow(object sender, KeyEventArgs e)
		{
			if(e.Handled)
				return;
			if(Name != null && CurChar < Name.Length)
			{
				CurChar++;
				// Scrolls right until the text up to the new caret position fits.
				while(bOutofBound(Name))
				{
					FirstVisibleChar++;
				}
				D3DApp.theApp.RenderArea( m_clientRect );
				e.Handled = true;
			}
		}

		public override bool CanReceiveFocus()
		{
			return ( Enabled && Visible );
		}

		public override void Loaded()
		{
			base.Loaded();
			// Removing the handler before adding it keeps repeated Loaded calls from subscribing
			// twice, because delegates to the same method on the same object compare equal.
			D3DApp.theApp.Timer.Tick -= new EventHandler( OnAnimate );
			D3DApp.theApp.Timer.Tick += new EventHandler( OnAnimate );
		}

		protected void OnAnimate( Object sender, EventArgs arg )
		{
			// With m_FrameCount at 10, the cursor changes state every tenth tick.
			m_CurrentFrame++;
			if( m_CurrentFrame >= m_FrameCount )
			{
				m_CurrentFrame = 0;
				bNeedDrawCursor = !bNeedDrawCursor;
				// The blink repaint happens only when the animation setting is 1; otherwise the
				// new state shows at the next redraw.
				if( SettingArgu.GeneralSetting_DisplayAnimate == 1 )
				{
					D3DApp.theApp.RenderArea( m_clientRect );
				}
			}    
		}
		//Summary: Calculate the space of one blank character
		int SingSpaceSize
		{
			get
			{
				// The width of one blank is the difference between measuring " b" and "b", cached
				// here. A zero result leaves the cache empty, so it is measured again next time.
				if(m_spacesize == 0)
				{
					VerifyFont(D3DApp.theApp.theDevice);
					DrawTextFormat format2 = DrawTextFormat.VerticalCenter;
					if((m_sf.FormatFlags & StringFormatFlags.NoWrap) != StringFormatFlags.NoWrap)
						format2 |= DrawTextFormat.WordBreak;
					if(m_sf.Alignment == System.Drawing.StringAlignment.Center)
						format2 |= DrawTextFormat.Center;
					else if(m_sf.Alignment == System.Drawing.StringAlignment.Far)
						format2 |= DrawTextFormat.Right;
					Rectangle rectStringSize1 = m_p3DFont.MeasureString( null, " b", format2, CurrentColor );
					Rectangle rectStringSize2 = m_p3DFont.MeasureString( null, "b", format2, CurrentColor );
					m_spacesize = rectStringSize1.Width - rectStringSize2.Width;
				}
				return m_spacesize;
			}
		}
		private int ExtraLenForSpace(string s1, DrawTextFormat format)
		{
			if(s1 == null || s1.Equals(""))
				return 0;
			int nEndSpace = 0;
			int nLen = s1.Length;
			// Counts spaces from the end: "ab  " gives 2 times the space width, and a string made
			// only of spaces counts every character.
			for(int i=0; i<nLen; i++)
			{
				if(s1[nLen - i - 1] != ' ') break;
				nEndSpace++;
			}
			return nEndSpace * SingSpaceSize;
		}
	}
}
