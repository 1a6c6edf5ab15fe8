/*
 * Runs a scripted, persisted tutorial. Static tables indexed by Step, and by SubStep within a
 * step, set which tiles go on the grid, which next tiles are queued, the move and trash rights,
 * whether the step is forced, and what the UI should target, highlight and point at. Start rewinds
 * the saved step by one and calls Continue. Continue either bumps SubStep while a scripted board
 * tile or queued next tile is still present, or advances Step and applies that step's tables.
 * Step, Active and IsTrashCompleted live in the persistence service, while SubStep and
 * IsTrashShown are held in memory only.
 */
namespace Assets.Game.Scripts.SuperRummyService.Services {
    //------------------------------------------------------------------------

    using Assets.Core.PersistenceService.Services.Interfaces;
    using Assets.Game.Scripts.SuperRummyService.Enums;
    using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
    using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
    using Assets.Game.Scripts.SuperRummyService.Services.Signals;
    using Assets.Game.Scripts.SuperRummyService.Services.VOs;
    using Assets.Game.Scripts.SuperRummyService.VOs;
    using Assets.StrangeIoC.scripts.strange.extensions.injector;
    using UnityEngine;

    //------------------------------------------------------------------------

    public class TutorialService : ITutorialService {

        /// <summary>
        /// The StrangeIoC injector fills these services, models and signals; nothing here assigns
        /// them, and Start and Continue dereference them directly.
        /// </summary>
        [Inject]
        public IPersistenceService PersistenceService { get; set; }

        [Inject]
        public IGridModel GridModel { get; set; }

        [Inject]
        public ITileBucketModel TileBucketModel { get; set; }

        [Inject]
        public IIngameModel IngameModel { get; set; }

        [Inject]
        public ISaveGameService SaveGameService { get; set; }

        [Inject]
        public ISuperRummyService SuperRummyService { get; set; }

        [Inject]
        public TutorialStartedSignal TutorialStarted { get; set; }

        [Inject]
        public TutorialStepChangedSignal TutorialStepChanged { get; set; }

        [Inject]
        public TutorialCompletedSignal TutorialCompleted { get; set; }

        [Inject]
        public TutorialTilesPlacedSignal TutorialTilesPlaced { get; set; }

        [Inject]
        public NextTilesGeneratedSignal NextTilesGenerated { get; set; }

        [Inject]
        public CheckGameFlowSignal CheckGameFlow { get; set; }

        public bool Active {

            // Defaults to true, so with nothing stored the tutorial counts as active; Complete is
            // what sets it to false.
            get { return PersistenceService.GetBool("SuperTutorial.Active", true); }
            set { PersistenceService.SetBool("SuperTutorial.Active", value); }

        }

        public int Step {

            // Defaults to -1, meaning no step has been applied yet; the first advance in Continue
            // moves it to 0.
            get { return PersistenceService.GetInt("SuperTutorial.Step", -1); }
            set {

                // A change resets the sub-step through the field rather than the SubStep setter,
                // so exactly one TutorialStepChanged goes out, with the new step and sub-step 0;
                // writing the same value persists it and dispatches nothing.
                var previousStep = Step;
                PersistenceService.SetInt("SuperTutorial.Step", value);

                if (value != previousStep) {

                    _subStep = 0;
                    TutorialStepChanged.Dispatch(value, SubStep);

                }

            }

        }

        private int _subStep;
        public int SubStep {

            get { return _subStep; }
            set {

                var previousSubStep = _subStep;
                // Not persisted; a different value dispatches TutorialStepChanged with the current
                // Step, and an equal value is silent.
                _subStep = value;

                if (value != previousSubStep) {

                    TutorialStepChanged.Dispatch(Step, SubStep);

                }

            }

        }

        public bool Done {

            // With three entries in both _nextTiles and _rights this reads Step >= 3, so Step 2 is
            // not done and Step 3 is; _forcing does not take part in the bound, and the 0 keeps
            // Step -1 from counting as done.
            get { return Step >= Mathf.Max(0, _nextTiles.Length, _rights.Length); }

        }

        /// <summary>
        /// Held only in memory; while it is true and IsTrashCompleted is false, IsStepForced
        /// reports true, which stops Complete(true) from finishing.
        /// </summary>
        public bool IsTrashShown { get; set; }

        public bool IsTrashCompleted {

            get { return PersistenceService.GetBool("SuperTutorial.Trash", false); }
            set { PersistenceService.SetBool("SuperTutorial.Trash", value); }

        }

        //--------------------------------------------------------------------

        static private GridCellVO[][] _cells = new GridCellVO[][] {

            new GridCellVO[] {
                new GridCellVO(){Position = new GridPositionVO() {X = 0, Y = 0}, Type = TileVO.Normal(TileColor.Red, 4)},
                new GridCellVO(){Position = new GridPositionVO() {X = 1, Y = 0}, Type = TileVO.Normal(TileColor.Blue, 4)},
                new GridCellVO(){Position = new GridPositionVO() {X = 3, Y = 0}, Type = TileVO.Normal(TileColor.Black, 4)},
                new GridCellVO(){Position = new GridPositionVO() {X = 0, Y = 2}, Type = TileVO.Normal(TileColor.Yellow, 4)},
                new GridCellVO(){Position = new GridPositionVO() {X = 0, Y = 3}, Type = TileVO.Normal(TileColor.Yellow, 1)},
                new GridCellVO(){Position = new GridPositionVO() {X = 1, Y = 3}, Type = TileVO.Normal(TileColor.Yellow, 2)},
                new GridCellVO(){Position = new GridPositionVO() {X = 4, Y = 3}, Type = TileVO.Normal(TileColor.Yellow, 2)},
                new GridCellVO(){Position = new GridPositionVO() {X = 4, Y = 4}, Type = TileVO.Normal(TileColor.Blue, 2)},
            },

            new GridCellVO[] {
                new GridCellVO(){Position = new GridPositionVO() {X = 2, Y = 0}, Type = TileVO.Joker(TileColor.None)},
                new GridCellVO(){Position = new GridPositionVO() {X = 0, Y = 4}, Type = TileVO.Normal(TileColor.Red, 1)},
                new GridCellVO(){Position = new GridPositionVO() {X = 1, Y = 4}, Type = TileVO.Normal(TileColor.Red, 2)},
                new GridCellVO(){Position = new GridPositionVO() {X = 3, Y = 4}, Type = TileVO.Normal(TileColor.Red, 4)},
                new GridCellVO(){Position = new GridPositionVO() {X = 4, Y = 4}, Type = TileVO.Normal(TileColor.Red, 5)},
            },

            new GridCellVO[] {
                new GridCellVO(){Position = new GridPositionVO() {X = 0, Y = 0}, Type = TileVO.Normal(TileColor.Red, 1)},
                new GridCellVO(){Position = new GridPositionVO() {X = 0, Y = 1}, Type = TileVO.Normal(TileColor.Red, 2)},
                new GridCellVO(){Position = new GridPositionVO() {X = 0, Y = 3}, Type = TileVO.Normal(TileColor.Red, 4)},
                new GridCellVO(){Position = new GridPositionVO() {X = 2, Y = 0}, Type = TileVO.Normal(TileColor.Blue, 4)},
                new GridCellVO(){Position = new GridPositionVO() {X = 3, Y = 0}, Type = TileVO.Normal(TileColor.Black, 4)},
                new GridCellVO(){Position = new GridPositionVO() {X = 4, Y = 2}, Type = TileVO.Normal(TileColor.Blue, 2)},
                new GridCellVO(){Position = new GridPositionVO() {X = 2, Y = 4}, Type = TileVO.Joker(TileColor.None)},
            }

        };

        /// <summary>
        /// Next tiles queued on entering each step, with _cells above giving the grid tiles for the
        /// same step; step 1 is null, so entering it leaves the current queue as it is and Continue
        /// runs no next-tile check there.
        /// </summary>
        static private TileVO[][] _nextTiles = new TileVO[][] {

            new TileVO[] {TileVO.Normal(TileColor.Yellow, 3), TileVO.Normal(TileColor.Red, 2)},
            null,
            new TileVO[] {TileVO.Normal(TileColor.Blue, 2), TileVO.Normal(TileColor.Red, 3), TileVO.Normal(TileColor.Yellow, 4)}

        };

        /// <summary>
        /// Applied by UpdateRights; steps 0 and 1 allow one move and no trash, and step 2 allows
        /// five of each.
        /// </summary>
        static private TutorialRightsVO[] _rights = new TutorialRightsVO[] {

            new TutorialRightsVO(){MoveRight = 1, TrashRight = 0},
            new TutorialRightsVO(){MoveRight = 1, TrashRight = 0},
            new TutorialRightsVO(){MoveRight = 5, TrashRight = 5}

        };

        /// <summary>
        /// Read by Continue and IsStepForced; only steps 0 and 1 are forced, so reaching step 2
        /// lets Complete(true) end the tutorial unless trash guidance is pending.
        /// </summary>
        static private bool[] _forcing = new bool[] {true, true, false, false};

        /// <summary>
        /// Tile asked for at each sub-step, read by GetCurrentTarget; step 0 has three sub-steps,
        /// step 1 has one, and step 2 has no row.
        /// </summary>
        static private TileVO[][] _subStepTargets = new TileVO[][] {

            new TileVO[] {TileVO.Normal(TileColor.Yellow, 3), TileVO.Normal(TileColor.Red, 2), TileVO.Normal(TileColor.Yellow, 4)},
            new TileVO[] {TileVO.Joker(TileColor.None)}

        };

        /// <summary>
        /// Paired by index with _subStepTargets; for example step 0, sub-step 1 asks for Red 2 at
        /// (4,2).
        /// </summary>
        static private GridPositionVO[][] _subStepTargetPositions = new GridPositionVO[][] {

            new GridPositionVO[] {new GridPositionVO(){X = 2, Y = 3}, new GridPositionVO(){X = 4, Y = 2}, new GridPositionVO(){X = 2, Y = 0}},
            new GridPositionVO[] {new GridPositionVO(){X = 2, Y = 4}},
            null

        };

        /// <summary>
        /// Indexed [Step][SubStep] and returned as is by GetCurrentHighlights; for example step 0,
        /// sub-step 1 covers (4,2), (4,3), (4,4) and (1,-1).
        /// </summary>
        static private GridPositionVO[][][] _highlightPositions = new GridPositionVO[][][] {

            new GridPositionVO[][] {
                new GridPositionVO[] {new GridPositionVO(){X = 0, Y = 3}, new GridPositionVO(){X = 1, Y = 3}, new GridPositionVO(){X = 2, Y = 3}, new GridPositionVO(){X = 0, Y = -1}},
                new GridPositionVO[] {new GridPositionVO(){X = 4, Y = 2}, new GridPositionVO(){X = 4, Y = 3}, new GridPositionVO(){X = 4, Y = 4}, new GridPositionVO(){X = 1, Y = -1}},
                new GridPositionVO[] {new GridPositionVO(){X = 0, Y = 0}, new GridPositionVO(){X = 1, Y = 0}, new GridPositionVO(){X = 2, Y = 0}, new GridPositionVO(){X = 3, Y = 0}, new GridPositionVO(){X = 0, Y = 2}},
            },

            new GridPositionVO[][] {
                new GridPositionVO[] {new GridPositionVO(){X = 0, Y = 4}, new GridPositionVO(){X = 1, Y = 4}, new GridPositionVO(){X = 2, Y = 4}, new GridPositionVO(){X = 3, Y = 4}, new GridPositionVO(){X = 4, Y = 4}, new GridPositionVO(){X = 2, Y = 0}}
            },

            new GridPositionVO[][] {
                new GridPositionVO[] {new GridPositionVO(){X = 0, Y = -1}, new GridPositionVO(){X = 1, Y = -1}, new GridPositionVO(){X = 2, Y = -1}, new GridPositionVO(){X = -1, Y = -1}}
            }

        };

        /// <summary>
        /// Pairs of positions indexed [Step][SubStep]; in steps 0 and 1 the second position always
        /// equals the sub-step target position, for example (1,-1) then (4,2) for step 0, sub-step
        /// 1.
        /// </summary>
        static private GridPositionVO[][][] _handTargets = new GridPositionVO[][][] {

            new GridPositionVO[][] {
                new GridPositionVO[] {new GridPositionVO(){X = 0, Y = -1}, new GridPositionVO(){X = 2, Y = 3}},
                new GridPositionVO[] {new GridPositionVO(){X = 1, Y = -1}, new GridPositionVO(){X = 4, Y = 2}},
                new GridPositionVO[] {new GridPositionVO(){X = 0, Y = 2}, new GridPositionVO(){X = 2, Y = 0}},
            },

            new GridPositionVO[][] {
                new GridPositionVO[] {new GridPositionVO(){X = 2, Y = 0}, new GridPositionVO(){X = 2, Y = 4}}
            },

            new GridPositionVO[][] {
                new GridPositionVO[] {new GridPositionVO(){X = 0, Y = -1}, new GridPositionVO(){X = -1, Y = -1}},
            }

        };

        //--------------------------------------------------------------------

        public void Start() {

            // Returns early only when the tutorial is already inactive and Done, as
            // Complete(false) decides.
            if (Complete(false)) {

                return;

            }

            // Rewinds one step so that Continue, when it advances, re-enters the saved step and
            // reapplies its board, next tiles and rights: a saved Step 1 becomes 0 here and 1
            // again in Continue. Step -1 is left alone and Continue moves it to 0, and the change
            // resets SubStep to 0.
            if (Step >= 0) {

                Step--;

            }

            // Listeners receive the rewound step, before Continue moves it.
            TutorialStarted.Dispatch(Step, SubStep);
            Continue();

        }

        public void Continue() {

            // Wait holds the game while the step is evaluated; every return path sets Idle again,
            // either directly or inside Complete.
            IngameModel.State = GameState.Wait;

            if (Complete(false)) {

                return;

            } else if (Step > -1 && Step < _forcing.Length && _forcing[Step]) {

                // In a forced step, any scripted board tile still lying unchanged at its position
                // holds the player in the step: SubStep rises by one and rights are reapplied, but
                // Step does not advance. Empty, differing and joker cells on the grid don't count,
                // so the joker placed in step 1 never holds the step.
                if (Step < _cells.Length && _cells[Step] != null) {

                    for (var i = 0; i < _cells[Step].Length; i++) {

                        var target = _cells[Step][i];
                        var cell = GridModel.GetCell(target.Position);
                        if (cell == null || cell.IsEmpty() || cell.Type.IsJoker() || !cell.Type.Equals(target.Type)) {

                            continue;

                        }

                        SubStep++;
                        UpdateRights();
                        IngameModel.State = GameState.Idle;
                        return;

                    }

                }

                // Same rule for the queue: if any scripted tile still equals the queued tile at
                // the same index, the step is held. For example, in step 0 with Yellow 3 still
                // first in the queue, SubStep rises instead of Step.
                if (Step < _nextTiles.Length && _nextTiles[Step] != null && SuperRummyService.HasNextTile()) {

                    for (var i = 0; i < _nextTiles[Step].Length; i++) {

                        var target = _nextTiles[Step][i];
                        var tile = SuperRummyService.NextTiles.Length > i ? SuperRummyService.NextTiles[i] : null;
                        if (target == null || target.IsEmpty() || tile == null || tile.IsEmpty() || !target.Equals(tile)) {

                            continue;

                        }

                        SubStep++;
                        UpdateRights();
                        IngameModel.State = GameState.Idle;
                        return;

                    }

                }

            }

            // Nothing holds the step, so advance first and then apply the new step's board, next
            // tiles and rights; each update reads the already incremented Step.
            Step++;
            UpdateBoards();
            UpdateNextTiles();
            UpdateRights();

            // Ends here when the new step is not forced, which with these tables happens on
            // reaching step 2 unless trash guidance is pending; Complete saves by itself.
            if (Complete(true)) {

                return;

            }

            // A plain advance is saved through the save service before control returns with Idle.
            SaveGameService.Save();
            IngameModel.State = GameState.Idle;

        }

        public bool IsStepForced() {

            // Forced when trash guidance is shown and not yet completed, before the first step
            // (Step -1), or when _forcing marks the step; for example Step 2 with no trash pending
            // is not forced.
            return ((IsTrashShown && !IsTrashCompleted) || Step < 0 || (Step >= 0 && Step < _forcing.Length && _forcing[Step]));

        }

        public TileVO GetCurrentTarget() {

            // Null when inactive or done, or when the tables have no entry for this step or
            // sub-step. For example Step 0, SubStep 2 gives Yellow 4, while Step 2 gives null
            // because _subStepTargets has only two rows.
            if (!Active || Done || Step >= _subStepTargets.Length || _subStepTargets[Step] == null || SubStep >= _subStepTargets[Step].Length || _subStepTargets[Step][SubStep] == null) {

                return null;

            }

            return _subStepTargets[Step][SubStep];

        }

        public GridPositionVO GetCurrentTargetPosition() {

            // Same guards as GetCurrentTarget; step 2's row is null, so this returns null there as
            // well.
            if (!Active || Done || Step >= _subStepTargetPositions.Length || _subStepTargetPositions[Step] == null || SubStep >= _subStepTargetPositions[Step].Length || _subStepTargetPositions[Step][SubStep] == null) {

                return null;

            }

            return _subStepTargetPositions[Step][SubStep];

        }

        public GridPositionVO[] GetCurrentHighlights() {

            // Unlike the two target getters, this does not check Active or Done; it checks only
            // that Step is not negative and that the table holds the entry.
            if (Step < 0 || Step >= _highlightPositions.Length || _highlightPositions[Step] == null || SubStep >= _highlightPositions[Step].Length || _highlightPositions[Step][SubStep] == null) {

                return null;

            }

            return _highlightPositions[Step][SubStep];

        }

        public GridPositionVO[] GetCurrentHandTargets() {

            // Same guards as GetCurrentHighlights; callers get the static table's own array.
            if (Step < 0 || Step >= _handTargets.Length || _handTargets[Step] == null || SubStep >= _handTargets[Step].Length || _handTargets[Step][SubStep] == null) {

                return null;

            }

            return _handTargets[Step][SubStep];

        }

        //--------------------------------------------------------------------

        private void UpdateRights() {

            // Once the tutorial is inactive or done this does nothing, and IngameModel keeps
            // whatever counts it already has.
            if (!Active || Done || Step >= _rights.Length || _rights[Step] == null) {

                return;

            }

            IngameModel.MoveRightCount = _rights[Step].MoveRight;
            IngameModel.TrashRightCount = _rights[Step].TrashRight;

        }

        private void UpdateBoards() {

            if (!Active || Done || Step >= _cells.Length || _cells[Step] == null) {

                return;

            }

            // One slot per scripted cell; a null table entry leaves its slot null, and the array
            // is dispatched anyway.
            var cells = new GridCellVO[_cells[Step].Length];
            for (var i = 0; i < cells.Length; i++) {

                if (_cells[Step][i] == null) {

                    continue;

                }

                // Only the scripted positions are touched: each grid cell is updated from the
                // table entry, then its Type is set to the Clone() result, or to null for an empty
                // entry, rather than to the table's own TileVO reference.
                cells[i] = GridModel.GetCell(_cells[Step][i].Position);
                cells[i].Update(_cells[Step][i]).Type = _cells[Step][i].IsEmpty() ? null : _cells[Step][i].Type.Clone();

            }

            TutorialTilesPlaced.Dispatch(cells);

        }

        private void UpdateNextTiles() {

            if (!Active || Done || Step >= _nextTiles.Length || _nextTiles[Step] == null) {

                return;

            }

            // Clone() results are queued, not the table's own instances.
            var tiles = new TileVO[_nextTiles[Step] != null ? _nextTiles[Step].Length : 0];
            for (var i = 0; i < tiles.Length; i++) {

                tiles[i] = _nextTiles[Step][i] == null ? null : _nextTiles[Step][i].Clone();

            }

            // The queue is replaced outright, then announced with the newly set array.
            SuperRummyService.NextTiles = tiles;
            NextTilesGenerated.Dispatch(SuperRummyService.NextTiles);

        }

        private bool Complete(bool checkForcing = false) {

            // With checkForcing, the tutorial completes whenever the current step is not forced,
            // whether or not Done holds.
            if (checkForcing && IsStepForced()) {

                return false;

            } else if (!checkForcing && (Active || !Done)) {

                // Without checkForcing, an active or unfinished tutorial is left alone; completion
                // happens only when it is already inactive and Done.
                return false;

            }

            // Active is stored as false before SaveGameService.Save runs; the completion signal
            // then carries the final Step and SubStep, and CheckGameFlow fires last.
            Active = false;
            SaveGameService.Save();
            IngameModel.State = GameState.Idle;
            TutorialCompleted.Dispatch(Step, SubStep);
            CheckGameFlow.Dispatch();

            return true;

        }

    }

}
