// Stands in for the Vibration plug-in (static class Vibration): does nothing.
public static class Vibration
{
    public static void Vibrate(long milliseconds) { }
}
