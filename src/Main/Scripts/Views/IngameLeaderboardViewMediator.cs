/*
 * Builds and animates the in-game leaderboard popup from View.List. On registration it adds the
 * view to breadcrumbs and destroys it at once if the list is empty. Otherwise it instantiates,
 * colours and fills one row per non-null entry, then runs a DOTween sequence that slides the panel
 * in. When animated, row 1 travels past the other rows to show a rank change, then the panel waits
 * ten seconds, slides out and destroys itself. The overlay button kills the sequence and slides
 * out early, and OnRemove pops breadcrumbs, kills the sequence and dispatches OnDestroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;

namespace Assets.Main.Scripts.Views
{
    internal class IngameLeaderboardViewMediator : Mediator
    {
        [Inject]
        public IngameLeaderboardView View { get; set; }

        [Inject]
        public IViewManagerService ViewManagerService { get; set; }

        [Inject]
        public IBreadcrumbsService BreadcrumbsService { get; set; }


        private Sequence _seq;
        private List<IngameLeaderboardItemView> _items = new List<IngameLeaderboardItemView>();

        public override void OnRegister()
        {
            // Added before the empty-list check, so it also happens when the view is destroyed
            // right away.
            BreadcrumbsService.Add(View, false);
            
            if(View.List == null || View.List.Length == 0)
            {
                ViewManagerService.Destroy(View);
                return;
            }

            View.OverlayButton.onClick.AddListener(OnCloseClicked);

            for (var i = 0; i < View.List.Length; i++)
            {
                var data = View.List[i];
                // Skipped entries still advance i, so the remaining rows keep their slot spacing.
                // _items then holds fewer rows than List, and its indices no longer match i.
                if (data == null) continue;

                var obj = GameObject.Instantiate(View.ItemPrefab);
                obj.GetComponent<RectTransform>().SetParent(View.ItemContainer, false);
                // Rows sit 125 units apart, with row i at y = -125 * i.
                obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, i * -125);

                if (View.Animated)
                {
                    if (View.GoingUp && i > 0)
                    {
                        // Going up, row 1 starts at the bottom slot (4 * -125 = -500). Rows 2 and
                        // later start one slot above their final place; for example, row 3 starts
                        // at -250 and later moves down to -375.
                        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, ((i == 1) ? 4 : i - 1) * -125);
                    }
                }
                else
                {
                    obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, i * -125);
                }

                var item = obj.GetComponent<IngameLeaderboardItemView>();

                var color = (data.IsMine) ? View.MineColor : View.OthersColor;
                item.Flap.color =
                item.Background.color = color;

                color = (data.IsMine) ? View.MineArrowColor : View.OthersArrowColor;
                item.UpArrow.color =
                    item.DownArrow.color = color;

                item.Dash.gameObject.SetActive(i == 0);

                // Going up, the player's row shows an up arrow and the other rows after the first
                // show a down arrow. Going down, these roles swap.
                item.DownArrow.gameObject.SetActive(View.GoingUp ? (i > 0 && !data.IsMine) : data.IsMine);
                item.UpArrow.gameObject.SetActive(!View.GoingUp ? (i > 0 && !data.IsMine) : data.IsMine);

                item.FirstLettersText.text = data.FirstLetters;
                item.NameText.text = data.Name;
                item.OrderText.text = data.Order;
                item.ScoreText.text = data.Score;

                _items.Add(item);
            }

            
            // Reorders row 1 among its siblings so it draws above the other rows while rising and
            // behind them while falling.
            if (View.GoingUp)
            {
                if(_items.Count > 1 && _items[1] != null)
                    _items[1].GetComponent<RectTransform>().SetAsLastSibling();
            }
            else
            {
                if (_items.Count > 1 && _items[1] != null)
                    _items[1].GetComponent<RectTransform>().SetAsFirstSibling();
            }

            _seq = DOTween.Sequence();
            // The slide-in to x = 0 happens in both modes. When not animated, nothing else is
            // queued, so the panel stays until it is closed.
            _seq.Append(View.GetComponent<RectTransform>().DOAnchorPosX(0, 0.5f).SetEase(Ease.OutBack));

            if (View.Animated)
            {
                _seq.AppendInterval(0.5f);

                if (View.GoingUp)
                {
                    if (_items.Count > 4 && _items[4] != null)
                        _seq.Append(_items[4].GetComponent<RectTransform>().DOAnchorPosY(-375 - 125, 0.3f));

                    if (_items.Count > 3 && _items[3] != null)
                        _seq.Append(_items[3].GetComponent<RectTransform>().DOAnchorPosY(-250 - 125, 0.3f));

                    if (_items.Count > 2 && _items[2] != null)
                        _seq.Append(_items[2].GetComponent<RectTransform>().DOAnchorPosY(-125 - 125, 0.5f));

                    // Insert uses absolute times. The 0.5s slide plus the 0.5s wait puts the start
                    // at 1s, so row 1 climbs at 1.0, 1.3 and 1.6s. Meanwhile the appended moves
                    // run: row 4 from 1.0 to 1.3s, row 3 from 1.3 to 1.6s, and row 2 from 1.6 to
                    // 2.1s.
                    if (_items.Count > 1 && _items[1] != null)
                        _seq.Insert(1f, _items[1].GetComponent<RectTransform>().DOAnchorPosY(-375, 0.3f));

                    if (_items.Count > 1 && _items[1] != null)
                        _seq.Insert(1.3f, _items[1].GetComponent<RectTransform>().DOAnchorPosY(-250, 0.3f));

                    if (_items.Count > 1 && _items[1] != null)
                        _seq.Insert(1.6f, _items[1].GetComponent<RectTransform>().DOAnchorPosY(-125, 0.3f));
                }
                else
                {
                    // Going down, the rows keep their unshifted starts. Rows 2 to 4 each move up
                    // one slot, while row 1 drops from -125 through -250 and -375 to -500.
                    if (_items.Count > 2 && _items[2] != null)
                        _seq.Append(_items[2].GetComponent<RectTransform>().DOAnchorPosY(-125, 0.3f));

                    if (_items.Count > 3 && _items[3] != null)
                        _seq.Append(_items[3].GetComponent<RectTransform>().DOAnchorPosY(-250, 0.3f));

                    if (_items.Count > 4 && _items[4] != null)
                        _seq.Append(_items[4].GetComponent<RectTransform>().DOAnchorPosY(-375, 0.3f));

                    if (_items.Count > 1 && _items[1] != null)
                        _seq.Insert(1f, _items[1].GetComponent<RectTransform>().DOAnchorPosY(-250, 0.5f));

                    if (_items.Count > 1 && _items[1] != null)
                        _seq.Insert(1.3f, _items[1].GetComponent<RectTransform>().DOAnchorPosY(-375, 0.5f));

                    if (_items.Count > 1 && _items[1] != null)
                        _seq.Insert(1.6f, _items[1].GetComponent<RectTransform>().DOAnchorPosY(-500, 0.5f));
                }

                // After the rank animation the panel holds for ten seconds, slides off to x =
                // -310, and then destroys itself.
                _seq.AppendInterval(10f);

                _seq.Append(View.GetComponent<RectTransform>().DOAnchorPosX(-310, 0.5f).SetEase(Ease.OutBack));

                _seq.AppendCallback(() => { ViewManagerService.Destroy(View); });
            }
        }

        private void OnCloseClicked()
        {
            // Removing the listener keeps further clicks from starting another slide-out.
            View.OverlayButton.onClick.RemoveListener(OnCloseClicked);

            if (_seq != null)
            {
                // Kill(false) stops the sequence without completing it, so its queued destroy
                // callback does not run and only the slide-out below destroys the view.
                _seq.Kill(false);
                _seq = null;
            }

            View.GetComponent<RectTransform>().DOAnchorPosX(-310, 0.5f).OnComplete(() =>
            {
                ViewManagerService.Destroy(View);
            });
        }


        public override void OnRemove()
        {
            BreadcrumbsService.Pop(View);

            // Killing here stops the sequence's pending tweens and destroy callback after the view
            // is removed.
            if (_seq != null)
            {
                _seq.Kill(false);
                _seq = null;
            }

            View.OnDestroyed.Dispatch();
        }
    }
}
