/*
 * Animates a challenge panel that slides in from the left, swaps its two rows so the winner ends
 * above the loser, and slides out after ten seconds or on close. OnRegister sets the row texts,
 * builds the tween sequence and starts up to two photo downloads. OnCloseButtonClicked runs the
 * exit tween and destroys the view when it ends. OnRemove pops the breadcrumb, dispatches
 * OnDestroyed and stops pending downloads.
 */
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Assets.Main.Scripts.Views
{
    class ChallengeViewMediator : Mediator
	{
        private RectTransform _rect;
        /// <summary>
        /// OnRegister replaces this with x 0 and the panel's own y, and afterwards only that y is
        /// used, as the exit target's y.
        /// </summary>
        private Vector2 _position = new Vector2(-270, -235);

        private Coroutine[] _loadRoutine = new Coroutine[2];
        // The routines' requests, disposed once read or when OnRemove stops their routine.
        private WWW[] _requests = new WWW[2];

        [Inject] public ChallengeView View { get; set; }
        [Inject] public IViewManagerService ViewManagerService { get; set; }
        [Inject] public IBreadcrumbsService BreadcrumbsService { get; set; }

        public override void OnRegister()
		{
            BreadcrumbsService.Add(View, false);

            _rect = View.GetComponent<RectTransform>();
            // The panel keeps its layout y, starts 270 units left of x 0 and slides to x 0.
            _position = new Vector2(0, _rect.anchoredPosition.y);
            _rect.anchoredPosition = new Vector2(-270, _position.y);

            // Captured before any tween runs so each container moves to the other's starting spot.
            Vector2 topPos = View.TopContainer.anchoredPosition;
            Vector2 bottomPos = View.BottomContainer.anchoredPosition;

            Sequence seq = DOTween.Sequence();
            seq.Append(_rect.DOAnchorPos(_position, 0.5f).SetEase(Ease.OutSine));
            seq.AppendInterval(0.3f);
            seq.Append(View.TopContainer.DOAnchorPos(bottomPos, 0.5f));
            // Inserting at 0.8 seconds (the 0.5-second slide plus the 0.3-second pause) makes the
            // bottom container move at the same time as the top one instead of after it.
            seq.Insert(0.8f, View.BottomContainer.DOAnchorPos(topPos, 0.5f));

            if (View.Winner != null && View.Loser != null)
            {
                // The loser fills the top row and the winner the bottom row, so the swap leaves
                // the winner on top.
                View.TopNameText.text = View.Loser.Name;
                View.TopOrderText.text = View.Loser.Order.ToString();
                View.TopScoreText.text = View.Loser.Score.ToString();
                View.TopFirstLettersText.text = View.Loser.FirstLetters;

                View.BottomNameText.text = View.Winner.Name;
                View.BottomOrderText.text = View.Winner.Order.ToString();
                View.BottomScoreText.text = View.Winner.Score.ToString();
                View.BottomFirstLettersText.text = View.Winner.FirstLetters;

                for (int i = 0; i < 2; i++)
                {
                    if (_loadRoutine[i] != null)
                    {
                        StopCoroutine(_loadRoutine[i]);
                        _loadRoutine[i] = null;
                    }
                }

                // A picture that already has a texture is not downloaded again.
                if (View.TopProfilePicture.texture == null && !string.IsNullOrEmpty(View.Loser.PhotoUrl))
                {
                    _loadRoutine[0] = StartCoroutine(LoadPhoto(0, View.Loser.PhotoUrl, View.TopProfilePicture));
                }

                if (View.BottomProfilePicture.texture == null && !string.IsNullOrEmpty(View.Winner.PhotoUrl))
                {
                    _loadRoutine[1] = StartCoroutine(LoadPhoto(1, View.Winner.PhotoUrl, View.BottomProfilePicture));
                }
            }

            View.CloseButton.onClick.AddListener(OnCloseButtonClicked);
            // Closes automatically after 10 seconds. The check skips the close when the view or
            // its RectTransform is already gone, for example after a manual close.
            DOVirtual.DelayedCall(10, () =>
            {
                if (View == null || View.gameObject == null || _rect == null)
				{
                    return;
				}
                OnCloseButtonClicked();
            });
        }

        private void OnCloseButtonClicked()
		{
            // Slides back to x -270 at the same y over 0.5 seconds, and the view is destroyed only
            // when that tween completes.
            _rect
                .DOAnchorPos(new Vector2(-270, _position.y), 0.5f)
                .SetEase(Ease.InSine)
                .OnComplete(() => 
                {
                    ViewManagerService.Destroy(View);
                });
        }

        private IEnumerator LoadPhoto(int index, string url, UnityEngine.UI.RawImage target)
        {
            yield return null;

            // Requests a larger image when the URL contains width=70, so "...width=70" becomes
            // "...width=170&height=170". Other URLs are unchanged.
            url = url.Replace("width=70", "width=170&height=170");
            WWW www = _requests[index] = new WWW(url);
            yield return www;

            // A failed download shows no picture, not the question-mark texture WWW gives for it.
            target.texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
            www.Dispose();

            target.gameObject.SetActive(target.texture != null);
            // A null slot tells OnRemove that the request is already disposed.
            _loadRoutine[index] = null;
        }

        public override void OnRemove()
		{
            BreadcrumbsService.Pop(View);
            View.OnDestroyed.Dispatch();

            for (int i = 0; i < 2; i++)
            {
                if (_loadRoutine[i] != null)
                {
                    StopCoroutine(_loadRoutine[i]);
                    if (_requests[i] != null) _requests[i].Dispose();
                    _loadRoutine[i] = null;
                }
            }
        }
    }
}
