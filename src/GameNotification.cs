// Creating a cross-platform class  
public class GameNotification
{
    // Constructor method
    public GameNotification() { }
	
	public static GameNotification create()
	{
		GameNotification notification = null;

		#if PLATFORM_ANDROID

		notification = new GameAndroidNotification();
		notification.initialize();

		#elif PLATFORM_IOS

		notification = new GameIOSNotification();

		#endif

		return notification;
	}
	
	
	public virtual void initialize()
	{
	}

	
    // Setting a notification
    public virtual void setNotification(int id, int delay, string message)
    {
    }

	public virtual void cancelNotifications()
	{
	}
}
