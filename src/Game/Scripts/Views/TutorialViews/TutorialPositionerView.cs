/*
 * On start, picks the Positions entry whose z (width/height ratio) is closest to the screen's
 * aspect ratio and applies its x and y as the anchored position.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Views.TutorialViews
{
    public class TutorialPositionerView : MonoBehaviour
    {
        [Header("x = x position")]
        [Space(-10)]
        [Header("y = y position")]
        [Space(-10)]
        [Header("z = Width / Height")]
        public Vector3[] Positions;

        public void Start()
        {
            float ratio = (float)Screen.width / (float)Screen.height;
            Debug.LogError("Ratio: " + ratio);

            var target = float.PositiveInfinity;
            var index = 0;
            
            // Strict "<" keeps the earlier entry on ties; e.g. at 1080×1920 (0.5625), entries with
            // z 0.5 and 0.75 differ by 0.0625 and 0.1875, so the first wins.
            for (int i = 0; i < Positions.Length; i++)
            {
                var distance = Mathf.Abs(Positions[i].z - ratio);
                if (distance < target)
                {
                    target = distance;
                    index = i;
                }
            }
            
            // Assigning the Vector3 to the Vector2 anchored position drops z.
            GetComponent<RectTransform>().anchoredPosition = Positions[index];
        }
    }
}
