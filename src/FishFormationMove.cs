using UnityEngine;

namespace Game.Manager
{
    /// <summary>
    /// Starts the splineMove on the same GameObject along path once delayTime seconds have passed.
    /// path and delayTime are set right after AddComponent, so they are read from Start on.
    /// </summary>
    public class FishFormationMove : MonoBehaviour
    {
        public SWS.PathManager path;
        public float delayTime;

        private SWS.splineMove sm;
        private float time = 0f;
        private bool startMoving = false;

        void Start()
        {
            sm = GetComponent<SWS.splineMove>();
        }

        void Update()
        {
            if (!startMoving)
            {
                time += Time.deltaTime;
                if (time >= delayTime)
                {
                    sm.pathContainer = path;
                    sm.StartMove();
                    startMoving = true;
                }
            }
        }
    }
}
