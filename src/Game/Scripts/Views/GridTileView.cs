/*
 * Shows one board cell: the tile sitting in it, the cell data, a background tint for hints, and an
 * optional lucky-number badge. The badge scales in and then loops a DOTween sequence that swaps
 * its star icons for diamond icons and back. Stopping the loop kills the sequence and returns the
 * stars to opaque and the diamonds to transparent.
 */
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;

namespace Assets.Game.Scripts.Views
{
  public class GridTileView : View
  {
    public TileView          Tile;
    public GridCellVO        Cell;
    public GameObject        Mask;

    [Header("Background")]
    public SpriteRenderer    Background;
    public Color             BackgroundDefaultColor = Color.white;
    public Color             BackgroundHintedColor = Color.white;

    [Header("Lucky Number")]
    public GameObject LuckyContainer;

    public ParticleSystem LuckyParticles;
    
    public TextMeshPro LuckyNumberText;
    public TextMeshPro MultiplyText;

    public GameObject LuckyIconsContainer;

    public SpriteRenderer[] Stars;
    public SpriteRenderer[] Diamonds;
    public Vector2[]        StarsNotPlacedLocation;
    public Vector2[]        StarsPlacedLocation;
    public Vector2[]        DiamondsNotPlacedLocation;
    public Vector2[]        DiamondsPlacedLocation;

    // Events
    public Signal OnGridCellChanged = new Signal();
    public Signal<TileView> OnTilePlaced = new Signal<TileView>();
    
    /// <summary>
    /// Holds the looping lucky sequence so StopLuckyAnimation can kill it.
    /// </summary>
    private Sequence _sequence;

    public void EnableLuckyNumber()
    {
      // The badge starts at zero scale and grows to full size over one second while its animation
      // starts.
      LuckyContainer.transform.localScale = Vector3.zero;
      LuckyContainer.SetActive(true);
      LuckyContainer.transform.DOScale(Vector3.one, 1);
      StartLuckyAnimation();
    }

    public void DisableLuckyNumber()
    {
      StopLuckyAnimation();
      LuckyContainer.SetActive(false);
    }

    private void StartLuckyAnimation()
    {
      // Stopping first means a repeated call never stacks two looping sequences on the same icons.
      StopLuckyAnimation();
      // Each loop waits 1 s, then fades each star out and its diamond in one at a time, waits 1 s,
      // and reverses. With three stars, that is 1 + 6 × 0.2 + 1 + 6 × 0.2 = 4.4 s per loop.
      // SetLoops(-1) repeats it without end. Diamonds is read with the star indices, so it must be
      // at least as long as Stars.
      _sequence = DOTween.Sequence();
      _sequence.AppendInterval(1);
      for (var i = 0; i < Stars.Length; i++)
      {
        _sequence.Append(Stars[i].DOFade(0, 0.2f));
        _sequence.Append(Diamonds[i].DOFade(1, 0.2f));
      }
      _sequence.AppendInterval(1);
      for (var i = 0; i < Stars.Length; i++)
      {
        _sequence.Append(Stars[i].DOFade(1, 0.2f));
        _sequence.Append(Diamonds[i].DOFade(0, 0.2f));
      }
      _sequence.SetLoops(-1);
    }

    private void StopLuckyAnimation()
    {
      if (_sequence != null)
      {
        _sequence.Kill();
        _sequence = null;
      }

      // Stars are reset to fully opaque and diamonds to fully transparent, which is the state the
      // sequence starts from.
      for (var i = 0; i < Stars.Length; i++)
      {
        Stars[i].DOKill();
        Stars[i].gameObject.SetActive(true);
        Stars[i].color = new Color(Stars[i].color.r, Stars[i].color.g, Stars[i].color.b, 1);
      }

      for (var i = 0; i < Diamonds.Length; i++)
      {
        Diamonds[i].DOKill();
        Diamonds[i].gameObject.SetActive(true);
        Diamonds[i].color = new Color(Diamonds[i].color.r, Diamonds[i].color.g, Diamonds[i].color.b, 0);
      }
    }

    /// <summary>
    /// All four location arrays and Diamonds are read with the star indices, so each must be at
    /// least as long as Stars.
    /// </summary>
    public void SetLuckyIconPositions(bool placed)
    {
      for (var i = 0; i < Stars.Length; i++)
      {
        Stars[i].transform.localPosition    = placed ? StarsPlacedLocation[i] : StarsNotPlacedLocation[i];
        Diamonds[i].transform.localPosition = placed ? DiamondsPlacedLocation[i] : DiamondsNotPlacedLocation[i];
      }
    }

    public void SetHinted(bool status)
    {
      // Killing any earlier colour tween first stops a quick toggle from fighting a fade that is
      // still running.
      Background.DOKill();
      Background.DOColor(status ? BackgroundHintedColor : BackgroundDefaultColor, 0.2f);
    }
  }
}
