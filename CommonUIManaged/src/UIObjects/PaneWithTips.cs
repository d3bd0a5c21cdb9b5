/*
 * Pane that shows a tooltip in two text children keyed "tooltip.title" and "tooltip.tip" by
 * setting their Name. Either child may be missing and is then skipped. SetTooltip passes the
 * strings through the overridable PreSetTooltipToText hook first. The base hook replaces one
 * specific tip key with another string loaded from the resource manager. SetDefaultToolTips uses
 * an overridable source that yields empty strings unless a subclass overrides it.
 */
using System.Xml;
using CommonUIManaged.Engine;


namespace CommonUIManaged.UIObjects
{
	/// <summary>
    /// Stipulation:
    /// 1. Each Pane may have only one explict background (i.e. UI object "background")
    /// Summary description for Pane.
	/// </summary>
	public class PaneWithTips : Pane
	{
        public PaneWithTips(UIObject parent, System.Xml.XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
        }
        public override void Loaded()
        {
            base.Loaded();
        }

        private void SetTooltipToText(string title, string tip)
        {
            Text txtTitle = this.Children["tooltip.title"] as Text;
            if (txtTitle != null)
            {
                txtTitle.Name = title;
            }

            Text txtTip = this.Children["tooltip.tip"] as Text;
            if (txtTip != null)
            {
                txtTip.Name = tip;
            }
        }

        public void SetDefaultToolTips()
        {
            string title, tip;
            this.SetDefaultToolTips(out title, out tip);
            SetTooltipToText(title, tip);
        }

        public void SetTooltip(string title, string tip)
        {
            // The incoming arguments are reused as the out targets, so the hook's replacements
            // overwrite them before display.
            PreSetTooltipToText(title, tip, out title, out tip);
            SetTooltipToText(title, tip);
        }

        protected virtual void PreSetTooltipToText(string oldtitle, string oldtip,
            out string newtitle, out string newtip)
        {
            newtitle = oldtitle;
            newtip = oldtip;

            if (oldtip == "tips.special.string.play.button.content")
            {
                newtip = ResourceManager.theResourceManager.GetString(Assembly, "tips.special.string.play.button.default.content");
            }
        }

        protected virtual void SetDefaultToolTips(out string title, out string tip)
        {
            title = "";
            tip = "";
        }
	}
}
