/*
 * Defines a plugin manager class whose constructor takes nothing and sets nothing.
 */
namespace VelmeNix.Plugin
{
    public class PluginManager
    {
        public PluginManager()
        {
        }
    }   
}
