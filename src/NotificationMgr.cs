using RalbeVex.Public;

/// <summary>
/// The game's local notification: the daily puzzle reminder.
/// </summary>
public static class NotificationMgr
{
	public const int DAILY_NOTIFICATION_ID = 1;
	private const int DAILY_NOTIFICATION_HOUR = 20;

	/// <summary>
	/// Today's daily puzzle is solved, so the reminder (same id, replacing the old one) is set for
	/// tomorrow.
	/// </summary>
	public static void ModifyDailyNotificationOnDailyFinished()
	{
		string title = AY_Localization.GetText("DailyNotificationTitle");
		string message = AY_Localization.GetText("DailyNotificationMessage");
		AY_Notification.AddNotification(title, message, message, message, DAILY_NOTIFICATION_ID, 1, DAILY_NOTIFICATION_HOUR, 0, false, "daily");
	}
}
