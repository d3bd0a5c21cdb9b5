/*
 * Wraps one SonicMediaPlayerLib SlideClass, created in the constructor, and forwards each property
 * straight to it. Native returns that same wrapped object, so changes made through either path
 * affect one slide.
 */
using SonicMediaPlayerLib;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for SlideElement.
	/// </summary>
	public class SlideElement
	{
		SlideClass		m_slide = null;

		public SlideElement()
		{
			m_slide = new SlideClass();
		}
		public void SetDefault(string szPath)
		{
			// Sets the slide duration to 5 before setting the path; the other properties keep
			// whatever values SlideClass starts with.
			m_slide.SlideDuration = 5;
			Path = szPath;
		}
		public SlideClass Native
		{
			get{return m_slide;}
		}
		public string Path
		{
			get	{return m_slide.Path;}
			set	{m_slide.Path = value;}
		}
		public string Caption
		{
			get	{return m_slide.caption;}
			set  {m_slide.caption = value;}
		}
		public uint BackColor
		{
			get {return m_slide.BkgrColor;}
			set {m_slide.BkgrColor = value;}
		}
		public SonicMediaPlayerLib.Rotation Rotation
		{
			get {return m_slide.Rotation;}
			set {m_slide.Rotation = value;}
		}
		public string TransitionName
		{
			get	{return m_slide.TransitionName;}
			set	{m_slide.TransitionName = value;}
		}
		public double TransitionDuration
		{
			get	{return m_slide.TransitionDuration;}
			set	{m_slide.TransitionDuration = value;}
		}
		public double SlideDuration
		{
			get	{return m_slide.SlideDuration;}
			set	{m_slide.SlideDuration = value;}
		}
	}
}
