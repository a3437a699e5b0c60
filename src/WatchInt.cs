/// <summary>
/// Named watch variable holding an int that starts at zero.
/// </summary>
public class WatchInt : WatchVar
{
    private int _value = 0;
    public WatchInt(string name)
        : base(name)
    {
    }
    public int Value
    {
        get { return _value; }
        set { _value = value; }
    }

    /// <summary>
    /// Boxes the current int so callers using the WatchVar base read it as object.
    /// </summary>
    public override object GetValue()
    {
        return _value;
    }
}
