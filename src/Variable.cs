/// <summary>
/// Kill count and kill target of the current wave or state.
/// </summary>
public class Variable
{
    public static int Killed;
    public static int Target;

    public static void Reset()
    {
        Killed = 0;
    }
}
