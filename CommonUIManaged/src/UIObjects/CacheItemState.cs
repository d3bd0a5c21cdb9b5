/*
 * Two-state marker recording whether a cached item is currently used or not.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using IAParser;
using CommonUIManaged.Engine;
using CommonUIManaged.Utility;

namespace CommonUIManaged.UIObjects
{
	public enum CacheItemState
    {
        USED,
        NOTUSED,
    }
}
