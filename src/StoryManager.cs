/// <summary>
/// Singleton whose Check method has an empty body and does nothing.
/// </summary>
public class StoryManager : Singleton<StoryManager>
{
    public void Check()
    {
    }
}
