using System;

using CommonUIManaged.Engine;

//
// This object defines a data structure for where the app state should be changed
//
namespace CommonUIManaged.PlugIn
{
	/// <summary>
	/// Describes where the application state should move: a category page plus a verb, with button
	/// text, tip, image and an optional plugin callback and argument.
	/// </summary>
	public class LocationKey
	{
		/// <summary>
		/// NONE is -1, so ACQUIRE is 0 and each later verb counts up by one; inserting a verb
		/// shifts the values of all that follow.
		/// </summary>
		public enum Verb { NONE = -1, ACQUIRE, PLAYALL, SORT, EDIT, EXPORT, RESERVED, SETTINGS, HELP, SERVICES, CDRIPSHORTCUT, ADVANCED_EDIT,
			// no plug-in manifest names these (manifests give 0 to 10): launch and burn, the home menu's
			// buttons, and any verb of a page, which is the action of a plug-in whose manifest gives none
			VERB_LAUNCH, VERB_BURN, Music, Pictures, Movies, Applications, Extras, ANY = NONE};
		public delegate void PluginLoadDelegate(object arg);

		/// <summary>
		/// Page and action default to NONE until set by the constructor or property.
		/// </summary>
		protected Category.CategoryID	m_page = Category.CategoryID.NONE;
		protected Verb					m_action = Verb.NONE;
		protected string				m_buttonText;
		protected string				m_selectionText;
		/// <summary>
		/// Null unless a plugin supplies a callback; callers must check before invoking it.
		/// </summary>
		protected PluginLoadDelegate	m_delegate = null;
		protected object				m_arg;
		protected bool					m_bHandling = false;
		protected DirectUITexture		m_image;
		protected string				m_tiptitle = "";
		protected string				m_tipcontent = "";

		#region Constructors

		public LocationKey()
		{}

		public LocationKey(Category.CategoryID page, Verb action)
		{
			m_page = page;
			m_action = action;
		}


		#endregion

		#region Public Properties

		public string Tip_Title
		{
			get
			{
				return m_tiptitle;
			}
			set
			{
				m_tiptitle = value;
			}
		}

		public string Tip_Content
		{
			get
			{
				return m_tipcontent;
			}
			set
			{
				m_tipcontent = value;
			}
		}

		public DirectUITexture Image
		{
			get
			{
				return m_image;
			}
			set
			{
				m_image = value;
			}
		}

		public Category.CategoryID Page
		{
			get
			{
				return m_page;
			}
			set
			{
				m_page = value;
			}
		}

		public Verb Action
		{
			get
			{
				return m_action;
			}
			set
			{
				m_action = value;
			}
		}

		public string ButtonText
		{
			get
			{
				return m_buttonText;
			}
			set
			{
				m_buttonText = value;
			}
		}

		public string SelectionText
		{
			get
			{
				return m_selectionText;
			}
			set
			{
				m_selectionText = value;
			}
		}

		public PluginLoadDelegate PluginLoad
		{
			get
			{
				return m_delegate;
			}
			set
			{
				m_delegate = value;
			}
		}

		public object Argument
		{
			get
			{
				return m_arg;
			}
			set
			{
				m_arg = value;
			}
		}

		/// <summary>
		/// Flag recording whether this location has been handled; nothing here sets it
		/// automatically.
		/// </summary>
		public bool Handled
		{
			get
			{
				return m_bHandling;
			}
			set
			{
				m_bHandling = value;
			}
		}
		#endregion
	}
}
