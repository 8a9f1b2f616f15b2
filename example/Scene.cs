// The host's part, as the engine would play it: builds the game screen's objects as its scene
// holds them, at fixed screen positions on a 1000 x 800 overlay canvas, lets time pass and moves
// the pointer. The example and the tests both use it.
using garvoVo.Logic.INS.App;
using garvoVo.Logic.INS.Model;
using garvoVo.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds every singleton and screen reference the managers use, so a Scene must exist before any
/// command or test step.
/// </summary>
internal class Scene
{
    public readonly MainGameScreenManager Screen;
    public readonly MenuManager Menu;
    public readonly MatchmakingManager Matchmaking;
    public readonly TreasureDragHandler[] Tokens = new TreasureDragHandler[4];

    public Scene()
    {
        // Drains what is still queued from an earlier Scene, so none of its timed actions run
        // against the new objects.
        Settle();
        // Static state outlives a Scene, so the dragged object and the hub are reset by hand.
        TreasureDragHandler.DraggedObject = null;
        MessageManager.GameHub = new GameHub();
        GameObject root = Make(null);
        root.AddComponent<Canvas>();
        root.AddComponent<zfTransitionQueueManager>();
        Transform canvas = root.transform;
        GameObject managers = Make(canvas);
        managers.AddComponent<ParameterHolder>();
        managers.AddComponent<GameHolderBase<Game, Player, Statistics>>();
        managers.AddComponent<MessageManager>();
        managers.AddComponent<SoundManager>();
        managers.AddComponent<OptionsManager>();
        managers.AddComponent<MaterialHolder>();
        managers.AddComponent<TutorialHelper>();
        managers.AddComponent<TradeBoardManager>();
        managers.AddComponent<GameChatManager>().NewMessageSign = Make(canvas);
        managers.AddComponent<GoToNextGameManager>().NextGameButton = Add<Button>(canvas);
        managers.AddComponent<TileControlManager>().ConfirmButton = Add<Button>(canvas);
        Add<HelpScreenGO>(canvas);
        Add<EndTurnButton>(canvas);
        Add<VisitorsManager>(canvas);
        Add<ReplayManager>(canvas);
        CommonPathManager commonPath = Add<CommonPathManager>(canvas, 500f, 700f);
        // Content is the manager's own transform, so its tiles are laid out as direct children.
        commonPath.Content = commonPath.transform;
        AnimalsManager animals = Add<AnimalsManager>(canvas, 900f, 100f);
        animals.Content = animals.transform;
        animals.AnimalsButton = Add<Button>(canvas);
        Prefabholder prefabs = managers.AddComponent<Prefabholder>();
        prefabs.ContainerPrefab = Make(null);
        prefabs.ContainerPrefab.AddComponent<TileContainer>();
        // One prefab per tile id 0 to 68, each 60 wide with an image, a TileGO that carries its
        // id, and a drag handler.
        prefabs.TilePrefabs = new GameObject[69];
        for (int id = 0; id < 69; id++)
        {
            prefabs.TilePrefabs[id] = Make(null, 0f, 0f, 60f);
            prefabs.TilePrefabs[id].AddComponent<Image>();
            prefabs.TilePrefabs[id].AddComponent<TileGO>().Id = id;
            prefabs.TilePrefabs[id].AddComponent<TileDragHandler>();
        }

        Screen = managers.AddComponent<MainGameScreenManager>();
        Screen.MenuTweener = Add<zfUGUITweener>(canvas);
        Screen.ChatTweener = Add<zfUGUITweener>(canvas);
        Screen.AnimationPlane = Make(canvas).transform;
        Screen.DragPlane = Make(canvas).transform;
        Screen.FloatingBoardPlane = Make(canvas).transform;
        Transform others = Make(canvas).transform;
        // The boards holder sits at the canvas centre; each 400-wide board at its local zero spans
        // 300 to 700 across and 200 to 600 up.
        Transform boards = Make(canvas, 500f, 400f).transform;
        Screen.PlayerInfos = new PlayerInfo[4];
        for (int slot = 0; slot < 4; slot++)
        {
            // Slot 0 sits directly on the canvas at (100, 750); slots 1 to 3 share one parent at x
            // 900 and y 600, 450 and 300.
            PlayerInfo info = Screen.PlayerInfos[slot] = Add<PlayerInfo>(slot == 0 ? canvas : others, slot == 0 ? 100f : 900f, 750f - 150f * slot);
            info.gameObject.AddComponent<zfUGUITweener>();
            info.Board = Add<BoardGO>(boards, 0f, 0f, 400f);
            info.MinimapGlow = Add<Image>(info.transform);
            info.Minimap = Make(info.transform);
            info.Name = Add<Text>(info.transform);
            info.AwaitingMark = Make(info.transform);
            info.Treasures = new Text[4];
            for (int type = 0; type < 4; type++)
                info.Treasures[type] = Add<Text>(info.transform);
            info.playerPaths = new[] { Add<PlayerPathGO>(info.transform) };
            info.playerPaths[0].Content = info.playerPaths[0].transform;
        }
        // The screen's board is slot 0's board, so tile drops are tested against it.
        Screen.Board = Screen.PlayerInfos[0].Board;
        Screen.PlayerPath = Screen.PlayerInfos[0].playerPaths[0];
        Screen.Animals = animals;
        Screen.Bag = Add<BagGO>(canvas, 850f, 150f, 100f);
        Screen.Bag.Count = Add<Text>(Screen.Bag.transform);
        Screen.Bag.Info = Add<Text>(Screen.Bag.transform);
        Screen.ActivePlayerMarker = Add<ActivePlayerMarkerGO>(canvas);
        Screen.Scoreboard = Add<ScoreboardGO>(canvas);
        Screen.Scoreboard.gameObject.AddComponent<zfUGUITweener>();
        Screen.LeafManager = Add<LeafManager>(canvas);
        Add<Image>(Screen.LeafManager.transform);
        Screen.boots = new BootGO[4];
        for (int seat = 0; seat < 4; seat++)
            (Screen.boots[seat] = Add<BootGO>(canvas)).Seat = seat;
        Screen.UndoButton = Add<Button>(canvas);
        Screen.ChatButton = Add<Button>(canvas);
        Screen.ScoreboardButton = Add<Button>(canvas);
        Transform leaves = Make(canvas, 500f, 400f, 800f).transform;
        Screen.TopLeafs = Make(leaves).transform;
        Screen.BottomLeafs = Make(leaves).transform;
        Screen.CallToAction = Add<Text>(canvas).gameObject.AddComponent<CallToActionGO>();
        Screen.BlackMenu = Add<Image>(canvas);

        // Each token slot stands in a frame; the token's drag image is off while it rests.
        TreasureCounterManager counter = managers.AddComponent<TreasureCounterManager>();
        counter.Tokens = new Transform[4];
        counter.ForbiddenOverlays = new GameObject[4];
        counter.Counts = new Text[4];
        for (int type = 0; type < 4; type++)
        {
            // Frames stand at x 200, 300, 400 and 500, all at y 80, one per treasure type in type
            // order.
            Image frame = Add<Image>(canvas, 200f + 100f * type, 80f);
            // The token transform lies at local zero in its frame, which is the rest position the
            // example checks.
            counter.Tokens[type] = Make(frame.transform).transform;
            counter.ForbiddenOverlays[type] = Make(frame.transform);
            counter.Counts[type] = Add<Text>(frame.transform);
            Image token = Add<Image>(counter.Tokens[type]);
            // The image stays off while the token rests, as the comment above says.
            token.enabled = false;
            Tokens[type] = Add<TreasureDragHandler>(token.transform);
            Tokens[type].Type = (TreasureType) type;
            Tokens[type].DragTriggerDir = DragTriggerDir.Both;
            Tokens[type].gameObject.AddComponent<TreasureTokenGO>().type = (TreasureType) type;
        }
        // The squirrel's first helper tile waits in the nut slot, as the nut token spawns the next.
        Screen.SquirrelContent = counter.Tokens[(int) TreasureType.NUT];
        // The helper is tile 68, the last prefab id, in its own container inside the nut slot; its
        // image is off, and the nut token holds its drag handler and makes it draggable.
        GameObject container = TrashMan.spawn(prefabs.GetTileContainer());
        container.transform.SetParent(Screen.SquirrelContent, false);
        TileGO helper = TrashMan.spawn(prefabs.GetTile(68)).GetComponent<TileGO>();
        helper.container = container.transform;
        container.GetComponent<TileContainer>().Add(helper);
        helper.GetComponent<Image>().enabled = false;
        Tokens[(int) TreasureType.NUT].squirrelDragHandler = helper.GetComponent<TileDragHandler>();
        Tokens[(int) TreasureType.NUT].squirrelDragHandler.SetDragable(true);

        Menu = Add<MenuManager>(canvas);
        Matchmaking = Add<MatchmakingManager>(canvas);
    }

    /// <summary>Lets time pass until nothing is queued.</summary>
    public static void Settle()
    {
        while (Run.Pass(1f))
        {
        }
    }

    /// <summary>
    /// Presses a token, drags it until it points at the target (it rides 60 above the pointer),
    /// and lets go.
    /// </summary>
    public void Drag(TreasureType type, Vector3 target)
    {
        TreasureDragHandler token = Tokens[(int) type];
        PointerEventData pointer = new PointerEventData();
        // The pointer starts on the token's current world position, so the press lands on it.
        Input.mousePosition = token.transform.position;
        token.OnPointerDown(pointer);
        token.OnBeginDrag(pointer);
        // The pointer goes 60 below the target, because the token rides 60 above it; a target of
        // (500, 400) puts the pointer at (500, 340).
        Input.mousePosition = target - new Vector3(0f, 60f);
        token.OnDrag(pointer);
        token.OnDrag(pointer);
        token.OnEndDrag(pointer);
        token.OnPointerUp(pointer);
    }

    static GameObject Make(Transform parent, float x = 0f, float y = 0f, float size = 80f)
    {
        // A RectTransform is used so that the rect can be set below.
        GameObject go = new GameObject("", typeof(RectTransform));
        // With worldPositionStays false, the position given is local to the parent.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        ((RectTransform) go.transform).rect = new Rect(new Vector2(-size / 2f, -size / 2f), new Vector2(size, size));
        return go;
    }

    /// <summary>
    /// Each component gets its own new object, made by Make with the same placement.
    /// </summary>
    static T Add<T>(Transform parent, float x = 0f, float y = 0f, float size = 80f) where T : Component, new() => Make(parent, x, y, size).AddComponent<T>();
}
