/*
 * Static methods to show the status bar and set its style and animation; every method body is
 * empty, so calls change nothing.
 */
using UnityEngine;


public static class StatusBarManager
{
    public static void Show(bool isShow)
    {
        
    }
    
    public static void BarStyle(int style)
    {
     
	
    }

    public static void BarAnim(int anim)
    {
	

    }
}
