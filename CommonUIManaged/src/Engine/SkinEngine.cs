/*
 * Opens one skin archive as a zip file and, in the constructor, builds readers for its images,
 * control styles, fonts, text, colors and remote keys. It also turns skin XML into UIObject trees:
 * a file's root element names a class, ObjectFactory searches assemblies in a fixed order for that
 * type and constructs it with the parent, the node and this skin's index, and the new object then
 * creates its own children. The zip is kept as a field because the image reader receives it and
 * later object loads read from it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using CommonUIManaged.UIObjects;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for SkinEngine.
	/// </summary>
	public class SkinEngine
	{
		/// <summary>
		/// This flag is static, so it switches console logging of created objects on or off for
		/// every engine at once.
		/// </summary>
		protected static bool m_verboseOutput = false;

		private SkinEngine m_parentEngine;

		/// <summary>
		/// This list is static and shared by all engines, so an assembly registered through any
		/// engine is searched by every one.
		/// </summary>
		protected static ArrayList m_extraAssemblies = null;
		protected string m_strAssembly;
		protected int m_iAssembly;
		public string SkinAssembly
		{
			get{return m_strAssembly;}
		}


		private ImageReader m_imageReader;
		private FontReader m_fontReader;
		private StringReader m_stringReader;
		private StringReader m_defaultLangStringReader;
		private ControlStyleReader m_controlStyleReader;
		private ColorReader m_colorReader;
		private RemoteReader m_remoteReader;

		public ImageReader Image
		{
			get {return m_imageReader;}
		}
		public FontReader Font  
		{
			get {return m_fontReader;}
		}
		public StringReader String 
		{
			get{return m_stringReader;}
		}
		public StringReader DefaultString
		{
			get{return m_defaultLangStringReader;}
		}
		public ControlStyleReader ControlStyle 
		{
			get{return m_controlStyleReader;}
		}
		public ColorReader Color
		{
			get{return m_colorReader ;}
		}
		public RemoteReader Remote
		{
			get{return m_remoteReader ;}
		}

		protected ZipFile m_zipFile = null;
		public SkinEngine(string szSkinPath, 
				SkinEngine parent, int iAssembly, string szAssembly, string szLangID)
		{
			//open a skin
			m_zipFile = new ZipFile(szSkinPath);
			m_parentEngine = parent;
			m_iAssembly = iAssembly; 
			m_strAssembly = szAssembly;

			XmlDocument doc = null;
			//bitmap.xml
			doc = LoadXMLFile("Bitmaps.xml");
			m_imageReader = new ImageReader(doc, m_zipFile);
			//control.xml
			doc = LoadXMLFile("Controls.xml");
			m_controlStyleReader = new ControlStyleReader(doc);
			//fonts .xml
			doc = LoadXMLFile("Fonts.xml");
			m_fontReader = new FontReader(doc);

			//stringxml
			string szLangFile = "Text.xml";
			doc = LoadXMLFile(szLangFile);
			m_defaultLangStringReader = new StringReader(doc);

			// Text.xml is always loaded as the default. A language file is read only for IDs other
			// than "ENU", so "DEU" loads both Text.xml and Text_DEU.xml, while "ENU" leaves the
			// String reader null.
			if(szLangID.CompareTo("ENU") != 0)
			{
				szLangFile = "Text_" + szLangID + ".xml";
				doc = LoadXMLFile(szLangFile);
				m_stringReader = new StringReader(doc);
			}
			//colors file
			doc = LoadXMLFile("Colors.xml");
			m_colorReader = new ColorReader(doc);

			//remote file
			doc = LoadXMLFile("Remote.xml");
			m_remoteReader = new RemoteReader(doc);
		}
		public UIObject CreateObjectFromFile(UIObject parent, string szFile)
		{
			XmlDocument doc = new XmlDocument(); 
			UIObject ret = null;

			XmlNode rootNode = null;

			try
			{
				ZipEntry entry = m_zipFile.GetEntry(szFile);
				// A missing entry is not an error here: rootNode stays null and the method returns
				// null. A load or parse failure is rethrown as error.filemissingfromskin.
				if(entry != null)
				{
					Stream s = m_zipFile.GetInputStream(entry);
					doc.Load(s);
					// this is necessary, since there may be whitespace 
					// before the tag <UIObject>
					for(int i=0, numNodes=doc.ChildNodes.Count; i<numNodes; i++)
					{
						// there may be a processing instruction before the root
						// element.  If so, we need to be sure to only select the
						// element type node, since processing instructions are
						// not valid UIObject's
						if(doc.ChildNodes[i].NodeType == XmlNodeType.Element)
						{
							rootNode = doc.ChildNodes[i];
							break;
						}
					}
				}
			}
			catch(Exception)
			{
				throw new CommonUIManagedException(m_iAssembly, "error.filemissingfromskin", 
						szFile, m_zipFile.Name);
			}
			if(rootNode != null)
			{
				ret = ObjectFactory(parent, rootNode);
			}
			// Only this variant records the source file name and attaches the new object to its
			// parent; CreateSingleObjectFromFile does neither.
			if(ret != null)
			{
				ret.XMLFileName = szFile;
				ret.Loaded();
				if(parent != null)
					parent.AddChild(ret);
			}
			return ret;
		}

		public UIObject CreateSingleObjectFromFile(UIObject parent, string szFile)
		{
			XmlDocument doc = new XmlDocument(); 
			UIObject ret = null;

			XmlNode rootNode = null;

			try
			{
				// There is no entry check here, so any failure to get or read the entry surfaces
				// as error.filemissingfromskin.
				ZipEntry entry = m_zipFile.GetEntry(szFile);
				Stream s = m_zipFile.GetInputStream(entry);
				doc.Load(s);
				// this is necessary, since there may be whitespace 
				// before the tag <UIObject>
				for(int i=0, numNodes=doc.ChildNodes.Count; i<numNodes; i++)
				{
					// there may be a processing instruction before the root
					// element.  If so, we need to be sure to only select the
					// element type node, since processing instructions are
					// not valid UIObject's
					if(doc.ChildNodes[i].NodeType == XmlNodeType.Element)
					{
						rootNode = doc.ChildNodes[i];
						break;
					}
				}
			}
			catch(Exception)
			{
				throw new CommonUIManagedException(m_iAssembly, "error.filemissingfromskin", 
						szFile, m_zipFile.Name);
			}
			if(rootNode != null)
			{
				ret = ObjectFactory(parent, rootNode);
			}
			if(ret != null)
			{
				ret.Loaded();
			}
			return ret;
		}

		public virtual UIObject ObjectFactory(UIObject parent, XmlNode node)
		{
			Type t = null;
			object uie = null;

			string className = node.Name;

			// The element name is used as the class name, so every candidate type needs a
			// constructor taking (UIObject, XmlNode, int), as PlayerBase has.
			object[] constructorArgs = new object[3]{parent,node, m_iAssembly};

			if(this.m_strAssembly != null)
			{
				// When this skin has a plugin assembly, it is loaded by path on every call and
				// searched first, so a plugin class with the same name as a built-in one wins.
				Assembly pluginAssembly 
					= Assembly.LoadFrom(m_strAssembly);
				t = pluginAssembly.GetType(className);
				if( t != null )
					if( (uie = Activator.CreateInstance(t, constructorArgs)) != null )
					{
						if(m_verboseOutput)
						{
							Console.WriteLine(uie + " : object created from plugin assembly.");
						}
					}
			}

			if(uie == null)
			{
				Assembly entryAssembly = Assembly.GetEntryAssembly();
				t = entryAssembly.GetType(className);
				if( t != null )
				{
					if( (uie = Activator.CreateInstance(t, constructorArgs)) != null )
					{
						if(m_verboseOutput)
						{
							Console.WriteLine(uie + " : object created from entry assembly.");
						}
					}
				}
				else
				{
					// The executing assembly is searched only when the entry assembly lacks the
					// type.
					Assembly thisAssembly = Assembly.GetExecutingAssembly();
					t = thisAssembly.GetType(className);
					if( t != null )
						if( (uie = Activator.CreateInstance(t, constructorArgs)) != null )
						{
							if(m_verboseOutput)
							{
								Console.WriteLine(uie + " : object created from executuing assembly.");
							}
						}
				}
			}


			if(uie == null)
			{
				int count = m_extraAssemblies!= null? m_extraAssemblies.Count : 0;
				
				// Registered assemblies are tried in registration order until one of them creates
				// the object.
				for( int i = 0; (m_extraAssemblies != null) && uie == null && i < count; i++ )
				{
					Assembly asmbly = m_extraAssemblies[i] as Assembly;
					t = asmbly.GetType(className);
					if( t != null )
						if( (uie = Activator.CreateInstance(t, constructorArgs)) != null )
						{
							if(m_verboseOutput)
							{
								Console.WriteLine(uie + " : object created from entry assembly.");
							}
						}
				}
			}

			if(uie == null)
			{
				throw new CommonUIManagedException(m_iAssembly, "error.cantcreateobject", className);
			}

			UIObject obj = uie as UIObject;

			if( obj != null )
			{
				// Children are created right after construction, so the whole subtree exists
				// before the callers run Loaded.
				obj.CreateChildren();
			}

			return obj;
		}

		public XmlDocument LoadXMLFile(string szPath)
		{
			ZipEntry anEntry = m_zipFile.GetEntry(szPath);
			XmlDocument doc = null;
			
			if(anEntry != null)
			{
				Stream s= m_zipFile.GetInputStream(anEntry);

				doc = new XmlDocument();
				doc.Load(s);
			}
			anEntry = null;

			return doc;
		}

		public void RegisterAssembly(Assembly a)
		{
			bool contains =  false;
			
			// Duplicates are detected by reference, so registering the same Assembly twice keeps
			// only one entry.
			if( m_extraAssemblies == null )
				m_extraAssemblies = new ArrayList();
			else
				for( int i = 0; !contains && i < m_extraAssemblies.Count; i++ )
				{
					Assembly assbly = m_extraAssemblies[i] as Assembly;
					if( assbly == a )
						contains = true;
				}

			if( !contains )
				m_extraAssemblies.Add( a );
		}
	}
}
