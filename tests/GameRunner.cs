using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>
/// Plays the example host as a player does (typed commands in, printed log and screen out), each
/// time in a fresh load context so the game's static state starts anew.
/// </summary>
static class GameRunner
{
	public static string NewPrefs() { return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt"); }

	public static string Play(string prefs, string commands, params string[] args)
	{
		return Play(prefs, commands, null, args);
	}

	/// <param name="before">runs on the fresh Stubs assembly before the game starts (test hooks).</param>
	public static string Play(string prefs, string commands, Action<Assembly> before, params string[] args)
	{
		Isolated context = new Isolated(AppContext.BaseDirectory);
		Assembly stubs = context.LoadFromAssemblyName(new AssemblyName("Stubs"));
		Assembly example = context.LoadFromAssemblyName(new AssemblyName("Example"));
		if (before != null) before(stubs);
		StringWriter output = new StringWriter();
		string[] all = new string[args.Length + 2];
		all[0] = "--prefs";
		all[1] = prefs;
		args.CopyTo(all, 2);
		example.GetType("Host").GetMethod("Run").Invoke(null, new object[] { all, new StringReader(commands), output });
		context.Unload();
		return output.ToString();
	}

	class Isolated : AssemblyLoadContext
	{
		readonly string dir;
		public Isolated(string dir) : base(true) { this.dir = dir; }
		protected override Assembly Load(AssemblyName name)
		{
			if (name.Name != "Stubs" && name.Name != "Game" && name.Name != "Example") return null;
			return LoadFromAssemblyPath(Path.Combine(dir, name.Name + ".dll"));
		}
	}
}
