// The "peer" command: another player acting through the same stand-in servers as a second
// client (a chat partner, an opponent), so that a user can see both sides. Its sub-commands are
// registered by area (PeerChat.cs, PeerPvp.cs): peer VERB ARGS.
using System;
using System.Collections.Generic;
using System.IO;

public static partial class Peer
{
    static readonly Dictionary<string, Action<string, TextWriter>> verbs = new Dictionary<string, Action<string, TextWriter>>();

    static void Add(string verb, Action<string, TextWriter> run) { verbs[verb] = run; }

    static partial void RegisterChat();
    static partial void RegisterPvp();

    public static void Execute(string verb, string args, TextWriter output)
    {
        if (verbs.Count == 0) { RegisterChat(); RegisterPvp(); }
        if (verbs.TryGetValue(verb.ToLowerInvariant(), out var run)) run(args, output);
        else output.WriteLine("unknown peer command: " + verb + (verbs.Count > 0 ? " (" + string.Join(", ", verbs.Keys) + ")" : ""));
    }
}
