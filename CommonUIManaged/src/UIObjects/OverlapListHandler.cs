using CommonUIManaged.Engine;
using Microsoft.DirectX.Direct3D;

namespace CommonUIManaged.UIObjects
{
    // OverlapListHandler is an interface that the UI object that 
    // wants to use the independt Overlaylist class needs to implement
    public interface OverlapListHandler
    {
        void RegisterList(OverlapList list);
        void FillList(BasicPlayer player);
        void DrawList(PlayerBase player, Device device);
        /// <summary>
        /// Lets the list owner ask whether overlap is needed before it calls DrawList.
        /// </summary>
        bool NeedOverlap();
        void UnRegisterList();
    }
}
