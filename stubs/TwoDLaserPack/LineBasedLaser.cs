// Stand-in for 2D Laser Pack's line laser (TwoDLaserPack.LineBasedLaser): nothing is drawn; it
// holds the number of active sub-lines and the arc's y range that the game sets, for the host to show.
using UnityEngine;

namespace TwoDLaserPack
{
    public class LineBasedLaser : MonoBehaviour
    {
        public int activeSubLines { get; private set; }
        public float arcYMin { get; private set; }
        public float arcYMax { get; private set; }

        public void ActiveSubList(int count) { activeSubLines = count; }

        public void SetArcY(float min, float max)
        {
            arcYMin = min;
            arcYMax = max;
        }
    }
}
