/* Stand-in for the device's native rating dialog: _ShowRateAsk hands the dialog to the handler the C# device stand-in registered. */
#include <stdio.h>

static void (*rate_ask_handler)(void);

void _SetRateAskHandler(void (*handler)(void))
{
	rate_ask_handler = handler;
}

void _ShowRateAsk(void)
{
	if (rate_ask_handler)
	{
		rate_ask_handler();
	}
	else
	{
		fprintf(stderr, "_ShowRateAsk: no dialog handler registered\n");
	}
}
