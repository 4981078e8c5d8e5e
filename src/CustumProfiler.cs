/// <summary>
/// Empty class that declares no members and has no behaviour.
/// </summary>
public class CustumProfiler
{
}
