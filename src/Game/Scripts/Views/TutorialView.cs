/*
 * Holds Inspector references for the tutorial overlay: a Hand RectTransform and, for each of the
 * five steps 1-1, 1-2, 1-3, 2-1 and 3-1, a container GameObject, the RectTransform of its text box
 * and a TextMeshProUGUI label. It has no behaviour of its own; other code must show, hide and
 * position these.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace Assets.Game.Scripts.Views
{
    public class TutorialView : View
    {
        public RectTransform Hand;

        [Header("Step 1-1")] 
        public GameObject Step11Container;
        public RectTransform Step11TextContainer;
        public TextMeshProUGUI Step11Text;

        [Header("Step 1-2")] 
        public GameObject Step12Container;
        public RectTransform Step12TextContainer;
        public TextMeshProUGUI Step12Text;
        
        [Header("Step 1-3")] 
        public GameObject Step13Container;
        public RectTransform Step13TextContainer;
        public TextMeshProUGUI Step13Text;
        
        [Header("Step 2-1")]
        public GameObject Step21Container;
        public RectTransform Step21TextContainer;
        public TextMeshProUGUI Step21Text;
        
        [Header("Step 3-1")]
        public GameObject Step31Container;
        public RectTransform Step31TextContainer;
        public TextMeshProUGUI Step31Text;
    }
}
