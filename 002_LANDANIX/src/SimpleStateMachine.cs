/// <summary>
/// Derives from GOStateMachine unchanged, adding no state or behaviour.
/// </summary>
public class SimpleStateMachine : GOStateMachine
{
}
