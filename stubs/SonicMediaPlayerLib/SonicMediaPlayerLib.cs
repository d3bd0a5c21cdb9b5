// Stands in for SonicMediaPlayerLib, the maker's video/DVD player COM library; it decodes and draws nothing.
namespace SonicMediaPlayerLib
{
	public enum DISC_TYPE
	{
	}

	public enum GRAPH_STATE
	{
		GRAPH_STOPPED,
		GRAPH_PAUSED,
		GRAPH_RUNNING,
		GRAPH_COMPLETE,
		GRAPH_SCANFORWARD,
		GRAPH_SCANREVERSE
	}

	public enum PLAY_RATE
	{
	}

	public enum Rotation
	{
	}

	public enum USER_ACTION
	{
		USER_ACTION_InValid,
		USER_ACTION_Ignored,
		USER_ACTION_Resume
	}

	public struct tagRECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}

	public struct RECTF
	{
		public float left;
		public float top;
		public float right;
		public float bottom;
	}

	/// <summary>
	/// Keeps the path, window, video rectangle and play state given to it. It finds no disc, so it
	/// reports no title, chapter, rating or length.
	/// </summary>
	public class SonicTexturePlayer
	{
		private string m_path;
		private bool m_bSupportInteractual;
		private uint m_hWnd;
		private tagRECT m_videoRect;
		private GRAPH_STATE m_state = GRAPH_STATE.GRAPH_STOPPED;

		public void Window(uint hWnd, tagRECT rect)
		{
			m_hWnd = hWnd;
			m_videoRect = rect;
		}

		public void SetVideoRect(tagRECT rect)
		{
			m_videoRect = rect;
		}

		public void Play() { m_state = GRAPH_STATE.GRAPH_RUNNING; }
		public void Stop() { m_state = GRAPH_STATE.GRAPH_STOPPED; }
		public void Pause() { m_state = GRAPH_STATE.GRAPH_PAUSED; }
		public void FF() { m_state = GRAPH_STATE.GRAPH_SCANFORWARD; }
		public void RR() { m_state = GRAPH_STATE.GRAPH_SCANREVERSE; }

		// Disc navigation and volume: there is no disc and no sound here.
		public void NextPGS() { }
		public void PrevPGS() { }
		public void Menu(int nMenu) { }
		public void NextSubpicture() { }
		public void NextAudio() { }
		public void NextAngle() { }
		public void VolumeUp() { }
		public void VolumeDown() { }
		public void left() { }
		public void right() { }
		public void Up() { }
		public void Down() { }
		public void OverlaySurface(uint hdc, uint transparencyColor, RECTF destRect, float fDiffuse) { }
		public void RemoveOverlay() { }

		public bool SupportInteractual
		{
			get { return m_bSupportInteractual; }
			set { m_bSupportInteractual = value; }
		}

		public string Path
		{
			get { return m_path; }
			set { m_path = value; }
		}

		public string Rating { get { return ""; } }
		public string TitleName { get { return ""; } }
		public int title { get { return 0; } }
		public int chapter { get { return 0; } }
		public long Duration { get { return 0; } }
	}

	/// <summary>One slide of a slide show: the values given to it.</summary>
	public class SlideClass
	{
		private string m_path;
		private string m_caption;
		private uint m_bkgrColor;
		private Rotation m_rotation;
		private string m_transitionName;
		private double m_transitionDuration;
		private double m_slideDuration;

		public string Path { get { return m_path; } set { m_path = value; } }
		public string caption { get { return m_caption; } set { m_caption = value; } }
		public uint BkgrColor { get { return m_bkgrColor; } set { m_bkgrColor = value; } }
		public Rotation Rotation { get { return m_rotation; } set { m_rotation = value; } }
		public string TransitionName { get { return m_transitionName; } set { m_transitionName = value; } }
		public double TransitionDuration { get { return m_transitionDuration; } set { m_transitionDuration = value; } }
		public double SlideDuration { get { return m_slideDuration; } set { m_slideDuration = value; } }
	}

	/// <summary>Video thumbnail maker; the program only names the type.</summary>
	public class VideoThumbClass
	{
	}
}
