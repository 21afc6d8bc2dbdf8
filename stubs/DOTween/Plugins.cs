// Stand-in for DOTween (DG.Tweening): the plugin namespaces that the game imports but does not use, one plain type each.
namespace DG.Tweening.Plugins
{
    public class Vector3Plugin { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
}
