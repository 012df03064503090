/// <summary>
/// A panel whose enter step only runs the BasePanel behavior.
/// </summary>
public class PutawayScreen : BasePanel
{
    public override void OnEnter()
    {
        base.OnEnter();
    }
}
