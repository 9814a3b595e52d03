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

    public GameRun()
    {
        example = context.LoadFromAssemblyName(new AssemblyName("Example"));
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

    public dynamic New(string type, params object[] args) { return Activator.CreateInstance(Type(type), args); }

    public int Int(string key) { return (int)Static("UnityEngine.PlayerPrefs", "GetInt", key, 0); }
    public void SetInt(string key, int value) { Static("UnityEngine.PlayerPrefs", "SetInt", key, value); }
    public string Str(string key) { return (string)Static("UnityEngine.PlayerPrefs", "GetString", key, ""); }

    public void Dispose() { context.Unload(); }
}
