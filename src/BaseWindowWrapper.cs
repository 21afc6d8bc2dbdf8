/// <summary>
/// Typed window base. Instance is WindowMgr's window for typeof(T), loaded closed (InitCtrl done) on
/// first use.
/// </summary>
public class BaseWindowWrapper<T> : BaseWindow where T : BaseWindow
{
    public static T Instance
    {
        get
        {
            return Singleton<WindowMgr>.Instance.GetWindow<T>();
        }
    }
}
