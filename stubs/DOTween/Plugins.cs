// Stand-in for DOTween (DG.Tweening): the plugin namespaces that the game imports. Nothing in them is used;
// each holds the plain option/plugin types DOTween declares there, with no behaviour.
namespace DG.Tweening.Plugins
{
    public class Vector3Plugin { }

    public class FloatPlugin { }

    public class ColorPlugin { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
        public bool snapping;
    }

    public struct FloatOptions
    {
        public bool snapping;
    }

    public struct ColorOptions
    {
        public bool alphaOnly;
    }
}
