/*
 * Tooltip generator base whose Generate always yields an empty title and contents and clears the
 * return-button flag for subclasses.
 */
using CommonUIManaged.Engine;

namespace CommonUIManaged.UIObjects
{
	public class BackAbleListToolTips : ITipsGenerator
	{
		protected bool m_nReturnButton = false;
		
		public BackAbleListToolTips()
		{
		}

		public virtual void Generate(int assembly, Button button, out string title, out string contents)
		{

			title = "";
			contents = "";
			m_nReturnButton = false;

		}

	}
}
