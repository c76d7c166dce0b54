/*
 * Switches LED 1 on and off from a background thread, giving either one pulse or two pulses 100 ms
 * apart, each lasting intVibrateTime milliseconds. The trigger methods share two static flags:
 * blVibrateEnabled, which callers may set, and blCurrentlyVibrating, which marks a pulse in
 * progress and is cleared by the worker. If driving the LED throws, the message is shown and later
 * triggers do nothing until blVibrateEnabled is set back to true.
 */
using System;
using System.Threading;
using System.Windows.Forms;


namespace Vibration
{
    public class Vibration
   {
     public static void TriggerVibrate()
   {
    
     
    if (blCurrentlyVibrating == false && blVibrateEnabled == true )
    {
     
     // The pulse runs on its own thread so the sleeps below never block the calling UI thread.
     // The busy flag is set before it starts, so a second request right after is dropped too.
     blCurrentlyVibrating = true ;
     Thread VibrateThread = new Thread( new ThreadStart (Vibration.Vibrate));
     VibrateThread.Start ();

     
     }
    }

    /// <summary>
    /// Uses the same gate as TriggerVibrate, but the thread runs the two-pulse sequence.
    /// </summary>
    public static void TriggerVibrateTvice()
   {
    
     
    if (blCurrentlyVibrating == false && blVibrateEnabled == true )
    {
     
     blCurrentlyVibrating = true ;
     Thread VibrateThreadTvice = new Thread( new ThreadStart (Vibration.VibrateTvice));
     VibrateThreadTvice.Start ();

     
     }
    }


    private static void Vibrate()
    {
     
     try
     {
     
       WindowsCE.Forms.Led ledVibrator =  new WindowsCE.Forms.Led ();
       ledVibrator.SetLedStatus(1,WindowsCE.Forms.Led.LedState.On )  ;            
       
      Thread.Sleep(intVibrateTime);

      ledVibrator.SetLedStatus(1,WindowsCE.Forms.Led.LedState.Off )  ;              
        
      Thread.Sleep(0);

      // The flag is cleared only after the LED is off, so triggers made during the pulse are
      // ignored.
      blCurrentlyVibrating = false ;
     
     }

     catch(Exception e)
     {
      MessageBox.Show(e.Message );
      // Disabling keeps later triggers from failing the same way, and clearing the busy flag lets
      // them run again once re-enabled.
      blVibrateEnabled = false ;
      blCurrentlyVibrating = false ;
     
     }
    }
    private static void VibrateTvice()
    {
     
     try
     {
     
       WindowsCE.Forms.Led ledVibrator =  new WindowsCE.Forms.Led();
       ledVibrator.SetLedStatus(1,WindowsCE.Forms.Led.LedState.On )  ;            
       
      Thread.Sleep(intVibrateTime);

      ledVibrator.SetLedStatus(1,WindowsCE.Forms.Led.LedState.Off )  ;              
        
      // With the default 150, the sequence is 150 ms on, 100 off and 150 on, about 400 ms in all.
      Thread.Sleep(100);
      ledVibrator.SetLedStatus(1,WindowsCE.Forms.Led.LedState.On )  ;            
      Thread.Sleep(intVibrateTime);

      ledVibrator.SetLedStatus(1,WindowsCE.Forms.Led.LedState.Off )  ;              
        
      Thread.Sleep(0);

      blCurrentlyVibrating = false ;
     
     }

     catch(Exception e)
     {
      MessageBox.Show(e.Message );
      blVibrateEnabled = false ;
      blCurrentlyVibrating = false ;
     
     }
    }

    private static void StopVibrate()
    {
     
     
      WindowsCE.Forms.Led ledVibrator =  new WindowsCE.Forms.Led();
      
      blCurrentlyVibrating = false ;
    
    }

     #region ************************************ private agriments

     private static bool blCurrentlyVibrating  = false  ;

     #endregion

     #region ************************************ public variables

     public static bool blVibrateEnabled  = true ;
     public static int intVibrateTime  = 150 ;

    #endregion


   }

}
