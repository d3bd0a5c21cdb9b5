/*
 * Base for wizard sessions. Destroy is an empty hook that subclasses may override.
 */
using CommonUIManaged.UIObjects;

namespace CommonUIManaged.Engine
{
	public abstract class WizardSession 
	{
        public virtual void Destroy()
        {
        }
		public Pane HomePane = null;
        public int FirstStep = 1;
	}
}
