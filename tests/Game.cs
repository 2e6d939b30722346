using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game in this process as the start does, from a fresh data folder, and reads what it
/// prints. Typed commands run unpaced.
/// </summary>
public class Game : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	public readonly string DataPath;

	public Game(string dataPath = null, string language = "en_US.UTF-8")
	{
		DataPath = dataPath ?? Directory.CreateTempSubdirectory("swim").FullName;
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
		Environment.SetEnvironmentVariable("LANG", language);
		Console.SetOut(output);
		EngineHost.Reset(true);
		ResetStatics();
		Program.Start();
		Run("wait 2");
	}

	/// <summary>
	/// Forgets what a former run left in static fields, as a new process would.
	/// </summary>
	static void ResetStatics()
	{
		foreach (var type in typeof(Program).Assembly.GetTypes().Where(t => t.Namespace != "UnityEngine" && !t.Name.StartsWith("<") && !t.ContainsGenericParameters)) {
			foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (field.IsInitOnly || field.IsLiteral || field.FieldType.IsArray)
					continue;
				field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			}
		}
		LoadSceneManager.SceneId = 1;
	}

	/// <summary>
	/// Runs the commands and returns what the game printed meanwhile.
	/// </summary>
	public string Run(params string[] commands)
	{
		var start = output.GetStringBuilder().Length;
		foreach (var command in commands)
			Program.Execute(command);
		return output.ToString().Substring(start);
	}

	/// <summary>
	/// Everything the game printed since it started.
	/// </summary>
	public string Output {
		get { return output.ToString(); }
	}

	public string Screen()
	{
		return Program.Screen();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		EngineHost.Reset(true);
	}
}
