using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Fixture : IDisposable
{
	readonly GameServer.Server server = new GameServer.Server();
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected static UiManager Ui => Singleton<UiManager>.Instance;
	protected static SaveData Data => Singleton<GameSettings>.Instance.data;

	[System.Runtime.InteropServices.DllImport("libc")]
	static extern int setenv(string name, string value, int overwrite);

	protected Fixture()
	{
		Host.Reset();
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Start(0));
		setenv("SSL_CERT_FILE", GameServer.Server.CertificateFile, 1);
		Scenes.Register();
	}

	protected static void Boot(float seconds = 3, bool tutorial = false)
	{
		SceneKit.Prepare[typeof(GameSettings)] = c => ((GameSettings)c).skipTutorial = !tutorial;
		UnityEngine.SceneManagement.SceneManager.LoadScene("Loader");
		Host.Run(seconds);
	}

	protected static void Restart(bool tutorial = false)
	{
		Host.Quit();
		Host.Reset();
		Scenes.Register();
		Boot(tutorial: tutorial);
	}

	protected static void Until(Func<bool> done)
	{
		for (System.Diagnostics.Stopwatch w = System.Diagnostics.Stopwatch.StartNew(); !done() && w.ElapsedMilliseconds < 20000; System.Threading.Thread.Sleep(1)) Host.Run(0.1f);
	}

	protected static void StartRun()
	{
		Boot();
		foreach (string c in new[] { "click Options", "wait 1", "click ControlsLeft", "click Home", "wait 1", "click Play" }) Program.Run(c);
		Host.Run(3);
	}

	public void Dispose()
	{
		Host.Reset();
		server.Stop();
		Directory.Delete(dataDir, true);
	}
}
