/*
 * Skin engine for this application; its constructor passes every argument through to SkinEngine
 * except szAssembly, which it replaces with null.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using SOLDANEX;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;

namespace SOLDANEX
{
    public class SOLDANEXSkin : SkinEngine
    {
        public SOLDANEXSkin(string szSkinPath, SkinEngine parent, int iAssembly, string szAssembly, string szLangID)
            : base(szSkinPath, parent, iAssembly, null, szLangID)
        {
        }
    }
}
