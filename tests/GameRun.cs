// Runs the game as the example starts it, in a load context of its own, so that each test
// begins from a fresh program (the game keeps much of its state in static fields).
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
    static readonly string[] own = { "Example", "Game", "Stubs" };
    readonly Context context = new Context();
    readonly Assembly example;

    sealed class Context : AssemblyLoadContext
    {
        public Context() : base(true) { }

        protected override Assembly Load(AssemblyName name)
        {
            if (Array.IndexOf(own, name.Name) < 0) return null;
            return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
        }
    }

    /// <summary>Starts the game on "Home", with these saved PlayerPrefs (int, float or string) on the device.</summary>
    public GameRun(params (string key, object value)[] prefs)
    {
        example = context.LoadFromAssemblyName(new AssemblyName("Example"));
        foreach (var (key, value) in prefs)
            Static("UnityEngine.PlayerPrefs", value is int ? "SetInt" : value is float ? "SetFloat" : "SetString", key, value);
        Static("Host", "Start");
    }

    /// <summary>Carries out typed commands, one a line, and gives what they printed.</summary>
    public string Do(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines) Static("Host", "Execute", line, output);
        return output.ToString();
    }

    public Type Type(string name)
    {
        foreach (var a in new[] { "Game", "Stubs", "Example" })
        {
            var t = context.LoadFromAssemblyName(new AssemblyName(a)).GetType(name);
            if (t != null) return t;
        }
        throw new ArgumentException("no type " + name);
    }

    /// <summary>Calls a static method of the game, its stand-ins or the host.</summary>
    public object Static(string type, string method, params object[] args)
    {
        try { return Type(type).InvokeMember(method, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, null, args); }
        catch (TargetInvocationException e) { throw e.InnerException; }
    }

    /// <summary>A static field or property of the game, its stand-ins or the host (Instance, state, ...).</summary>
    public dynamic Get(string type, string member)
    {
        return Type(type).InvokeMember(member, BindingFlags.GetField | BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy, null, null, null);
    }

    public void SetStatic(string type, string member, object value)
    {
        Type(type).InvokeMember(member, BindingFlags.SetField | BindingFlags.SetProperty | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy, null, null, new[] { value });
    }

    /// <summary>The exceptions the game's scripts threw so far, as Unity logs them.</summary>
    public int Errors { get { return ((System.Collections.ICollection)Get("UnityEngine.Engine", "Errors")).Count; } }

    public dynamic New(string type, params object[] args) { return Activator.CreateInstance(Type(type), args); }

    public int Int(string key) { return (int)Static("UnityEngine.PlayerPrefs", "GetInt", key, 0); }
    public void SetInt(string key, int value) { Static("UnityEngine.PlayerPrefs", "SetInt", key, value); }
    public string Str(string key) { return (string)Static("UnityEngine.PlayerPrefs", "GetString", key, ""); }

    public void Dispose() { context.Unload(); }
}
