/*
 * Runs the in-game HUD of a turn-based board game. InitGameScreen resets every panel and singleton
 * helper when a game screen opens. UpdateHUDInfos then rebuilds the per-player panels, the shown
 * board and the button states whenever the shown player or the game state changes. InitGameScreen
 * has to run first: it hides every player panel except the first and closes the leaf curtains, and
 * the first later UpdateHUDInfos reveals the other panels and reopens the leaves. The Guid
 * overload of SetFocusPlayer stores FocusPlayer and calls UpdateHUDInfos, waiting on
 * BoardSwitchPromise while an earlier rebuild is still running. FocusPlayer, ForceReload and
 * LeafsOpen are shared state that the delayed rebuild reads when it runs.
 */
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Chat;
using garvoVo.Logic.INS.Controller;
using Promises;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

internal class MainGameScreenManager : IMainGameScreenManagerBase<MainGameScreenManager, garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics>
{
  /// <summary>
  /// Panels in display order. Slot 0 shows the selected player, and each later slot shows the next
  /// player in PlayerGuidsSorted, wrapping around. The parent of slot 1 is the container for the
  /// other panels, and whether that container is active tells UpdateHUDInfos if the entry animation
  /// has already played.
  /// </summary>
  public PlayerInfo[] PlayerInfos;
  /// <summary>
  /// Becomes true only when the OpenLeafs tween has finished. CloseLeafs and InitGameScreen clear
  /// it at once.
  /// </summary>
  public bool LeafsOpen = true;
  /// <summary>
  /// Kept in step with the static handler flags only through AllowDragging. Assigning this field
  /// directly leaves the drag handlers unchanged.
  /// </summary>
  public bool DraggingAllowed = true;
  public bool BoardSwitchingAllowed = true;
  /// <summary>
  /// Reassigned on every rebuild to the board of the panel being shown. Its PlayerId is compared
  /// with the target player to decide whether the board has to switch.
  /// </summary>
  public BoardGO Board;
  public PlayerPathGO PlayerPath;
  public AnimalsManager Animals;
  /// <summary>
  /// When this holder has a TileGO child, that tile's placeability decides how the Image on the
  /// holder's parent is drawn: normal or greyscale, and in some cases enlarged.
  /// </summary>
  public Transform SquirrelContent;
  public BagGO Bag;
  public Transform AnimationPlane;
  public Transform DragPlane;
  public Transform FloatingBoardPlane;
  public ActivePlayerMarkerGO ActivePlayerMarker;
  public ScoreboardGO Scoreboard;
  public LeafManager LeafManager;
  public BootGO[] boots;
  public Button UndoButton;
  public Button ChatButton;
  public Button ScoreboardButton;
  /// <summary>
  /// Guid.Empty means no player is explicitly focused, and UpdateHUDInfos then picks from the local
  /// and awaited players.
  /// </summary>
  public Guid FocusPlayer = Guid.Empty;
  /// <summary>
  /// Set by InitGameScreen and RevertToLastStadium. It forces the next rebuild to switch boards and
  /// reload the shared content, and it is cleared only at the end of that delayed rebuild.
  /// </summary>
  public bool ForceReload;
  public Transform TopLeafs;
  public Transform BottomLeafs;
  /// <summary>
  /// Holds the promise of the latest UpdateHUDInfos call. SetFocusPlayer chains behind it while it
  /// is unresolved, so two rebuilds do not overlap.
  /// </summary>
  private Promise BoardSwitchPromise;
  public bool FirstInteraction;
  public CallToActionGO CallToAction;
  /// <summary>
  /// Full-screen dimmer behind the menu. While raycastTarget is true it blocks input to the board
  /// underneath.
  /// </summary>
  public Image BlackMenu;

  public bool BlockDragDrop { get; set; }

  /// <summary>
  /// The returned promise is already resolved when the method returns. The chat-history request
  /// keeps running and fills the chat later. With tutorialUndo true, TutorialHelper is not
  /// re-initialised.
  /// </summary>
  public Promise InitGameScreen(bool Reloading, bool tutorial, Guid gameId, bool tutorialUndo = false)
  {
    Deferred deferred = new Deferred();
    this.InTutorial = tutorial;
    for (int index = 0; index < this.PlayerInfos.Length; ++index)
    {
      this.PlayerInfos[index].InitPlayerInfo();
      // Only the first panel stays visible here; UpdateHUDInfos activates the others later.
      this.PlayerInfos[index].gameObject.SetActive(index == 0);
    }
    // Hiding this container is the signal UpdateHUDInfos uses to run the staggered entry animation
    // once after a reset.
    this.PlayerInfos[1].transform.parent.gameObject.SetActive(false);
    foreach (Component playerInfo in this.PlayerInfos)
    {
      // Panels jump to their Exit state without animating, so a later animated Enter starts from
      // the hidden pose.
      if (playerInfo.GetComponent<zfUGUITweener>() != null)
      {
        playerInfo.GetComponent<zfUGUITweener>().CancelTransition();
        playerInfo.GetComponent<zfUGUITweener>().GoToTransition("Exit");
      }
    }
    // Drag input stays off until it is enabled again through AllowDragging.
    this.AllowDragging(false);
    this.ClearAnimationPlane();
    this.ClearDragPlane();
    this.ClearFloatingBoardPlane();
    this.PlayerPath.InitPlayerPath();
    this.Scoreboard.InitScoreboard();
    this.LeafManager.Init();
    zfMonoBehaviourSingleton<CommonPathManager>.Instance.InitCommonPath();
    zfMonoBehaviourSingleton<AnimalsManager>.Instance.InitAnimals();
    zfMonoBehaviourSingleton<TreasureCounterManager>.Instance.InitTreasureCounter();
    zfMonoBehaviourSingleton<EndTurnButton>.Instance.Deactivate();
    this.UpdateUndoButton(false);
    zfMonoBehaviourSingleton<GoToNextGameManager>.Instance.Init();
    zfMonoBehaviourSingleton<TileControlManager>.Instance.ExitInstant();
    foreach (BootGO boot in this.boots)
      boot.Init();
    this.Bag.Init();
    this.FocusPlayer = Guid.Empty;
    this.ForceReload = true;
    this.LeafsOpen = false;
    // Places the leaves in the closed pose that CloseLeafs also uses, at plus or minus one sixth
    // of the parent height. For a parent 1200 units tall, Top sits at y -200 and Bottom at y 200;
    // OpenLeafs later moves them to 600 and -600.
    this.TopLeafs.localPosition = new Vector3(0.0f, -this.TopLeafs.parent.GetComponent<RectTransform>().rect.size.y / 6f);
    this.BottomLeafs.localPosition = new Vector3(0.0f, this.BottomLeafs.parent.GetComponent<RectTransform>().rect.size.y / 6f);
    this.ActivePlayerMarker.Init();
    zfMonoBehaviourSingleton<VisitorsManager>.Instance.Init();
    if (!tutorialUndo)
      zfMonoBehaviourSingleton<TutorialHelper>.Instance.Init();
    zfMonoBehaviourSingleton<OptionsManager>.Instance.SetSpeed(-1);
    // Chat is usable only when game data exists and the game is online rather than local.
    this.ChatButton.interactable = zfMonoBehaviourSingleton<GameHolderBase<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics>>.Instance.GetCurrentGameData() != null && !zfMonoBehaviourSingleton<GameHolderBase<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics>>.Instance.GetCurrentGameData().IsLocal;
    this.ScoreboardButton.gameObject.SetActive(false);
    this.LastStadium = null;
    this.FirstInteraction = false;
    this.CallToAction.Init();
    this.MenuTweener.CancelTransition();
    this.MenuTweener.GoToTransition("Exit");
    this.BlackMenu.raycastTarget = false;
    this.BlackMenu.color = Color.clear;
    zfMonoBehaviourSingleton<HelpScreenGO>.Instance.Init();
    GameData<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics> currentGameData = zfMonoBehaviourSingleton<GameHolderBase<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics>>.Instance.GetCurrentGameData();
    // Online games only: set up chat and show whose turn it is.
    if (!currentGameData.IsLocal)
    {
      // Chat uses the first local player's name. Their position in PlayerGuidsSorted is the index
      // passed as their seat.
      if (currentGameData.LocalPlayers.Count > 0)
      {
        int localIndex = currentGameData.Data.PlayerGuidsSorted.IndexOf(currentGameData.LocalPlayers[0]);
        zfMonoBehaviourSingleton<GameChatManager>.Instance.Setup(currentGameData.Data.Players[currentGameData.LocalPlayers[0]].Name, currentGameData.Data.Id, localIndex, true, currentGameData.LocalPlayers[0]);
      }
      // The chat is cleared before the history is requested, so the messages of a previous game do
      // not stay alongside this game's messages.
      zfMonoBehaviourSingleton<GameChatManager>.Instance.Clear();
      // The callback runs when the reply arrives and adds each stored message under its sender's
      // name and sorted seat index.
      MessageManager.GameHub.RequestChatThreadForGame(new GuidSignal(currentGameData.Data.Id)).Done(signal =>
      {
        foreach (garvoVo.BaseLogic.Profile.ChatThreadMessage chatMessage in signal.ChatThread.ChatMessages)
        {
          garvoVo.Logic.INS.Model.Player player = currentGameData.Data.Players[chatMessage.Sender];
          int localIndex = currentGameData.Data.PlayerGuidsSorted.IndexOf(player.Id);
          zfMonoBehaviourSingleton<GameChatManager>.Instance.AddChat(chatMessage.Message, localIndex, player.Name, false);
        }
      });
      // A finished online game awaits nobody; its current player is shown then.
      Guid turnPlayerId = currentGameData.Data.AwaitingInputFromPlayers.Count > 0 ? currentGameData.Data.AwaitingInputFromPlayers[0] : currentGameData.Data.CurrentPlayer;
      // The focus display and the turn prompt get the same player id, so they agree.
      zfMonoBehaviourSingleton<MessageManager>._.DisplayFocusPlayer(turnPlayerId, true);
      zfMonoBehaviourSingleton<MessageManager>._.InteractionPlayerTurn(turnPlayerId);
    }
    deferred.Resolve();
    return deferred.Promise();
  }

  /// <summary>
  /// Chooses which player appears in slot 0 and whose board is shown. It then optionally closes the
  /// leaves, rebuilds every panel behind them and reopens them. The promise resolves once the
  /// reopening and any entry stagger have had time to finish.
  /// </summary>
  public Promise UpdateHUDInfos(
    bool newTurn = false,
    garvoVo.Logic.INS.Model.Game game = null,
    bool animate = true)
  {
    Deferred def = new Deferred();
    // Stored before any work starts, so a SetFocusPlayer call that arrives during this rebuild
    // waits for it to finish.
    this.BoardSwitchPromise = def.Promise();
    Debug.Log("-------- UPDATE HUD --------");
    GameData<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics> currentGameData = zfMonoBehaviourSingleton<GameHolderBase<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics>>.Instance.GetCurrentGameData();
    if (game == null)
      game = currentGameData.Data;
    // The fallback keeps slot 0's current player if that player belongs to this game. Otherwise it
    // uses the first sorted player, and if that player is not local, the last local player in
    // sorted order, because the loop never breaks. For example, with sorted [A, B, C] and local
    // players {B, C}, the fallback is C.
    Guid fallbackPlayerId = game.PlayerGuidsSorted[0];
    if (this.PlayerInfos[0].GetPlayer(game) != null)
    {
      fallbackPlayerId = this.PlayerInfos[0].PlayerId;
    }
    else
    {
      if (!currentGameData.LocalPlayers.Contains(fallbackPlayerId))
      {
        for (int index = 1; index < game.PlayerGuidsSorted.Count; ++index)
        {
          if (currentGameData.LocalPlayers.Contains(game.PlayerGuidsSorted[index]))
            fallbackPlayerId = game.PlayerGuidsSorted[index];
        }
      }
    }
    // Later assignments win. The order is: first sorted player, then FocusPlayer if set, then the
    // first local player, then the first awaited player in local games, then the fallback if the
    // result is not local, and finally FocusPlayer if it is local and either awaited or nobody is
    // awaited. For an online game with local [B] and FocusPlayer C, the steps give A, then C, then
    // B, and B stays selected.
    Guid selectedPlayerId = game.PlayerGuidsSorted[0];
    if (this.FocusPlayer != Guid.Empty)
      selectedPlayerId = this.FocusPlayer;
    if (currentGameData.LocalPlayers.Count > 0)
      selectedPlayerId = currentGameData.LocalPlayers[0];
    if (currentGameData.IsLocal && game.AwaitingInputFromPlayers.Count > 0)
      selectedPlayerId = game.AwaitingInputFromPlayers[0];
    if (!currentGameData.LocalPlayers.Contains(selectedPlayerId))
      selectedPlayerId = fallbackPlayerId;
    if (currentGameData.LocalPlayers.Contains(this.FocusPlayer) && (game.AwaitingInputFromPlayers.Contains(this.FocusPlayer) || game.AwaitingInputFromPlayers.Count == 0))
      selectedPlayerId = this.FocusPlayer;
    // The board shown follows FocusPlayer first, then the first awaited player, then the selected
    // player. Continuing the example with awaited [A] and focus C, C's board is shown even though
    // slot 0 shows B.
    Guid boardPlayerId = selectedPlayerId;
    if (game.AwaitingInputFromPlayers.Count > 0)
      boardPlayerId = game.AwaitingInputFromPlayers[0];
    if (this.FocusPlayer != Guid.Empty)
      boardPlayerId = this.FocusPlayer;
    zfMonoBehaviourSingleton<GoToNextGameManager>.Instance.UpdateData();
    zfMonoBehaviourSingleton<VisitorsManager>.Instance.ResetSquirrelTimer(false);
    bool setup = false;
    // Captured before anything closes the leaves, so the delayed step knows whether they were shut
    // when this call started.
    bool leafsAlreadyClosed = !this.LeafsOpen;
    Action refreshScreen = () =>
    {
      // ForceReload and the current Board.PlayerId are read when refreshScreen runs, not when it is
      // built. ForceReload is cleared only at the very end of the delayed rebuild.
      if (this.ForceReload || boardPlayerId != this.Board.PlayerId)
      {
        if (animate && !leafsAlreadyClosed)
          this.CloseLeafs();
      }
      // Only a genuine board switch without a forced reload calls PlaceBack on the tile controller
      // before the board changes.
      if (boardPlayerId != this.Board.PlayerId && !this.ForceReload)
        zfMonoBehaviourSingleton<TileControlManager>.Instance.PlaceBack();
      // The rebuild waits one GUIMovementDuration only when a switch or reload is needed and the
      // leaves are being animated closed, so the panels change while hidden. Otherwise the delay
      // is zero.
      Run.After(this.ForceReload || boardPlayerId != this.Board.PlayerId ? (animate && !leafsAlreadyClosed ? zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration : 0.0f) : 0.0f, () =>
      {
        // This is the first rebuild after InitGameScreen. Panel i starts its Enter animation at
        // GUIMovementDuration × 0.5 × i and punches its four treasure counters 0.6 durations
        // later. With a duration of 0.4 s, panels 1 to 3 enter at 0.2, 0.4 and 0.6 s.
        if (!this.PlayerInfos[1].transform.parent.gameObject.activeSelf)
        {
          setup = true;
          this.PlayerInfos[1].transform.parent.gameObject.SetActive(true);
          for (int index = 1; index < this.PlayerInfos.Length; ++index)
          {
            // A per-iteration copy, so each delayed closure uses its own panel index and not the
            // loop's final value.
            int i = index;
            if (animate)
              Run.After(zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration * 0.5f * i, () =>
              {
                this.PlayerInfos[i].GetComponent<zfUGUITweener>().StartTransition("Enter", null);
                Run.After(zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration * 0.6f, () =>
                {
                  zfMonoBehaviourSingleton<TreasureCounterManager>.Instance.PunchTreasures(this.PlayerInfos[i].PlayerId, garvoVo.Logic.INS.Model.TreasureType.RedTreasureId, 2f);
                  zfMonoBehaviourSingleton<TreasureCounterManager>.Instance.PunchTreasures(this.PlayerInfos[i].PlayerId, garvoVo.Logic.INS.Model.TreasureType.BlueTreasureId, 2f);
                  zfMonoBehaviourSingleton<TreasureCounterManager>.Instance.PunchTreasures(this.PlayerInfos[i].PlayerId, garvoVo.Logic.INS.Model.TreasureType.YellowTreasureId, 2f);
                  zfMonoBehaviourSingleton<TreasureCounterManager>.Instance.PunchTreasures(this.PlayerInfos[i].PlayerId, garvoVo.Logic.INS.Model.TreasureType.GreenTreasureId, 2f);
                });
              });
            else
            {
              this.PlayerInfos[i].GetComponent<zfUGUITweener>().CancelTransition();
              this.PlayerInfos[i].GetComponent<zfUGUITweener>().GoToTransition("Enter");
            }
          }
        }
        // Exactly four slots are walked, so PlayerInfos needs at least four entries. Slots beyond
        // the player count are hidden together with their boards.
        for (int index = 0; index < 4; ++index)
        {
          if (game.Players.Count > index)
          {
            this.PlayerInfos[index].gameObject.SetActive(true);
            // Rotates the seating around the selected player. With sorted [A, B, C] and B
            // selected, slots 0 to 2 show B, C and A, and slot 3 is hidden.
            Guid playerId = game.PlayerGuidsSorted[(game.PlayerGuidsSorted.IndexOf(selectedPlayerId) + index) % game.PlayerGuidsSorted.Count];
            this.PlayerInfos[index].Board.gameObject.SetActive(playerId == boardPlayerId);
            this.PlayerInfos[index].UpdateInfo(playerId, game.AwaitingInputFromPlayers.Contains(playerId), game);
            // Checked after UpdateInfo has assigned this slot's PlayerId. The board player's
            // minimap glow goes to alpha 0.5 and every other glow to 0, tweened over half a
            // duration when animate is true.
            if (boardPlayerId == this.PlayerInfos[index].PlayerId)
            {
              if (animate)
                Go.to(this.PlayerInfos[index].MinimapGlow, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration * 0.5f, new GoTweenConfig().colorProp("color", new Color(1f, 1f, 1f, 0.5f)));
              else
                this.PlayerInfos[index].MinimapGlow.color = new Color(1f, 1f, 1f, 0.5f);
            }
            else if (animate)
              Go.to(this.PlayerInfos[index].MinimapGlow, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration * 0.5f, new GoTweenConfig().colorProp("color", new Color(1f, 1f, 1f, 0.0f)));
            else
              this.PlayerInfos[index].MinimapGlow.color = new Color(1f, 1f, 1f, 0.0f);
          }
          else
          {
            this.PlayerInfos[index].gameObject.SetActive(false);
            this.PlayerInfos[index].Board.gameObject.SetActive(false);
          }
        }
        // With FocusPlayer empty or not on any panel, GetPlayerInfoIndex returns -1, and
        // SelectPlayer receives that value.
        if (newTurn)
          this.ActivePlayerMarker.SelectPlayer(this.GetPlayerInfoIndex(this.FocusPlayer));
        // Later calls compare against this board's PlayerId to detect a switch.
        this.Board = this.GetPlayerInfo(boardPlayerId).Board;
        // The common path, the animals and the treasure counters are rebuilt only on a reload or a
        // new turn. The bag, the tiles and the buttons below refresh on every call.
        if (this.ForceReload || newTurn)
        {
          zfMonoBehaviourSingleton<CommonPathManager>.Instance.UpdateContent(game, this.ForceReload);
          zfMonoBehaviourSingleton<AnimalsManager>.Instance.UpdateContent(game);
          zfMonoBehaviourSingleton<TreasureCounterManager>.Instance.UpdateContent(game);
        }
        this.Bag.UpdateContent(game);
        // A placeable squirrel tile shows its image with the default material; a tile that cannot
        // be placed turns it greyscale.
        if (this.SquirrelContent.GetComponentInChildren<TileGO>())
        {
          this.SquirrelContent.GetComponentInChildren<TileGO>().UpdateState(game);
          if (this.SquirrelContent.GetComponentInChildren<TileGO>().IsPlaceable())
            this.SquirrelContent.parent.GetComponentInChildren<Image>().material = null;
          else
            this.SquirrelContent.parent.GetComponentInChildren<Image>().material = zfMonoBehaviourSingleton<MaterialHolder>.Instance.GetGrayScale();
        }
        this.UpdateTileStates(game);
        zfMonoBehaviourSingleton<AnimalsManager>.Instance.UpdateAnimalsButton(newTurn);
        // The end-turn button is shown only when slot 0's player is local and the game is waiting
        // for that player to end the turn.
        if (game.AwaitingEndTurnFromPlayers.Contains(this.PlayerInfos[0].PlayerId) && currentGameData.LocalPlayers.Contains(this.PlayerInfos[0].PlayerId))
          zfMonoBehaviourSingleton<EndTurnButton>.Instance.Activate(this.PlayerInfos[0].GetPlayer(game).Id);
        else
          zfMonoBehaviourSingleton<EndTurnButton>.Instance.Deactivate();
        // Undo can be enabled only while slot 0's player is local and awaited for input, and
        // UpdateUndoButton also requires the tutorial to allow it.
        this.UpdateUndoButton(game.AwaitingInputFromPlayers.Contains(this.PlayerInfos[0].PlayerId) && currentGameData.LocalPlayers.Contains(this.PlayerInfos[0].PlayerId));
        foreach (BootGO boot in this.boots)
          boot.UpdateContent(game);
        zfMonoBehaviourSingleton<GoToNextGameManager>.Instance.UpdateHUD();
        if (!this.LeafsOpen && animate)
          this.OpenLeafs();
        // LeafsOpen is still false right after OpenLeafs starts, because it becomes true only when
        // the tween ends, so both tests still see the closed state. After the first setup the wait
        // also covers the stagger: with 4 players and 0.4 s it is 0.4 × (1 + 3 × 0.5) = 1.0 s.
        if (setup)
        {
          Run.After(!this.LeafsOpen && animate ? zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration * (1f + (game.Players.Count - 1) * 0.5f) : 0.0f, () => def.Resolve());
        }
        else
        {
          Run.After(!this.LeafsOpen && animate ? zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration : 0.0f, () => def.Resolve());
        }
        // ForceReload is cleared only after the delayed rebuild has used it.
        if (!this.ForceReload)
          return;
        this.ForceReload = false;
      });
    };
    // Runs at once. The promise resolves later through the delayed steps.
    refreshScreen();
    return def.Promise();
  }

  public override void Cleanup() => zfMonoBehaviourSingleton<EndTurnButton>.Instance.AnimationActive = false;

  /// <summary>
  /// Returns the first matching slot, or -1 if no panel shows the player.
  /// </summary>
  public int GetPlayerInfoIndex(Guid playerId)
  {
    for (int playerInfoIndex = 0; playerInfoIndex < this.PlayerInfos.Length; ++playerInfoIndex)
    {
      if (this.PlayerInfos[playerInfoIndex].PlayerId == playerId)
        return playerInfoIndex;
    }
    return -1;
  }

  /// <summary>
  /// Refreshes the placeable and forbidden state of every tile on the screen. It uses the current
  /// game when none is passed.
  /// </summary>
  public void UpdateTileStates(garvoVo.Logic.INS.Model.Game game = null)
  {
    if (game == null)
      game = zfMonoBehaviourSingleton<GameHolderBase<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics>>.Instance.GetCurrentGameData().Data;
    foreach (PlayerInfo playerInfo in this.PlayerInfos)
      playerInfo.UpdateTileStates(game);
    if (zfMonoBehaviourSingleton<TileControlManager>.Instance.CurrentTile != null)
      zfMonoBehaviourSingleton<TileControlManager>.Instance.CurrentTile.UpdateState(game);
    zfMonoBehaviourSingleton<CommonPathManager>.Instance.UpdateTileStates(game);
    zfMonoBehaviourSingleton<AnimalsManager>.Instance.UpdateTileStates(game);
    if (this.SquirrelContent.GetComponentInChildren<TileGO>())
    {
      this.SquirrelContent.GetComponentInChildren<TileGO>().UpdateState(game);
      if (this.SquirrelContent.GetComponentInChildren<TileGO>().IsPlaceable())
        this.SquirrelContent.parent.GetComponentInChildren<Image>().material = null;
      else
        this.SquirrelContent.parent.GetComponentInChildren<Image>().material = zfMonoBehaviourSingleton<MaterialHolder>.Instance.GetGrayScale();
    }
    zfMonoBehaviourSingleton<TreasureCounterManager>.Instance.UpdateForbiddenState(game);
    zfMonoBehaviourSingleton<TreasureCounterManager>.Instance.UpdateDraggability(game);
    zfMonoBehaviourSingleton<AnimalsManager>.Instance.UpdateAnimalsButton(false);
    if (!this.InTutorial)
    {
      // True when any panel's first path or the common path's first tile can be placed.
      bool otherTilePlaceable = false;
      foreach (PlayerInfo playerInfo in this.PlayerInfos)
      {
        foreach (TileGO tile in playerInfo.playerPaths[0].Content.GetComponentsInChildren<TileGO>())
        {
          if (tile.IsPlaceable())
            otherTilePlaceable = true;
        }
      }
      if (zfMonoBehaviourSingleton<CommonPathManager>.Instance.Content.GetComponentInChildren<TileGO>() != null && zfMonoBehaviourSingleton<CommonPathManager>.Instance.Content.GetComponentInChildren<TileGO>().IsPlaceable())
        otherTilePlaceable = true;
      // The squirrel image is enlarged to 1.2 only in the LapEnd phase, while slot 0's player is
      // awaited, and when the squirrel tile is the only placeable tile. In every other case it is
      // reset to normal size, and in the tutorial it is left unchanged.
      if (game.GamePhase == garvoVo.Logic.INS.Model.GamePhase.LapEnd && game.AwaitingInputFromPlayers.Contains(this.PlayerInfos[0].PlayerId) && this.SquirrelContent.GetComponentInChildren<TileGO>() && this.SquirrelContent.GetComponentInChildren<TileGO>().IsPlaceable() && !otherTilePlaceable)
        this.SquirrelContent.transform.parent.GetComponentInChildren<Image>().transform.localScale = Vector3.one * 1.2f;
      else
        this.SquirrelContent.transform.parent.GetComponentInChildren<Image>().transform.localScale = Vector3.one;
    }
  }

  public void UpdateMinimaps(garvoVo.Logic.INS.Model.Game game)
  {
    foreach (PlayerInfo playerInfo in this.PlayerInfos)
      playerInfo.UpdateMinimap(game);
  }

  /// <summary>
  /// Returns null when no panel shows the player.
  /// </summary>
  public PlayerInfo GetPlayerInfo(Guid playerId)
  {
    foreach (PlayerInfo playerInfo in this.PlayerInfos)
    {
      if (playerInfo.PlayerId == playerId)
        return playerInfo;
    }
    return null;
  }

  /// <summary>
  /// The static flags are shared by all drag handlers, so this switches dragging for every tile and
  /// treasure at once.
  /// </summary>
  public void AllowDragging(bool allowed)
  {
    this.DraggingAllowed = allowed;
    TileDragHandler.DraggingAllowed = allowed;
    TreasureDragHandler.DraggingAllowed = allowed;
  }

  /// <summary>
  /// True only when the player is in slot 0 and is local.
  /// </summary>
  public bool IsSelectedLocalPlayer(Guid playerId)
  {
    GameData<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics> currentGameData = zfMonoBehaviourSingleton<GameHolderBase<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics>>.Instance.GetCurrentGameData();
    return this.PlayerInfos[0].PlayerId == playerId && currentGameData.LocalPlayers.Contains(playerId);
  }

  /// <summary>
  /// The tiles are collected first and then despawned back to the TrashMan pool.
  /// </summary>
  public void ClearAnimationPlane()
  {
    List<TileGO> tileGoList = new List<TileGO>();
    foreach (TileGO tile in this.AnimationPlane.GetComponentsInChildren<TileGO>())
      tileGoList.Add(tile);
    for (int index = 0; index < tileGoList.Count; ++index)
      TrashMan.despawn(tileGoList[index].gameObject);
  }

  /// <summary>
  /// Same as ClearAnimationPlane, for tiles left on the drag plane.
  /// </summary>
  public void ClearDragPlane()
  {
    List<TileGO> tileGoList = new List<TileGO>();
    foreach (TileGO tile in this.DragPlane.GetComponentsInChildren<TileGO>())
      tileGoList.Add(tile);
    for (int index = 0; index < tileGoList.Count; ++index)
      TrashMan.despawn(tileGoList[index].gameObject);
  }

  /// <summary>
  /// Same as ClearAnimationPlane, for tiles on the floating-board plane.
  /// </summary>
  public void ClearFloatingBoardPlane()
  {
    List<TileGO> tileGoList = new List<TileGO>();
    foreach (TileGO tile in this.FloatingBoardPlane.GetComponentsInChildren<TileGO>())
      tileGoList.Add(tile);
    for (int index = 0; index < tileGoList.Count; ++index)
      TrashMan.despawn(tileGoList[index].gameObject);
  }

  /// <summary>
  /// Moves the leaves to plus or minus half the parent height, which is the open pose. LeafsOpen
  /// becomes true only when the duration has passed.
  /// </summary>
  public Promise OpenLeafs()
  {
    Deferred def = new Deferred();
    Go.to(this.TopLeafs, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration, new GoTweenConfig().setEaseType(GoEaseType.QuadInOut).localPosition(new Vector3(0.0f, this.TopLeafs.parent.GetComponent<RectTransform>().rect.size.y / 2f)));
    Go.to(this.BottomLeafs, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration, new GoTweenConfig().setEaseType(GoEaseType.QuadInOut).localPosition(new Vector3(0.0f, -this.BottomLeafs.parent.GetComponent<RectTransform>().rect.size.y / 2f)));
    Run.After(zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration, () =>
    {
      this.LeafsOpen = true;
      def.Resolve();
    });
    return def.Promise();
  }

  /// <summary>
  /// LeafsOpen is cleared at once, so code running during the tween already sees the leaves as
  /// closed. The leaves return to the one-sixth pose set by InitGameScreen.
  /// </summary>
  public Promise CloseLeafs()
  {
    Deferred def = new Deferred();
    this.LeafsOpen = false;
    MonoBehaviourSingleton<SoundManager>.Instance.Play("ChangeBoard");
    Go.to(this.TopLeafs, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration, new GoTweenConfig().setEaseType(GoEaseType.QuadInOut).localPosition(new Vector3(0.0f, -this.TopLeafs.parent.GetComponent<RectTransform>().rect.size.y / 6f)));
    Go.to(this.BottomLeafs, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration, new GoTweenConfig().setEaseType(GoEaseType.QuadInOut).localPosition(new Vector3(0.0f, this.BottomLeafs.parent.GetComponent<RectTransform>().rect.size.y / 6f)));
    Run.After(zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration, () => def.Resolve());
    return def.Promise();
  }

  /// <summary>
  /// Returns silently when the tutorial forbids switching. Index 0 reports a BoardChangedLower
  /// event and any other index BoardChangedUphill. The switch then goes through
  /// MessageManager.DisplayFocusPlayer.
  /// </summary>
  public void SetFocusPlayer(int index)
  {
    if (!zfMonoBehaviourSingleton<TutorialHelper>.Instance.IsSwitchingBoardsAllowed())
      return;
    zfMonoBehaviourSingleton<TutorialHelper>.Instance.EventTriggered(index == 0 ? TutorialHelper.EventType.BoardChangedLower : TutorialHelper.EventType.BoardChangedUphill);
    zfMonoBehaviourSingleton<MessageManager>.Instance.DisplayFocusPlayer(this.PlayerInfos[index].PlayerId, false);
  }

  /// <summary>
  /// FocusPlayer is overwritten before the comparison, so asking for the already-focused player
  /// resolves at once with no redraw. If a rebuild is still running, this waits for it and then
  /// rebuilds with animation from the current game data, without newTurn. Otherwise it rebuilds
  /// with the given newTurn and game.
  /// </summary>
  public Promise SetFocusPlayer(
    Guid playerId,
    bool newTurn = false,
    garvoVo.Logic.INS.Model.Game game = null)
  {
    Deferred def = new Deferred();
    if (game == null)
      game = zfMonoBehaviourSingleton<GameHolderBase<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics>>.Instance.GetCurrentGameData().Data;
    if (newTurn)
      this.FirstInteraction = true;
    Guid previousFocusPlayer = this.FocusPlayer;
    this.FocusPlayer = playerId;
    if (this.FocusPlayer != previousFocusPlayer)
    {
      if (this.BoardSwitchPromise != null && !this.BoardSwitchPromise.IsResolved)
      {
        this.BoardSwitchPromise.Done(() => this.UpdateHUDInfos(animate: true).Done(() =>
        {
          this.CallToAction.UpdateText(game);
          def.Resolve();
        }));
      }
      else
      {
        this.UpdateHUDInfos(newTurn, game).Done(() =>
        {
          this.CallToAction.UpdateText(game);
          def.Resolve();
        });
      }
    }
    else
      def.Resolve();
    return def.Promise();
  }

  public void AllowBoardSwitching(bool allowed) => this.BoardSwitchingAllowed = allowed;

  /// <summary>
  /// Closes whichever overlays are open, the menu and the chat, and leaves the board visible.
  /// </summary>
  public void ToGameView()
  {
    if (this.menuShown)
    {
      this.ExitMenu();
      this.menuShown = false;
    }
    if (!this.chatShown)
      return;
    this.ChatTweener.StartTransition("Exit", null);
    this.chatShown = false;
    zfMonoBehaviourSingleton<GameChatManager>.Instance.Shown = false;
  }

  /// <summary>
  /// Does nothing in the tutorial or in local games. Opening the chat also closes the menu and
  /// tells GameChatManager that the chat is shown.
  /// </summary>
  public void ToggleChatView()
  {
    if (this.InTutorial)
      return;
    MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
    if (zfMonoBehaviourSingleton<GameHolderBase<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics>>.Instance.GetCurrentGameData() == null || zfMonoBehaviourSingleton<GameHolderBase<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics>>.Instance.GetCurrentGameData().IsLocal)
      return;
    if (!this.chatShown)
    {
      this.ChatTweener.StartTransition("Enter", null);
      this.chatShown = true;
      this.ExitMenu();
      this.menuShown = false;
      zfMonoBehaviourSingleton<GameChatManager>.Instance.HideAnims();
      zfMonoBehaviourSingleton<GameChatManager>.Instance.Shown = true;
    }
    else
    {
      this.ChatTweener.StartTransition("Exit", null);
      this.chatShown = false;
      zfMonoBehaviourSingleton<GameChatManager>.Instance.Shown = false;
    }
  }

  /// <summary>
  /// Opening the menu closes the chat first, so only one overlay is shown at a time.
  /// </summary>
  public void ToMenuView()
  {
    MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
    if (!this.menuShown)
    {
      this.ChatTweener.StartTransition("Exit", null);
      this.chatShown = false;
      zfMonoBehaviourSingleton<GameChatManager>._.Shown = false;
      this.EnterMenu();
      this.menuShown = true;
    }
    else
    {
      this.ExitMenu();
      this.menuShown = false;
    }
  }

  /// <summary>
  /// The dimmer fades to 25 % black and starts catching input. ExitMenu reverses both.
  /// </summary>
  public override void EnterMenu()
  {
    this.MenuTweener.StartTransition("Enter", null);
    this.BlackMenu.raycastTarget = true;
    Go.to(this.BlackMenu, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration, new GoTweenConfig().colorProp("color", new Color(0.0f, 0.0f, 0.0f, 0.25f)));
  }

  public override void ExitMenu()
  {
    this.MenuTweener.StartTransition("Exit", null);
    this.BlackMenu.raycastTarget = false;
    Go.to(this.BlackMenu, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration, new GoTweenConfig().colorProp("color", Color.clear));
  }

  public void DisplayEndGame() => GameLogicController.EndPhase(zfMonoBehaviourSingleton<GameHolderBase<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics>>.Instance.GetCurrentGameData().Data, zfMonoBehaviourSingleton<MessageManager>.Instance);

  /// <summary>
  /// Sets "quit" as the end reason only when no other reason has already been set.
  /// </summary>
  public void ToMainMenuClicked()
  {
    if (this.End_Reason == string.Empty)
      this.End_Reason = "quit";
    this.ExitMenu();
    this.menuShown = false;
    MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
    zfMonoBehaviourSingleton<ReplayManager>.Instance.Playing = false;
    zfMonoBehaviourSingleton<ReplayManager>.Instance.ToggleControls(false);
    this.SendMatchStopToAmplitude();
    zfMonoBehaviourSingleton<MessageManager>.Instance.ClearQueues();
    zfMonoBehaviourSingleton<MessageManager>.Instance.RequestBackToMenu(false);
  }

  /// <summary>
  /// Queued messages are dropped before the revert is requested.
  /// </summary>
  public void OnUndoClicked()
  {
    zfMonoBehaviourSingleton<TutorialHelper>.Instance.EventTriggered(TutorialHelper.EventType.Undo);
    this.ExitMenu();
    this.menuShown = false;
    MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
    zfMonoBehaviourSingleton<MessageManager>.Instance.ClearQueues();
    zfMonoBehaviourSingleton<MessageManager>.Instance.RequestRevertToLastStadium();
    zfMonoBehaviourSingleton<VisitorsManager>.Instance.ResetSquirrelTimer(false);
  }

  public void OnShowScoreboardButtonClicked()
  {
    MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
    this.Scoreboard.Enter();
  }

  public void OnShowBoardButtonClicked(int index)
  {
    MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
    this.Scoreboard.Exit();
    this.SetFocusPlayer(index);
  }

  /// <summary>
  /// Both conditions are needed: the caller's permission and the tutorial's.
  /// </summary>
  public void UpdateUndoButton(bool undoAllowed) => this.UndoButton.interactable = undoAllowed && zfMonoBehaviourSingleton<TutorialHelper>.Instance.IsUndoAllowed();

  [ContextMenu("RevertToLastStadium")]
  public void RevertToLastStadium()
  {
    garvoVo.Logic.INS.Model.Game data = zfMonoBehaviourSingleton<GameHolderBase<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics>>.Instance.GetCurrentGameData().Data;
    if (this.PlayerInfos[0].PlayerId == Guid.Empty || !data.AwaitingInputFromPlayers.Contains(this.PlayerInfos[0].PlayerId))
      return;
    zfMonoBehaviourSingleton<zfTransitionQueueManager>._.Play("ToLoadingScreen", () => Run.After(0.01f, () =>
    {
      // Queued server messages are cleared so none of them is applied on top of the restored
      // state.
      zfMonoBehaviourSingleton<MessageManager>._.QueuedServerMessages.Clear();
      // The new game is built from LastStadium before InitGameScreen runs, because InitGameScreen
      // sets LastStadium to null.
      garvoVo.Logic.INS.Model.Game game = new garvoVo.Logic.INS.Model.Game(this.LastStadium);
      game.Copy = false;
      zfMonoBehaviourSingleton<GameHolderBase<garvoVo.Logic.INS.Model.Game, garvoVo.Logic.INS.Model.Player, garvoVo.Logic.INS.Model.Statistics>>._.Games[game.Id].Data = game;
      this.InitGameScreen(false, this.InTutorial, game.Id, this.InTutorial);
      this.FocusPlayer = Guid.Empty;
      this.ForceReload = true;
      this.UpdateUndoButton(false);
      zfMonoBehaviourSingleton<MessageManager>.Instance.DisplayFocusPlayer(game.CurrentPlayer, true);
      zfMonoBehaviourSingleton<MessageManager>.Instance.InteractionPlayerTurn(game.CurrentPlayer);
      this.ToGameView();
      // The game starts again only after the non-animated rebuild resolves.
      this.UpdateHUDInfos(true, game, false).Done(() => zfMonoBehaviourSingleton<zfTransitionQueueManager>._.Play("PlayStart"));
    }));
  }

  [ContextMenu("SaveCopy")]
  public void SaveCopy() => this.SaveGameCopy();

  [ContextMenu("SaveDebugCopy")]
  public void SaveDebugCopy() => this.SaveJsonOfGame();
}
