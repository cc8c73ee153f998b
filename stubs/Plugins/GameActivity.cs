// Stand-in for the game's Android activity (Java side): Flurry calls, popups and screen blocking are logged; a popup with a callback waits for Answer.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameActivity : AndroidJavaObject
{
	public static GameActivity instance;

	public readonly List<string> FlurryCalls = new List<string>();

	string dialog;
	string dialogObject;
	string dialogCallback;

	public GameActivity()
	{
		instance = this;
		NativeDialogs.Register();
	}

	public string PendingDialog
	{
		get { return dialog; }
	}

	public override void Call(string methodName, params object[] args)
	{
		switch (methodName)
		{
			case "FlurryStartSession":
			case "FlurryEndSession":
			case "FlurryLogEvent":
			case "FlurryLogEventWithParams":
				string call = string.Join(" ", new string[] { methodName }.Concat(args.Select(a => Convert.ToString(a))));
				FlurryCalls.Add(call);
				PluginLog.Write("Flurry " + call);
				break;
			case "ShowPopUp":
				PluginLog.Write("Popup " + args[0] + ": " + args[1]);
				break;
			case "ShowPopUpWithCallback":
				Open((string)args[0], (string)args[1], (string)args[2], (string)args[3], "YES, NO");
				break;
			case "BlockScreen":
			case "UnlockScreen":
				PluginLog.Write("Activity " + methodName);
				break;
			default:
				// An unknown method throws MissingMethodException here, whereas Unity's Java
				// bridge reports a missing Java method with AndroidJavaException.
				throw new MissingMethodException("GameActivity", methodName);
		}
	}

	internal void Open(string title, string text, string objectName, string callback, string answers)
	{
		if (dialog != null)
		{
			PluginLog.Write("Dialog closed unanswered: " + dialog);
		}
		dialog = title + ": " + text;
		dialogObject = objectName;
		dialogCallback = callback;
		PluginLog.Write("Dialog " + dialog + " (answers " + answers + " to " + objectName + "." + callback + ")");
	}

	public void Answer(string text)
	{
		if (dialog == null)
		{
			throw new InvalidOperationException("No dialog is open.");
		}
		string objectName = dialogObject;
		string callback = dialogCallback;
		dialog = null;
		dialogObject = null;
		dialogCallback = null;
		PluginLog.Write("Answer " + text + " to " + objectName + "." + callback);
		Host.UnitySendMessage(objectName, callback, text);
	}
}
