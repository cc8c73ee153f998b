// Stand-in for the device's native dialogs: lib__Internal.so (stubs/native) calls back here to open the rating dialog.
using System.Runtime.InteropServices;

internal static class NativeDialogs
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	delegate void Handler();

	[DllImport("__Internal")]
	static extern void _SetRateAskHandler(Handler handler);

	static Handler rateAsk;

	internal static void Register()
	{
		if (rateAsk != null)
		{
			return;
		}
		rateAsk = OnRateAsk;
		_SetRateAskHandler(rateAsk);
	}

	static void OnRateAsk()
	{
		GameActivity.instance.Open("Rate the game", "Do you like the game? Please rate it.", "Rater", "OnRateGame", "yes, never, no");
	}
}
