/*
 * Drives the game screen's drag input: tiles, boosters and tutorial tiles each come through their
 * own drag input service, and this mediator turns each pickup and release into game signals. A
 * drag sets the state to Dragging, and Update moves the held item to follow the pointer. On
 * release all input is switched off, the state becomes Animating, and two raycasts find the drop
 * target. The first is at the item's own position and the second at the centre of the grid cell it
 * snapped to. Input comes back only through OnGameStateChanged when the state returns to Idle and
 * the game is not paused. OnRemove saves the round unless it is over, then resets the models and
 * destroys the input services.
 */
using System.Diagnostics.CodeAnalysis;
using Assets.Core.AudioService.Signals;
using Assets.Game.Scripts.DragInputService.Services.Interfaces;
using Assets.Game.Scripts.Signals;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Signals;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.Utils;
using Assets.Main.Scripts.Signals;
using Assets.Main.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Rendering;

namespace Assets.Game.Scripts.Views
{
  internal class GameViewMediator : Mediator
  {
    [Inject]
    public GameView View { get; set; }

    [Inject]
    public ISaveGameService SaveGameService { get; set; }

    [Inject]
    public ISuperRummyService SuperRummyService { get; set; }

    [Inject]
    public IIngameModel IngameModel { get; set; }

    [Inject]
    public IGridModel GridModel { get; set; }

    /// <summary>
    /// Tile, booster and tutorial drags each have their own IDragInputService property; OnRegister
    /// sets which view type each one handles and which start active.
    /// </summary>
    [Inject]
    public IDragInputService TileDragInputService { get; set; }

    [Inject]
    public IDragInputService BoosterDragInputService { get; set; }

    [Inject]
    public IDragInputService TutorialDragInputService { get; set; }

    [Inject]
    public ITutorialService TutorialService { get; set; }

    [Inject]
    public TileDropFailedSignal TileDropFailed { get; set; }

    [Inject]
    public DropTileToGridSignal DropTileToGrid { get; set; }

    [Inject]
    public DropTileToTrashSignal DropTileToTrash { get; set; }

    [Inject]
    public TileDroppedToMoveIndicatorSignal TileDroppedToMoveIndicator { get; set; }

    [Inject]
    public TileDragStartedSignal TileDragStarted { get; set; }

    [Inject]
    public TileDragEndedSignal TileDragEnded { get; set; }

    [Inject]
    public BoosterDragStartedSignal BoosterDragStarted { get; set; }

    [Inject]
    public BoosterDragEndedSignal BoosterDragEnded { get; set; }

    [Inject]
    public PauseGameSignal PauseGame { get; set; }

    [Inject]
    public GameStateChangedSignal GameStateChanged { get; set; }

    [Inject]
    public PlayAudioSignal PlayAudio { get; set; }

    [Inject]
    public BoosterUsedSignal BoosterUsed { get; set; }

    public override void OnRegister()
    {
      PauseGame.AddListener(OnPauseGame);
      GameStateChanged.AddListener(OnGameStateChanged);
      BoosterUsed.AddListener(OnBoosterUsed);

      TileDragInputService.Register<TileView>();
      TileDragInputService.OnDragStart.AddListener(OnDragStart);
      TileDragInputService.OnDragEnd.AddListener(OnDragEnd);
      TileDragInputService.Active = true;

      BoosterDragInputService.Register<BoosterView>();
      BoosterDragInputService.OnDragStart.AddListener(OnBoosterDragStart);
      BoosterDragInputService.OnDragEnd.AddListener(OnBoosterDragEnd);
      BoosterDragInputService.Active = true;

      TutorialDragInputService.Register<TileView>();
      TutorialDragInputService.OnDragStart.AddListener(OnTutorialDragStart);
      TutorialDragInputService.OnDragEnd.AddListener(OnTutorialDragEnd);
      TutorialDragInputService.Active = false;

      // A forced tutorial step or a game that was not loaded from a save starts a fresh round with
      // a reset model and a newly generated grid. While the tutorial runs, only tutorial input
      // stays on. A loaded game keeps its state.
      if (TutorialService.IsStepForced() || !IngameModel.LoadedGame)
      {
        if (TutorialService.Active || TutorialService.IsStepForced())
        {
          TutorialDragInputService.Active = true;
          TileDragInputService.Active     = false;
          BoosterDragInputService.Active  = false;
        }

        IngameModel.Reset();
        GridModel.Generate(View.GridSize.X, View.GridSize.Y, null);
      }
    }

    /// <summary>
    /// Only the two bombs and TNT have a sound here; other booster types, such as the Joker, play
    /// nothing.
    /// </summary>
    private void OnBoosterUsed(BoosterType booster)
    {
      switch (booster)
      {
        case BoosterType.HorizontalBomb:
        case BoosterType.VerticalBomb:
          PlayAudio.Dispatch(GameSounds.Instance.BoosterBomb, 1f);
          break;
        case BoosterType.Tnt:
          PlayAudio.Dispatch(GameSounds.Instance.BoosterTnt, 1f);
          break;
      }
    }

    /// <summary>
    /// This is the tile that follows the pointer in Update. It is set in OnDragStart and cleared by
    /// OnDragEnd or DropAll.
    /// </summary>
    private TileView _dragging;

    private void OnPauseGame(bool status)
    {
      _paused = status;
      if (status)
      {
        // Pausing releases anything still held as a failed drop, so nothing stays stuck to the
        // pointer.
        DropAll();
      }

      // Unpausing re-enables input only in the Idle state (the player's turn), so resuming during
      // an animation does not unlock dragging early; pausing always disables input.
      if (IngameModel.State != GameState.Idle && !status) return;

      if (TutorialService.Active)
      {
        TutorialDragInputService.Active = !status;
        TileDragInputService.Active     = false;
        BoosterDragInputService.Active  = false;
      }
      else
      {
        TileDragInputService.Active    = !status;
        BoosterDragInputService.Active = TileDragInputService.Active;
      }
    }

    /// <summary>
    /// The Dragging state is ignored, so the input services stay as they were when the drag began.
    /// Every other state enables input only if it is Idle and the game is not paused.
    /// </summary>
    private void OnGameStateChanged(GameState state)
    {
      if (state == GameState.Dragging) return;

      if (TutorialService.Active)
      {
        TutorialDragInputService.Active = state == GameState.Idle  && !_paused;
        TileDragInputService.Active     = false;
        BoosterDragInputService.Active  = false;
      }
      else
      {
        // As in the tutorial, tiles and boosters may be picked up only while the game is Idle, so
        // no new drag starts before a drop is resolved.
        TileDragInputService.Active =
          state == GameState.Idle && !_paused;
        BoosterDragInputService.Active = TileDragInputService.Active;
      }
    }

    /// <summary>
    /// Once the tutorial is inactive or done, this hands input back instead of starting a drag.
    /// Tutorial input goes off, and tile and booster input take the state it had.
    /// </summary>
    private void OnTutorialDragStart(Transform target)
    {
      if (!TutorialService.Active || TutorialService.Done)
      {
        var old = TutorialDragInputService.Active;
        TutorialDragInputService.Active = false;
        TileDragInputService.Active     = old;
        BoosterDragInputService.Active  = old;
        return;
      }

      var tileView = target.GetComponent<TileView>();

      // While the tutorial names a target tile, only that tile can be picked up. With no target,
      // any tile is allowed.
      if (TutorialService.GetCurrentTarget() != null &&
          !tileView.Tile.Equals(TutorialService.GetCurrentTarget())) return;

      OnDragStart(target);
    }

    /// <summary>
    /// This hands input back the same way as OnTutorialDragStart, but still finishes the drag so
    /// the held tile is resolved.
    /// </summary>
    private void OnTutorialDragEnd(Transform target)
    {
      if (!TutorialService.Active || TutorialService.Done)
      {
        var old = TutorialDragInputService.Active;
        TutorialDragInputService.Active = false;
        TileDragInputService.Active     = old;
        BoosterDragInputService.Active  = old;
        OnDragEnd(target);
        return;
      }

      var tileView = target.GetComponent<TileView>();
      // Releasing a tile other than the tutorial target counts as a failed drop and does not go
      // through OnDragEnd.
      if (TutorialService.GetCurrentTarget() != null &&
          !tileView.Tile.Equals(TutorialService.GetCurrentTarget()))
      {
        TileDropFailed.Dispatch(tileView);
        return;
      }

      OnDragEnd(target);
    }

    private void OnDragStart(Transform target)
    {
      // Any earlier tile or booster still held is released as failed first, so only one item is
      // ever dragged.
      DropAll();
      var tileView = target.GetComponent<TileView>();
      // A tile taken from a filled grid cell needs at least one move right or trash right left.
      // Without either, it shakes and stays put. Tiles with no cell skip this check.
      if (tileView.Cell           != null  &&
          !tileView.Cell.IsEmpty()         &&
          IngameModel.MoveRightCount  <= 0 &&
          IngameModel.TrashRightCount <= 0)
      {
        target.DOKill();
        target.rotation = Quaternion.Euler(Vector3.zero);
        target.DOShakeRotation(0.5f, new Vector3(0, 0, 30), 10, 90, false);
        Debug.LogError("Not have the move right!");
        return;
      }

      // Concrete tiles above level 1 cannot leave the grid; they get the same shake refusal.
      if (tileView.Cell != null  &&
          !tileView.Cell.IsEmpty() &&
          tileView.Cell.Type.VisualType == TileVisualType.Concrete &&
          tileView.Cell.Type.Level > 1)
      {
        target.DOKill();
        target.rotation = Quaternion.Euler(Vector3.zero);
        target.DOShakeRotation(0.5f, new Vector3(0, 0, 30), 10, 90, false);
        Debug.LogError("Concrete tile!");
        return;
      }

      // For a grid tile outside a forced tutorial step, an indicator shows only when exactly one
      // kind of right remains. With both rights left, all indicators stay hidden. The case with
      // neither right never gets here, because of the check above.
      if (!TutorialService.IsStepForced() && tileView.Cell != null &&
          !tileView.Cell.IsEmpty())
      {
        if (IngameModel.TrashRightCount > 0 && IngameModel.MoveRightCount > 0)
        {
          tileView.IndicatorMove.SetActive(false);
          tileView.IndicatorTrash.SetActive(false);
          tileView.IndicatorContainer.SetActive(false);
        }
        else if (IngameModel.MoveRightCount > 0)
        {
          tileView.IndicatorMove.SetActive(true);
          tileView.IndicatorTrash.SetActive(false);
          tileView.IndicatorContainer.SetActive(true);
        }
        else if (IngameModel.TrashRightCount > 0)
        {
          tileView.IndicatorMove.SetActive(false);
          tileView.IndicatorTrash.SetActive(true);
          tileView.IndicatorContainer.SetActive(true);
        }
      }

      var sortingGroup = target.GetComponent<SortingGroup>();

      // Sorting layer "Drag" with order 10 draws the tile above the board while it is held.
      // OnDragEnd puts it back.
      sortingGroup.sortingLayerName = "Drag";
      sortingGroup.sortingOrder     = 10;

      // Setting _dragging is what makes Update move the tile with the pointer.
      _dragging            = tileView;
      IngameModel.State    = GameState.Dragging;

      PlayAudio.Dispatch(GameSounds.Instance.TileDragStart, 1);
      TileDragStarted.Dispatch(_dragging);
    }

    private void OnDragEnd(Transform target)
    {
      // Releases are ignored unless they are for the tile that OnDragStart is holding.
      if (_dragging == null || _dragging.transform != target) return;
      // All input stays off until OnGameStateChanged sees Idle again, so no new drag can start
      // while this drop is being resolved.
      TutorialDragInputService.Active = false;
      TileDragInputService.Active     = false;
      BoosterDragInputService.Active  = TileDragInputService.Active;
      var dragging = _dragging;
      _dragging                       = null;
      dragging.IndicatorMove.SetActive(false);
      dragging.IndicatorTrash.SetActive(false);
      dragging.IndicatorContainer.SetActive(false);

      var sortingGroup = target.GetComponent<SortingGroup>();

      // A tile with no cell or an empty cell goes back to layer "Tile"; a tile on a filled cell
      // goes to "TileInGrid".
      sortingGroup.sortingLayerName = dragging.Cell == null || dragging.Cell.IsEmpty() ? "Tile" : "TileInGrid";
      sortingGroup.sortingOrder     = 0;

      IngameModel.State             = GameState.Animating;

      TileDragEnded.Dispatch(dragging);

      var pos = dragging.transform.position;

      // The column and row of the cell under the tile are computed and snapped to that cell's
      // centre. For example, at x 0.5, (0.5 - 1.95) / 0.98 is -1.48, which floors to -2, plus 4
      // gives column 2, and the centre x is -1.95 + 0.98 * 2 = 0.01. At y 1.0, 1.0 / 1.09 floors
      // to 0, so the row is 2 and the centre y is 2.66 - 1.09 * 2 = 0.48.
      int x = Mathf.FloorToInt((pos.x - 1.95f)/0.98f) + 4;
      int y = 2 - Mathf.FloorToInt((pos.y)/1.09f);
      
      
      pos.x = -1.95f + 0.98f * x;
      pos.y = 2.66f - 1.09f * y;
      pos   = Camera.main.WorldToScreenPoint(pos);
      
      //check for center and mouse position
      
      var positions = new []
      {
        Camera.main.WorldToScreenPoint(dragging.transform.position),
        pos,
      };

      
      
      // The tile's own position is probed first, then the snapped cell centre. The first hit on a
      // grid cell, trash or move view decides the drop.
      for(int i = 0; i < positions.Length; i++)
      {
        var ray  = Camera.main.ScreenPointToRay(positions[i]);
        var hits = Physics2D.RaycastAll(ray.origin, ray.direction);

        foreach (var hit in hits)
        {
          var targetHit = hit.transform;

          if (targetHit.GetComponent<GridTileView>() != null)
          {
            var targetView = targetHit.GetComponent<GridTileView>();

            // While the tutorial names a target position, a drop on any other cell fails.
            if (TutorialService.Active &&
                TutorialService.GetCurrentTargetPosition() != null &&
                !targetView.Cell.Position.Equals(TutorialService
                                                   .GetCurrentTargetPosition()))
            {
              TileDropFailed.Dispatch(dragging);
              return;
            }

            DropTileToGrid.Dispatch(dragging, targetView);
            return;
          }
          
          // Trash and move views accept drops only outside the tutorial; during the tutorial they
          // are passed over.
          if (!TutorialService.Active)
          {

            if (targetHit.GetComponent<TrashView>() != null)
            {
              DropTileToTrash.Dispatch(dragging,
                                       targetHit.GetComponent<TrashView>());
              return;
            }

            if (targetHit.GetComponent<MoveView>() != null)
            {
              // The move view gets its own signal, but the tile is still reported as a failed drop
              // right after.
              TileDroppedToMoveIndicator
                .Dispatch(dragging, targetHit.GetComponent<MoveView>());
              TileDropFailed.Dispatch(dragging);
              return;
            }

          }
        }
      }

      // If neither probe hit a target, the drop fails.
      TileDropFailed.Dispatch(dragging);
    }

    /// <summary>
    /// This is a TileView built from TilePrefab to stand for the booster while it is dragged. It is
    /// not one of the board's tiles.
    /// </summary>
    private TileView _draggingBooster;

    /// <summary>
    /// This is the bomb or TNT preview shown during a booster drag. OnBoosterDragEnd destroys it,
    /// and OnBoosterDragStart destroys any leftover one.
    /// </summary>
    private Transform _draggingBoosterPreview;
    
    private void OnBoosterDragStart(Transform target)
    {
      DropAll();
      
      // Boosters cannot be dragged during a forced tutorial step.
      if( TutorialService.IsStepForced() ) return;
      
      var booster = target.GetComponent<BoosterView>();
      
      if( booster == null ) return;
      
      var tile = Object.Instantiate(View.TilePrefab);
      tile.transform.SetParent(View.transform, false);
      tile.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 80, 0));
      
      var tileView = tile.GetComponent<TileView>();
      
      tileView.DefaultPosition = tile.transform.position;
      
      // A Joker becomes a joker tile with TileColor.None, and every other type becomes a booster
      // tile. BoosterType is stored on the tile so Update can choose the preview behaviour.
      tileView.Tile            = booster.Type == BoosterType.Joker ? TileVO.Joker(TileColor.None) : TileVO.Booster(booster.Type);
      
      tileView.Tile.BoosterType = booster.Type;

      var sortingGroup = tileView.GetComponent<SortingGroup>();

      sortingGroup.sortingLayerName = "Drag";
      sortingGroup.sortingOrder     = 10;

      _draggingBooster            = tileView;
      IngameModel.State    = GameState.Dragging;

      PlayAudio.Dispatch(GameSounds.Instance.TileDragStart, 1);
      BoosterDragStarted.Dispatch(_draggingBooster);
      
      
      if ( _draggingBoosterPreview != null && _draggingBoosterPreview.gameObject != null)
      {
        Object.Destroy(_draggingBoosterPreview.gameObject);
        _draggingBoosterPreview = null;
      }


      // The bomb previews start hidden until Update finds a valid row or column. The TNT preview
      // shows at once. Other types get no preview.
      switch (booster.Type)
      {
          case BoosterType.HorizontalBomb:
            _draggingBoosterPreview = Object.Instantiate(View.HorizontalBombPreview).transform;
            _draggingBoosterPreview.gameObject.SetActive(false );
            break;
          case BoosterType.VerticalBomb:
            _draggingBoosterPreview = Object.Instantiate(View.VerticalBombPreview).transform;
            _draggingBoosterPreview.gameObject.SetActive(false );
            break;
          case BoosterType.Tnt:
            _draggingBoosterPreview = Object.Instantiate(View.TntPreview).transform;
            _draggingBoosterPreview.gameObject.SetActive(true );
            break;
      }

      if ( _draggingBoosterPreview != null && _draggingBoosterPreview.gameObject != null)
      {
        _draggingBoosterPreview.SetParent(View.transform);
      }

    }

  
    
    
    
    private void OnBoosterDragEnd(Transform target)
    {
      var dragging = _draggingBooster;
      _draggingBooster                       = null;


      // The preview is removed even if no booster was being dragged, so none is left behind.
      if ( _draggingBoosterPreview != null && _draggingBoosterPreview.gameObject != null)
      {
        Object.Destroy(_draggingBoosterPreview.gameObject);
        _draggingBoosterPreview = null;
      }

      if( dragging == null ) return;
      
      
      TutorialDragInputService.Active = false;
      TileDragInputService.Active     = false;
      BoosterDragInputService.Active  = TileDragInputService.Active;

      IngameModel.State             = GameState.Animating;

      BoosterDragEnded.Dispatch(dragging);

      var pos = dragging.transform.position;

      // The first probe is at the booster's own position and only grid cells count; trash and move
      // views are never targets for boosters.
      pos   = Camera.main.WorldToScreenPoint(pos);
      
      var ray  = Camera.main.ScreenPointToRay(pos);
      var hits = Physics2D.RaycastAll(ray.origin, ray.direction);

      foreach (var hit in hits)
      {
        var targetHit = hit.transform;

        if (targetHit.GetComponent<GridTileView>() != null)
        {
          var targetView = targetHit.GetComponent<GridTileView>();
          
          DropTileToGrid.Dispatch(dragging, targetView);
          return;
        }
      }
      
      // The second probe uses the same cell snapping as OnDragEnd, aiming at the centre of the
      // nearest cell.
      pos = dragging.transform.position;
      
      var x = Mathf.FloorToInt((pos.x - 1.95f)/0.98f) + 4;
      var y = 2 - Mathf.FloorToInt((pos.y)/1.09f);
      
      pos.x = -1.95f + 0.98f * x;
      pos.y = 2.66f - 1.09f * y;
      pos   = Camera.main.WorldToScreenPoint(pos);
      
      
      ray  = Camera.main.ScreenPointToRay(pos);
      hits = Physics2D.RaycastAll(ray.origin, ray.direction);

      foreach (var hit in hits)
      {
        var targetHit = hit.transform;

        if (targetHit.GetComponent<GridTileView>() != null)
        {
          var targetView = targetHit.GetComponent<GridTileView>();
          DropTileToGrid.Dispatch(dragging, targetView);
          return;
        }
      }

      // If neither probe hit a grid cell, the booster drop fails.
      TileDropFailed.Dispatch(dragging);
    }  
    
    /// <summary>
    /// Anything still held is reported as a failed drop and its reference cleared, so Update stops
    /// moving it. The gameObject check uses Unity's null test, which is also true for destroyed
    /// objects.
    /// </summary>
    private void DropAll()
    {
      if (_dragging != null && _dragging.gameObject != null)
      {
        TileDropFailed.Dispatch(_dragging);
        _dragging = null;
      }

      if (_draggingBooster != null && _draggingBooster.gameObject != null)
      {
        
        TileDropFailed.Dispatch(_draggingBooster);
        _draggingBooster = null;
      }
    }

    /// <summary>
    /// This is the last status from PauseGameSignal. OnGameStateChanged reads it so that a state
    /// change during a pause does not switch input back on.
    /// </summary>
    private bool _paused;

    /// <summary>
    /// Unity calls Update every frame. It moves the held tile or booster to follow the pointer and
    /// places the bomb previews.
    /// </summary>
    [UsedImplicitly]
    private void Update()
    {
      if (_dragging != null)
      {
        var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 80, 0));
        // Setting z to 0 keeps the item on the 2D board plane, whatever depth ScreenToWorldPoint
        // returns.
        mousePos.z              = 0;
        _dragging.transform.position = mousePos;
      }

      if ( _draggingBooster != null )
      {
        
        
        
        var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 80, 0));
        mousePos.z              = 0;
        _draggingBooster.transform.position = mousePos;

        
        
        
        
        if(_draggingBoosterPreview != null && _draggingBoosterPreview.gameObject != null)
        {

          if (_draggingBooster.Tile.BoosterType == BoosterType.HorizontalBomb)
          {

            // The row under the pointer is computed the same way as when snapping. For example, y
            // 1.0 gives row 2, so the preview goes to centre y 0.48 at x 0. It is shown only for
            // rows 0 to 4.
            var y = Mathf.FloorToInt(mousePos.y/1.09f);
            y = 2 - y;
            
            _draggingBoosterPreview.gameObject.SetActive(y >= 0 && y <= 4);
            
            mousePos.x = 0;
            mousePos.y = 2.66f - 1.09f * y;
            _draggingBoosterPreview.transform.position = mousePos;
            
          }

          
          else if (_draggingBooster.Tile.BoosterType == BoosterType.VerticalBomb)
          {
            // The column under the pointer is computed the same way. For example, x 0.5 gives
            // column 2, so the preview goes to x 0.01 at y 0.48. It is shown only for columns 0 to
            // 4.
            var x = Mathf.FloorToInt((mousePos.x - 1.95f)/0.98f);
            x += 4;

            _draggingBoosterPreview.gameObject.SetActive(x >= 0 && x <= 4);
            
            mousePos.x = -1.95f + 0.98f * x;
            mousePos.y = 0.48f;
            _draggingBoosterPreview.transform.position = mousePos;
          }
          
          
        }
        

        
        

      }
    }

    /// <summary>
    /// Save is called before the model, grid and service resets below. A finished game (GameOver)
    /// is not saved.
    /// </summary>
    public override void OnRemove()
    {
      if (IngameModel.State != GameState.GameOver)
      {
        SaveGameService.Save();
      }

      PauseGame.RemoveListener(OnPauseGame);
      GameStateChanged.RemoveListener(OnGameStateChanged);
      BoosterUsed.RemoveListener(OnBoosterUsed);
      
      IngameModel.Reset();
      GridModel.Reset();
      SuperRummyService.Reset();
      
      // The drag listeners added in OnRegister are not removed one by one; the three services are
      // destroyed instead.
      TutorialDragInputService.Destroy();
      TileDragInputService.Destroy();
      BoosterDragInputService.Destroy();
    }
  }
}
