/*
 * Provides an edit for file names that drops typed characters that Windows does not allow in file
 * names. Every other key goes to the base Edit handling.
 */
using System.Xml;
using System.Windows.Forms;
using CommonUIManaged.Utility;
using CommonUIManaged.Engine;

namespace CommonUIManaged.UIObjects
{
    public class FileNameEdit : Edit
    {
        #region ctor
        public FileNameEdit(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly)
        {
        }
        #endregion
        #region overrides
        private int GetExtLength(string name)
        {
            // A null name counts as no extension; an empty extension also gives 0, and otherwise
            // the result is the extension's length.
            if(name == null)
                return 0;
            string ext = FilePathUtil.ExtractExtension(name);
            if(ext == "")
                return 0;
            return ext.Length;
        }
        /// <summary>
        /// Returns the whole name length, or 0 when Name is null, so the extension counts toward
        /// the editable length.
        /// </summary>
        public override int EditableLength()
        {
            if (Name != null)
            {
                GetExtLength(Name);
                return Name.Length;
            }
            else
                return 0;
        }
      public override void OnKeyPress(object sender, KeyPressEventArgs e)
      {
        // Returning without calling the base handler drops the character, so none of these nine
        // characters is ever added to the name.
        if (e.KeyChar == '\\' ||
            e.KeyChar == '/' ||
            e.KeyChar == ':' ||
            e.KeyChar == '*' ||
            e.KeyChar == '?' ||
            e.KeyChar == '"' ||
            e.KeyChar == '<' ||
            e.KeyChar == '>' ||
            e.KeyChar == '|' )
        return;
        else
          base.OnKeyPress(sender, e);
      }
        #endregion
    }
}
