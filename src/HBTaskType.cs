/// <summary>
/// Login is the default (0): tasks of that type start at progress 1.
/// </summary>
public enum HBTaskType
{
    Login,
    Spin,
}
