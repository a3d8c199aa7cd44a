// Stand-in for the Tenjin install-attribution SDK, holding only what the game's code calls.
// Tenjin.getInstance(key) gives one BaseTenjin per key, which records opt-in/opt-out and each
// Connect; nothing is sent.
using System.Collections.Generic;

public static class Tenjin
{
    private static readonly Dictionary<string, BaseTenjin> Instances = new Dictionary<string, BaseTenjin>();

    public static BaseTenjin getInstance(string apiKey)
    {
        BaseTenjin instance;
        if (!Instances.TryGetValue(apiKey, out instance))
        {
            instance = new BaseTenjin();
            Instances[apiKey] = instance;
        }
        return instance;
    }

    // host side
    public static void ResetForHost()
    {
        Instances.Clear();
    }
}

public class BaseTenjin
{
    private readonly List<bool?> _connects = new List<bool?>();

    public void OptIn()
    {
        OptedIn = true;
    }

    public void OptOut()
    {
        OptedIn = false;
    }

    public void Connect()
    {
        _connects.Add(OptedIn);
    }

    // host side: true after OptIn, false after OptOut, null before either
    public bool? OptedIn { get; private set; }

    // host side: one entry per Connect, holding the opt-in state at that moment
    public IList<bool?> Connects
    {
        get { return _connects.AsReadOnly(); }
    }
}
