// Stand-in helper for the outside SDKs: their log lines go to the host's log.
using System;
using UnityEngine;

internal static class PluginLog
{
	internal static void Write(string line)
	{
		Action<string> log = Host.Log;
		if (log != null)
		{
			log(line);
		}
	}
}
