// Stand-in for 2D Laser Pack's line laser (TwoDLaserPack.LineBasedLaser): nothing is drawn, so
// the number of active sub-lines and the arc's y range that the game sets have nowhere to go.
using UnityEngine;

namespace TwoDLaserPack
{
    public class LineBasedLaser : MonoBehaviour
    {
        public void ActiveSubList(int count) { }

        public void SetArcY(float min, float max) { }
    }
}
