// Stands in for IAParser, the enhanced-DVD content parser and player router; there is no enhanced disc to parse here.
using System.Collections;

namespace IAParser
{
	public class DLLInit
	{
		public static void MInitialize()
		{
		}
	}

	/// <summary>Receiver of the parser's navigation events (an interface in the real library).</summary>
	public abstract class IReceivable
	{
		public delegate void __Delegate_Navigate(string url);
		public delegate void __Delegate_StopPCF();
		public delegate void __Delegate_StartPCF();
		public delegate void __Delegate_DisplayErrorMessage(int errCode);
	}

	/// <summary>Receiver of the player's events (an interface in the real library).</summary>
	public abstract class IRouterReceivable
	{
		public delegate void __Delegate_UOPsEvent(int nUops);
		public delegate void __Delegate_StateEvent(int nState);
		public delegate void __Delegate_CurrentTimeEvent(int nElapsedTime, int nTotalTime);
		public delegate void __Delegate_MouseEvent(int x, int y, int nButtonState);
		public delegate void __Delegate_DomainEvent(int nDomain);
		public delegate void __Delegate_ParentalEvent(int nParental, int nCountry);

		public event __Delegate_UOPsEvent UOPsEvent;
		public event __Delegate_StateEvent StateEvent;
		public event __Delegate_CurrentTimeEvent CurrentTimeEvent;
		public event __Delegate_MouseEvent MouseEvent;
		public event __Delegate_DomainEvent DomainEvent;
		public event __Delegate_ParentalEvent ParentalEvent;

		protected void RaiseStateEvent(int nState)
		{
			if (StateEvent != null)
				StateEvent(nState);
		}
	}

	/// <summary>
	/// Base of the program's parser handler: keeps the events it subscribes to. The parser raises
	/// none, since it finds no content.
	/// </summary>
	public class IAFrameWorkHandler : IReceivable
	{
		public const string gcEvent_BeforeNavigate = "BeforeNavigate";
		public const string gcEvent_NavigateDisk = "NavigateDisk";
		public const string gcEvent_NavigateEnhanced = "NavigateEnhanced";
		public const string gcEvent_NavigateMovie = "NavigateMovie";
		public const string gcEvent_LastInSequence = "LastInSequence";

		private ArrayList m_events = new ArrayList();
		private string m_subscriber;

		public event __Delegate_Navigate Navigate;
		public event __Delegate_StopPCF StopPCF;
		public event __Delegate_StartPCF StartPCF;
		public event __Delegate_DisplayErrorMessage DisplayErrorMessage;

		public void instantiate()
		{
		}

		public void subscribe_events(ArrayList events, string subscriber)
		{
			m_events.AddRange(events);
			m_subscriber = subscriber;
		}

		public void release_events()
		{
			m_events.Clear();
			Navigate = null;
			StopPCF = null;
			StartPCF = null;
			DisplayErrorMessage = null;
		}

		public virtual int push_event(string name, ref object data)
		{
			return 0;
		}

		public virtual void Dispose(bool bDisposing)
		{
		}
	}

	/// <summary>
	/// Base of the program's player handler: keeps the play state and stream numbers it is given and
	/// raises StateEvent when the state changes. No disc is loaded, so every count is 0.
	/// </summary>
	public class RouterFrameWorkHandler : IRouterReceivable
	{
		public enum IA_PLAY_STATE
		{
			gcPlayState_NavigationComplete_EnteringReady,
			gcPlayState_Playing,
			gcPlayState_Paused,
			gcPlayState_Stopped,
			gcPlayState_Waiting,
			gcPlayState_ScanningForward,
			gcPlayState_ScanningReverse,
			gcPlayState_Reading,
			gcPlayState_WaitingForExternalProcess
		}

		private int m_playState = (int)IA_PLAY_STATE.gcPlayState_Stopped;
		private bool m_bClosedCaption;
		private int m_angle;
		private int m_audio;
		private int m_subpicture;

		public void instantiate()
		{
		}

		public void Dispose()
		{
		}

		public void play() { SetState(IA_PLAY_STATE.gcPlayState_Playing); }
		public void stop() { SetState(IA_PLAY_STATE.gcPlayState_Stopped); }
		public void pause() { SetState(IA_PLAY_STATE.gcPlayState_Paused); }
		public void rewind(int speed) { SetState(IA_PLAY_STATE.gcPlayState_ScanningReverse); }
		public void fastForward(int speed) { SetState(IA_PLAY_STATE.gcPlayState_ScanningForward); }

		// Menus and chapters of a disc: there is none.
		public void Menu(int nMenu) { }
		public void prevPG() { }
		public void nextPG() { }

		public bool ClosedCaption { set { m_bClosedCaption = value; } }
		public int TotalNumAudio { get { return 0; } }
		public int TotalNumAngle { get { return 0; } }
		public int TotalNumSubpicture { get { return 0; } }
		public int TotalNumChaptersInTitle { get { return 0; } }
		public int ChapterNumber { get { return 0; } }
		public int PlayState { get { return m_playState; } }
		public int AngleNumber { get { return m_angle; } set { m_angle = value; } }
		public int AudioNumber { get { return m_audio; } set { m_audio = value; } }
		public int SubpictureNumber { get { return m_subpicture; } set { m_subpicture = value; } }

		private void SetState(IA_PLAY_STATE state)
		{
			if ((int)state == m_playState)
				return;
			m_playState = (int)state;
			RaiseStateEvent(m_playState);
		}
	}

	/// <summary>The parser: keeps its owner, handler and parent window.</summary>
	public class IAComParser
	{
		private string m_owner;
		private IAFrameWorkHandler m_handler;
		private int m_hParent;

		public string Owner { set { m_owner = value; } }

		public int FinalConstruct(IAFrameWorkHandler handler)
		{
			m_handler = handler;
			return 0;
		}

		public void SetParentWindow(int hWnd)
		{
			m_hParent = hWnd;
		}

		public void Dispose()
		{
			m_handler = null;
		}
	}
}
