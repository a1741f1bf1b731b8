using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

// The game server stand-in in its own process on the test host, with a data folder of its own; Dispose stops it
// and removes the folder.
sealed class GameServerRun : IDisposable
{
	readonly Process _process;
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "server-data-" + Guid.NewGuid().ToString("N"));
	// what the server printed so far
	public readonly System.Text.StringBuilder Output = new System.Text.StringBuilder();

	public GameServerRun(params string[] args)
	{
		ProcessStartInfo psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
		{
			WorkingDirectory = AppContext.BaseDirectory,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
		psi.ArgumentList.Add("--data");
		psi.ArgumentList.Add(DataDir);
		foreach (string arg in args)
			psi.ArgumentList.Add(arg);
		psi.Environment["GAME_SERVER_HOST"] = StartJobTest.Host;
		_process = Process.Start(psi);
		_process.OutputDataReceived += (s, e) => { lock (Output) Output.AppendLine(e.Data); };
		_process.BeginOutputReadLine();
		// ready once the web port answers
		for (int i = 0; i < 100; i++)
		{
			try
			{
				using (TcpClient c = new TcpClient(StartJobTest.Host, 2345))
					return;
			}
			catch (SocketException)
			{
				Thread.Sleep(100);
			}
		}
		throw new Exception("the game server stand-in did not start");
	}

	public void Dispose()
	{
		_process.Kill(true);
		_process.WaitForExit();
		if (Directory.Exists(DataDir))
			Directory.Delete(DataDir, true);
	}
}
