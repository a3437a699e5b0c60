/// <summary>
/// Named watch variable holding a bool that starts false.
/// </summary>
public class WatchBool : WatchVar
{
    private bool _value = false;
    public WatchBool(string name)
        : base(name)
    {
    }

    public bool Value
    {
        get { return _value; }
        set { _value = value; }
    }

    /// <summary>
    /// Boxes the current bool so callers using the WatchVar base read it as object.
    /// </summary>
    public override object GetValue()
    {
        return _value;
    }
}
