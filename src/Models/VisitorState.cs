/// <summary>
/// Enumerates the states a visitor can be in; Walk is the default value 0.
/// </summary>
public enum VisitorState
{
    Walk,
    Arrived,
    ActionExit,
    Despawn
}
