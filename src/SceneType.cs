/// <summary>
/// Three scene kinds with implicit values: Main is 0, Ground is 1 and Shop is 2.
/// </summary>
public enum SceneType
{
    Main,
    Ground,
    Shop
}
