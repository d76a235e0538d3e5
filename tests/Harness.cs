// Starts the game as the host does, on a data folder of its own and (when asked) with the game server
// stand-in on a free port of 127.0.0.1; frames run without waiting for the wall clock.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameServerStandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable {
	public readonly string DataDir;
	public GameServer Server;
	readonly bool ownsServer, ownsDataDir;

	public Game (bool withServer = true, string dataDir = null, GameServer server = null) {
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		ownsDataDir = dataDir == null;
		Directory.CreateDirectory(DataDir);
		Server = server;
		if (withServer && server == null) { Server = new GameServer(FreePort(), "News from the test server"); Server.Start(); ownsServer = true; }
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server == null ? "http://127.0.0.1:" + FreePort() : "http://127.0.0.1:" + Server.Port);
		Environment.SetEnvironmentVariable("GAME_DEV_PANEL", "1");
		Host.Paced = false;
		Host.Boot();
	}

	public static int FreePort () {
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>Quits and starts again on the same data folder and server.</summary>
	public Game Restart () { Host.Quit(); return new Game(Server != null, DataDir, Server); }

	public string Show () { return Host.Show(); }
	public void Run (params string[] commands) { foreach (string c in commands) Host.Execute(c); }
	public T Get<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	public void Dispose () {
		if (ownsServer) Server.Stop();
		if (ownsDataDir) Directory.Delete(DataDir, true);
	}
}
