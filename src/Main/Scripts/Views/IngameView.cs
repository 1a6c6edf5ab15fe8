/*
 * Holds the in-game screen's UI references and uses DOTween to show whether the trash and move
 * controls can be used. SetTrashAvailable tints both trash images and tilts the lid, and when
 * available it starts a repeating shake on the bottom part. SetMoveAvailable runs the same chained
 * recolor-and-slide animation on both move icons, in mirrored directions. Each entry point first
 * kills the tweens already running on its targets, so repeated calls restart the animations
 * instead of stacking them.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using DG.Tweening.Core;

namespace Assets.Main.Scripts.Views
{
    class IngameView : View
    {
        public float ProgressBarFullWidth = 175;

        //header
        [Header("Logo")]
        public RectTransform LogoContainer;
        public RectTransform LogoPart1;
        public RectTransform LogoPart2;

        //top
        [Header("Top")]
        public Button InfoButton;
        public Button PauseButton;
        public TextMeshProUGUI ScoreText;

        //shop
        public Button InAppPurchaseButton;
        public TextMeshProUGUI DiamondsText;
        public TextMeshProUGUI EarnedDiamondsText;

        public Button IngameLeaderboardButton;

        //progress bar
        [Header("Progress Bar")]
        public RectTransform ProgressBarContainer;
        public RectTransform ProgressBar;
        public TextMeshProUGUI LevelText;
        public ParticleSystem LevelUpParticles;

        //Tiles
        [Header("Tile Bar")]
        public RectTransform CenterContainer;
        public RectTransform[] TileContainers;

        //trash
        [Header("Trash")]
        public Image TrashTop;
        public Image TrashBottom;
        public Button TrashButton;
        public GameObject TrashRightCount;
        public TextMeshProUGUI TrashRightCountText;
        public GameObject TrashMask;
        public GameObject TrashPlus;
        public GameObject TrashInfinite;

        //move
        [Header("Move Button")]
        public TextMeshProUGUI MoveLabel;
        public Button MoveButton;
        public Image MoveIconTop;
        public Image MoveIconBottom;
        public GameObject MoveRightCount;
        public TextMeshProUGUI MoveRightCountText;
        public GameObject MovePlus;
        public GameObject MoveInfinite;
        public Color MoveActiveColor = Color.white;
        /// <summary>
        /// Also serves as the unavailable tint for both trash images in SetTrashAvailable.
        /// </summary>
        public Color MoveDeactiveColor = Color.white;

        //rewarded video
        [Header("Rewarded Video Button")]
        public Button RewardedVideoButton;
        public GameObject RewardedTimerContainer;
        public TextMeshProUGUI RewardedTimerText;
        public RectTransform RewardedDiamondsContainer;
        public ParticleSystem RewardedParticles;
        public TextMeshProUGUI RewardedVideoButtonRewardText;
        public TextMeshProUGUI AdTimerText;

        //bottom
        [Header("Bottom Lock")]
        public GameObject BottomLockContainer;
        public TextMeshProUGUI BottomLockText;

        [Header("Particles")]
        public ParticleSystem ConfettiParticles;

        [Header("Congrats")]
        public GameObject CongratsText;

        public void SetTrashAvailable(bool available)
        {
            Color color = Color.white;
            // When available the lid tilts to -20 degrees on z, and when unavailable it returns to
            // 0.
            var angle = -20f;

            if (!available)
            {
                color = MoveDeactiveColor;
                angle = 0;
            }

            TrashTop.DOKill();
            TrashTop.GetComponent<RectTransform>().DOKill();
            // Resetting to upright after the kill makes DORotate start from zero rather than from
            // a half-finished angle.
            TrashTop.GetComponent<RectTransform>().rotation = Quaternion.Euler(Vector3.zero);
            TrashTop.DOColor(color, 0.2f);
            TrashTop.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, angle), 0.3f);

            // Killing the bottom's RectTransform tweens also ends any running ShakeTrash loop,
            // because a killed tween does not run its OnComplete.
            TrashBottom.DOKill();
            TrashBottom.GetComponent<RectTransform>().DOKill();
            TrashBottom.GetComponent<RectTransform>().rotation = Quaternion.Euler(Vector3.zero);
            TrashBottom.DOColor(color, 0.2f);
            // Only the available state restarts the shake loop; otherwise the bottom part stays
            // upright.
            if (available) ShakeTrash();
            else TrashBottom.GetComponent<RectTransform>().rotation = Quaternion.Euler(Vector3.zero);
        }

        private void ShakeTrash()
        {
            TrashBottom.GetComponent<RectTransform>().rotation = Quaternion.Euler(Vector3.zero);
            // Each pass waits 3 seconds, then shakes for 0.5 seconds up to 30 degrees on z with
            // fade-out, so the trash wiggles about every 3.5 seconds until SetTrashAvailable kills
            // it.
            TrashBottom.GetComponent<RectTransform>().DOShakeRotation(0.5f, new Vector3(0, 0, 30), 10, 90, true)
                .SetDelay(3).OnComplete(() => ShakeTrash());
        }

        public void SetMoveAvailable(bool available)
        {
            // Both icons run the same sequence, with the direction mirrored by the top flag.
            SetMoveAvailable(available, true);
            SetMoveAvailable(available, false);
        }

        private void SetMoveAvailable(bool available, bool top)
        {
            var img = top ? MoveIconTop : MoveIconBottom;
            var rect = img.GetComponent<RectTransform>();

            // The slide tweens created in the callbacks also target rect, so this kill stops a
            // sequence partway through it.
            img.DOKill();
            rect.DOKill();

            // Color fades over 0.2 seconds before any movement. For the top icon, traced: it
            // slides to x = -80, snaps to +80, then slides to +3. The bottom icon slides to +80,
            // snaps to -80, and settles at -3.
            img.DOColor(available ? MoveActiveColor : MoveDeactiveColor, 0.2f).OnComplete(() =>
            {
                rect.DOAnchorPosX(80 * (top ? -1 : 1), 0.3f).OnComplete(() =>
                {
                    var pos = rect.anchoredPosition;
                    pos.x = 80 * (!top ? -1 : 1);
                    rect.anchoredPosition = pos;
                    rect.DOAnchorPosX(3 * (!top ? -1 : 1), 0.3f);
                });
            });
        }
    }
}
