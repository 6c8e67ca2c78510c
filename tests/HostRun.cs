using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// Runs the start program (host) as the README does, with commands on standard input, and the
/// config server replacement beside it.
/// </summary>
public static class HostRun
{
	public static string RepoRoot
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Game.sln")))
			{
				dir = Path.GetDirectoryName(dir);
			}
			return dir;
		}
	}

	public static string NewPrefs(string content = "")
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, content);
		return file;
	}

	/// <summary>
	/// Standard output of the start given the commands; with no server named, the config hosts
	/// point at a closed port.
	/// </summary>
	public static string Run(string commands, params string[] args)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "host.dll"));
		if (Array.IndexOf(args, "--config-server") < 0)
		{
			info.ArgumentList.Add("--config-server");
			info.ArgumentList.Add("http://127.0.0.1:1");
		}
		foreach (string a in args)
		{
			info.ArgumentList.Add(a);
		}
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write(commands);
			p.StandardInput.Close();
			p.ErrorDataReceived += (s, e) => { };
			p.BeginErrorReadLine();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	/// <summary>
	/// Serves a folder over HTTP on a free local port, as the README's config server command does.
	/// </summary>
	public sealed class ConfigServer : IDisposable
	{
		readonly Process m_Process;
		public readonly string Url;

		public ConfigServer(string folder)
		{
			TcpListener probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
			probe.Start();
			int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port;
			ProcessStartInfo info = new ProcessStartInfo("python3") { RedirectStandardOutput = true, RedirectStandardError = true };
			foreach (string a in new string[] { "-m", "http.server", port.ToString(), "--bind", "127.0.0.1", "--directory", folder })
			{
				info.ArgumentList.Add(a);
			}
			m_Process = Process.Start(info);
			for (int i = 0; i < 100; i++)
			{
				try
				{
					using (new TcpClient("127.0.0.1", port))
					{
						return;
					}
				}
				catch (SocketException)
				{
					Thread.Sleep(100);
				}
			}
			throw new InvalidOperationException("config server did not start");
		}

		/// <summary>
		/// A config server whose switches file holds the given words and whose ads line is given.
		/// </summary>
		public static ConfigServer With(string switches, string ads = "0 0")
		{
			string folder = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "sortee_config.cfg"), switches);
			File.WriteAllText(Path.Combine(folder, "advertising.txt"), ads);
			return new ConfigServer(folder);
		}

		public void Dispose()
		{
			m_Process.Kill();
			m_Process.WaitForExit();
		}
	}
}
