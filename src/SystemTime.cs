//
// SystemTime.cs
//

using System;
using UnityEngine;
 
public static class SystemTime {
    
    /// <summary>
    /// Read once at type initialization, and timeSinceLaunch subtracts it from the current time.
    /// </summary>
    private static double _timeAtLaunch = time;    
    public static double time {
        get {
            DateTime nw = DateTime.Now;
            long numTicks = nw.Ticks; // for .Net framework
            // Each tick is 100 ns, so multiplying by 1e-7 converts ticks to seconds.
            double ticksInSeconds = numTicks * 1e-7;
            return ticksInSeconds;
        }
    }
    public static double timeSinceLaunch {
        get {
            return time - _timeAtLaunch;
        }
    }
    
}
