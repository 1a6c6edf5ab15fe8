using Assets.Core.ActionQueueService.Services.Interfaces;
using Assets.Core.AudioService.Signals;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Signals;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.Game.Scripts.SuperRummyService.Services.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.Signals;
using Assets.Main.Scripts;
using Assets.Main.Scripts.Models.VOs;
using Assets.Main.Scripts.Services;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using Firebase.RemoteConfig;
using SeventyOneSquared;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;

namespace Assets.Game.Scripts.Views
{
    internal class GridViewMediator : Mediator
    {
        [Inject]
        public GridView View { get; set; }

        [Inject]
        public IGridModel GridModel { get; set; }

        [Inject]
        public IIngameModel IngameModel { get; set; }

        [Inject]
        public IMatchService MatchService { get; set; }

        [Inject]
        public ITutorialService TutorialService { get; set; }

        [Inject]
        public IPersistenceService PersistenceService { get; set; }

        [Inject]
        public ISaveGameService SaveGameService { get; set; }

        [Inject]
        public ISuperRummyService SuperRummyService { get; set; }

        [Inject]
        public GridCreatedSignal GridCreated { get; set; }

        [Inject]
        public GridDestroyedSignal GridDestroyed { get; set; }

        [Inject]
        public TutorialTilesPlacedSignal TutorialTilesPlaced { get; set; }

        [Inject]
        public MatchResultAppliedSignal MatchResultApplied { get; set; }

        [Inject]
        public GridVisuallyProcessedSignal GridVisuallyProcessed { get; set; }

        [Inject]
        public LuckyNumberCellSelectedSignal LuckyNumberCellSelected { get; set; }

        [Inject]
        public LuckyNumberCellUsedSignal LuckyNumberCellUsed { get; set; }

        [Inject]
        public LuckyNumberCellPlacedSignal LuckyNumberCellPlaced { get; set; }

        [Inject]
        public TileDragStartedSignal TileDragStarted { get; set; }

        [Inject]
        public TileDragEndedSignal TileDragEnded { get; set; }

        [Inject]
        public TileDroppedToGridSignal TileDroppedToGrid { get; set; }

        [Inject]
        public BoosterDragStartedSignal BoosterDragStarted { get; set; }

        [Inject]
        public BoosterDragEndedSignal BoosterDragEnded { get; set; }

        [Inject]
        public PlayAudioSignal PlayAudio { get; set; }

        [Inject]
        public GiveDiamondsSignal GiveDiamonds { get; set; }

        [Inject]
        public ScoreAppliedSignal ScoreApplied { get; set; }

        [Inject]
        public IActionQueueService AnimationQueue { get; set; }

        [Inject]
        public TutorialHighlightSignal TutorialHighlight { get; set; }

        /// <summary>
        /// Spawned rows.
        /// </summary>
        private GameObject[] _rows;

        /// <summary>
        /// Spawned grid cells.
        /// </summary>
        private GridTileView[][] _grid;

        private HintVO[] _hints;

        public override void OnRegister()
        {
            AnimationQueue.Init();

            GridCreated.AddListener(OnGridCreated);
            GridDestroyed.AddListener(OnGridDestroyed);
            TutorialTilesPlaced.AddListener(OnTutorialTilesPlaced);

            LuckyNumberCellSelected.AddListener(OnLuckyNumberCellSelected);
            LuckyNumberCellUsed.AddListener(OnLuckyNumberCellUsed);
            LuckyNumberCellPlaced.AddListener(OnLuckyNumberCellPlaced);

            MatchResultApplied.AddListener(OnMatchResultApplied);

            TileDragStarted.AddListener(OnTileDragStarted);
            TileDragEnded.AddListener(OnTileDragEnded);
            TileDroppedToGrid.AddListener(OnTileDroppedToGrid);

            BoosterDragStarted.AddListener(OnTileDragStarted);
            BoosterDragEnded.AddListener(OnTileDragEnded);

            ScoreApplied.AddListener(OnScoreApplied);

            TutorialHighlight.AddListener(OnTutorialHighlight);
            OnTutorialHighlight(TutorialService.GetCurrentHighlights());

            if (GridModel.IsReady())
                OnGridCreated();
        }

        /// <summary>
        /// Spawns rows and cells.
        /// </summary>
        private void OnGridCreated()
        {
            Reset();

            if (!GridModel.IsReady())
                return;

            //Add tile container
            GridModel.TileContainer = new GameObject("TileContainer").transform;
            GridModel.TileContainer.SetParent(transform);

            //Spawn rows
            _rows = new GameObject[GridModel.GetSize().Y];
            _grid = new GridTileView[GridModel.GetSize().Y][];
            for (var i = 0; i < GridModel.GetSize().Y; i++)
            {
                //Spawn rows
                _rows[i] = new GameObject(string.Format("[Y: {0}]", i));
                _rows[i].transform.SetParent(gameObject.transform, false);

                //Spawn cells
                _grid[i] = new GridTileView[GridModel.GetSize().X];
                for (var j = 0; j < GridModel.GetSize().X; j++)
                {
                    GameObject tile = Instantiate(View.GridTilePrefab);
                    GridTileView cell = tile.GetComponent<GridTileView>();
                    cell.Cell = GridModel.GetCell(j, i);
                    _grid[i][j] = cell;

                    //Put them in rows
                    tile.transform.SetParent(_rows[i].transform);

                    //Calculate world position
                    tile.transform.position = CalculateWorldPosition(cell.Cell.Position);

                    //Name them like positions
                    tile.name = cell.Cell.Position.ToString();

                    if (!cell.Cell.IsEmpty())
                        PutTileInCell(cell.Cell, cell.Cell.Type);

                    cell.OnGridCellChanged.Dispatch();
                }
            }

            OnTutorialHighlight(TutorialService.GetCurrentHighlights());
        }

        private void OnGridDestroyed()
        {
            Reset();
        }

        private void OnTutorialTilesPlaced(GridCellVO[] cells)
        {
            for (int i = 0; i < cells.Length; i++)
            {
                GridCellVO cell = cells[i];
                if (cell == null)
                    continue;
                
                GridTileView cellTileView = _grid[cell.Position.Y][cell.Position.X];
                if (cellTileView == null)
                    continue;

                GridTileView view = cellTileView.GetComponent<GridTileView>();
                if (view == null)
                    continue;

                if (cell.IsEmpty())
                {
                    //REMOVE TILE
                    if (view.Tile != null)
                        view.Tile.transform.DOScale(0f, 0.2f).OnComplete(()=> {Destroy(view.Tile.gameObject);});

                    continue;
                }

                bool isAlreadySet = view.Tile != null && view.Tile.Tile != null && !view.Tile.Tile.IsEmpty() && cell.Type.Equals(view.Tile.Tile);

                if (isAlreadySet)
                    continue;

                //Place something
                TileView tileViewSkin = PutTileInCell(view.Cell, view.Cell.Type);

                //Animation
                tileViewSkin.transform.localScale = Vector3.zero;
                tileViewSkin.transform.DOScale(1f, 0.5f);
            }

            OnTutorialHighlight(TutorialService.GetCurrentHighlights());
        }

        private void OnTutorialHighlight(GridPositionVO[] positions)
        {
            for (var i = 0; i < GridModel.GetSize().Y; i++)
            {
                for (var j = 0; j < GridModel.GetSize().X; j++)
                {
                    if (_grid == null || i >= _grid.Length || j >= _grid[i].Length || _grid[i][j] == null)
                        continue;

                    _grid[i][j].Mask.SetActive(false);
                }
            }

            if (positions == null || positions.Length == 0)
                return;

            for (int i = 0; i < positions.Length; i++)
            {
                GridPositionVO position = positions[i];

                if (_grid == null || position == null || position.Y == -1 || position.X == -1 || position.Y >= _grid.Length || position.X >= _grid[position.Y].Length || _grid[position.Y][position.X] == null)
                    continue;

                _grid[position.Y][position.X].Mask.SetActive(true);
            }
        }


        private void OnLuckyNumberCellSelected(GridCellVO cell)
        {
            if (_grid == null || _grid[cell.Position.Y] == null || _grid[cell.Position.Y][cell.Position.X] == null)
                return;

            GridTileView cellView = _grid[cell.Position.Y][cell.Position.X];
            cellView.OnGridCellChanged.Dispatch();
        }

        private void OnLuckyNumberCellUsed(GridCellVO cell)
        {
            Vector2 from = Vector2.zero;

            if (_grid != null && _grid[cell.Position.Y] != null && _grid[cell.Position.Y][cell.Position.X] != null)
            {
                GridTileView cellView = _grid[cell.Position.Y][cell.Position.X];
                cellView.OnGridCellChanged.Dispatch();
                from = cellView.transform.position;
            }

            int diamonds = IngameModel.LuckyNumberLevel * FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.LuckyNumber.Multiplier));
            diamonds = Mathf.Max(diamonds, FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.LuckyNumber.RewardMin)));
            diamonds = Mathf.Min(diamonds, FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.LuckyNumber.RewardMax)));
            GiveDiamonds.Dispatch(new GiveDiamondsVO() { Diamonds = diamonds, From =  from});
        }

        private void OnLuckyNumberCellPlaced(GridCellVO cell, TileVO tile)
        {
            if (_grid == null || _grid[cell.Position.Y] == null || _grid[cell.Position.Y][cell.Position.X] == null)
                return;

            GridTileView cellView = _grid[cell.Position.Y][cell.Position.X];

            cellView.GetComponent<SortingGroup>().enabled = false; 
            cellView.LuckyParticles.gameObject.SetActive(true);
            cellView.LuckyParticles.Play();

            PlayAudio.Dispatch(GameSounds.Instance.LuckyNumberPlaced, 1f);

        }

        private TileView PutTileInCell(GridCellVO cell, TileVO tile)
        {
            GridTileView cellView = _grid[cell.Position.Y][cell.Position.X];

            if (cellView.Tile != null)
            {
                Destroy(cellView.Tile.gameObject);
                cellView.Tile = null;
            }

            if (tile != null && !tile.IsEmpty())
            {
                GameObject tileGo = Instantiate(View.TilePrefab);
                tileGo.transform.SetParent(GridModel.TileContainer, false);
                tileGo.transform.position = CalculateWorldPosition(cell.Position) + new Vector3(View.TileSpacingAdd.x, View.TileSpacingAdd.y);
                TileView tileView = tileGo.GetComponent<TileView>();

                tileView.DefaultPosition = tileGo.transform.position;
                tileView.Tile = tile;
                cellView.Tile = tileView;
                cellView.Cell.Type = tileView.Tile;
                tileView.Cell = cellView.Cell;
                tileView.CellView = cellView;

                SortingGroup sortingGroup = tileView.GetComponent<SortingGroup>();
                sortingGroup.sortingLayerName = "TileInGrid";
                sortingGroup.sortingOrder = 0;

                return tileView;
            }
            
            return null;
        }

        private Vector3 CalculateWorldPosition(GridPositionVO position)
        {
            Vector3 pos = Vector3.zero;

            pos.x = View.StartingPosition.x + (position.X * View.Spacing.x);
            pos.y = View.StartingPosition.y + (position.Y * View.Spacing.y * -1); //Y axis is upside down

            return pos;
        }

        private void Reset()
        {
            //if have one - destroy container
            if (GridModel.TileContainer != null && GridModel.TileContainer.gameObject != null)
            {
                Destroy(GridModel.TileContainer.gameObject);
            }
            //if have ones - destroy grid cells
            if (_grid != null)
            {
                for (var i = 0; i < _grid.Length; i++)
                {
                    if (_grid[i] == null)
                        continue;

                    for (var j = 0; j < _grid[i].Length; j++)
                    {
                        if (_grid[i][j] == null || _grid[i][j].gameObject == null)
                            continue;

                        Destroy(_grid[i][j].gameObject);
                    }
                }
            }

            _grid = null;

            //if have ones - destroy rows
            if (_rows != null)
            {
                for (var i = 0; i < _rows.Length; i++)
                {
                    if (_rows[i] != null)
                        Destroy(_rows[i]);
                }
            }          

            _rows = null;
        }

        private void OnTileDragStarted(TileView tile)
        {
            if (tile.Tile.Type == TileType.Booster)
                return;

            _hints = FilterHints(MatchService.Hints(tile.Tile, tile.Cell));

            if(_hints.Length > 0)
            {
                ShowHints();
                return;
            }

            _hints = null;

            
        }

        private void OnTileDragEnded(TileView tile)
        {
            if (_hints != null)
                ClearHints(tile);

            
        }

        private void OnTileDroppedToGrid(TileView tile, GridTileView cell)
        {
            if (_hints == null)
                return;
            
            bool showOnlyBest = FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Hints.ShowOnlyBest).BooleanValue;
            int bestMinimum = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Hints.ShowOnlyBestMinimum));

            //Log hint
            for (int i = 0; i < _hints.Length; i++)
            {
                HintVO hint = _hints[i];

                _grid[hint.Cell.Position.Y][hint.Cell.Position.X].SetHinted(false);

                if (!hint.Cell.IsEmpty() && hint.Cell.Type.Equals(tile.Tile))
                {
                    string key = (hint.Counts.X > hint.Counts.Y) ? "X" : "Y";
                    int value = (hint.Counts.X > hint.Counts.Y) ? hint.Counts.X : hint.Counts.Y;

                    int hintCount = PersistenceService.GetInt("Hint" + value + key, 0);

                    if (!showOnlyBest || value < bestMinimum)
                        PersistenceService.SetInt("Hint" + value + key, hintCount + 1);
                }
            }

            _hints = null;

        }

        private HintVO[] FilterHints(HintVO[] hints)
        {
            List<HintVO> ret = new List<HintVO>();

            if (hints != null)
            {
                for (int i = 0; i < hints.Length; i++)
                {
                    if (hints[i].Cell == null)
                        continue;

                    if (GridModel.HasFilledNeighbour(hints[i].Cell))
                        ret.Add(hints[i]);
                }
            }

            return ret.ToArray();
        }

        private void ShowHints()
        {
            if (_hints == null || _hints.Length == 0)
                return;

            for (int i = 0; i < _hints.Length; i++)
            {
                HintVO hint = _hints[i];
                _grid[hint.Cell.Position.Y][hint.Cell.Position.X].SetHinted(true);
            }
        }

        private void ClearHints(TileView tile)
        {
            if (_hints == null || _hints.Length == 0)
                return;

            for (int i = 0; i < _hints.Length; i++)
            {
                HintVO hint = _hints[i];
                _grid[hint.Cell.Position.Y][hint.Cell.Position.X].SetHinted(false);
            }
        }

        private void OnMatchResultApplied(MatchApplyResultVO result)
        {
            for (var i = 0; i < result.DestroyedTiles.Count; i++)
            {
                GridCellVO cell = GridModel.GetCell(result.DestroyedTiles[i].Position);

                if (cell == null)
                    continue;

                GridTileView oldCellView = _grid[cell.Position.Y][cell.Position.X];
                if (oldCellView == null || oldCellView.gameObject == null ||
                    oldCellView.Tile == null || oldCellView.Tile.gameObject == null)
                    continue;

                //stop drag
                oldCellView.Tile.GetComponent<BoxCollider2D>().enabled = false;
            }

            AnimationQueue.Queue(() =>
            {
                if (result.MatchResult.Matches.Count == 0)
                {
                    GridVisuallyProcessed.Dispatch(result);
                    AnimationQueue.Done();
                    return;
                }

                GridTileView originCellView = _grid[result.MatchResult.Origin.Position.Y][result.MatchResult.Origin.Position.X];
                TileView originTileView = originCellView.Tile;

                float time = AnimateDestroy(result, originCellView, originTileView);

                //Visually update level down tiles
                AnimateLevelDown(result);

                //Anim spawns
                DOVirtual.DelayedCall(time, () =>
                {
                    AnimateNewTiles(result);
                    GridVisuallyProcessed.Dispatch(result);
                    AnimationQueue.Done();
                });
            });
        }

        private float AnimateDestroy(MatchApplyResultVO result, GridTileView origin, TileView originTile)
        {
            float time = 0f;

            if (result.MatchResult.Tile.Type == TileType.Booster)
            {
                switch (result.MatchResult.Tile.BoosterType)
                {
                    case BoosterType.HorizontalBomb: time = AnimateBomb(horizontal: true, result: result, origin: origin, originTile: originTile); break;

                    case BoosterType.VerticalBomb: time = AnimateBomb(horizontal: false, result: result, origin: origin, originTile: originTile); break;

                    //Do TnT
                    case BoosterType.Tnt:
                        time = AnimateTnt(result: result, origin: origin, originTile: originTile);
                        break;

                    default: break;
                }
            }
            else
            {
                switch (result.MatchResult.Matches.Count)
                {
                    //1-3 regular
                    case 1:
                    case 2:
                    case 3:
                        time = AnimateMatchScale(result: result, origin: origin, originTile: originTile);
                        break;

                    //All other - with moving
                    default: time = AnimateMatchCombine(result: result, origin: origin, originTile: originTile); break;
                }
            }

            bool freezeMatchesExist = result.LevelDownTiles.Count > 0;

#if UNITY_EDITOR
            if (GameSounds.Instance != null)
#endif    
            {
                //if have freeze matches - freeze sound is not playing
                PlayAudio.Dispatch(GameSounds.Instance.GetMatchClip(result.MatchResult.Matches.Count), freezeMatchesExist ? 0.5f : 1f);

                if (freezeMatchesExist)
                    PlayAudio.Dispatch(GameSounds.Instance.TileUnfreeze, 1f);
            }

            return time;
        }

        private float AnimateBomb(bool horizontal, MatchApplyResultVO result, GridTileView origin, TileView originTile)
        {
            float time = 0f;

            time += AnimateMatchScale(result, origin, originTile, true);

            //Do particles
            GridPositionVO position = result.MatchResult.Origin.Position.Clone();
            if (horizontal)
                position.X = Mathf.RoundToInt(GridModel.GetSize().X / 2f);
            else
                position.Y = Mathf.RoundToInt(GridModel.GetSize().Y / 2f);

            GameObject go = Instantiate(View.BombParticlePrefab);
            go.transform.SetParent(GridModel.TileContainer, false);
            go.transform.position = CalculateWorldPosition(position) + new Vector3(View.TileSpacingAdd.x, View.TileSpacingAdd.y);
            go.transform.rotation = Quaternion.Euler(new Vector3(0, 0, horizontal ? 0 : 90));
            go.SetActive(true);
            time += 0.3f;

            DOVirtual.DelayedCall(0.3f, () =>
            {
                Destroy(go);
            });

            DOVirtual.DelayedCall(0.15f, () =>
            {
                AnimateMatchScale(result, origin, originTile); //just scale tiles but do not run anim
            });

            return time;
        }

        private float AnimateTnt(MatchApplyResultVO result, GridTileView origin, TileView originTile)
        {
            float time = 0f;

            time += AnimateMatchScale(result, origin, originTile, true);

            //Do particles
            GridPositionVO position = new GridPositionVO()
            {
                X = Mathf.RoundToInt(GridModel.GetSize().X / 2f),
                Y = Mathf.RoundToInt(GridModel.GetSize().Y / 2f),
            };

            time += 0.3f;
            GameObject go = Instantiate(View.TntParticlePrefab);
            go.transform.SetParent(GridModel.TileContainer, false);
            go.transform.position = CalculateWorldPosition(position) + new Vector3(View.TileSpacingAdd.x, View.TileSpacingAdd.y);
            go.SetActive(true);

            go.GetComponent<PDUnity>().reset();

            DOVirtual.DelayedCall(0.3f, () =>
            {
                Destroy(go);

                go = Instantiate(View.TntCloudParticlePrefab);
                go.transform.SetParent(GridModel.TileContainer, false);
                go.transform.position = CalculateWorldPosition(position) + new Vector3(View.TileSpacingAdd.x, View.TileSpacingAdd.y);
                go.SetActive(true);

                DOVirtual.DelayedCall(0.8f, () =>
                {
                    Destroy(go);
                });

                AnimateMatchScale(result, origin, originTile); //just scale tiles but do not run anim
            });

            return time;
        }

        private float AnimateMatchScale(MatchApplyResultVO result, GridTileView origin, TileView originTile, bool notRun = false)
        {
            float time = 0f;

            if (!notRun)
            {
                for (var i = 0; i < result.DestroyedTiles.Count; i++)
                {
                    GridCellVO cell = GridModel.GetCell(result.DestroyedTiles[i].Position);

                    if (cell == null)
                        continue;

                    GridTileView destroyCellView = _grid[cell.Position.Y][cell.Position.X];

                    if (destroyCellView == null || destroyCellView.gameObject == null)
                        continue;

                    TileView destroyTileView = destroyCellView.Tile;

                    if (destroyTileView == null)
                        continue;

                    //Distance
                    GridPositionVO distance = destroyCellView.Cell.Position - result.MatchResult.Origin.Position;
                    int dist = Mathf.Max(Mathf.Abs(distance.X), Mathf.Abs(distance.Y));

                    //Animate sparkle
                    if (destroyTileView.Sparkle != null)
                    {
                        destroyTileView.Sparkle.color = new Color(1, 1, 1, 0);
                        destroyTileView.Sparkle.gameObject.SetActive(true);
                        destroyTileView.Sparkle.DOFade(1f, 0.2f).SetDelay(dist * 0.1f); //1
                        destroyTileView.Sparkle.DOFade(0f, 0.2f).SetDelay((dist * 0.1f) + 0.2f); //0
                    }

                    Sequence seq = DOTween.Sequence();
                    seq.SetDelay(dist * 0.1f);
                    seq.Append(destroyTileView.transform.DOScale(1.2f, 0.2f)); //1.2
                    seq.Append(destroyTileView.transform.DOScale(0f, 0.2f)); //0
                    seq.AppendCallback(() =>
                    {
                        if (destroyTileView == null || destroyTileView.gameObject == null)
                            return;

                        GameObject particles = destroyTileView.MatchParticles;

                        if (particles != null)
                        {
                            particles.transform.SetParent(GridModel.TileContainer, true);
                            particles.transform.localScale = Vector3.one;
                            particles.SetActive(true);
                            particles.GetComponent<PDUnity>().reset();

                            DOVirtual.DelayedCall(2f, () =>
                            {
                                Destroy(particles);
                            });
                        }

                        Destroy(destroyTileView.gameObject);
                    });
                }
            }

            time++;

            return time;
        }

        private float AnimateMatchCombine(MatchApplyResultVO result, GridTileView origin, TileView originTile, bool notRun = false)
        {
            float time = 0f;

            List<PDUnity> particles = new List<PDUnity>();

            if (!notRun && originTile != null)
            {
                originTile.GetComponent<SortingGroup>().sortingLayerName = "TileInGrid";
                originTile.GetComponent<SortingGroup>().sortingOrder = 1;

                //Animate sparkle
                if (originTile.Sparkle != null)
                {
                    originTile.Sparkle.color = new Color(1, 1, 1, 0);
                    originTile.Sparkle.transform.localScale = Vector3.one * 0.5f;
                    originTile.Sparkle.gameObject.SetActive(true);
                    originTile.Sparkle.DOFade(1f, 0.4f).SetDelay(0.3f);
                }
            }

            for (var i = 0; i < result.DestroyedTiles.Count; i++)
            {
                GridCellVO cell = GridModel.GetCell(result.DestroyedTiles[i].Position);

                if (cell == null)
                    continue;

                GridTileView destroyCellView = _grid[cell.Position.Y][cell.Position.X];
                TileView destroyTileView = destroyCellView.Tile;

                //Distance
                GridPositionVO distance = destroyCellView.Cell.Position - result.MatchResult.Origin.Position;
                int dist = Mathf.Max(Mathf.Abs(distance.X), Mathf.Abs(distance.Y));

                float moveTime = 0.3f * dist;
                time = Mathf.Max(time, moveTime);

                if (!notRun)
                {
                    destroyTileView.GetComponent<SortingGroup>().sortingLayerName = "TileInGrid";

                    GameObject moveParticles = destroyTileView.MoveParticles;
                    ParticleSystem.MainModule particleModule = moveParticles.GetComponent<ParticleSystem>().main;
                    ParticleSystem.VelocityOverLifetimeModule vel = moveParticles.GetComponent<ParticleSystem>().velocityOverLifetime;
                    vel.x = 0f;
                    vel.y = 0f;

                    if (distance.X != 0)
                        vel.x = 0.3f * (distance.X < 0 ? -1 : 1);

                    if (distance.Y != 0)
                        vel.y = 0.3f * (distance.Y < 0 ? -1 : 1);

                    moveParticles.SetActive(true);

                    //Flash
                    Color initialColor = destroyCellView.BackgroundDefaultColor;
                    Color highlightColor = initialColor + new Color(0.15f, 0.15f, 0.15f, 1);

                    destroyCellView.Background.color = highlightColor;
                    destroyCellView.Background.DOColor(destroyCellView.BackgroundDefaultColor, (dist + 1) * 0.3f);

                    //Moves
                    destroyTileView.MatchParticles.transform.SetParent(GridModel.TileContainer, true);
                    PDUnity p = destroyTileView.MatchParticles.GetComponent<PDUnity>();
                    particles.Add(p);

                    destroyTileView.transform.DOMove(CalculateWorldPosition(result.MatchResult.Origin.Position) + new Vector3(View.TileSpacingAdd.x, View.TileSpacingAdd.y), moveTime).OnComplete(() =>
                    {
                        moveParticles.transform.SetParent(GridModel.TileContainer, true);
                        particleModule.loop = false;
                        DOVirtual.DelayedCall(1f, () =>
                        {
                            Destroy(moveParticles);
                        });

                        Destroy(destroyTileView.gameObject);
                    });
                }
            }

            if (!notRun)
            {
                if (originTile != null)
                {
                    originTile.MatchParticles.transform.SetParent(GridModel.TileContainer, true);
                    PDUnity p = originTile.MatchParticles.GetComponent<PDUnity>();
                    particles.Add(p);

                    //CenterTile
                    DOVirtual.DelayedCall(time, () =>
                    {
                        originTile.Sparkle.DOFade(0f, 0.2f).SetDelay(0.2f);

                        //Scale center tile to zero - if not level down
                        if (!result.LevelDownTiles.Contains(origin.Cell) && originTile != null)
                            originTile.transform.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
                            {
								for (int ii = 0; ii < particles.Count; ii++)
								{
									if (particles[ii] == null || particles[ii].gameObject == null)
										continue;

									particles[ii].gameObject.SetActive(true);
									particles[ii].reset();
								}

								particles.Clear();

                                Destroy(originTile.gameObject);
                            });

                    });
                }
                else
                {
					for (int i = 0; i < particles.Count; i++)
					{
						if (particles[i] == null || particles[i].gameObject == null)
							continue;

						particles[i].gameObject.SetActive(true);
						particles[i].reset();
					}

					particles.Clear();
                }
            }

            if (originTile != null)
                time += 0.2f;

            return time;
        }

        private float AnimateLevelDown(MatchApplyResultVO result)
        {
            if (result == null || result.LevelDownTiles == null)
                return 0;

            for (var i = 0; i < result.LevelDownTiles.Count; i++)
            {
                GridCellVO cell = result.LevelDownTiles[i];

                if (cell == null || cell.Type == null)
                    continue;

                GridTileView cellView = _grid[cell.Position.Y][cell.Position.X];

                if (cellView == null)
                    continue;

                TileView cellTileView = cellView.Tile;

                if (cellTileView == null || cellTileView.gameObject == null)
                    continue;

                if (cellTileView.GetComponent<BoxCollider2D>() != null)
                    cellTileView.GetComponent<BoxCollider2D>().enabled = true;                

                switch (cell.Type.VisualType)
                {
                    //Enable ice particles
                    case TileVisualType.Ice:
                        if (cellTileView.SnowParticles != null && cellTileView.SnowParticles.gameObject != null)
                        {
                            cellTileView.SnowParticles.gameObject.SetActive(true);
                            cellTileView.SnowParticles.Play();
                        }
                        break;

                    //Concrete particles
                    case TileVisualType.Concrete:
                        if (cellTileView.ConcreteParticles != null && cellTileView.ConcreteParticles.gameObject != null)
                        {
                            cellTileView.ConcreteParticles.gameObject.SetActive(true);
                            cellTileView.ConcreteParticles.Play();
                        }
                        break;
                }

                cellTileView.UpdateVisuals();
            }

            return 0;
        }

        private float AnimateNewTiles(MatchApplyResultVO result)
        {
            for (var i = 0; i < result.NewTiles.Count; i++)
            {
                GridCellVO cell = result.NewTiles[i];
                TileView tileView = PutTileInCell(cell, cell.Type);

                if (tileView == null || tileView.gameObject == null || tileView.Tile == null)
                    continue;

                tileView.transform.localScale = Vector3.zero;

                Sequence seq = DOTween.Sequence();
                seq.Append(tileView.transform.DOScale(Vector3.one * 1.2f, 0.3f));
                seq.Append(tileView.transform.DOScale(Vector3.one, 0.2f));


                //Particles
                GameObject particles = tileView.JokerSpawnParticles;
                particles.transform.SetParent(GridModel.TileContainer, true);
                particles.transform.localScale = Vector3.one;
                DOVirtual.DelayedCall(0.3f, () =>
                {
                    particles.SetActive(true);
                    particles.GetComponent<PDUnity>().reset();

                    DOVirtual.DelayedCall(1f, () =>
                    {
                        Destroy(particles);
                    });
                });

                //Animate sparkle
                tileView.Sparkle.color = new Color(1, 1, 1, 0);
                tileView.Sparkle.gameObject.SetActive(true);
                tileView.Sparkle.DOFade(1f, 0.2f).SetDelay(0.3f); //1
                tileView.Sparkle.DOFade(0f, 0.2f).SetDelay(0.6f); //0
            }

            return 0;
        }

        private void OnScoreApplied(MatchApplyResultVO result, ScoreVO score)
        {
            if (score.Score <= 0)
                return;

            AnimationQueue.Queue(() =>
            {
                GameObject prefab = View.ScoreDefaultPrefab;

                if (result.MatchResult.Tile.Type == TileType.Booster || result.MatchResult.Tile.BoosterType != BoosterType.None)
                {
                    switch (result.MatchResult.Tile.BoosterType)
                    {
                        case BoosterType.Joker: prefab = View.ScoreJokerPrefab; break;
                        case BoosterType.HorizontalBomb: prefab = View.ScoreBombPrefab; break;
                        case BoosterType.VerticalBomb: prefab = View.ScoreBombPrefab; break;
                        case BoosterType.Tnt: prefab = View.ScoreTntPrefab; break;
                    }
                }
                else
                {
                    switch (result.MatchResult.Tile.Color)
                    {
                        case TileColor.Black: prefab = View.ScoreBlackPrefab; break;
                        case TileColor.Red: prefab = View.ScoreRedPrefab; break;
                        case TileColor.Yellow: prefab = View.ScoreYellowPrefab; break;
                        case TileColor.Blue: prefab = View.ScoreBluePrefab; break;
                    }
                }

                GameObject go = Instantiate(prefab);
                TextMeshPro text = go.GetComponent<TextMeshPro>();
                text.text = "+" + score.ScoreWithoutBonus;
                go.transform.position = CalculateWorldPosition(result.MatchResult.Origin.Position);
                go.transform.localScale = Vector3.zero;

                Sequence seq = DOTween.Sequence();
                Sequence bonusSequence = DOTween.Sequence();

                seq.Append(go.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce));
                seq.Append(go.transform.DOMoveY(go.transform.position.y + 1f, 1f));
                seq.Append(go.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutBounce));

                if (!string.IsNullOrEmpty(score.BonusString))
                {
                    GameObject bonusGO = Instantiate(View.ScoreMultiplierPrefab);
                    TextMeshPro bonusText = bonusGO.GetComponent<TextMeshPro>();
                    bonusText.text = score.BonusString;
                    bonusGO.transform.position = CalculateWorldPosition(result.MatchResult.Origin.Position);
                    bonusGO.transform.localScale = Vector3.zero;

                    bonusSequence.AppendInterval(0.5f);
                    bonusSequence.Append(bonusGO.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce));
                    bonusSequence.Append(bonusGO.transform.DOMoveY(bonusGO.transform.position.y + 1f, 1f));
                    bonusSequence.Append(bonusGO.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutBounce));
                    bonusSequence.OnComplete(() =>
                    {
                        DestroyImmediate(bonusGO);
                    });

                    seq.AppendInterval(0.4f);
                    seq.AppendCallback(() =>
                    {
                        go.transform.localScale = Vector3.zero;
                        text.text = "+" + score.Score;
                    });
                    seq.Append(go.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce));
                    seq.AppendInterval(0.2f);
                    seq.Append(go.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutBounce));
                }

                seq.AppendCallback(() =>
                {
                    IngameModel.Score += score.Score;
                    SaveGameService.Save();
                });

                seq.OnComplete(() =>
                {
                    DestroyImmediate(go);
                });

                AnimationQueue.Done();
            });
        }

        public override void OnRemove()
        {
            AnimationQueue.Destroy();

            Reset();

            GridCreated.RemoveListener(OnGridCreated);
            GridDestroyed.RemoveListener(OnGridDestroyed);
            TutorialTilesPlaced.RemoveListener(OnTutorialTilesPlaced);
            LuckyNumberCellSelected.RemoveListener(OnLuckyNumberCellSelected);
            LuckyNumberCellUsed.RemoveListener(OnLuckyNumberCellUsed);
            LuckyNumberCellPlaced.RemoveListener(OnLuckyNumberCellPlaced);
            MatchResultApplied.RemoveListener(OnMatchResultApplied);
            TileDragStarted.RemoveListener(OnTileDragStarted);
            TileDragEnded.RemoveListener(OnTileDragEnded);
            TileDroppedToGrid.RemoveListener(OnTileDroppedToGrid);
            BoosterDragStarted.RemoveListener(OnTileDragStarted);
            BoosterDragEnded.RemoveListener(OnTileDragEnded);
            ScoreApplied.RemoveListener(OnScoreApplied);
            TutorialHighlight.RemoveListener(OnTutorialHighlight);
        }
    }
}
