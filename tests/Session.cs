using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

/// <summary>Plays the example as a person would: its own process, typed commands, against the server's stand-in.</summary>
public sealed class Session
{
	public readonly string Url;
	public readonly string Data;

	public Session(string url = null, string data = null)
	{
		Url = url ?? StartServer();
		Data = data ?? Directory.CreateTempSubdirectory().FullName;
	}

	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public static string StartServer(string folder = null)
	{
		int port = FreePort();
		new Server(folder ?? AppContext.BaseDirectory).Start(port);
		return "http://127.0.0.1:" + port + "/";
	}

	/// <summary>What the example printed, split at each show.</summary>
	public string[] Play(params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { "exec", typeof(Program).Assembly.Location, Url, Data })
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true
		};
		using Process process = Process.Start(start);
		process.StandardInput.Write(string.Join("\n", commands) + "\n");
		process.StandardInput.Close();
		string output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		return output.Split("scene ");
	}

	public int Pictures { get { return Directory.GetFiles(Data, "*.png").Length; } }

	/// <summary>All the answers of a category's questions, each right or wrong, with Next between them.</summary>
	public static string[] Answers(params int[] answers)
	{
		return answers.SelectMany((a, i) => i == 0 ? new[] { "click A" + a } : new[] { "click Next", "click A" + a }).ToArray();
	}
}
