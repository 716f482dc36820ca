using Firebase.Analytics;

public class Analytics : Singleton<Analytics>
{
	public void logStartEvent()
	{
		FirebaseAnalytics.LogEvent("start");
	}

	public void logCloseEvent()
	{
		FirebaseAnalytics.LogEvent("close");
	}

	public void logScreenEvent(string screen)
	{
		FirebaseAnalytics.LogEvent("screen", new Parameter("name", screen));
	}

	public void logPopupEvent(string popup)
	{
		FirebaseAnalytics.LogEvent("popup", new Parameter("name", popup));
	}

	public void logPurchaseEvent(string item, Currency currency, int price)
	{
		FirebaseAnalytics.LogEvent("purchase", new Parameter("item", item), new Parameter("currency", currency.ToString()), new Parameter("price", price));
	}

	public void logQuestEvent(string quest, Currency currency, int price)
	{
		FirebaseAnalytics.LogEvent("quest", new Parameter("name", quest), new Parameter("currency", currency.ToString()), new Parameter("price", price));
	}

	public void logMinigameEvent(string type, int difficulty, bool success)
	{
		FirebaseAnalytics.LogEvent("minigame", new Parameter("type", type), new Parameter("difficulty", difficulty), new Parameter("success", success));
	}

	public void logDeathEvent(string type)
	{
		FirebaseAnalytics.LogEvent("death", new Parameter("type", type));
	}

	public void logInjureEvent(string type)
	{
		FirebaseAnalytics.LogEvent("injure", new Parameter("type", type));
	}

	public void logLevelDoneEvent()
	{
		FirebaseAnalytics.LogEvent("level_done");
	}

	public void logRedeemEvent(string code)
	{
		FirebaseAnalytics.LogEvent("redeem", new Parameter("code", code));
	}
}
