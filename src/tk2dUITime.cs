using UnityEngine;

public static class tk2dUITime {
    
    static double lastRealTime;
    /// <summary>
    /// Until Init or Update runs, UI time steps at 1/60 s.
    /// </summary>
    static float _deltaTime = 0.016666668f;
    
    public static float deltaTime {
        get {
            return _deltaTime;
        }
    }
    
    public static void Init() {
        lastRealTime = UnityEngine.Time.realtimeSinceStartup;
        // Seeds the first step with the largest frame time Unity will report, before any frame is
        // measured.
        _deltaTime = UnityEngine.Time.maximumDeltaTime;
    }
    
    public static void Update() {
        //Time.realtimeSinceStartup could change because 
        //of server time synchronization, as well as 
        //user changing their system time. We always want
        //to eliminate any jumps that can happen because of 
        //this, so we have to limit the _deltaTime jump.
        
        float realTime = UnityEngine.Time.realtimeSinceStartup;
        // A near-zero scale counts as paused, and dividing by it would explode, so real elapsed
        // time is measured instead.
        if (UnityEngine.Time.timeScale < 0.001f) {
            // Capped at 1/15 s: a 2 s stall yields 0.0667, not 2.
            _deltaTime = Mathf.Min(0.06666667f, (float)(realTime - lastRealTime));
        }
        else {
            // Undoes the scaling: deltaTime 0.008 at timeScale 0.5 gives 0.016.
            _deltaTime = UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
        }
        // Stored on both paths, so the first paused frame measures only from the previous frame.
        lastRealTime = realTime;
    }
}
