// The start: builds the game screen, then reads one command a line from standard input, lets time
// pass until nothing is queued and prints what the screen shows. The README lists the commands.
using garvoVo.Logic.INS.Model;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scene scene = new Scene();
MainGameScreenManager screen = scene.Screen;
// The holder singleton is read again for each command, so a game that becomes current during one
// command is seen by the next.
GameHolderBase<Game, Player, Statistics> holder = GameHolderBase<Game, Player, Statistics>.Instance;
// Keeps the last game id that was current after a command settled, so "open" can show that game
// again after a command leaves no game current.
Guid shown = Guid.Empty;
string line;
while ((line = Console.ReadLine()) != null)
{
    // Runs of spaces count as one separator, so "say  X  hi" gives three words; a blank line has
    // no words and is skipped before it is echoed.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    // The arguments after the command word, as a new array that is empty when the command stands
    // alone.
    string[] rest = words[1..];
    // Read before the command runs, so it is the game that was current beforehand; it is null when
    // none is, and say, treasures and save read it.
    Game game = holder.GetCurrentGameData()?.Data;
    Console.WriteLine("> " + line);
    switch (words[0])
    {
        case "local":
            scene.Menu.StartLocalGame(rest);
            break;
        case "online":
            // The server hands this device a game in which the first player plays here.
            Game online = new Game(rest, Environment.TickCount);
            // Registered with one local player, the first id in PlayerGuidsSorted; IsLocal keeps
            // its default of false.
            holder.Games[online.Id] = new GameData<Game, Player, Statistics> { Data = online, LocalPlayers = { online.PlayerGuidsSorted[0] } };
            MessageManager.Instance.ShowGame(online.Id);
            break;
        case "say":
            // rest[0] names the sender; the remaining words are joined again with single spaces to
            // form the message.
            MessageManager.GameHub.Post(game.Id, Named(game, rest[0]).Id, string.Join(" ", rest[1..]));
            break;
        case "open":
            MessageManager.Instance.ShowGame(shown);
            break;
        case "treasures":
            // The server reports the counts, and the turn goes on from there.
            Named(game, rest[0]).Treasures = rest[1..].Select(int.Parse).ToArray();
            MessageManager.Instance.InteractionPlayerTurn(game.CurrentPlayer);
            screen.UpdateHUDInfos(true);
            break;
        case "board":
            screen.OnShowBoardButtonClicked(int.Parse(rest[0]));
            break;
        case "drag":
            // The target is the board, the bag, a fixed point, or otherwise the slot of the
            // treasure type named (matched case-insensitively), e.g. "drag berry nut" drags the
            // berry token onto the nut slot.
            scene.Drag(Enum.Parse<TreasureType>(rest[0], true), rest[1] switch
            {
                "board" => screen.Board.transform.position,
                "bag" => screen.Bag.transform.position,
                "away" => new Vector3(50f, 750f),
                _ => TreasureCounterManager.Instance.Tokens[(int) Enum.Parse<TreasureType>(rest[1], true)].position
            });
            break;
        case "undo":
            screen.OnUndoClicked();
            break;
        case "chat":
            screen.ToggleChatView();
            break;
        case "menu":
            screen.ToMenuView();
            break;
        case "game":
            screen.ToGameView();
            break;
        case "scoreboard":
            screen.OnShowScoreboardButtonClicked();
            break;
        case "end":
            screen.DisplayEndGame();
            break;
        case "quit":
            screen.ToMainMenuClicked();
            break;
        case "invite":
            scene.Matchmaking.InvitePlayerForGame(rest[0]);
            break;
        case "save":
            screen.SaveCopy();
            screen.SaveDebugCopy();
            Console.WriteLine("saved " + Path.Combine(Application.persistentDataPath, game.Id + ".json") + " and " + game.Id + "-debug.json");
            break;
        default:
            Console.WriteLine("unknown command");
            // continue skips the token check, the settling and the printout for an unknown
            // command.
            continue;
    }
    for (int type = 0; type < 4; type++)
    {
        // Tokens rest at local zero in their frames, so any offset right after a command is
        // reported.
        if (TreasureCounterManager.Instance.Tokens[type].localPosition != Vector3.zero)
            Console.WriteLine($"the {(TreasureType) type} token shakes");
    }
    // Queued timed actions run to their end here, so the printout shows the settled screen.
    Scene.Settle();
    if (holder.CurrentGameId != Guid.Empty)
        shown = holder.CurrentGameId;
    Print();
}

// Matches the name exactly; First throws when no player has it.
static Player Named(Game game, string name) => game.Players.Values.First(p => p.Name == name);

void Print()
{
    Console.WriteLine($"transition {zfTransitionQueueManager.Instance.Current}, sound {SoundManager.Instance.LastPlayed}, analytics {Amplitude.Instance.Events.LastOrDefault().name}, invited {string.Join(" ", MessageManager.GameHub.Invitations)}");
    // Without a current game only the status line and "main menu" are printed.
    if (holder.GetCurrentGameData() == null)
    {
        Console.WriteLine("main menu");
        return;
    }
    for (int slot = 0; slot < 4; slot++)
    {
        PlayerInfo info = screen.PlayerInfos[slot];
        // Only panels whose object is active are printed; the bag tiles are read from the panel's
        // first path row.
        if (info.gameObject.activeSelf)
            Console.WriteLine($"slot {slot}: {info.Name.text}{(info.AwaitingMark.activeSelf ? " (awaited)" : "")}, berry nut mushroom feather: {string.Join(" ", info.Treasures.Select(t => t.text))}, bag tiles {string.Join(" ", info.playerPaths[0].Content.GetComponentsInChildren<TileGO>().Select(t => t.Id))}{(info.Board.gameObject.activeSelf ? ", board shown" : "")}");
    }
    Console.WriteLine($"{screen.CallToAction.GetComponent<Text>().text}; leaves {(screen.LeafsOpen ? "open" : "closed")}, undo {(screen.UndoButton.interactable ? "on" : "off")}, end turn {(EndTurnButton.Instance.gameObject.activeSelf ? "shown" : "hidden")}, bag {screen.Bag.Count.text} tiles, common path {string.Join(" ", CommonPathManager.Instance.Content.GetComponentsInChildren<TileGO>().Select(t => t.Id))}, tile on the board {(TileControlManager.Instance.CurrentTile ? TileControlManager.Instance.CurrentTile.Id : "none")}");
    Console.WriteLine($"chat {(screen.chatShown ? "shown" : "hidden")} [{string.Join(" | ", GameChatManager.Instance.Lines)}], menu {(screen.menuShown ? "shown" : "hidden")}, scoreboard {screen.Scoreboard.GetComponent<zfUGUITweener>().State}{(screen.ScoreboardButton.gameObject.activeSelf ? " (button shown)" : "")}");
}
